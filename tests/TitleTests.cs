/*
 * Covers the title scene. Title loads it and steps a frame so the version check refuses and
 * disables the mode buttons. Behind then sends Init and sets DataManager.Instance.HaWeiYanZheng so
 * the button handlers go on. Tests follow the stage, boss, store, intro, gift-bag and back-key
 * handlers to the scene they load, the popup they open or the log lines they leave.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
    // The title as shipped: its Start has run, and the APK check has refused.
    static TitleScene Title()
    {
        Play.Reset();
        Play.Enter("Title");
        PlayerLoop.Step();
        return TitleScene.Instance;
    }

    // Behind the checks: the title's Init has loaded the account and the verification is already true.
    static TitleScene Behind()
    {
        var title = Title();
        title.gameObject.SendMessage("Init");
        DataManager.Instance.HaWeiYanZheng = true;
        return title;
    }

    [Fact]
    public void TitleScreen_CheckRefusesThenInitAndShowPlayerRunBehindIt()
    {
        var title = Title();
        Assert.False(title.BossBtn.enabled || title.StageBtn.enabled || title.StoreBtn.enabled || title.Counsel.enabled);
        // The refusal is logged once, and no line with the advert-slot text that ADControl.ShowAd
        // writes appears.
        Assert.Equal(1, Play.Logged("版本号不对"));
        Assert.Equal(0, Play.Logged("进来广告节点"));
        Assert.False(Scenes.Tap("StageBtn"));

        Play.Account.mainCharacterIndex = 2;
        DataManager.Instance.SaveToPlayerPrefabs();
        Play.Account.mainCharacterIndex = 1;
        Screen.SetResolution(1280, 720, true);
        title.gameObject.SendMessage("Init");
        // Init reloads the saved account, so the stored 2 replaces the unsaved 1.
        Assert.Equal(2u, Play.Account.mainCharacterIndex.Value);
        // A 1280x720 screen becomes 720 wide, and 720 * 720 / 1280 = 405 keeps the same 16:9
        // shape.
        Assert.Equal(new[] { 720, 405 }, new[] { Screen.width, Screen.height });
        Assert.False(title.bossText.gameObject.activeSelf);
        title.gameObject.SendMessage("ShowPlayer");
        // With main character 2, ShowPlayer turns on only the second of the three showcase
        // objects.
        Assert.Equal(new[] { false, true, false }, title.ShowCharacter.Select(c => c.activeSelf));
    }

    [Fact]
    public void SkipIntro_StopsTheVideoAndHidesTheIntro()
    {
        var title = Title();
        title.animator.SetBool("Intro", true);
        Assert.True(Scenes.Tap("introTouchBtn"));
        Assert.True(title.scrMedia.stopped);
        Assert.False(title.introObj.activeSelf || title.introTouchBtn.activeSelf);
        Assert.False(title.animator.GetBool("Intro") || title.animator.GetBool("Logo"));
    }

    [Fact]
    public void StageButton_RefusedVerificationLoadsNothing()
    {
        var title = Title();
        title.OnStageBtn();
        PlayerLoop.Step();
        Assert.Equal(1, Play.Logged("验证失败"));
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(4u, true, 1, "AttendanceScene")]
    [InlineData(3u, false, 0, "MainMenu")]
    public void StageButton_BehindTheVerificationGoesOn(uint tutorial, bool newDay, int adverts, string scene)
    {
        var title = Behind();
        Play.Account.tutorialComplete = tutorial;
        // Setting the last date to today makes the visit not a new day, which skips the attendance
        // scene and its adverts.
        if (!newDay) Play.Account.dateData.dateTime = DateTime.Today;
        title.OnStageBtn();
        Assert.Equal(AccountData.PlayerMode.StageMode, Play.Account.playerMode);
        Assert.True(CameraManager.Instance.loading.activeSelf);
        // Adverts 4 and 15 are each logged once on a new day at tutorial 4, and not at all on the
        // same day at tutorial 3.
        Assert.Equal(adverts, Play.Logged("进来广告节点：4"));
        Assert.Equal(adverts, Play.Logged("进来广告节点：15"));
        PlayerLoop.Step();
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Fact]
    public void BossButton_HintBelowTutorialEightElseBossMode()
    {
        var title = Behind();
        title.OnBossBtn();
        Assert.True(title.bossText.gameObject.activeSelf);
        // Below tutorial 8 the boss button only shows a hint, which is gone after 121 frames, and
        // no scene loads.
        PlayerLoop.Step(121);
        Assert.False(title.bossText.gameObject.activeSelf);
        Assert.Equal("Title", Application.loadedLevelName);

        Play.Account.tutorialComplete = 8;
        title.OnBossBtn();
        PlayerLoop.Step();
        Assert.Equal(AccountData.PlayerMode.BossMode, Play.Account.playerMode);
        Assert.Equal("AttendanceScene", Application.loadedLevelName);
    }

    [Fact]
    public void StoreButton_OpensMyPackageStore()
    {
        Behind().OnStoreBtn();
        Assert.NotNull(Play.Popup("myPackageStore"));
    }

    [Fact]
    public void PlayAnimation_RequestsItsScene()
    {
        Title().PlayAnimation();
        PlayerLoop.Step();
        Assert.Equal("PlayAnimation", Application.loadedLevelName);
        // Unity's == treats the destroyed title object as null once the new scene has loaded.
        Assert.True(TitleScene.Instance == null);
    }

    [Fact]
    public void TitleGiftBag_CheckRefusesAndDisablesTheButtons()
    {
        var title = Title();
        // All four buttons are switched on first, so the test can see GiftBag switch them off
        // again.
        title.BossBtn.enabled = title.StageBtn.enabled = title.StoreBtn.enabled = title.Counsel.enabled = true;
        title.GiftBag();
        Assert.False(title.BossBtn.enabled || title.StageBtn.enabled || title.StoreBtn.enabled || title.Counsel.enabled);
        Assert.Null(Play.Popup("GiftBag"));
    }

    [Fact]
    public void BackKey_ExitPromptUnlessLoading()
    {
        Title();
        Input.Key(KeyCode.Escape);
        PlayerLoop.Step();
        Assert.Equal(1, Play.Logged("PayControl.OnExit"));
        CameraManager.Instance.ShowLoading(true, true);
        Input.Key(KeyCode.Escape);
        PlayerLoop.Step();
        // The loading overlay blocks the back key, so the count stays at 1.
        Assert.Equal(1, Play.Logged("PayControl.OnExit"));

        Play.Enter("MainMenu");
        PlayerLoop.Step();
        CameraManager.Instance.ShowLoading(false, true);
        Input.Key(KeyCode.Escape);
        PlayerLoop.Step();
        // In MainMenu, with loading hidden, the back key prompts again.
        Assert.Equal(2, Play.Logged("PayControl.OnExit"));
    }

    [Fact]
    public void HuaweiOrderSupplement_HandsAPendingOrderToThePayListener()
    {
        Play.Reset();
        HuwaweiSupplement.Huawei();
        // An empty order queue leaves the pay listener untouched.
        Assert.Null(PayControl.Instance.lastOrder);
        AndroidJavaClass.pendingOrders.Enqueue("order-1");
        HuwaweiSupplement.Huawei();
        Assert.Equal("order-1", PayControl.Instance.lastOrder);
        // A queued order is passed to PayControl and logged with a trailing 1.
        Assert.Equal(1, Play.Logged("PayListener order-1 1"));
    }

    [Fact]
    public void AdvertSlot_Logged()
    {
        Play.Reset();
        ADControl.ShowAd(26);
        Assert.Equal(1, Play.Logged("进来广告节点：26"));
    }
}
