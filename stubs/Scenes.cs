// Stand-in for the game's scene and prefab assets (the engine's scene and prefab files), not those
// files: each builder creates the objects the scripts reference and wires the fields they read. Art is
// blank. Buttons carry a TapTarget naming the script method a tap sends. No game logic lives here.
using System;
using System.Linq;
using UnityEngine;

// A button: a tap sends its method to the target, unless its collider is disabled.
public class TapTarget : MonoBehaviour
{
    public GameObject target;
    public string method;
}

public static class Scenes
{
    public static void Register()
    {
        PlayerLoop.scenes["Title"] = Title;
        PlayerLoop.scenes["MainMenu"] = MainMenu;
        PlayerLoop.scenes["AttendanceScene"] = () =>
        {
            Kept(false);
            Sound(New<AttendanceScene>("AttendanceScene"), "AttendSound");
        };
        foreach (var name in new[] { "RewardConfirm", "Tutorial", "GiftBag", "PurchaseConfirm" })
            Asset("Popup/" + name, () => Popup<BasePopup>(name).gameObject);
        Asset("Popup/myPackageStore", () => Popup<myPackageStorePopup>("myPackageStore").gameObject);
        Asset("Popup/PackageStore", () => Popup<PackageStorePopup>("PackageStore").gameObject);
        Asset("Popup/ItemShop", ItemShop);
        Asset("Popup/EveryDayAttend", EveryDayAttend);
        Asset("Prefabs/MainMenu/AttendDayItem", DayItem);
        Asset("Prefabs/CardPanel", CardPanel);
    }

    // The engine's touch on the named active object: refused while its collider is disabled.
    public static bool Tap(string name)
    {
        var button = PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<TapTarget>() != null);
        if (button == null || !button.GetComponent<Collider>().enabled) return false;
        var tap = button.GetComponent<TapTarget>();
        tap.target.SendMessage(tap.method);
        PlayerLoop.Step();
        return true;
    }

    public static void Swipe(bool left)
    {
        Input.Mouse(true, 400);
        PlayerLoop.Step();
        Input.Mouse(false, left ? 100 : 700);
        PlayerLoop.Step(2);
    }

    static void Asset(string path, Func<GameObject> factory) => PlayerLoop.assets[path] = PlayerLoop.Prefab(path.Split('/').Last(), factory);

    static GameObject Obj(string name, Component parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T New<T>(string name, Component parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static tk2dTextMesh Text(string name, Component parent) => New<tk2dTextMesh>(name, parent);

    static T[] Rows<T>(Func<int, T> make, int count = 3) => Enumerable.Range(1, count).Select(make).ToArray();

    static GameObject Button(string name, Component parent, string method, GameObject target = null)
    {
        var go = Obj(name, parent);
        go.AddComponent<BoxCollider>();
        var tap = go.AddComponent<TapTarget>();
        tap.target = target ?? go;
        tap.method = method;
        return go;
    }

    static GameSound Sound(Component parent, string name)
    {
        var sound = New<GameSound>(name, parent);
        sound.gameObject.AddComponent<AudioSource>();
        return sound;
    }

    // The objects later scenes find kept; a scene entered without the title makes them first.
    static DataManager Kept(bool title)
    {
        if (CameraManager.Instance == null)
        {
            var camera = New<CameraManager>("CameraManager");
            camera.loading = Obj("Loading", camera, false);
            camera.loadingText = Text("LoadingText", camera.loading.transform);
            camera.popupCamera = Obj("PopupCamera", camera, false);
        }
        if (PopupManager.Instance == null) New<PopupManager>("PopupManager");
        if (DataManager.Instance != null) return DataManager.Instance;
        var data = New<DataManager>("DataManager");
        if (!title) UnityEngine.Object.DontDestroyOnLoad(data);
        return data;
    }

    static void Title()
    {
        var data = Kept(true);
        var title = New<TitleScene>("Title");
        title.gameObject.AddComponent<Camera>();
        title.dataManager = data;
        title.soundManager = New<SoundManager>("SoundManager", title);
        title.titleSound = Sound(title.soundManager, "TitleSound");
        title.lobbySound = Sound(title.soundManager, "LobbySound");
        title.introObj = Obj("Intro", title);
        title.introText = Text("IntroText", title.introObj.transform);
        title.scrMedia = New<MediaPlayerCtrl>("IntroVideo", title.introObj.transform);
        title.animator = title.gameObject.AddComponent<Animator>();
        title.introTouchBtn = Button("introTouchBtn", title, "OnScreenTapAtIntro", title.gameObject);
        title.bossText = Text("BossText", title);
        title.ShowCharacter = Rows(i => Obj("ShowCharacter" + i, title));
        title.BossBtn = Button("BossBtn", title, "OnBossBtn", title.gameObject).GetComponent<BoxCollider>();
        title.StageBtn = Button("StageBtn", title, "OnStageBtn", title.gameObject).GetComponent<BoxCollider>();
        title.StoreBtn = Button("StoreBtn", title, "OnStoreBtn", title.gameObject).GetComponent<BoxCollider>();
        title.Counsel = New<BoxCollider>("Counsel", title);
        title.logo_021 = Obj("logo_021", title);
        title.logo_021.AddComponent<MeshRenderer>();

        var award = New<ClickAward>("ClickAward");
        award.o1 = Panel("o1", award);
        award.o2 = Panel("o2", award);
        Button("AwardBtn", award, "GetAwardDiamond", award.gameObject);
    }

    static GameObject Panel(string name, Component parent)
    {
        var panel = Obj(name, parent, false);
        panel.AddComponent<CloseTanchuang>();
        Button(name + "Close", panel.transform, "Closes", panel);
        return panel;
    }

    static void MainMenu()
    {
        Kept(false);
        var scene = New<MainMenuScene>("MainMenu");
        scene.slide = scene.gameObject.AddComponent<UITouchSlide>();
        scene.soundManager = New<SoundManager>("SoundManager", scene);
        scene.lobbySound = Sound(scene.soundManager, "LobbySound");

        var upper = scene.upperViewManager = New<UpperViewManager>("UpperView", scene);
        upper.jewelText = Text("JewelText", upper);
        upper.equipBtn = scene.cc = New<CharacterEquipButton>("EquipBtn", upper);
        upper.equipBtn.tutorial = Obj("EquipTutorial", upper.equipBtn, false);

        var pilots = scene.pilotManager = New<PilotManager>("Pilots", scene);
        pilots.pilots = Rows(i => Obj("Pilot" + i, pilots));
        pilots.locks = Rows(i => Obj("PilotLock" + i, pilots));

        var lower = scene.lowerViewManager = New<LowerViewManager>("LowerView", scene);
        lower.gameObject.AddComponent<Animator>();
        lower.partsSelect = New<PartsSelect>("PartsSelect", lower);
        lower.partsSelect.sprites = new[] { New<tk2dSprite>("PartsSprite", lower.partsSelect) };
        var slots = lower.charSlotState = New<CharacterSlotState>("CharacterSlots", lower);
        slots.MainCharacterList = Rows(i => new CharacterSlotState.PilotObject { pilot = Obj("MainPilot" + i, slots) }).ToList();
        slots.SubCharacterList = Rows(i => new CharacterSlotState.PilotObject { pilot = Obj("SubPilot" + i, slots) }).ToList();
        slots.mainName = Text("MainName", slots);
        slots.subName = Text("SubName", slots);
        lower.slotView = New<PackageSlot>("PackageSlot", lower);
        lower.slotView.sprites = new[] { New<tk2dSprite>("PackageSprite", lower.slotView) };
        lower.slotView.colliders = new[] { New<BoxCollider>("PackageButton", lower.slotView) };
        lower.scoreText = Text("ScoreText", lower);
        lower.indigator = Obj("IndigatorPlace", lower).transform;
        lower.moveObj = Obj("MoveObj", lower);
        lower.scoreObj = Obj("ScoreObj", lower);
        lower.activeCheck = Obj("ActiveCheck", lower, false);
        Button("MainSelectBtn", lower, "MainCharacterSelectBtn", lower.gameObject);
        Button("SubSelectBtn", lower, "SubCharacterSelectBtn", lower.gameObject);
        Button("ReadyBtn", lower, "OnReayBtnDown", scene.gameObject);

        var info = lower.normalInfo = New<NormalInfoText>("NormalInfo", lower);
        info.sprite = New<tk2dSlicedSprite>("NameBack", info);
        info.sprite2 = New<tk2dSlicedSprite>("FuelBack", info);
        info.sprite3 = New<tk2dSlicedSprite>("PowerBack", info);
        info.nameText = Text("NameText", info);
        info.nameText2 = Text("FuelText", info);
        info.nameText3 = Text("PowerText", info);
        info.star = Rows(i => Obj("Star" + i, info));
        info.imgSprite = New<tk2dSprite>("PilotImage", info);
        Button("QuickPackageBtn", info, "OnQuickPackage", info.gameObject);

        scene.indigator = New<UnitIndigator>("Indigator", scene);
        scene.indigator.text = Text("IndigatorText", scene.indigator);
        scene.unitManager = New<UnitManager>("Units", scene);
        scene.unitControlManager = New<UnitControlManager>("UnitControl", scene);
        scene.slideMove = New<SlideMove>("SlideMove", scene);
        scene.slideMove.target = pilots.transform;
        var stage = scene.stageStepManager = New<StageStepManager>("StageStep", scene);
        var line = New<LineEffect>("StageTitle", stage);
        line.animset = line.gameObject.AddComponent<Animator>();
        line.randomText1 = Text("RandomText1", line);
        line.randomText2 = Text("RandomText2", line);
        stage.stageTitle = line.gameObject;
        stage.stageTitle.SetActive(false);
        New<StepManager>("StepManager", scene);
        var character = scene.characterInfoMgr = New<CharacterInfoManager>("CharacterInfo", scene);
        character.nameText = Text("CharacterName", character);
        character.propertyButton = New<CharacterPropertyButton>("PropertyBtn", character);
        character.propertyButton.lockObj = Obj("PropertyLock", character.propertyButton);

        scene.GiftbagBtn1 = Button("GiftbagBtn1", scene, "MSmallGiftBag");
        scene.GiftbagBtn1.AddComponent<MinGiftbag>().GiftbagBtn1 = scene.GiftbagBtn1;
    }

    static T Popup<T>(string name) where T : BasePopup, new()
    {
        var popup = New<T>(name);
        Button(name + "Ok", popup, "OnOk", popup.gameObject);
        Button(name + "Close", popup, "OnClose", popup.gameObject);
        return popup;
    }

    static GameObject ItemShop()
    {
        var popup = Popup<BasePopup>("ItemShop");
        popup.gameObject.AddComponent<ItemControl>().sprites = Rows(i => New<tk2dSprite>("ItemSprite" + i, popup));
        return popup.gameObject;
    }

    static GameObject EveryDayAttend()
    {
        var popup = Popup<EveryDayAttendPopup>("EveryDayAttend");
        popup.parent = Obj("Days", popup);
        popup.title = Text("AttendTitle", popup);
        popup.str = Text("AttendText", popup);
        popup.btn = Text("AttendButtonText", popup);
        popup.pos = Enumerable.Range(0, 7).Select(i => new Vector3(i * 100 - 300, 0, 0)).ToArray();
        var sub = popup.subPopup = New<AttendSubPopup>("AttendSub", popup);
        sub.rewardText = Rows(i => Text("AttendReward" + i, sub), 4);
        Button("AttendSubClose", sub, "OnClose", sub.gameObject);
        sub.gameObject.SetActive(false);
        return popup.gameObject;
    }

    static GameObject DayItem()
    {
        var item = Button("AttendDayItem", null, "OnClick").AddComponent<AttendDayItem>();
        item.dayText = Text("DayText", item);
        item.check = Obj("DayCheck", item);
        return item.gameObject;
    }

    static GameObject CardPanel()
    {
        var panel = New<CardManager>("CardPanel");
        var back = New<tk2dSprite>("BG", panel);
        panel.center = Obj("Center", back).transform;
        panel.cardPos = Enumerable.Range(0, 6).Select(i => new Vector3(i % 3 * 200 - 200, i / 3 * 260 - 130, 0)).ToArray();
        panel.CardPrefab = PlayerLoop.Prefab("Card", Card);
        panel.freeGet = Obj("FreeGet", panel);
        panel.BtnGetAll = Button("BtnGetAll", panel, "getAll", panel.gameObject);
        panel.BtnCancel = Button("BtnCancel", panel, "CloseObject", panel.gameObject);
        panel.BtnCancel.SetActive(false);
        panel.Price = Text("Price", panel);
        return panel.gameObject;
    }

    // The card's face is turned away until the card turns over.
    static GameObject Card()
    {
        var card = Button("Card", null, "OnClick");
        card.GetComponent<BoxCollider>().enabled = false;
        card.AddComponent<tk2dSprite>();
        var control = card.AddComponent<CardControl>();
        var face = New<InfoControl>("Face", control);
        face.transform.localEulerAngles = new Vector3(0, 180, 0);
        control.icon = New<tk2dSprite>("Icon", face);
        control.countText = Text("Count", face);
        return card;
    }
}
