/*
 * Controls the lobby scene and exposes itself through a static Instance. Start runs Init, waits
 * half a second, and hides the loading screen unless a tutorial popup is open. It then lets the
 * attendance popup show its rewards and shows the camera when a store, attendance or gift popup is
 * open. Init triggers gift bag 39 and maps tutorialComplete to a menu step. It then either clears
 * today's attendance flag, enables the package store or starts a tutorial. Finally it initialises
 * sound and the sub-managers while raising the loading percent. Update handles pilot slides and
 * the Escape key. The ready button stores the chosen characters and loads GameScene
 * asynchronously.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuScene : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy only when it still points at this object.
	/// </summary>
	public static MainMenuScene Instance {get; private set;}
	
	public UITouchSlide slide;	
	public SoundManager soundManager;
	public GameSound lobbySound;
	public UpperViewManager upperViewManager;
	public LowerViewManager lowerViewManager;
	public PilotManager pilotManager;
	public UnitIndigator indigator;
	public UnitManager unitManager;
	public UnitControlManager unitControlManager;
	public SlideMove slideMove;
	public StageStepManager stageStepManager;
	public CharacterInfoManager characterInfoMgr;
	public CharacterEquipButton cc;
	/// <summary>
	/// Guards the ready button so repeated presses start only one scene load.
	/// </summary>
	private bool loadScene;
	private bool bstageAllopen;
	
	private GameObject EveyDayPopup;

	public GameObject GiftbagBtn1;

	private void Awake()
	{
		DataManager data = DataManager.Instance;
		
		Debug.Log( "什么模式。。。" + data.GetAccountData.playerMode);
		
		if( Instance == null )
		{
			Instance = this;
		}
		else
		{
			// Only this component is destroyed; its GameObject remains.
			Destroy( this );
		}
	}
	
	private void OnDestroy()
	{
		if( Instance == this )
		{
			Instance = null;
		}
	}
	
	private IEnumerator Start()
	{		
		loadScene = false;
		Init();		
		
		yield return new WaitForSeconds( 0.5f );
		
		if( PopupManager.Instance.IsOpenPopup( "Tutorial" ) == false )
		{
			CameraManager.Instance.ShowLoading( false, true );
		}
		
		// Queues reward popups when the attendance popup has been opened.
		EveryDayContents();
		if( PopupManager.Instance.IsOpenPopup( "myPackageStore" ) ||
		   PopupManager.Instance.IsOpenPopup( "EveryDayAttend" ) ||
		   PopupManager.Instance.IsOpenPopup( "GiftBag" ) )
		{
			CameraManager.Instance.ShowCamera( true );
		}
		PopupManager.Instance.IsWarringCheck();


	}
	
	private void Init()
	{
		
		DataManager data = DataManager.Instance;
		Debug.Log("主界面弹礼包游戏过关(返回仓库);39");		
		data.StarGiftBab(39);		
		DataManager.Instance.SaveToPlayerPrefabs();
		int tutorialComplete = ( int )data.GetAccountData.tutorialComplete;
			
		// tutorialComplete 0 or 3 maps to LOBBY, 6 to OPEN_UPGRADEPOPUP and 8 to GO_STAGESELECT;
		// other values leave the step unchanged.
		if( tutorialComplete == 0 || tutorialComplete == 3) 
		{
			data.GetStepData.mainMenuStep = GlobalData.MAINMENU_STEP.LOBBY;
		}
		
		if( tutorialComplete == 6 ) 
		{
			data.GetStepData.mainMenuStep = GlobalData.MAINMENU_STEP.OPEN_UPGRADEPOPUP;
		}
		
		if( tutorialComplete == 8 ) 
		{
			data.GetStepData.mainMenuStep = GlobalData.MAINMENU_STEP.GO_STAGESELECT;
		}		
		
		
		// Only one branch runs. Attending today just clears the flag. Otherwise the store is
		// enabled when it is off and the value is not 0, 3, 6 or 8; failing both, TutorialStart
		// runs. For example, value 4 with the store already on starts Tutorial02.
		if( data.GetAccountData.dateData.todayAttend == true ) 
		{
			data.GetAccountData.dateData.todayAttend = false;
			data.SaveToPlayerPrefabs();

		}
		else if( data.GetGlobalGameData.packageStoreActive == false &&
		    tutorialComplete != 0 &&
		    tutorialComplete != 3 &&
		    tutorialComplete != 6 &&
		    tutorialComplete != 8 )
		{
			data.GetGlobalGameData.packageStoreActive = true;
		}
		else
		{			
			TutorialStart();


		}
		
		// After this check packageStoreActive is true whichever branch ran above.
		if( data.GetGlobalGameData.packageStoreActive == false ) 
		{			
			data.GetGlobalGameData.packageStoreActive = true;
		}		
		
		// The loading bar moves to 20, then 70 after the pilot manager and 100 after the unit list
		// is built.
		CameraManager.Instance.SetLoadingPercent( 20.0f );
		data.GetInGameData.InGameInit();
		data.GetGlobalGameData.currentSceneType = GlobalData.eSceneType.MAINUI_SCENE;
		data.GetStepData.inMainMenuStep = GlobalData.IN_MAINMENU_STEP.INLOBBY;
		
		soundManager.InstanceInit();
		lobbySound.Init();
		lobbySound.PlayAudio( "BGM_Lobby", true, eSoundType.BGM );
		pilotManager.Init();
		CameraManager.Instance.SetLoadingPercent( 70.0f );
		lowerViewManager.Init();
		upperViewManager.Init();
		stageStepManager.Init();		
		
		unitManager.CreateAllCharacterList();
		CameraManager.Instance.SetLoadingPercent( 100.0f );
		
		// Runs after the step values are set and every manager is initialised.
		StepManager.Instance.StepUpdate();
		
		CharacterInit();
		
	}
	
	/// <summary>
	/// Opens the package store when tutorialComplete is nonzero; otherwise it starts the tutorial.
	/// </summary>
	private void PacakagePopup() 
	{
		DataManager data = DataManager.Instance;
		
		int tutorialComplete = ( int )data.GetAccountData.tutorialComplete;
		
		if( tutorialComplete != 0 ) //튜토리얼 진행 중이 아니면 팝업 오픈
		{
			DataManager.Instance.GetGlobalGameData.packageStoreActive = true;

			PopupManager.Instance.OpenPopup( "myPackageStore", 0, null, null );

		}
		else//튜토리얼 시작
		{
			TutorialStart();
		}		
	}
	
	private void TutorialStart()
	{
		DataManager data = DataManager.Instance;
		int tutorialComplete = ( int )data.GetAccountData.tutorialComplete;
		Debug.Log("输出的数量。。。。" + tutorialComplete);
		// Each recognised tutorial value opens a Tutorial popup with its own key; values other
		// than 0, 3, 4, 6 and 8 open nothing.
		if( tutorialComplete == 0 )//파일럿 선택 튜토리얼
		{
			PopupManager.Instance.OpenPopup( "Tutorial", 0, null, null, "Tutorial01");
			
			GameTutorial.NextStep();
			Debug.Log("这里。。。。Tutorial01");
			ADControl.ShowAd( 1 );
			
		}
		else if ( tutorialComplete == 3 || tutorialComplete == 4 )//강화 튜토리얼
		{			
			// Before the upgrade tutorial, both 3 and 4 force main slot 1 and sub slot 0.
			data.GetAccountData.SaveMainCharacterSlot( 1 );
			data.GetAccountData.SaveSubCharacterSlot( 0 );
			
			PopupManager.Instance.OpenPopup( "Tutorial", 0, null, null, "Tutorial02" );
			GameTutorial.NextStep ();
			data.GetInGameData.stageSelectIndex = 0;			
			Debug.Log("这里。。。。Tutorial02" );
		}
		else if( tutorialComplete == 6 )//보석 튜토리얼
		{				
			PopupManager.Instance.OpenPopup( "Tutorial", 0, null, null, "Tutorial03" );
			GameTutorial.NextStep ();
			data.GetInGameData.stageSelectIndex = 0;			
			Debug.Log("这里。。。。Tutorial03");
		}
		else if( tutorialComplete == 8 )//스테이지 튜토리얼
		{			
			// Outside BossMode this opens BossTutorial without advancing the tutorial step;
			// BossMode opens Tutorial04 and advances.
			if( data.GetAccountData.playerMode != AccountData.PlayerMode.BossMode ) 
			{
				PopupManager.Instance.OpenPopup( "Tutorial", 0, null, null, "BossTutorial" );
				Debug.Log("这里。。。。BossTutorial");
			}
			else
			{
				PopupManager.Instance.OpenPopup( "Tutorial", 0, null, null, "Tutorial04" );
				GameTutorial.NextStep ();
				Debug.Log("这里。。。。Tutorial04");
			}
			
			data.GetInGameData.stageSelectIndex = 0;			
			
		}			
	}

	private void Update()
	{
		// Both directions play the slide sound, move the pilot and re-render the character info
		// for the new current pilot.
		if( slide.SlideDirection == UITouchSlide.Direction.LEFT ) 
		{
			lobbySound.PlayOneShotAudio( "UI_Slide", eSoundType.FX );
			pilotManager.PilotSlideMove( UITouchSlide.Direction.LEFT );
			CharacterRender();
		}
		else if( slide.SlideDirection == UITouchSlide.Direction.RIGHT )
		{
			lobbySound.PlayOneShotAudio( "UI_Slide", eSoundType.FX );
			pilotManager.PilotSlideMove( UITouchSlide.Direction.RIGHT );
			CharacterRender();
		}

		slideMove.SlideMoveUpdate();
		
		// Escape reaches PayControl only while the loading screen is hidden and a PayControl
		// instance exists.
		if( CameraManager.Instance.loading.activeSelf == false && 
		   Input.GetKeyDown( KeyCode.Escape ) && 
		   PayControl.Instance != null ) 
		{
			PayControl.Instance.OnExit();
		}
	}

	public void CharacterRender()
	{		
		characterInfoMgr.Render( pilotManager.CurrentPilot );
		characterInfoMgr.propertyButton.Render( pilotManager.CurrentPilot );		
	}
	
	public void OnReayBtnDown()
	{
		if( loadScene == true ) return;
		
		loadScene = true;
		CameraManager.Instance.ShowLoading( true, true );
		lobbySound.PlayOneShotAudio( "Button_01", eSoundType.FX );
		// Stores character Index values, not table rows, with 0 for an empty slot.
		DataManager.Instance.GetInGameData.mainCharIndex = lowerViewManager.GetMainCharaterIndex();
		DataManager.Instance.GetInGameData.subCharIndex = lowerViewManager.GetSubCharacterIndex();
		StartCoroutine( OnReadyAnim() );
	}
	
	private IEnumerator OnReadyAnim()
	{		
		// One frame passes after ShowLoading before units are destroyed and popups are released.
		yield return 0;		
		unitControlManager.DestroyAll();
		PopupManager.Instance.Release();		
		yield return Application.LoadLevelAsync( "GameScene" );
	}
	

	
	void OnApplicationPause(bool pauseStatus)
	{
		// Nothing happens while loading is shown; on resume, a true DateTimeCheck switches to
		// AttendanceScene.
		if( CameraManager.Instance.loading.activeSelf == true )
		{
			
		}
		else  if ( pauseStatus == false && DataManager.Instance.GetAccountData.DateTimeCheck() )
		{
			Application.LoadLevel( "AttendanceScene" ); //출석씬 로드.
	
		}
		
	}

	private void EveryDayContents()
	{
		EveyDayPopup = PopupManager.Instance.FindSavePrefab( "EveryDayAttend" );
		// When no saved attendance popup exists, no rewards are queued.
		if( EveyDayPopup != null )
		{
			EveryDayAttendPopup popup = EveyDayPopup.GetComponent<EveryDayAttendPopup>();
			popup.SetContents();
		}
	}

	/// <summary>
	/// 기능별 팝업 체크
	/// </summary>
	/// <param name="state">팝업 상태.</param>
	public void OpenPopupState( PopupManager.POPUP_STATE state )
	{
		// Only the TUTORIAL state has handling; other states do nothing.
		switch( state )
		{
		case PopupManager.POPUP_STATE.TUTORIAL: 
			{
				upperViewManager.equipBtn.TutorialOpen();
			}break;
		}
	}

	public void CharacterInit()
	{

		int index = -1;
		DataTable data = DataManager.Instance.dataTable;

		// There is no break, so the last matching row wins; with no match, row 0 is used.
		for( int i = 0; i < data.st_character.Count; ++i ) 
		{
			if( data.st_character[ i ].Index != ( int )DataManager.Instance.GetAccountData.mainCharacterIndex )
			{
					continue;
			}
				
				index = i;
		}
				
			if( index < 0 ) 
			{
				index = 0;
			}
			characterInfoMgr.Init( index );
			characterInfoMgr.Render( index );

			// The character info panel is visible only in the INLOBBY step.
			if( DataManager.Instance.GetStepData.inMainMenuStep != GlobalData.IN_MAINMENU_STEP.INLOBBY )
			{
				characterInfoMgr.gameObject.SetActive( false );
			}
			else
			{
				characterInfoMgr.gameObject.SetActive( true );
			}
	}

	/// <summary>
	/// 나중에 사용 할 수 잇기 떄문에 제거하지 않음.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="indexList">Index list.</param>
	private void QuickPackage( int index, List< int > indexList )
	{
	}

	/// <summary>
	/// 소액 결제 팝업 이벤트(대기실)
	/// </summary>
	public void MSmallGiftBag()
	{
		// Triggers gift bag 15, clears CloseBox and saves.
		DataManager data = DataManager.Instance;
		Debug.Log("幸运小礼包弹礼包");		
		data.GiftBag(15);		
		DataManager.Instance.GetAccountData.CloseBox = false;
		DataManager.Instance.SaveToPlayerPrefabs();
	}
}
