using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void Lobby_EnteredShowsGiftBagTutorialPilotsAndInfo()
    {
        Play.Reset();
        Play.Enter("MainMenu");
        PlayerLoop.Step(31);
        var scene = MainMenuScene.Instance;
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
}
