/*
 * Exercises the main-menu lobby. Lobby resets and loads the MainMenu scene, runs an optional
 * setup, then steps a frame so the scene's Start sees that setup. Tests read the pilot carousel,
 * the slot and info panels, the tutorial sequence, the ready, resume and gift-bag flows, and the
 * stage title through MainMenuScene.Instance and its view managers. Where a test must know a
 * change was saved, it checks the account after LoadToPlayerPrefabs.
 */
using System;
using System.Linq;
using GlobalData;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    // The lobby entered directly, behind the title's checks, with its Start run.
    static MainMenuScene Lobby(Action before = null)
    {
        Play.Reset();
        Play.Enter("MainMenu");
        // The setup runs before the frame step, so Start reads the changed account and step data.
        before?.Invoke();
        PlayerLoop.Step();
        return MainMenuScene.Instance;
    }

    [Fact]
    public void Lobby_EnteredShowsGiftBagTutorialPilotsAndInfo()
    {
        var scene = Lobby();
        // Thirty more frames let the loading overlay reach 100% and close, and let the entry
        // popups open.
        PlayerLoop.Step(30);
        Assert.Equal(new object[] { 39 }, Play.Popup("GiftBag"));
        Assert.Equal(new object[] { "Tutorial01" }, Play.Popup("Tutorial"));
        Assert.Equal(1u, Play.Account.tutorialComplete.Value);
        Assert.Equal("100%", CameraManager.Instance.loadingText.text);
        Assert.False(CameraManager.Instance.loading.activeSelf);
        Assert.Equal("Sound/BGM_Lobby", scene.lobbySound.audio.clip.name);
        Assert.True(scene.pilotManager.pilots[0].activeSelf);
        Assert.False(scene.pilotManager.pilots[1].activeSelf);
        Assert.True(scene.lowerViewManager.charSlotState.MainCharacterList[0].pilot.activeSelf);
        Assert.Equal("Ace", scene.lowerViewManager.charSlotState.mainName.text);
        Assert.Equal("Ace", scene.lowerViewManager.normalInfo.nameText.text);
        Assert.Equal("Fuel Lv.0", scene.lowerViewManager.normalInfo.nameText2.text);
        Assert.Equal("1/3", scene.indigator.text.text);
        Assert.True(scene.upperViewManager.equipBtn.gameObject.activeSelf);
        Assert.Equal("0", scene.upperViewManager.jewelText.text);
        Assert.Equal(3, scene.unitControlManager.units.Count);
        Assert.Equal("Ace", scene.characterInfoMgr.nameText.text);
        Assert.False(scene.stageStepManager.stageTitle.activeSelf);
    }

    [Theory]
    [InlineData(0u, false, false, "Tutorial01", 1u, MAINMENU_STEP.LOBBY)]
    [InlineData(3u, false, false, "Tutorial02", 4u, MAINMENU_STEP.LOBBY)]
    [InlineData(4u, false, true, "Tutorial02", 5u, MAINMENU_STEP.GO_STAGESELECT)]
    [InlineData(5u, false, false, null, 5u, MAINMENU_STEP.GO_STAGESELECT)]
    [InlineData(6u, false, false, "Tutorial03", 7u, MAINMENU_STEP.OPEN_UPGRADEPOPUP)]
    [InlineData(8u, false, false, "BossTutorial", 8u, MAINMENU_STEP.GO_STAGESELECT)]
    [InlineData(8u, true, false, "Tutorial04", 9u, MAINMENU_STEP.GO_STAGESELECT)]
    public void Lobby_TutorialStepOpensItsTutorial(uint step, bool boss, bool storeShown, string tutorial, uint next, MAINMENU_STEP menuStep)
    {
        Lobby(() =>
        {
            var account = Play.Account;
            account.tutorialComplete = step;
            account.playerMode = boss ? AccountData.PlayerMode.BossMode : AccountData.PlayerMode.None;
            // Owning character 2 lets the setup place it in the main slot.
            account.AddCharacterList(2);
            account.mainCharacterIndex = 2;
            account.subCharacterIndex = 1;
            DataManager.Instance.GetGlobalGameData.packageStoreActive = storeShown;
            DataManager.Instance.GetStepData.mainMenuStep = MAINMENU_STEP.GO_STAGESELECT;
        });
        Assert.Equal(tutorial == null ? null : new object[] { tutorial }, Play.Popup("Tutorial"));
        Assert.Equal(next, Play.Account.tutorialComplete.Value);
        Assert.Equal(menuStep, DataManager.Instance.GetStepData.mainMenuStep);
        // Only when Tutorial02 opens are the slots reset to main 1 and sub 0; every other row
        // keeps the 2 and 1 set up above.
        Assert.Equal(tutorial == "Tutorial02" ? 1u : 2u, Play.Account.mainCharacterIndex.Value);
        Assert.Equal(tutorial == "Tutorial02" ? 0u : 1u, Play.Account.subCharacterIndex.Value);
    }

    [Fact]
    public void SlidePilots_InfoFollowsWithinTheTable()
    {
        var scene = Lobby();
        Scenes.Swipe(true);
        Assert.Equal(1, scene.pilotManager.CurrentPilot);
        Assert.True(scene.pilotManager.pilots[1].activeSelf);
        Assert.Equal("Falcon", scene.lowerViewManager.normalInfo.nameText.text);
        Assert.False(scene.upperViewManager.equipBtn.gameObject.activeSelf);
        Assert.Equal("2/3", scene.indigator.text.text);
        Assert.Equal("Falcon", scene.characterInfoMgr.nameText.text);
        // Falcon is not owned by the default account, so its property button shows the lock.
        Assert.True(scene.characterInfoMgr.propertyButton.lockObj.activeSelf);
        Scenes.Swipe(false);
        // The second backward swipe leaves the pilot at 0, so the carousel stops at the first
        // entry instead of wrapping.
        Scenes.Swipe(false);
        Assert.Equal(0, scene.pilotManager.CurrentPilot);
        Assert.Equal("1/3", scene.indigator.text.text);
    }

    [Fact]
    public void ChoosePilot_OwnedGoesIntoTheSlotSameEmptiesTheOtherUnownedChangesNothing()
    {
        var scene = Lobby(() => Play.Account.AddCharacterList(2));
        var slots = scene.lowerViewManager.charSlotState;
        // Pilot 0 is character 1, already in the main slot; choosing it for sub moves it there and
        // empties main, as the blank main name shows.
        Assert.True(Scenes.Tap("SubSelectBtn"));
        Assert.Equal(0u, Play.Account.mainCharacterIndex.Value);
        Assert.Equal(1u, Play.Account.subCharacterIndex.Value);
        Assert.Equal("", slots.mainName.text);
        Assert.True(slots.SubCharacterList[0].pilot.activeSelf);

        Scenes.Swipe(true);
        Scenes.Tap("MainSelectBtn");
        // Carousel position 1 maps to character 2, one above the position.
        Assert.Equal(2u, Play.Account.mainCharacterIndex.Value);
        Assert.Equal("Falcon", slots.mainName.text);

        Scenes.Swipe(true);
        Scenes.Tap("MainSelectBtn");
        // Position 2 is not owned, so the tap changes nothing; reloading the saved account
        // confirms that main is still 2.
        DataManager.Instance.LoadToPlayerPrefabs();
        Assert.Equal(2u, Play.Account.mainCharacterIndex.Value);
        Assert.Equal("Falcon", slots.mainName.text);
    }

    [Fact]
    public void ChoosePilotAfterAPurchase_PutsTheBoughtRowIntoTheSlot()
    {
        var scene = Lobby(() => Play.Account.AddCharacterList(2));
        // With CharBuy set, the choice uses BuyIndex instead of the carousel position, so row 1
        // gives character 2 and the flag is cleared.
        scene.lowerViewManager.CharBuy = true;
        scene.lowerViewManager.BuyIndex = 1;
        Scenes.Tap("MainSelectBtn");
        Assert.Equal(2u, Play.Account.mainCharacterIndex.Value);
        Assert.False(scene.lowerViewManager.CharBuy);
    }

    [Fact]
    public void SecondLobbyScript_RemovedWhileTheFirstStaysTheInstance()
    {
        var scene = Lobby();
        // The second script is built in its own frame and must not replace the existing Instance.
        PlayerLoop.Build(() => new GameObject("MainMenu2").AddComponent<MainMenuScene>());
        Assert.Same(scene, MainMenuScene.Instance);
    }

    [Fact]
    public void Ready_LoadsTheGameOnce()
    {
        var scene = Lobby(() => Play.Account.AddCharacterList(2));
        scene.OnReayBtnDown();
        scene.lowerViewManager.MainChar = 1;
        scene.OnReayBtnDown();
        // The in-game data records main 1 and sub 0. The scene change waits for the next frame,
        // which also destroys the lobby unit and the saved GiftBag popup.
        var game = DataManager.Instance.GetInGameData;
        Assert.Equal(1, game.mainCharIndex);
        Assert.Equal(0, game.subCharIndex);
        Assert.True(CameraManager.Instance.loading.activeSelf);
        var unit = scene.unitControlManager.units[0];
        PlayerLoop.Step();
        Assert.True(unit == null);
        Assert.True(PopupManager.Instance.FindSavePrefab("GiftBag") == null);
        Assert.Equal("GameScene", Application.loadedLevelName);
    }

    [Fact]
    public void ResumeOnANewDay_LoadsAttendanceUnlessLoading()
    {
        var scene = Lobby();
        // While the loading overlay shows, a resume stays in MainMenu; once it is hidden, the same
        // resume loads AttendanceScene.
        CameraManager.Instance.ShowLoading(true, true);
        scene.gameObject.SendMessage("OnApplicationPause", false);
        PlayerLoop.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        CameraManager.Instance.ShowLoading(false, true);
        scene.gameObject.SendMessage("OnApplicationPause", false);
        PlayerLoop.Step();
        Assert.Equal("AttendanceScene", Application.loadedLevelName);
    }

    [Fact]
    public void LuckySmallGiftBag_OpensBagFifteenAndClearsCloseBox()
    {
        var scene = Lobby(() => Play.Account.CloseBox = true);
        Assert.True(Scenes.Tap("GiftbagBtn1"));
        Assert.Equal(new object[] { 15 }, Play.Popup("GiftBag"));
        // Reloading the saved account shows that CloseBox was cleared in storage, not only in
        // memory.
        DataManager.Instance.LoadToPlayerPrefabs();
        Assert.False(Play.Account.CloseBox);
        Play.Account.CloseBox = true;
        scene.MSmallGiftBag();
        Assert.False(Play.Account.CloseBox);

        // A stored Gif value of 1 hides the small gift-bag button on entry.
        scene = Lobby(() => PlayerPrefs.SetInt("Gif", 1));
        Assert.False(scene.GiftbagBtn1.activeSelf);
    }

    [Fact]
    public void ScoreCounter_CountsUpToTheHighScore()
    {
        var scene = Lobby(() => Play.Account.bossRaidData.totalHightScore = 1000);
        scene.lowerViewManager.ScoreState();
        // After 60 frames the counter is still climbing; by 100 it has reached the high score.
        PlayerLoop.Step(60);
        Assert.NotEqual("1000", scene.lowerViewManager.scoreText.text);
        PlayerLoop.Step(40);
        Assert.Equal("1000", scene.lowerViewManager.scoreText.text);
    }

    [Fact]
    public void LobbyPanels_ShownOrHidden()
    {
        var lower = Lobby().lowerViewManager;
        lower.Show_Once(false);
        lower.Show_Every(false);
        Assert.False(lower.moveObj.activeSelf);
        Assert.False(lower.normalInfo.gameObject.activeSelf);
        Assert.False(MainMenuScene.Instance.indigator.gameObject.activeSelf);
        Assert.False(lower.charSlotState.gameObject.activeSelf);
        Assert.False(lower.partsSelect.sprites[0].gameObject.activeSelf);
        Assert.False(lower.slotView.colliders[0].enabled);
        // activeCheck is the one object left on when both panel groups are hidden.
        Assert.True(lower.activeCheck.activeSelf);
    }

    [Fact]
    public void PilotInfo_UpgradedLevelsStarsAndQuickPackage()
    {
        var info = Lobby().lowerViewManager.normalInfo;
        var pilot = Play.Account.FindCharacter(1);
        pilot.fuel = 2;
        pilot.star = 2;
        // Row 0 of the info panel is character 1, so Render shows the fuel and stars just set.
        info.Render(0);
        Assert.Equal("Fuel ^CFFC000FFLv.2", info.nameText2.text);
        Assert.Equal("Power Lv.0", info.nameText3.text);
        // Two stars light the first two of the three star objects.
        Assert.Equal(new[] { true, true, false }, info.star.Select(s => s.activeSelf));

        Assert.True(Scenes.Tap("QuickPackageBtn"));
        var data = Play.Popup("PackageStore");
        Assert.Equal(PackageStorePopup.PACKAGE_STATE.SOLO, data[0]);
        // The popup gets the constant table's LobbyPresent object itself, not a copy.
        Assert.Same(DataManager.Instance.dataTable.st_constant_value[0].LobbyPresent, data[2]);
    }

    [Fact]
    public void StageTitle_CountsDigitsThenItsEventOpensTheGiftBagAndItemShop()
    {
        // Tutorial step 8 makes the stage title appear on entry.
        var scene = Lobby(() => Play.Account.tutorialComplete = 8);
        var title = scene.stageStepManager.stageTitle;
        Assert.True(title.activeSelf);
        PlayerLoop.Step(5);
        var line = title.GetComponent<LineEffect>();
        Assert.True(int.Parse(line.randomText1.text) > 0);

        // The line effect's end event logs advert slot 6, opens gift bag 33 and hides the title.
        // Closing the bag then opens ItemShop on its first tab and sets CloseBox.
        title.SendMessage("OnLineEffectActive");
        Assert.Equal(1, Play.Logged("进来广告节点：6"));
        Assert.Equal(new object[] { 33 }, Play.Popup("GiftBag"));
        Assert.False(title.activeSelf);
        Assert.True(Scenes.Tap("GiftBagClose"));
        var shop = PopupManager.Instance.FindSavePrefab("ItemShop").GetComponent<ItemControl>();
        Assert.Equal(new[] { true, false, false }, shop.sprites.Select(s => s.gameObject.activeSelf));
        DataManager.Instance.LoadToPlayerPrefabs();
        Assert.True(Play.Account.CloseBox);
    }

    [Fact]
    public void TutorialEquipHint_ShownWithTheTutorialPopup()
    {
        // The equip hint object is on right after entry, alongside the Tutorial01 popup.
        Assert.True(Lobby().cc.tutorial.activeSelf);
    }
}
