/*
 * Drives the game's main menu. Start looks up the components on the GameCenter object, builds a
 * table of 30 panel slots and then opens either the entrance flow or the main menu, so it must run
 * before any other method here. Navigation goes through ActivatePanel: it hides every panel and
 * shows one. It records in panels_source which panel was visible before, so Back can return there,
 * and CheckLoop keeps those records from forming a cycle. Each activation also toggles the summary
 * overlay, runs per-panel refresh hooks and restarts a fade overlay that HandleScreenEffect clears
 * over 0.75 seconds. A one-time cue stat correction for existing players sets a flag, and
 * HandleCueAutoCorrect reports it once the main menu has been showing for 2.5 seconds.
 */
using UnityEngine;

public partial class ScGameMenu: MonoBehaviour
{   
	private const E_LICENCE gameLicence               = E_LICENCE.LICENCE_PRO;

	/// <summary>
	/// Indices into panels and panels_source. They do not follow screen order (game type is 1,
	/// single player is 3), and Start sizes both arrays to 30, so PanelNoSpin at 29 is the highest
	/// index that fits.
	/// </summary>
	private const int panelNoMainMenu                 = 0;
	private const int panelNoSinglePlayer             = 3;
	private const int panelNoGameType                 = 1;
	private const int panelNoPlayerType               = 2;
	private const int panelNoPlayerAvatar             = 4;
	private const int panelNoLoading                  = 5;
	private const int panelNoHowTo                    = 6;
	private const int panelNoBuy                      = 7;
	private const int panelNoCredits                  = 8;
	private const int panelNoGameCenter              = 9;
	private const int panelNoConfig                   = 10;
	private const int panelNoAchievment               = 11;
	private const int panelNoChooseClub               = 12;
	private const int panelNoPlayerUnlock             = 13;
	private const int panelNoGameTypeUnlock           = 14;
	private const int panelNoSettings                 = 15;
	private const int panelNoStatEx                   = 16;
	private const int panelNoFreeCoins                = 17;
	private const int panelNoTimeMode                 = 18;
	private const int PanelGameGuideLinesModes        = 19;
	private const int panelNoGameCount                = 20;
	private const int panelNoProgress                 = 21;
	private const int panelNoEnterance                = 22;
	private const int panelNoFreeApps                 = 23;
	private const int panelNoCue                      = 24;
	private const int panelNoCoinBuy                  = 25;
	private const int panelNoLanguage                 = 26;
    private const int panelNoNotification             = 27;
    private const int PanelNoSinglePlayerGameModes    = 28;
    private const int PanelNoSpin                     = 29;
    /// <summary>
    /// A second numbering that reuses the values 1, 2 and 3. Used as an index into panels, these
    /// land on the same slots as panelNoGameType, panelNoPlayerType and panelNoSinglePlayer.
    /// </summary>
    private const int panelNoMainGameType             = 1;
    private const int panelNoMainMatchType            = 2;
    private const int panelNoMainMatchPlayClassic     = 3;
    private GameObject UpgradeCueAssets;
    private GameObject UpgradeXPMiltipAssets;
    private GameObject UpgradeCueSprite;
    private GameObject UpgradeCueTitle;

	/// <summary>
	/// Divisors that map counts onto the 0 to 1 slider range in SetGameSliders: 2 games gives 2 /
	/// 10 = 0.2, and 10 points per game gives 10 / 50 = 0.2.
	/// </summary>
	private const float GAME_COUNT_SLIDER_SCALE       = 10.0f;
	private const float POINT_COUNT_SLIDER_SCALE      = 50.0f;
	private const int ANSWER_OK                       = 1;
	private const int ANSWER_CANCEL                   = 2;
	private  float load_time;
	private int clickCount                            = 0;
	private int panelCount                            = 0;
	private int avatarCount                           = 0;
	private int achievementsCount                     = 0;

	private E_MENU_GAME_SELECTION_MODE menuGameSelectionMode;
	private ScQuestionBox QuestionBox                 = null;
    private ScCueUpgradeController CueMCV             = null;

	private CloseMessageBoxCallback OnCloseMessageBoxCallBack = null;
	private ScPrizeGenerator PrizeGenerator           = null;
	private  Vector3 clubButtonOriginalScale          = new Vector3();  
	private UIDraggablePanel DragablePanelClubs;
	private UIDraggablePanel DragablePanelMainMenuItems;
	private int ad_show_once                          = 0;
	private GameObject single_player_cue              = null;
	private GameObject multi_player_cue               = null;
	private GameObject main_menu_cue                  = null;

	int  avatarCindy           = 0;
	int  avatarKate;
	int  avatarMaggie;
	int  avatarFree;
	int  avatarWill;
    int  avatarXavier;

    // core objects
	ScGameData gameData                               = null;

	CLiveUserPlayServicesBase   GameCenter           = null;
	CEtcBase                    Etc                    = null;
	ScGameCenterDataObject      GameCenterData         = null;
	ScAchivement                GameAchv               = null;
	ScPlayerStore               GamePlayerStore        = null;
	CStoreKitBase               GameStoreKit           = null;
	ScMusic                     GameMusic              = null;

	ScAdChartBoost              AdMain                 = null;
	ScAdAppLovin                AdAppLovin             = null;
	ScUnityAds                  AdUnity                = null;
	ScTimeService               TimeService            = null;
    ScShake                     ShakeScript            = null;
    ScAdColony                  AdColonyObj            = null;

	E_GAME_PLAYER_TYPE gamePlayerType;
	E_GAME_TYPE gameType                              = E_GAME_TYPE.GAME_TYPE_8_BALL;
	int gameCount;
	int pointPerGameCount;
	bool isLocalMpGame                               = false;
	E_SHOT_DURATION gameShotDuration                  = E_SHOT_DURATION.SHOT_DURATION_SHORT;

	GameObject panelSummary                           = null;
    
	/// <summary>
	/// panels holds the root object of each panel by index. panels_source[i] is the panel that was
	/// visible when panel i was last opened, and Back reads it to decide where to return.
	/// </summary>
	GameObject[] panels                               = null;
	int[] panels_source                               = null;
	GameObject[] avatars                              = null;
	GameObject[] avatarsThumbs                        = null;
    UIFilledSprite spriteOppent                     = null;
    UILabel labelOpponent                           = null;
	GameObject[] avatarPlayerLabels                   = null;
	/// <summary>
	/// Indexed first by panel and then by slot. Start gives every panel ten slots but looks up only
	/// one sprite for the main menu and four for the game type panel.
	/// </summary>
	GameObject[][] paidSymbols                        = null;
	GameObject[] achievements                         = null;
	GameObject[] clubs                                = null;

	GameObject panelPoint                             = null;

	GameObject avatarPanelLabel                       = null;
	GameObject musicObj                               = null;
	GameObject panelMessageBox                        = null;
	GameObject playerSelectionOkBtn                   = null;
	GameObject panelMoney                             = null;
	GameObject panelFreeCoin                          = null;
	GameObject rateAppButtonAtFreeCoins               = null;
	GameObject panelClub                              = null;
	GameObject BuyRemoveAdButton                      = null;
	GameObject BuyRemoveAdButtonBack                  = null;
    GameObject  free_video_game_object                = null;


    UILabel  mainMenuCoinLabel                    = null;
    UISprite mpAvatar                             = null;
    UITexture mainMenuTexture                        = null;
    UITexture singlePlayerThumbForLocalPlayer     = null;
    UITexture multiPlayerThumbForLocalPlayer      = null;
    UITexture multiPlayerThumbForRemotePlayer     = null; 
    UITexture previewTexture                      = null;
    GameObject screenEffect                          = null;

	int[] avatarsClicked                             = null;
	int[] avatarsSelected                            = null;
	UICheckbox firstPlayerRandomize                  = null;
    bool loadAtStartup                              = true;
    bool gameGuideLinesEn                           = true;
    E_CLUB_IND clubInd                              = E_CLUB_IND.CLUB_IND_NEW_YORK;
    //Loading Level
	bool LoadLevelOnClick                             = false;
	int sourcePanelForBuy                             = -1;
	/// <summary>
	/// Set by ActivatePanel to the last panel requested as active, whereas GetActivePanel reports
	/// what is actually visible.
	/// </summary>
	int activePanel                                   = 0;
	bool LoadLevelInit                                = false;
	float LoadLevelInitTime                           = 0.0f;
	int LevelToBeLoaded;
    	
	bool findAliasStarted                            = false;
	bool findMPGameResult                            = false;
	float findMPGameTime                             = -1.0f;
	float findMPGameTimeout                          = 200.0f;
	int  Answer;
	int  panelBuySource                              = -1;
	bool AnswerWaiting                               = false;
    int player_wanted_unlock                        = -1;
    int game_type_wanted_unlock                     = -1;
    int last_avatar_click                           = -1;
	
	E_QUESTION_TYPE questionType;

	GameObject MPStat                                 = null;                                                                 
	GameObject MPLocalPlayerLevel                     = null;
	GameObject MPLocalPlayerCoin                      = null;
	GameObject MPRemotePlayerLevel                    = null;
	GameObject MPRemotePlayerCoin                     = null;
    /// <summary>
    /// cue_level_auto_corrected is raised by HandlePlayerCueUpgradeForOlderPlayers and cleared once
    /// the notice is shown. cue_level_auto_correct_start marks that the main menu has been seen, so
    /// the 2.5 second delay can start.
    /// </summary>
    bool cue_level_auto_corrected                   = false;
    bool cue_level_auto_correct_start               = false;

	GameObject progress_circle                       = null;
	GameObject progress_percent                      = null;
	GameObject progress_title                        = null;
	bool freeAppAskPerSession                        = false;
	ScInternetConnCheck internetConn                 = null;

	int[] avatar_eligibilty_contine                  = null;

    /// <summary>
    /// Timing for the fade overlay: StartScreenEffect stamps the start time and clears
    /// screen_effect_complete, and HandleScreenEffect fades the overlay out over
    /// screen_effect_period seconds.
    /// </summary>
    float screen_effect_start_time;
    float cue_level_auto_corrected_time              = -1.0f;
    float screen_effect_period                       = 0.75f;
    bool screen_effect_complete                      = true;
    float date_query_time                            = -1.0f;
    int  UpdateCount                                = 0;
    bool caromType                                 = false;
    int playerAvartSelectInd                      = -1;

	E_SINGLE_PLAYER_GAME_MODE SinglePlayerMode;
	int         SourcePanelForPlayer                = 0;


    bool mpTimeoutCheck                             = false;
    bool mpMatchFoundFailed                         = false;
    float fill_counter                               = 0;
    float fill_direction                             = 1.0f;

	float match_wait_mean_duration                   = 60;
	float match_wait_duration_std                    = 5;
	float match_start_wait_ref_time;
    float match_duration                             = 20;

    ScGameMenu.E_MP_MATCH_MAKE_STATE mp_match_state;

    float player_data_wait_ref_time                  = -1;
    float player_data_wait_duration                  = 5;

    float get_remote_player_time                     = 0;
    int   mp_avatar_sprite_ind                       = 0;
    int   mp_stat_text_ind                           = 0;

    private int current_index                        = 0;
    private float last_club_panel_pos_x              = 0;
    private UICenterOnChild grid_centered_script     = null;

    private bool prev_purshace_queried               = false;
    private float ProductQueryTime                   = -10;

	private float message_duration                   = 4.0f; // in seconds
	private float message_show_time;

	private float sprite_display_duration;
	private int sprite_ind;
	private float sprite_rotation_rate = 360.0f * 2;
	private string[] sprites_to_be_animated = null;
	private bool SpriteAnimateEn = false;
	private float sprite_animation_ref_time = -1;
	private float delayed_single_player_ref_time = -1;

    private int[] players_allowed                    = null;
    private float delayed_single_player_duration;

    private UIFilledSprite sprite_for_local_player      = null;
    private UIFilledSprite sprite_for_remote_player     = null;

    private Texture2D LocalPlayerTexture = null;
    private Texture2D RemotePlayerTexture = null;

    private int photo_parent_panel;

    private bool wait_for_review = false;
    private bool add_review_coin  = false;
    private float add_review_coin_time = -1;
    private float time_for_free_coin = 1800;
   

	private GameObject center_obj = null;
	private float lastCenterTime = -1.0f;

    private bool AdShowEn = false;
    private bool AdChartBoostShowEn = false;
    private bool AdColonyShowEn = false;
    private bool AdChartBoostMoreAppsEn = false;
    private bool AdAppLovinShowEn = false;

    private float AdTimeRef;

	private bool  progress_show_en   = false;
	private float progress_st_time;

	private bool mp_find_match_sound = false;
	private float mp_find_match_sound_ref;

	GameObject PanelEntraceLobby                                  = null;
	GameObject PanelEntraceLang                                   = null;

	private GameObject LangFlag                                   = null;
	private GameObject LangFlagSummary                            = null;

    private bool DiscountOnce                                     = false;


	/// <summary>
	/// Moves the game count and point count sliders to match the current counts. Nothing happens
	/// when the game count slider is not in the scene, because the point slider is only looked up
	/// inside that branch.
	/// </summary>
	private void SetGameSliders()
	{
		if(GameObject.Find("SliderGameCount")!= null )
		{
			UISlider slider = GameObject.Find("SliderGameCount").GetComponent <UISlider>();
			if(slider != null )
			{
				// ForceUpdate is called after each assignment so the slider redraws at the new
				// position right away.
				slider.sliderValue = gameCount / GAME_COUNT_SLIDER_SCALE;
				slider.ForceUpdate();
			}
			else
			{

			}
			if(GameObject.Find("SliderPointCount")!= null)
			{
				slider = GameObject.Find("SliderPointCount").GetComponent<UISlider>();
				if(slider != null )
				{
					slider.sliderValue = pointPerGameCount / POINT_COUNT_SLIDER_SCALE;
					slider.ForceUpdate();
				}
			}
		}
		else
		{

		}
	}
	/// <summary>
	/// Restores the default match setup: 2 games, 10 points per game, short shot duration, real
	/// player against AI, and 8 ball.
	/// </summary>
	private void  SetGameInitParams()
	{
		gameCount                       = 2;
		isLocalMpGame                   = false;
		gameShotDuration                = E_SHOT_DURATION.SHOT_DURATION_SHORT;
		pointPerGameCount               = 10;
		// Runs after gameCount and pointPerGameCount are assigned, so the sliders show the new
		// defaults rather than the old values.
		SetGameSliders();
		gamePlayerType                  = E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI;

		gameType                        = E_GAME_TYPE.GAME_TYPE_8_BALL;
		SetGameType(gameType);

		// Writes into avatarsSelected, so this method needs Start to have allocated that array
		// first.
		avatarsSelected[ 0 ]            = 6;
		avatarsSelected[ 1 ]            = avatarKate;
	}
   
	void OnEnable()
	{
	}
	
	/// <summary>
	/// Start is the only place where the panel, avatar and service references are set up. The order
	/// of its calls matters: the services must be found before the QuestionBox and the cue
	/// controller that use them, and the arrays must exist before SetGameInitParams fills them.
	/// ActivatePanel is only called in the final branch.
	/// </summary>
	void Start () 
	{
        load_time = Time.time;
		ad_show_once = 0;
		// Caps rendering at 30 frames per second while the menu is running.
		Application.targetFrameRate = 30;
		playerSelectionOkBtn     = GameObject.Find("btnOkSelect");
        free_video_game_object   = GameObject.Find("giftIndicator");
        // Looked up by name and cast from GetComponent, so the cast fails if btnSpin is missing or
        // lacks an ScShake component.
        ShakeScript = (ScShake)GameObject.Find("btnSpin").GetComponent("ScShake");

        SetVideoAvailable(false);
        SetMenuPlayerMode(E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_UNDEF);
        HandleMainMenuItemDependency();
		AdjustHowToSize();

		avatar_eligibilty_contine           = new int[50];
        loadAtStartup                      = true;
        clubButtonOriginalScale             = new Vector3();

        AdjustScreenSize();
        RemoveDublicates();
        InitPhotoLabels();

        // The GameCenter object holds most of the services: Etc, the live service and the store
        // kit come through its ScLiveUserPlayServices component, and the others are read straight
        // from its components.
        Etc                           = ( (ScLiveUserPlayServices)(GameObject.Find("GameCenter").GetComponent("ScLiveUserPlayServices"))).GetEtc();
		GameCenter                    = ( (ScLiveUserPlayServices)(GameObject.Find("GameCenter").GetComponent("ScLiveUserPlayServices"))).GetLiveService();
		GameCenterData                = (ScGameCenterDataObject)(GameObject.Find("GameCenter").GetComponent("ScGameCenterDataObject"));

		GameAchv                      = (ScAchivement)(GameObject.Find("GameCenter").GetComponent("ScAchivement"));
		GameAchv.SetGameMenuObject(this.gameObject);

		GamePlayerStore               = (ScPlayerStore)(GameObject.Find("GameCenter").GetComponent("ScPlayerStore"));  
		GameStoreKit                  = ( (ScLiveUserPlayServices)(GameObject.Find("GameCenter").GetComponent("ScLiveUserPlayServices"))).GetStoreKit();

		GameMusic                     = (ScMusic)(GameObject.Find("Music").GetComponent("ScMusic"));
        // AdMain stays null unless the main ad network is Chartboost.
        if( GetMainAd() == E_MAIN_AD.CHART_BOOST )
        {
		    AdMain                   = (ScAdChartBoost)(GameObject.Find("GameCenter").GetComponent("ScAdChartBoost"));
        }

		AdColonyObj                   = (ScAdColony)GameObject.Find("GameCenter").GetComponent("ScAdColony");
		AdColonyObj.SetGameMenuObject(this);

		AdAppLovin                    = (ScAdAppLovin)(GameObject.Find("GameCenter").GetComponent("ScAdAppLovin"));

		// each 24 hours, spin on wheel will be available

		TimeService                   =  (ScTimeService)(GameObject.Find("GameCenter").GetComponent("ScTimeService"));

        // 86400 seconds is 24 hours, the respin interval. The two delegates let the generator call
        // back into this menu when a respin becomes possible and when it needs the time until the
        // next spin.
        PrizeGenerator = new ScPrizeGenerator(GameMusic,86400,new OnRespin(OnRespin),new GetTimeToNextSpin(TimeToSpinGetter) );
        PrizeGenerator.Init(GameObject.Find("SpinController").GetComponent<ScSpinController>());
        PrizeGenerator.ResetSpinButtons();

		// Both observers receive each date the time service reports, so the spin timer and the
		// player store's free coin timer both follow network time.
		TimeService.AddObservers(new OnReceivedCurrentDate( PrizeGenerator.NetworkTimeObserver ) );
		// The player store times the free coins from the network date.
		TimeService.AddObservers(new OnReceivedCurrentDate( date => GameAchv.PlayerStore.getObject().setNetTime(true, date) ) );

        // The time service is only started for players who have played at least one match.
        if(GetLocalPlayer().matchCount > 0)
            TimeService.StartService();

		AdUnity                       = (ScUnityAds)(GameObject.Find("GameCenter").GetComponent("ScUnityAds"));
		AdUnity.SetGameMenuObject(this);

        // AdMain is assigned above only when Chartboost is the main ad network, so this call
        // is skipped when that branch has not run.
        if( AdMain != null )
            AdMain.SetOtherAd(AdAppLovin,AdUnity);

        SetVideoNotifiers(new OnVideoLoaded(OnPrizeVideoLoaded));
        
        SetPrices();

        // find cues in main and other panels
        single_player_cue       = GameObject.Find("cue_owned_single_player");
        multi_player_cue        = GameObject.Find("cue_owned_multi_player");
        main_menu_cue           = GameObject.Find("btnCues/icon_cue");

        CDisplayWidgets.Show(true);
        // The cue list is cached before Populate fills it from the player store.
        GameAchv.GetCuePresenter().CacheAllScrollView("PanelCueList/Grid",panelNoCoinBuy,panelNoConfig);

        GameAchv.GetCuePresenter().Populate(GameAchv.PlayerStore,true);

        ShowHideFreeCoinForOrbitalRunDownload();

        internetConn = (ScInternetConnCheck)GameObject.Find("GameCenter").GetComponent("ScInternetConnCheck");
        internetConn.SetEnabled(false);

        AdAppLovin.SetGameMenuObject(this);
		GameStoreKit.SetGameCtrlScript(this );
		
		
		GameCenter.SetMenuScript(this);


		SetVersion();

		InitPlayerObjects();
        ResetClubToInitial();
		ShowHideGameTypeObjects();
		clickCount                        = 0;
		LoadLevelOnClick                  = false;
		musicObj                          = GameObject.Find("Music");
		// All 30 source entries start at the main menu, so Back from a panel that was never opened
		// through ActivatePanel returns to the main menu.
		panelCount                    = 30;
		panels_source                 = new int[ panelCount ];

		for( int i = 0 ; i < panelCount ; i++ )
		{
			panels_source[ i ] = panelNoMainMenu;
		}

		panels                            = new GameObject[ panelCount ];
		panelPoint  = new GameObject();

		panels[ panelNoMainMenu ]         = GameObject.Find("Panel1");
		panels[ panelNoGameType ]         = GameObject.Find("PanelGameTypes");
		panels[ panelNoPlayerType ]       = GameObject.Find("PanelGameModes");
		panels[ panelNoSinglePlayer ]     = GameObject.Find("PanelAll");
		panels[ panelNoPlayerAvatar ]     = GameObject.Find("PanelSelectPlayers");
		panels[ panelNoLoading ]          = GameObject.Find("PanelOnStart");
		panels[ panelNoHowTo ]            = GameObject.Find("Panel6");
		panels[ panelNoBuy ]              = GameObject.Find("PanelStore");
		panels[ panelNoCredits ]          = GameObject.Find("Panel8");
		panels[ panelNoGameCenter ]       = GameObject.Find("PanelGameCenter");
		panels[ panelNoConfig ]           = GameObject.Find("Panel10");
		panels[ panelNoAchievment ]       = GameObject.Find("PanelAchivements");
		panels[ panelNoChooseClub ]       = GameObject.Find("PanelChooseClub");
		panels[ panelNoPlayerUnlock ]     = GameObject.Find("PanelPlayerUnlock");
		panels[ panelNoGameTypeUnlock ]   = GameObject.Find("PanelGameTypeUnlock");
		panels[ panelNoSettings ]         = GameObject.Find("PanelSettings");
		panels[ panelNoStatEx ]           = GameObject.Find("PanelStatEx");
		panels[ panelNoFreeCoins ]        = GameObject.Find("PanelFreeCoins");

		panels[ panelNoTimeMode ]         = GameObject.Find("PanelGameTimeModes");
		panels[ PanelGameGuideLinesModes] = GameObject.Find("PanelGameGuideLinesModes");
		panels[ panelNoGameCount ]        = GameObject.Find("PanelGameCount");
		panels[ panelNoProgress ]         = GameObject.Find("PanelProgress");
		
		panels[ panelNoEnterance ]        = GameObject.Find("PanelEnterance");
		panels[ panelNoFreeApps ]         = GameObject.Find("PanelFreeApps");
		panels[ panelNoCue ]              = GameObject.Find("PanelCue");
		panels[ panelNoCoinBuy ]          = GameObject.Find("PanelStoreBuyCoins");
        panels[ panelNoLanguage ]         = GameObject.Find("PanelLanguage");
        panels[ panelNoNotification ]     = GameObject.Find("PanelNotification");

        panels[ PanelNoSinglePlayerGameModes ]     = GameObject.Find("PanelSinglePlayerClubs");
        panels[ PanelNoSpin ]     = GameObject.Find("PanelSpin");

		panelSummary                      = GameObject.Find("PanelSummary");
		

        // The question box is created and suspended before the cue controller, because the cue
        // controller and GameAchv both receive it.
        QuestionBox                      = new ScQuestionBox("PanelQuestionBoxWithCallback");
        QuestionBox.AskQuestionSuspend();
        GameAchv.SetQuestionBox(QuestionBox,new StoreActivator(ActivateStoreCallBack));

        CueMCV                           = new ScCueUpgradeController(this,GamePlayerStore.getObject().getLocalPlayerCue(), "PanelCueUpgrade",GamePlayerStore,QuestionBox,new StoreActivator(ActivateStoreCallBack) );

        FindUpgradeAssets();
        CueMCV.Show();
		FindProgressObjects();

		FindDragablePanels();
        rateAppButtonAtFreeCoins = GameObject.Find("freeRatePoolClub");
        BuyRemoveAdButton = GameObject.Find("BuyRemoveAd");
        HandleAdRemoveButton();
		FindTexturesForLocalPlayer();
		FindTexturesForRemotePlayer();

		screenEffect = GameObject.Find("ScreenEffect");
		NGUITools.SetActive( screenEffect,false );
		panelFreeCoin = GameObject.Find("PanelFreeCoin");
		NGUITools.SetActive(panelFreeCoin,false);
		panelMoney  = GameObject.Find("PanelMoney");
		NGUITools.SetActive(panelMoney,true);
		panelMessageBox = GameObject.Find("PanelMessageBox");
		
		
		// Every panel row is given panelNoConfig slots. That constant's value, 10, is used here
		// only as a count.
		paidSymbols                       = new GameObject[ panelCount ][];
		
        MPStat                            = GameObject.Find("LbStat");
        MPLocalPlayerLevel                = GameObject.Find("PanelGameCenter/Panel/LbLevel1");
        MPLocalPlayerCoin                 = GameObject.Find("PanelGameCenter/Panel/LbScore1");
        MPRemotePlayerLevel               = GameObject.Find("PanelGameCenter/Panel/LbLevel2");
        MPRemotePlayerCoin                = GameObject.Find("PanelGameCenter/Panel/LbScore2");
        FindAchvObjects();
        FindClubObjects();
    
        for( int k = 0 ; k < panelCount ; k++)
        {
            paidSymbols[ k ]              = new GameObject[ panelNoConfig ];
        }
        
        for( int k = 0 ; k < panelCount ; k++ )
        {
            for( int j = 0 ; j < panelNoConfig ; j++ )
            {
                paidSymbols[ k ][j]       = new GameObject();
                paidSymbols[ k ][j]       = null;
            }
        }
        
        paidSymbols[ panelNoMainMenu ][ 0 ]                   = GameObject.Find("spritePaid1.0");
        paidSymbols[ panelNoGameType ][ 0 ]                   = GameObject.Find("spritePaid2.0");
        paidSymbols[ panelNoGameType ][ 1 ]                   = GameObject.Find("spritePaid2.1");
        paidSymbols[ panelNoGameType ][ 2 ]                   = GameObject.Find("spritePaid2.2");
        paidSymbols[ panelNoGameType ][ 3 ]                   = GameObject.Find("spritePaid2.3");
		panelPoint                        = GameObject.Find("PanelGameCount/Panel/PanelPoint");

		// panelNoTimeMode's value, 18, is reused as the number of avatar slots. Only indices for
		// which the store reports an AI player get a list object; the rest stay null.
		avatarCount                       = panelNoTimeMode;  
		avatarPlayerLabels                = new GameObject[2];
		avatarPlayerLabels[0]             = GameObject.Find("PanelPlayerList/lbPlayerNo1");
		avatarPlayerLabels[1]             = GameObject.Find("PanelPlayerList/lbPlayerNo2");
		avatarsClicked                    = new int[avatarCount];
		avatarsSelected                   = new int[2];
		avatars                           = new GameObject[avatarCount];
		// The avatars are the opponents' list slots, which LoadAllAiPlayers named by store index.
		for( int i = 0 ; i < avatarCount ; i++ )
			if( GamePlayerStore.getObject().isAiPlayer(i) ) avatars[i] = GameObject.Find("PanelPlayerList/Grid/" + i);
		avatarsThumbs                     = new GameObject[2];
		avatarsThumbs[0]                  = GameObject.Find("PanelAll/Panel/PanelCharacterThumb1");
		avatarsThumbs[1]                  = GameObject.Find("PanelAll/Panel/PanelCharacterThumb2");
		mpAvatar                          = GameObject.Find("PanelGameCenter/Panel/PanelCharacterThumb2/spriteThumb2").GetComponent<UISprite>();

        // Depends on avatarsThumbs[1] having been found a few lines above.
        spriteOppent                    = avatarsThumbs[1].GetComponentInChildren<UIFilledSprite>();
		labelOpponent                     = GameObject.Find("LbName2").GetComponent<UILabel>();

        mainMenuCoinLabel                 = GameObject.Find("lbLocalPlayerCoin").GetComponent<UILabel>();
        ShowMainMenuLevelAndCoin( false );

		// Seeds Unity's random generator from the seconds since startup.
		UnityEngine.Random.seed = (int)Time.time;     
		// Runs after avatarsSelected is allocated at two entries, which SetGameInitParams writes
		// into.
		SetGameInitParams();
		showSelectedAvatarThumbs();
        SetMPPlayerText(true);
        AdjustMainMenuPanelCliping();
		FindLangObject();

        // The entrance flow is shown on first entry, or when GetLang returns an empty string. If
        // InitPanelEntranceObjects returns false, the first entrance is recorded at once.
        // Otherwise the stored language is loaded, the tutorial flag is set and the main menu
        // opens.
        if( GetFirstEnterance() || GetLang() == string.Empty )
        {
            if( !InitPanelEntranceObjects() )
                SetFirstEnterance();
        }
        else 
        {
            LoadLang();
        	GameAchv.PlayerStore.getObject().setHasTutorial(true);

        	ActivatePanel( panelNoMainMenu ,true );
        }

		// panelPoint was replaced by the PanelGameCount lookup further up, so this call hides that
		// found object.
		NGUITools.SetActive( panelPoint , false );
		ShowMessage(false,string.Empty);

		Debug.Log("data path: " + Application.dataPath );
		InitEtcManager();
		InitPhotoLoad();
		// One-shot requests stored in PlayerPrefs: when the stored value matches, it is reset to 0
		// before acting, so the practice game or the achievements panel opens only once per
		// request.
		if( PlayerPrefs.GetInt("_take_tutorial") == 87654321 )
		{
			PlayerPrefs.SetInt("_take_tutorial",0);
			OnClickSinglePlayerPractice();
		}
        if (PlayerPrefs.GetInt("_performace_update") == 12345678)
        {
            PlayerPrefs.SetInt("_performace_update", 0);
            OnClickAchv();
        }
        Etc.HideActivityView();
        HandlePlayerCueUpgradeForOlderPlayers();
	}

	/// <summary>
	/// On Android the prize video notifier goes to AdColony; on all other platforms it goes to
	/// AppLovin.
	/// </summary>
	void SetVideoNotifiers( OnVideoLoaded val )
	{
		if( IsAndroid() )
			AdColonyObj.SetVideoLoadNotifier( val );
	    else
	    	AdAppLovin.SetVideoLoadNotifier( val );
	}

	/// <summary>
	/// Scales the local cue's power, spin and guide line to the player's level, once per player.
	/// The player store's correction flag is set whether or not the cue was changed, so later calls
	/// skip everything.
	/// </summary>
	public void HandlePlayerCueUpgradeForOlderPlayers()
	{
		int level = GameAchv.PlayerStore.getObject().getLevel((int)E_PLAYER_IND.PLAYER_IND_MAIN);
        
        if( GameAchv.PlayerStore.getObject().getCueUpgradeCorrection() == false )
        {
    		if( level > 1)//there is problem after upgrade in specs
    		{
    			// Lerp clamps level / 25 to the range 0 to 1, so level 10 gives 1 + 4 × 0.4 = 2.6,
    			// which is rounded up to 3, while level 25 or higher gives 5.
    			float value      = Mathf.Lerp(1.0f,5.0f,(float)level/(float)25);
    			int uv           = (int)Mathf.Ceil( value );
    			CCue cue         = GameAchv.PlayerStore.getObject().getLocalPlayerCue(); 
    			cue.setPower(uv);
    			cue.setSpin(uv);
    			cue.setGuideLine(uv);
    			cue.save();
    			// Picked up by HandleCueAutoCorrect, which shows the notice later instead of at
    			// startup.
    			cue_level_auto_corrected = true;
    		}
            
            GameAchv.PlayerStore.getObject().setCueUpgradeCorrection();
        }
	}

	/// <summary>
	/// Overrides the first club's entrance fee and sprite name each time Start runs, whatever the
	/// club store held before.
	/// </summary>
	void ResetClubToInitial()
	{
		if( GameAchv.GetClubStore() != null )
		{
			GameAchv.GetClubStore().Clubs[0].EntranceFee = 25;
			GameAchv.GetClubStore().Clubs[0].SpriteName = "London, Club Eye v2";
		}
	}

	/// <summary>
	/// Waits for the main menu to be visible before starting a timer. Once 2.5 seconds have passed
	/// and a correction was made, it shows the cue upgrade message once and clears the flag. Until
	/// then, each call returns without effect.
	/// </summary>
	void HandleCueAutoCorrect()
	{

		if( !cue_level_auto_correct_start )
		{
			if( GetActivePanel() == panelNoMainMenu)
			{
				cue_level_auto_correct_start = true;
				cue_level_auto_corrected_time = Time.time;
			}
			else
				return;
		}
        

		// Once the start is recorded, cue_level_auto_corrected_time no longer changes, so the 2.5
		// seconds count from the first time the main menu was seen.
		if( cue_level_auto_corrected && (Time.time - cue_level_auto_corrected_time) > 2.5f ) 
		{	
			ShowMessage(true,GetKey("key_cue_auto_upgraded"));
            cue_level_auto_corrected = false;
		}
	}

    /// <summary>
    /// Both entrance methods read or write the first-entry flag in the player store, which Start
    /// checks to choose between the entrance flow and the main menu.
    /// </summary>
    public bool GetFirstEnterance()
    {
        return GameAchv.PlayerStore.getObject().getFirstEnterace();
    }

    public void SetFirstEnterance()
    {
        GameAchv.PlayerStore.getObject().setFirstEnterace();
    }


    /// <summary>
    /// Reads the main player's coin count from the player store on every call, so it reflects
    /// purchases and rewards made since the last refresh.
    /// </summary>
    public void RefreshMainMenuCoin()
    {
        int coin = GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN) ;

        mainMenuCoinLabel.text = coin.ToString();
 
    }

    /// <summary>
    /// With check true, the coin label still refreshes but the level is skipped while the main menu
    /// panel is hidden. Start passes false because the main panel has not been looked up at that point.
    /// </summary>
    private void ShowMainMenuLevelAndCoin( bool check = true )
    {
        RefreshMainMenuCoin();
        if( !NGUITools.GetActive( panels[panelNoMainMenu] ) && check ) 
            return;
        int level = GameAchv.PlayerStore.getObject().getLevel((int)E_PLAYER_IND.PLAYER_IND_MAIN);

        // The level label is found by name on each call instead of being cached.
        GameObject.Find("lbLocalPlayerLevel").GetComponent<UILabel>().text = level.ToString();
    }
    

    /// <summary>
    /// Shows the overlay fully opaque at z = -20 and resets the timer. ActivatePanel calls it on
    /// every panel change, so the fade restarts with each switch.
    /// </summary>
    void StartScreenEffect()
    {
    	screen_effect_start_time = Time.time;
    	screen_effect_complete   = false;
        NGUITools.SetActive( screenEffect,true );

        Vector3 vec = screenEffect.transform.localPosition;
        vec.z = -20f;
        screenEffect.transform.localPosition = vec;

        UIFilledSprite sprite = screenEffect.GetComponent<UIFilledSprite>();
        sprite.alpha = 1f;
    }

    /// <summary>
    /// Each call sets the overlay's alpha from the elapsed time. Once screen_effect_period has
    /// passed, it hides the overlay and marks the effect complete, and later calls return at once.
    /// </summary>
    void HandleScreenEffect()
    {
    	if( screen_effect_complete )
    		return;

        UIFilledSprite sprite = screenEffect.GetComponent<UIFilledSprite>();

    	float delta = Time.time - screen_effect_start_time;


    	if( delta >= screen_effect_period )
    	{
    		screen_effect_complete = true;
            NGUITools.SetActive( screenEffect,false );

    	}
    	else
    	{
    		// Alpha follows 1 - sin of the elapsed fraction times a quarter turn. Halfway through,
    		// 0.375 of 0.75 seconds gives sin(π/4) ≈ 0.71, so alpha ≈ 0.29: the fade is fastest at
    		// the start.
    		float r = Mathf.Sin( (delta/screen_effect_period) * Mathf.PI/2);
    		sprite.alpha = 1f - r;
    	}
    }


    /// <summary>
    /// Returns the lowest index whose panel is visible. When none is visible it returns the main
    /// menu index, so navigation then treats the main menu as current.
    /// </summary>
    int GetActivePanel()
    {
		for( int i = 0; i < panelCount ; i++ )
		{
			if( NGUITools.GetActive(panels[i]) )
				return i;
		}
		return panelNoMainMenu;
    }


    /// <summary>
    /// Passed as a delegate to GameAchv and the cue controller, so both can open the store panel.
    /// </summary>
    void ActivateStoreCallBack()
    {
        ActivatePanel(panelNoBuy,true,true);
    }

	/// <summary>
	/// Returns to the panel recorded when the visible panel was opened, which is the main menu if
	/// none was recorded.
	/// </summary>
	private void Back()
	{
		int source_panel = panels_source[GetActivePanel()];
		ActivatePanel( source_panel ,true ,false);		
	}

	/// <summary>
	/// The summary overlay is shown only for the listed panels. Each time it is shown, its popup
	/// animation restarts, if the component exists, and the level progress is redrawn; every other
	/// panel hides it.
	/// </summary>
	void ShowHideSummaryPanel( int cur_panel_no )
	{
		if(cur_panel_no == panelNoMainMenu          || 
			cur_panel_no == panelNoChooseClub        || 
			cur_panel_no == panelNoGameType          || 
			cur_panel_no == panelNoFreeCoins         || 
			cur_panel_no == panelNoBuy               || 
			cur_panel_no == panelNoAchievment        || 

			cur_panel_no == panelNoPlayerType        || 
			cur_panel_no == panelNoPlayerAvatar      || 
            cur_panel_no == PanelNoSinglePlayerGameModes  || 
			cur_panel_no == panelNoPlayerUnlock      || 
            cur_panel_no == PanelNoSpin              || 
			cur_panel_no == panelNoCue )
		{


			NGUITools.SetActive( panelSummary , true );
            ScPanelPopupEffect SpritePopupEffect = panelSummary.GetComponent<ScPanelPopupEffect>();
            if( SpritePopupEffect != null )
            {
                SpritePopupEffect.Restart();
            }


			ShowLevelProgress();
		}
		else
		{
			NGUITools.SetActive( panelSummary , false );
		}

	}


	/// <summary>
	/// Linear search over the panel slots. It returns -1 when the object is not one of them, and
	/// panels_source.Length equals panelCount here.
	/// </summary>
	int GetPanelNo( GameObject obj )
	{
		for(int k = 0 ; k < panels_source.Length ; k++ )
		{
			if( panels[k] == obj )
				return k;
		}
		return -1;
	}
	/// <summary>
	/// Walks up the panels_source chain from the visible panel. It returns true if panel no is
	/// already an ancestor, or is the visible panel itself, so that recording the visible panel as
	/// no's source would create a cycle. The walk is capped at 30 steps.
	/// </summary>
	bool CheckLoop( int no , GameObject active )
	{
		GameObject info = active;
		GameObject search = panels[no];

		int result = GetPanelNo(info);

		// Example: with the store (7) opened from the main menu, panels_source[7] is 0. Opening
		// the main menu from the store calls CheckLoop(0, store). The first step finds the store's
		// source is panels[0], so it returns true, and the main menu keeps its own source.
		if( result == no)
		{
			UnityEngine.Debug.Log("Loop Detected");
			return true;
		}

		// The main menu's default source is itself, so a chain that ends there repeats panels[0]
		// until the 30 steps run out and returns false, unless no is 0.
		for( int i = 0 ; i < panels_source.Length; i++ )
		{
			result = GetPanelNo( info );
			if( result == -1 )//can not get into loop..
				return false;
			
			// A null parent means the source index points at a slot with no panel, so no cycle can
			// be followed from there.
			GameObject parent = panels[panels_source[result]];

			if( parent == null )
				return false;

			if( parent == search)
			{
				UnityEngine.Debug.Log("Loop Detected");
				return true;
			}
			info = parent;
		}

		return false;
	}

	/// <summary>
	/// Refreshes a panel when it is shown. Main menu: resets the item scroll, checks the discount
	/// notice and updates the owned cue. Single player mode list: resets its scroll. Achievements:
	/// reloads the cue controller. Single player and game center: update the owned cue. Cue panel:
	/// redraws the cue list.
	/// </summary>
	void ActivatePanelHooks( int no , bool en )
	{
        
		if( no == panelNoMainMenu )
		{
			if( en )
            {
                GameObject.Find("PanelItems").GetComponent<UIDraggablePanel>().ResetPosition();
                HandleDiscountNotification();

                UpdateCueOwned();
            }
		}
        else if( no == PanelNoSinglePlayerGameModes )
        {
            if( en )
            {
                GameObject.Find("PanelSinglePlayerGameModes").GetComponent<UIDraggablePanel>().ResetPosition();
            }
        }
        else if( no == panelNoAchievment )
        {
            if( en )
            {
                CueMCV.SetCue( GamePlayerStore.getObject().getLocalPlayerCue() );
                CueMCV.Show();
            }
        }
        else if( no == panelNoNotification)
        {
            // Opening the notification panel while DiscountOnce is set goes straight on to the
            // main menu. ActivatePanel is called again from inside this hook, which then runs the
            // main menu hook.
            if(en && DiscountOnce )
            {
                ActivatePanel( panelNoMainMenu,true );
            }
        }
       else if( no == panelNoSinglePlayer )
		{
			if( en )
            {
                UpdateCueOwned();
            }
		}
		else if( no == panelNoGameCenter )
		{
			if( en )
            {
                UpdateCueOwned();
            }
		}
		else if(no == panelNoCue)
		{
			if( en )
            {
				DisplayCues();
            }
		}

	}

	/// <summary>
	/// Panel switch order: record activePanel, record the source using the still-visible panel,
	/// hide all panels, show the chosen one, then update the summary, run the hooks and restart the
	/// fade. Passing active false hides every panel, including no, and leaves activePanel and
	/// panels_source as they were.
	/// </summary>
	public void ActivatePanel( int no ,bool active )
	{
        bool en = true;


		if( active ) 
		{
			activePanel = no;
		}

		// Must run before the loop below hides every panel, because GetActivePanel reads
		// visibility. Afterwards, every panel would read as hidden and the main menu would be
		// recorded instead.
		if( active && !CheckLoop(no,panels[GetActivePanel()] ) )
		{
			panels_source[no] = GetActivePanel();
		}

		// en is always true here, so this block runs on every call.
		if(en)
		{
			for( int k = 0 ; k < panelCount ; k++ )
            {
				NGUITools.SetActive(panels[k], false );
			}
			NGUITools.SetActive(panels[no] , active );
			OnActivatePanel( no, active );
		}

		if( active )
		{
			ShowHideSummaryPanel(no);
		}
		
		ActivatePanelHooks( no , active );
		// Restarts the fade overlay on every call, including calls that only hide panels.
		StartScreenEffect();
	}
}
