/*
 * Drives the title screen. Start first runs a build check: if it fails, the four menu colliders
 * are disabled and nothing else starts. Otherwise it shows ads, loads saved data, shows the chosen
 * character, and either plays the intro, skips it, or goes to the logo, depending on the saved
 * player mode and showIntro flag. The stage, boss and store buttons share a gate: until
 * DataManager.HaWeiYanZheng is true, each calls Huawei() and goes on only on 1. Stage and boss set
 * playerMode and load the next scene through NextScene.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class TitleScene : MonoBehaviour
{
	/// <summary>
	/// Created in Awake before the singleton check, so even a duplicate makes one; Huawei() calls
	/// through it.
	/// </summary>
	public AndroidJavaClass instance_JClass;

    /// <summary>
    /// Set by the first TitleScene to wake; OnDestroy clears it only while it still points to this
    /// one.
    /// </summary>
    public static TitleScene Instance { get; private set; }

    public Shader fontShader;

    public SoundManager soundManager;
    public GameSound lobbySound;
    public GameSound titleSound;

    public GameObject introObj;
    public tk2dTextMesh introText;
    public Animator animator;

    // 인트로 스크린 터치하여 메인 메뉴로 이동시키는 컬라이더
    public GameObject introTouchBtn;

    public DataManager dataManager;

    //인게임 터치시 btn 버튼
    public tk2dTextMesh bossText;


    public MediaPlayerCtrl scrMedia;


    public GameObject[] ShowCharacter;

    public BoxCollider BossBtn;
    public BoxCollider StageBtn;
    public BoxCollider StoreBtn;

    /// <summary>
    /// 意见反馈的按钮。
    /// </summary>
    public BoxCollider Counsel;

    public GameObject logo_021;
    public Texture2D mlogo_021;

    void Awake()
    {
		instance_JClass = new AndroidJavaClass ("com.unity.util.AndroidUtil");
        // A second instance destroys only this component (Destroy(this)), not its GameObject.
        if (Instance == null)
            Instance = this;
        else
            Destroy(this);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    void Start()
    {
        //为提审版本做限制。
        Debugger.Log(SDKControl.checkApk());
        // On a failed check Start returns here, so no ads, no Init, no data load and no intro
        // setup happen, and the disabled colliders leave the menu unusable.
        if (!SDKControl.checkApk())
        {
            Debugger.Log("版本号不对。。。。。");
            BossBtn.enabled = false;
            StageBtn.enabled = false;
            StoreBtn.enabled = false;
            Counsel.enabled = false;
            return;
        }

        ADControl.ShowAd(3);
        ADControl.ShowAd(13);

        Debug.Log("这里1");
        // Init must run before the playerMode and showIntro reads below, because it loads the
        // saved account data from PlayerPrefs.
        Init();
        ShowPlayer();

        soundManager.InstanceInit();

        titleSound.Init();
        titleSound.ResumeAll();

        introText.text = DataManager.Instance.GetString("ST_PIOLOT_UPGRADE_CINOPSIS");


        introTouchBtn.SetActive(false);

        // Any mode other than None means the player came back from a game mode. The mode is reset
        // to None and saved, and the animator goes to the logo state instead of the intro.
        if (DataManager.Instance.GetAccountData.playerMode != AccountData.PlayerMode.None)
        {
            Debug.Log("这里1");
            titleSound.PlayAudio("Main_BGM", true, eSoundType.FX);
            dataManager.GetAccountData.playerMode = AccountData.PlayerMode.None;
            animator.SetBool("Intro", false);
            animator.SetBool("Logo", true);
            DataManager.Instance.SaveToPlayerPrefabs();
        }
        else
        {
            Debug.Log("这里2");
            // showIntro is false only on the first run. It is then set true and saved, and the
            // intro plays. On later runs OnScreenTapAtIntro skips the intro at once.
            if (DataManager.Instance.GetAccountData.showIntro)
            {
                OnScreenTapAtIntro();
                titleSound.PlayAudio("Main_BGM", true, eSoundType.FX);
                Debug.Log("这里3");
            }
            else
            {
                DataManager.Instance.GetAccountData.showIntro = true;
                Debug.Log("这里4");
                DataManager.Instance.SaveToPlayerPrefabs();
    
                animator.SetBool("Intro", true);

            }
        }
        
        


        // The first sound player is retyped as BGM, and its volume follows the saved setting: 1
        // when on, 0 when off.
        if (soundManager.soundPlayerList != null)
        {
            soundManager.soundPlayerList[0].type = eSoundType.BGM;
            if (DataManager.Instance.GetAccountData.mBGMSound_On)
                soundManager.soundPlayerList[0].audio.volume = 1f;
            else
                soundManager.soundPlayerList[0].audio.volume = 0.0f;
        }
    }
    

    /// <summary>
    /// Also called from Start to skip the intro. It stops the video, clears both animator flags,
    /// and hides the intro object and its touch collider.
    /// </summary>
    public void OnScreenTapAtIntro()
    {
        titleSound.PlayAudio("Main_BGM", true, eSoundType.FX);
        scrMedia.Stop();

        titleSound.PlayOneShotAudio("Main_action", eSoundType.FX);
        animator.SetBool("Intro", false);
        animator.SetBool("Logo", false);
        introObj.SetActive(false);
        introTouchBtn.SetActive(false);
    }

    public void OnScreenTap()
    {
    }

    public void OnStageBtn()
    {
        // While HaWeiYanZheng is false, Huawei() must return 1; any other value only logs and
        // nothing happens. StartGame sets the flag, so later taps skip the call.
        if (dataManager.HaWeiYanZheng == false)
        {
            int iResult = Huawei();
            if (iResult == 1)
            {
                StartGame();
            }
            else
            {
                Debug.Log("验证失败.....");
            }
        }
        else
        {
            StartGame();
        }
    }

    void StartGame()
    {
        DataManager dataManagers = DataManager.Instance;
        // tutorialComplete is cast to int. Above 3 the two ads show before entering: 4 shows them,
        // 3 doesn't.
        int itutorialComplete = (int)dataManagers.GetAccountData.tutorialComplete.Value;
        if (itutorialComplete > 3)
        {
            ADControl.ShowAd(4);
            ADControl.ShowAd(15);
        }
        Debug.Log("进入游戏.......");
        DataManager.Instance.HaWeiYanZheng = true;
        titleSound.PlayOneShotAudio("Button_04", eSoundType.FX);
        DataManager.Instance.GetAccountData.playerMode = AccountData.PlayerMode.StageMode;
        NextScene();
    }

    public void OnBossBtn()
    {
        if (dataManager.HaWeiYanZheng == false)
        {
            int iResult = Huawei();
            if (iResult == 1)
            {
                StartBossGame();
            }
            else
            {
                Debug.Log("验证失败.....");
            }
        }
        else
        {
            StartBossGame();
        }
    }

    void StartBossGame()
    {
        titleSound.PlayOneShotAudio("Button_04", eSoundType.FX);
        
        DataManager dataManager2 = DataManager.Instance;
        dataManager2.HaWeiYanZheng = true;
        int itutorialComplete = (int)dataManager2.GetAccountData.tutorialComplete.Value;
        // Below 8, boss mode stays locked: bossText shows for two seconds via BossTextSplash and
        // no scene loads. At 8 or more, BossMode is set and the next scene loads.
        if (itutorialComplete < 8)
        {
            bossText.gameObject.SetActive(true);
            StartCoroutine(BossTextSplash());
        }
        else
        {
            dataManager2.GetAccountData.playerMode = AccountData.PlayerMode.BossMode;
            NextScene();
        }
    }

    IEnumerator BossTextSplash()
    {
        yield return new WaitForSeconds(2f);
        bossText.gameObject.SetActive(false);
    }
    public void OnStoreBtn()
    {
        if (dataManager.HaWeiYanZheng == false)
        {
            int iResult = Huawei();
            if (iResult == 1)
            {
                storebtn();
            }
            else
            {
                Debug.Log("验证失败.....");
            }
        }
        else
        {
            storebtn();
        }       
    }

    void storebtn()
    {
        dataManager.HaWeiYanZheng = true;
        titleSound.PlayOneShotAudio("Button_04", eSoundType.FX);
        // The store opens as a popup over this scene, and playerMode is left unchanged.
        PopupManager.Instance.OpenPopup("myPackageStore", 0, null, null, new object[0]);
    }
    void NextScene()
    {
        // Unused assets are freed and the GC is run before the loading overlay and the level load.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        CameraManager.Instance.ShowLoading(true, true);
        // When DateTimeCheck returns true, the attendance scene loads instead of the main menu.
        if (DataManager.Instance.GetAccountData.DateTimeCheck())
        {
            Application.LoadLevel("AttendanceScene");
        }
        else
        {
            Application.LoadLevel("MainMenu");
        }
    }

    public void PlayAnimation()
    {
        titleSound.PlayOneShotAudio("Button_04", eSoundType.FX);
        Application.LoadLevel("PlayAnimation");
    }

    public void OnIntroEnd()
    {
        
    }

    void Update()
    {
        // Escape is ignored while the loading overlay is active, so it can't call OnExit during a
        // scene change.
        if (CameraManager.Instance.loading.activeSelf == false)
        {
            if (Input.GetKeyDown(KeyCode.Escape) == true)
            {
                if (PayControl.Instance != null)
                {
                    PayControl.Instance.OnExit();
                }
            }
        }
    }

    void Init()
    {
        Debug.Log("不销毁.....");
        // Keeps dataManager's GameObject alive across scene loads, so the data loaded next stays
        // available in later scenes.
        DontDestroyOnLoad(dataManager.gameObject);
        dataManager.LoadToPlayerPrefabs();
        dataManager.GetGlobalGameData.currentSceneType = GlobalData.eSceneType.INIT_SCENE;

        bossText.gameObject.SetActive(false);

        // 게임 설정중 BGM상태를 가져옴.
        bool isMuteBGM = PayControl.Instance.GetMusicState();
        DataManager.Instance.GetGlobalGameData.packageStoreActive = false;

        // Wider screens are scaled down to 720 wide, keeping the camera's aspect: aspect 0.5625
        // gives 720 x 1280.
        if (Screen.width > 720)
        {
            Screen.SetResolution(720, (int)(720 / camera.aspect), true);
        }

        Application.targetFrameRate = 60;
    }

    // 画人物。
    void ShowPlayer()
    {
        // All character objects are hidden first, so only the one chosen below shows.
        for (int i = 0; i < ShowCharacter.Length; i++)
        {
            ShowCharacter[i].SetActive(false);
        }
        int Index = -1;
        DataTable dataTable = DataManager.Instance.dataTable;
        // Looks for the st_character row whose Index equals the saved mainCharacterIndex; if none
        // matches, row 0 is used. The row's Index is 1-based into ShowCharacter: Index 2 shows
        // ShowCharacter[1].
        for (int i = 0; i < dataTable.st_character.Count; i++)
        {
            if (dataTable.st_character[i].Index == (int)DataManager.Instance.GetAccountData.mainCharacterIndex.Value)
            {
                Index = i;
            }
        }
        if (Index < 0)
            Index = 0;
       int CharacterIndex =  dataTable.st_character[Index].Index;

        if (ShowCharacter == null)
            ShowCharacter[0].SetActive(true);
        else
            ShowCharacter[CharacterIndex-1].SetActive(true);
    }

    public void GiftBag()
    {
                //为提审版本做限制。
                if (SDKControl.checkApk())
                {
                    Debug.Log("弹礼包进入游戏;31");
                    DataManager.Instance.StarGiftBab(31, false, null, null);
                    DataManager.Instance.SaveToPlayerPrefabs();
                }
                else
                {
                    Debugger.Log("版本号不对。。。。。");
                    BossBtn.enabled = false;
                    StageBtn.enabled = false;
                    StoreBtn.enabled = false;
                    Counsel.enabled = false;
                }
                return;
    }

    /// <summary>
    /// Loads mLogo.png from StreamingAssets/Logo through WWW, waits for the download, then sets it
    /// as the main texture of logo_021's material.
    /// </summary>
    IEnumerator LoadLogo()
    {
        string logoFile = "mLogo.png";
        string filePath = Application.streamingAssetsPath + "/Logo/" + logoFile;
        WWW www = new WWW(filePath);
        yield return www;
        Debug.Log("图片名字。。"+www.texture.name);
        logo_021.GetComponent<MeshRenderer>().material.mainTexture = www.texture;
        Debugger.Log("图片width:" + Screen.width + ", 图片height:" + Screen.height);
    }
    public int Huawei()
	{
		// Returns the int from the static Java method; the button gate treats only 1 as a pass.
		return instance_JClass.CallStatic<int>("HuaWai", new object[0]);
	}
}
