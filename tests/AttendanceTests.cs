/*
 * Drives the attendance flow through the scenes. Entering AttendanceScene and stepping one frame
 * shows the daily popup and grants day one's reward. A row without a gift grants nothing. The
 * account's date check admits one claim per day and wraps back to the first day after day seven.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AttendanceTests
{
    [Fact]
    public void DailyAttendance_GrantsTodayShowsDaysAndTheLobbyConfirmsTheFirstReward()
    {
        Play.Reset();
        Play.Enter("AttendanceScene");
        Assert.True(Play.Account.DateTimeCheck());
        // One frame lets the scene's scripts start and show the popup, with day one's reward
        // already granted.
        PlayerLoop.Step();

        var popup = PopupManager.Instance.FindSavePrefab("EveryDayAttend").GetComponent<EveryDayAttendPopup>();
        Assert.True(popup.gameObject.activeSelf);
        var days = popup.dayList.Select(d => d.GetComponent<AttendDayItem>()).ToList();
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, days.Select(d => d.dayText.text));
        Assert.Equal(new[] { true, false, false }, days.Take(3).Select(d => d.check.activeSelf));
        var account = Play.Account;
        Assert.Equal(100u, account.jewel.Value);
        Assert.Equal(5, account.GetMaterial(1));
        Assert.Equal(new uint[] { 1, 1, 0 }, account.itemData.shopItem.Select(s => s.Value));
        // Loading from the stored prefs still reads 100, so the grant was saved as well as
        // applied.
        DataManager.Instance.LoadToPlayerPrefabs();
        Assert.Equal(100u, Play.Account.jewel.Value);

        // Clicking day three opens its sub-popup listing that day's rewards.
        days[2].gameObject.SendMessage("OnClick");
        Assert.True(popup.subPopup.gameObject.activeSelf);
        Assert.Equal(new[] { "New pilot", "Jewels x200" }, popup.subPopup.rewardText.Take(2).Select(t => t.text));

        Assert.True(Scenes.Tap("EveryDayAttendOk"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // After 31 more frames in MainMenu, a reward confirmation shows the first reward, and the
        // queue then holds three entries.
        PlayerLoop.Step(31);
        Assert.Equal(new object[] { "icon_jewel", "Jewels x100" }, Play.Popup("RewardConfirm"));
        Assert.Equal(3, DataManager.Instance.GetGlobalGameData.rewardContentsDataQueue.Count);

        PopupManager.Instance.OpenPopup("EveryDayAttend");
        // Reopening the popup on the same day grants nothing again.
        Assert.Equal(100u, Play.Account.jewel.Value);
    }

    [Fact]
    public void DailyAttendance_ARowWithoutAGiftGrantsNothing()
    {
        Play.Reset();
        Play.Enter("AttendanceScene");
        Play.Account.DateTimeCheck();
        DataManager.Instance.dataTable.st_everydayattend[0].GiftState = false;
        PlayerLoop.Step();
        Assert.Equal(0u, Play.Account.jewel.Value);
    }

    [Fact]
    public void DateTimeCheck_OncePerDayAndBackToDayOneAfterTheLast()
    {
        Play.Reset();
        Play.Enter("AttendanceScene");
        var date = Play.Account.dateData;
        Assert.True(Play.Account.DateTimeCheck());
        Assert.Equal(1u, date.everydayIndex);
        Assert.Equal(DateTime.Today, date.dateTime);
        Assert.True(date.todayAttend);
        Assert.False(Play.Account.DateTimeCheck());

        date.dateTime = DateTime.Today.AddDays(-1);
        date.everydayIndex = 6;
        Assert.True(Play.Account.DateTimeCheck());
        Assert.Equal(7u, date.everydayIndex);
        date.dateTime = DateTime.Today.AddDays(-1);
        Assert.True(Play.Account.DateTimeCheck());
        // The day after day seven, the index starts over at one.
        Assert.Equal(1u, date.everydayIndex);
    }
}
