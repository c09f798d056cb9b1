/*
 * Checks the daily diamond award. A stored date other than today resets the claim counter, and
 * five claims a day each show advert 16, after which claims show o2. A reward message credits 1000
 * jewels and shows o1.
 */
using System;
using UnityEngine;
using Xunit;

public class ClickAwardTests
{
    static ClickAward Award()
    {
        ClickAward award = null;
        PlayerLoop.Build(() =>
        {
            new GameObject("DataManager").AddComponent<DataManager>();
            award = new GameObject("ClickAward").AddComponent<ClickAward>();
            award.o1 = new GameObject("o1");
            award.o2 = new GameObject("o2");
            // Both start inactive, so each test can see which one the award switches on.
            award.o1.SetActive(false);
            award.o2.SetActive(false);
        });
        return award;
    }

    static string Today => DateTime.Now.ToString("yyyyMMdd");

    [Fact]
    public void DailyDiamonds_FiveClaimsADayThenClaimedNotice()
    {
        Play.Reset();
        // Any stored date that is not today counts as a new day, so the counter of 5 drops to 0.
        PlayerPrefs.SetString("TimeAward", "yesterday");
        PlayerPrefs.SetInt("awarddiamond", 5);
        var award = Award();
        Assert.Equal(0, PlayerPrefs.GetInt("awarddiamond"));

        for (int i = 0; i < 5; i++) award.GetAwardDiamond();
        Assert.Equal(5, Play.Logged("ShowAD 16"));
        Assert.False(award.o2.activeSelf);
        award.GetAwardDiamond();
        Assert.Equal(5, Play.Logged("ShowAD 16"));
        Assert.True(award.o2.activeSelf);

        award.gameObject.SendMessage("GetDiamond", "reward");
        Assert.Equal(1000u, DataManager.Instance.GetAccountData.jewel.Value);
        Assert.True(award.o1.activeSelf);

        award.o1.SetActive(false);
        // The X key also opens o1, checked after hiding it again.
        Input.Key(KeyCode.X);
        PlayerLoop.Step();
        Assert.True(award.o1.activeSelf);
    }

    [Fact]
    public void DailyDiamonds_SameDayKeepsTheCounter()
    {
        Play.Reset();
        // Today's date keeps the counter at 5, so the first claim already shows o2 with no advert.
        PlayerPrefs.SetString("TimeAward", Today);
        PlayerPrefs.SetInt("awarddiamond", 5);
        var award = Award();
        award.GetAwardDiamond();
        Assert.Equal(0, Play.Logged("ShowAD 16"));
        Assert.True(award.o2.activeSelf);
    }

    [Fact]
    public void ClosePopup_HidesTheObjectWithoutDestroyingIt()
    {
        Play.Reset();
        Play.Enter("Title");
        var award = UnityEngine.Object.FindObjectOfType<ClickAward>();
        award.o1.SetActive(true);
        Assert.True(Scenes.Tap("o1Close"));
        Assert.False(award.o1.activeSelf);
        Assert.False(award.o1 == null);
    }
}
