/*
 * Drives the in-game NGUI heads-up display of a cue-sports table scene. Start finds every panel,
 * label and button by name, caches them, and hides most of them. Update then polls
 * ScGameLogicPoolGames each frame to decide which controls, texts, timers and ball panels show,
 * and it advances the time-based animations for alerts, chat bubbles and the end-of-set result
 * sequence. Player input arrives through NGUI OnClick and slider handlers and through public
 * string-argument methods; these forward the input to the game logic, and confirmation dialogs go
 * through AskQuestion and are answered by polling in WaitForMenuAnswer. When a set ends, OnSetEnd
 * primes the XP and coin values and HandleResultPresentation steps through coin, XP, unlock and
 * achievement screens. Much of the layout converts pixels to UI units with Screen.height /
 * manualHeight, so AdjustScreenSize and the first GetRectV2 call must run before any dot
 * placement.
 */
using UnityEngine;
using System;

public class ScGameCtrl : MonoBehaviour
{
	/// <summary>
	/// Unity calls this when the application pauses or resumes; the body is empty, so pausing
	/// changes nothing in this controller.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
	}

	/**
	 * adjust screen size with regards to new iPhone, and iPad
	 */
	private void AdjustScreenSize()
	{
		// Chooses the NGUI virtual height (UIRoot.manualHeight) and the allign_* margins from the
		// device. Only iOS players are examined; every other platform keeps h = 800 and the field
		// defaults. Start calls this before any GetRectV2 call, so every later ratio Screen.height
		// / manualHeight uses the height picked here. The local root_obj hides the field of the
		// same name; the field is only filled in GetRectV2.
		GameObject root = GameObject.Find ("UI Root (2D)");
		UIRoot root_obj = (UIRoot)root.GetComponent ("UIRoot");
		int h = 800;

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen ||
			    iPhoneSettings.generation == iPhoneGeneration.iPad2Gen ||
			    iPhoneSettings.generation == iPhoneGeneration.iPad3Gen ||
			    iPhoneSettings.generation == iPhoneGeneration.iPad4Gen ||
			    iPhoneSettings.generation == iPhoneGeneration.iPadUnknown ||
			    iPhoneSettings.generation == iPhoneGeneration.iPadMini1Gen) {
				// iPad models get a virtual height of 900 instead of 800, so each UI unit covers
				// fewer pixels (1800 px / 900 = 2 px per unit against 1800 / 800 = 2.25). They
				// also get negative side offsets and a 0.75 scale for the side controls.
				allign_offset_top = 10f;
				allign_offset_left = -20f;
				allign_offset_right = -20f;
				allign_scale_left = 0.75f;
				allign_scale_right = 0.75f;
				h = 900;
			} else if (iPhoneSettings.generation == iPhoneGeneration.iPhone5 ||
				   iPhoneSettings.generation == iPhoneGeneration.iPhone5S || 
				   iPhoneSettings.generation == iPhoneGeneration.iPhone5C) {
				// The iPhone 5 family and the iPhone 4 family both get height 800 and 15-unit
				// offsets, the same values as the field initialisers.
				h = 800;
				allign_offset_top = 15f;
				allign_offset_left = 15f;
				allign_offset_right = 15f;
			} else if (iPhoneSettings.generation == iPhoneGeneration.iPhone4S || 
				   iPhoneSettings.generation == iPhoneGeneration.iPhone4)
			{
				h = 800;
				allign_offset_top = 15f;
				allign_offset_left = 15f;
				allign_offset_right = 15f;
			} else {
				// Any other iOS device only sets the height; the offsets and scales keep whatever
				// values the fields already hold.
				h = 800;
			}
		}

		// Applied last, after all branches, so every path writes a height even when no device test
		// matched.
		root_obj.manualHeight = h;
	}

	/// <summary>
	/// Values placed in Answer by the message-box button handlers and read by WaitForMenuAnswer; 0
	/// means no answer has been given yet.
	/// </summary>
	private const int ANSWER_OK = 1;
	private const int ANSWER_CANCEL = 2;
	/// <summary>
	/// Indices into ballSprites after the fifteen numbered balls, which take indices 0 to 14: group
	/// sprites for stripes and solids and the white and yellow balls of cushion games. The same
	/// numbers are stored in OwnedBallNo.
	/// </summary>
	private const int STRIPE_SPRITE_IND = 15;
	private const int SOLID_SPRITE_IND = 16;
	private const int WHITE_SPRITE_IND = 17;
	private const int YELLOW_SPRITE_IND = 18;
	private ScGameLogicPoolGames gameLogic;
	private ScPhysicsSettingsController PhysicsSettingMVC;
	/// <summary>
	/// Buttons and panels toggled together by ShowControls. Start fills the slots as 0 power cue
	/// panel, 1 undo, 2 reset, 3 X5, 4 move, 5 spin, 6 top view, 7 OK and 8 shoot sprite, and
	/// stores the button slots in the btn*Ind fields.
	/// </summary>
	private GameObject[] gameCtrl;
    private GameObject panelPlayer1;
    private GameObject panelPlayer2;
    private GameObject panelPlayerScore1;
    private GameObject panelPlayerScore2;
    private GameObject panelChat;
    private GameObject panelMessageBox;
    private GameObject panelPlayerInfo;
	private GameObject panelOptions;
	private GameObject panelPlayerPresent;
    private GameObject panelPlayerPresentSprite1;
    private GameObject panelPlayerPresentSprite2;
	private GameObject panelPlayerPresentClubSprite;
    private GameObject panelPlayerPresentLabel;
	private GameObject panelPlayerPresentPrize;
    private GameObject player1CoinLabel;
    private GameObject player2CoinLabel;
    private GameObject panelPlayerAchv;
	private GameObject panelMatchResult;
    private GameObject panelMatchResultControls;
	private GameObject panelMatchResultCoin;
    private GameObject playerStats;
	private GameObject panelHowTo;
    private GameObject panelMain;
    private GameObject panelControls;
	/// <summary>
	/// Visibility of the X5, top view, move and menu buttons saved by OnSetEnd before the result
	/// view hides them. Update restores them once the result panel closes; AutoResultDisplayed
	/// marks that the result view has taken them over.
	/// </summary>
	private bool btnX5StatebeforeAutoDislay;
	private bool btnTopViewStatebeforeAutoDislay;
	private bool btnMoveStatebeforeAutoDislay;
	private bool btnMenuStatebeforeAutoDislay;
	private bool AutoResultDisplayed;
    private GameObject btnMenu;
	/// <summary>
	/// True while the push-out acceptance question is open; Update hides the controls and the X5
	/// button as long as it is set.
	/// </summary>
	private bool pushAckDiagShowing;
	private CTutorial tutorial;
	private bool tutorialEn;
	private CEtcBase Etc;
	private CLiveUserPlayServicesBase gameCenterScript;
	private ScGameCenterDataObject gameCenterDataObj;
	private ScPlayerStore playerStore;
	private ScGameData gameData;
	private ScMusic gameMusic;
	/// <summary>
	/// Time.time of the last PublishScore upload; the periodic path waits at least five seconds
	/// after it before uploading again.
	/// </summary>
	private float lastPublishTime;
	private UILabel[] labelPlayerNames;
	private UILabel[] labelPlayerGameScores;
	private UILabel[] labelPlayerMatchScores;
	private UILabel labelErrorString;
	private UILabel labelMPString;
	private UILabel labelStateString;
    private UIFilledSprite spriteTimer;
    private GameObject panelTimer;
	private GameObject sliderPitch;
	private GameObject sliderPitchBack;
	private GameObject cueIncline;
	private GameObject sliderPower;
	private GameObject spriteSpin;
	private GameObject spriteDot;
	private GameObject tutorialPanel;
	private GameObject spinPreviewPanel;
	private GameObject spinPreviewBack;
	private GameObject spinPreviewDot;
	/// <summary>
	/// Screen-pixel rectangle of the spin preview ball, filled by GetRectV2 in Start and used by
	/// SetDotLocation to place the preview dot.
	/// </summary>
	private Rect spinPreviewDotRect = new Rect();
	public ScAchivement GameAchv;
	private GameObject panelAllert;
    private ScAdChartBoost MainAd;
    private ScAdAppLovin AdAppLovin;
    private ScUnityAds AdUnity;
    private ScAdColony AdColonyObj;

	private GameObject powerSliderBackground;
	private GameObject panelPowerSliderBackground;
	private GameObject powerCue;
	private float powerCueInitialY;
	private int objectCount;
	private int btnX5Ind;
	private int btnTopViewInd;
	private int btnSpinInd;
	private int btnOkInd;
	private int btnMoveInd;
	private int btnUndoInd;
	/// <summary>
	/// Permissions checked by the click handlers and by MoveCueEnd. All start true; InitTutorial
	/// clears them when the tutorial runs, and the tutorial enables them step by step through the
	/// public Gui*En setters.
	/// </summary>
	private bool guiSpeedUpEn = true;
	private bool guiMoveEn = true;
	private bool guiSpinEn = true;
	private bool guiUndoEn = true;
	private bool guiTopViewEn = true;
	private bool guiShotEn = true;
	/// <summary>
	/// One entry per player slot, four in all, though GetPlayerInfo only fills 0 and 1: whether an
	/// owned ball group is shown and which ballSprites index it uses.
	/// </summary>
	private bool[] OwnedBallVis;
	private int[] OwnedBallNo;
	/// <summary>
	/// Default color of the top view button, read in Start and used as the unhighlighted color of
	/// the X5, move, top view and spin buttons.
	/// </summary>
	private Color speedUpDefaultColor;
	/// <summary>
	/// Side margins in UI units and scales chosen per device by AdjustScreenSize; the defaults are
	/// 15 units and scale 1.
	/// </summary>
	private float allign_offset_top = 15.0f;
	private float allign_offset_left = 15.0f;
	private float allign_offset_right = 15.0f;
	private float allign_scale_top = 1.0f;
	private float allign_scale_left = 1.0f;
	private float allign_scale_right = 1.0f;

	/// <summary>
	/// AnswerWaiting is true while a question box is open; AskQuestion resets Answer to 0 when it
	/// opens one, and the OK and Cancel handlers set it.
	/// </summary>
	private int Answer = 0;
	private bool AnswerWaiting = false;
	private GameObject pushCB;
	private GameObject hintCB;
	private GameObject roomCB;
	private GameObject pushAckCB;
	/// <summary>
	/// The open question; WaitForMenuAnswer picks its action from it, and IsMenuClicked and
	/// IsTutorSkipClicked read it so Update keeps the controls hidden during those questions.
	/// </summary>
	private E_QUESTION_TYPE questionType;
	private bool anchor_toggle = true;
	/// <summary>
	/// -1 until AnchorControl first runs; after that it is the start of that method's five-second
	/// wait.
	/// </summary>
	private float anchor_ref_time = -1.0f;
	private GameObject[] ballSprites;
	private int BallCount = 19;
	/// <summary>
	/// Set to 60 and 55 in Start: the vertical drop and the horizontal shift, in UI units, of the
	/// ball panels and owned-ball sprites placed below the player panels.
	/// </summary>
	private int BALL_DISP_OFFSET;
	private int BALL_DISP_OFFSET_X;
	private GameObject panelSpriteSpin;
	private GameObject panelSliderPitchBackground;
	/// <summary>
	/// Screen-pixel rectangles from GetRectV2: the spin ball, the pitch slider and the power cue
	/// track. They are handed to the game logic so it can test touches against them.
	/// </summary>
	private Rect SpinRect = new Rect();
	private Rect SpinSliderRect = new Rect();
	private Rect PowerRect = new Rect();
	/// <summary>
	/// Time.time in Start; ShowPlayerInfos shows the opening panel for two seconds after it.
	/// </summary>
	private float PresentTime = 0.0f;
	private bool once_ball_panel_show = true;
	/// <summary>
	/// Starts true so PowerRect is measured during the first frames; PowerCueAllign turns it on
	/// again whenever the power panel reappears.
	/// </summary>
	private bool allign_power_cue = true;
	private  string currentPerformanceString;
	/// <summary>
	/// Time the performance label was last set; ShowPerformanceString fades the label out over two
	/// seconds counted from this moment.
	/// </summary>
	private float performaceStringChangeTime;
	private UILabel labelPerformanceString;
	/// <summary>
	/// Time ShowMPText last wrote labelMPString; HandleMPTextDisplay clears the text once 2.5
	/// seconds have passed since then.
	/// </summary>
	private float mp_text_update_time = -10f;
	/// <summary>
	/// Set by OnSetEnd. While it is true, HandleResultPresentation runs the end-of-set sequence;
	/// the final step of that sequence and OnCloseGameResultWindow clear it.
	/// </summary>
	private bool AutoResultDisplay = false;
	private int playerPanelShowState = -1;
	/// <summary>
	/// Timing of the player info slide in ShowPlayerPanel: the panel drops into place over 0.25 s,
	/// and the call reports completion after 1.5 s.
	/// </summary>
	private float spriteShowTotalSecond = 1.5f;
	private float spriteDownDuration = 0.25f;
	/// <summary>
	/// Three banners stepped by ShowAnimatedUnlocks, in the fixed order level, club, player.
	/// </summary>
	private S_STREAM_DISPLAY[] unlock_disp;
	/// <summary>
	/// Time an opponent's rematch request opened its question; WaitForMenuAnswer declines the
	/// request once gameCenterDataObj's response timeout has passed without an answer.
	/// </summary>
	private float mp_rematch_request_time = -1f;
	private UILabel XpGamePlayText;
	private UILabel XpGamePlayVal;
	private UILabel XpClubText;
	private UILabel XpClubVal;
	private UILabel XpOppText;
	private UILabel XpOppVal;
	/// <summary>
	/// State of HandleResultPresentation. ResultPresent marks a sequence in progress,
	/// ResultPresentAchv marks the two-second achievement step, and the Animated*Complete flags
	/// mark steps already finished.
	/// </summary>
	private float ResultPresentTime = 0f;
	private float ResultPresentAchvTime = 0f;
	private bool ResultPresent = false;
	private bool ResultPresentAchv = false;
	private bool AnimatedResultComplete = false;
	private bool AnimatedCoinUpdateComplete = false;
	/// <summary>
	/// Steps of AnimatedResultUpdate. IDLE starts the game-play XP count; BASE, CLUB and PLAYER
	/// each wait for one count to finish before starting the next; WAIT holds for one second and
	/// then moves to ANIM_RESULT_STATE_XP_COIN_FROM_CLUB. That method has no branch for that state,
	/// so further calls return false until OnSetEnd sets IDLE again.
	/// </summary>
	enum E_ANIM_RESULT_STATE {ANIM_RESULT_STATE_XP_NOP, ANIM_RESULT_STATE_XP_IDLE, ANIM_RESULT_STATE_XP_BASE, ANIM_RESULT_STATE_XP_CLUB, ANIM_RESULT_STATE_XP_PLAYER, ANIM_RESULT_STATE_XP_WAIT, ANIM_RESULT_STATE_XP_COIN_FROM_CLUB, ANIM_RESULT_STATE_XP_COIN_FROM_XP, ANIM_RESULT_STATE_XP_WAIT_COIN};
	/// <summary>
	/// Steps of AnimatedCoinUpdate. The path the shown transitions take is COIN_IDLE, COIN_WAIT,
	/// ANIM_STATE_COIN_FROM_CLUB, ANIM_RESULT_STATE_XP_COIN_WAIT,
	/// ANIM_RESULT_STATE_XP_COIN_WAIT_FOR_DISPLAY, and back to COIN_IDLE.
	/// </summary>
	enum E_ANIM_RESULT_STATE_COIN {ANIM_RESULT_STATE_COIN_NOP, ANIM_RESULT_STATE_COIN_IDLE, ANIM_RESULT_STATE_COIN_WAIT, ANIM_STATE_COIN_FROM_CLUB, ANIM_RESULT_STATE_COIN_FROM_XP, ANIM_RESULT_STATE_XP_COIN_WAIT, ANIM_RESULT_STATE_XP_COIN_WAIT_FOR_DISPLAY};
	enum COLOR_STYLE {GREEN, BLUE, RED};
	private E_ANIM_RESULT_STATE_COIN anim_coin_result_state = E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_COIN_IDLE;
	/// <summary>
	/// Parts of the local player's XP gain for the set: the base increment, the club share and the
	/// opponent share. GetIncrementalPerformance fills them in OnSetEnd, and AnimatedResultUpdate
	/// counts them up one after another.
	/// </summary>
	private float XpBaseTotal;
	private float XpClubAdded;
	private float XpPlayerAdded;
	/// <summary>
	/// -1 means the one-second wait in AnimatedResultUpdate has not started yet.
	/// </summary>
	private float XpWaitTime = -1f;
	/// <summary>
	/// Winner index cached in OnSetEnd; the coin flow and PlaySetEndMusic treat 0 as the local
	/// side.
	/// </summary>
	private int playerWon;
	/// <summary>
	/// Start of the one-second pause before the coin panel appears in AnimatedCoinUpdate.
	/// </summary>
	private float initWaitTime = -1f;
    private float load_time = 0f;

	private ScInternetConnCheck internetConn;
	/// <summary>
	/// Set once AnchorControl has applied its value; after that AnchorControl returns at once.
	/// </summary>
	private bool anchor_ctrl_finish = false;
	/// <summary>
	/// The eleven anchors collected by FindAllAcnhors and switched together by AnchorCtrl and
	/// AnchorControl.
	/// </summary>
	private UIAnchor[] anchor_buff;
	/// <summary>
	/// Number of PowerRect measurements taken since the last PowerCueAllign; measuring stops after
	/// five.
	/// </summary>
	private int allign_power_cue_count = 0;
	/// <summary>
	/// Whether the power panel was active on the previous frame, so HandlePowerCueState can detect
	/// the moment it becomes active.
	/// </summary>
	private bool power_cue_prev_state = false;
	/// <summary>
	/// Alpha given to every ball sprite in the ball panels by BallPanelScriptInit.
	/// </summary>
	public float   sprite_alpha_level  = 0.85f;
	/// <summary>
	/// Top view state saved when hole nomination starts and restored by OnClickOk.
	/// has_top_view_before_nominate makes sure it is saved only once per nomination, before Update
	/// forces top view on.
	/// </summary>
	private bool   top_view_before_nominate = false;
	/// <summary>
	/// Starts at -1 so BallPanelChangePanelPositionFor8Ball swaps the panels at its first call.
	/// </summary>
	private float  iter_time = -1.0f;
	/// <summary>
	/// Count of Update calls; the first three calls also draw the ball panel and the HUD timers.
	/// </summary>
	private int    update_cnt = 0;
	/// <summary>
	/// Ball number last highlighted by OnBallHitted; -1 means none.
	/// </summary>
	private int    last_hitted_ball = -1;
	private bool   has_top_view_before_nominate = false;
	/// <summary>
	/// UIRoot cached by GetRectV2 and read by SetDotLocation, so a GetRectV2 call must come before
	/// the first SetDotLocation; Start makes several such calls.
	/// </summary>
	private UIRoot root_obj;

	private bool PlayerPanelShowStarted = false;
	private float PlayerPanelShowStartTime;
	private int prevPlayerTurn = -1;

	private bool showResultPlayerPanel = false;

	/**
	 * determines whether the shot duration timer is handled
	 */
	private bool handle_shot_duration = false;

	/// <summary>
	/// Current step of AnimatedResultUpdate; OnSetEnd resets it to ANIM_RESULT_STATE_XP_IDLE.
	/// </summary>
	private ScGameCtrl.E_ANIM_RESULT_STATE anim_result_state;

	private Vector3 local_pos_match_result;

	/// <summary>
	/// Counter component of the coin panel, fetched in the WAIT step of AnimatedCoinUpdate and
	/// reused by its later steps.
	/// </summary>
	private ScTextEffectInc text_effect_for_coin;
	private float finalCoinWaitTime = 0f;
	private bool AchvTriggeredFromGameResult = false;
	/// <summary>
	/// Position in the player's cue list for OnClickSwitchCue. It starts at 0 whatever cue is
	/// equipped, so the first switch always selects the second entry.
	/// </summary>
	private int cue_index = 0;
	private GameObject panelSolid;
	private GameObject panelStrip;
	private GameObject panel9and10Ball;
	/// <summary>
	/// Number of swaps made by BallPanelChangePanelPositionFor8Ball; its parity picks which side
	/// gets which panel.
	/// </summary>
	private int iter = 0;

	/// <summary>
	/// Alert state shared by ShowMessage and HandleShowMessage. A duration of 0 or less passed to
	/// ShowMessage falls back to default_message_duration, which is 4 seconds.
	/// </summary>
	private float message_show_time = 0;
	private float default_message_duration = 4.0f;
	private float message_duration = 4.0f;
	private bool message_show_en = false;

	/// <summary>
	/// Chat bubble state: each side has a visibility flag and the time it was shown, and
	/// HandleMpChatMessage hides each bubble 2.5 seconds after it appeared.
	/// </summary>
	private bool remote_mp_chat_show_en = false;
	private float remote_mp_chat_show_time = 0f;
	private bool local_mp_chat_show_en = false;
	private float local_mp_chat_show_time = 0f;
	private UILabel remote_mp_chat_label;
	private UILabel local_mp_chat_label;
	private GameObject panel_remote_mp_chat;
	private GameObject panel_local_mp_chat;
	private string remote_mp_chat_text = string.Empty;
	private string local_mp_chat_text = string.Empty;
	/// <summary>
	/// When true, ShowMpChatText drops incoming opponent messages; OnClickChatWindowOpponent
	/// toggles it.
	/// </summary>
	private bool opponentChatBlocked = false;

	/// <summary>
	/// Positions of the main and controls panels saved by OnClickHowTo before it moves them
	/// off-screen; OnClickCloseHowTo puts them back.
	/// </summary>
	private Vector3 local_pos_before_move;
	private Vector3 local_pos_controls_before_move;

	/// <summary>
	/// Avatar Sprite and Texture objects
	/// </summary>
	private GameObject player1_PanelGameResult;
	/// <summary>
	/// The player1_/player2_ objects carry the photo textures, and the sprite*_ objects the avatar
	/// sprites, in the same screen places. Once a photo loads, its texture object is filled and the
	/// matching sprite object hidden.
	/// </summary>
	private GameObject player2_PanelGameResult;
	private GameObject player1_PanelPlayerInfo;
	private GameObject player2_PanelPlayerInfo;
	private GameObject player1_PanelGameResultCoin;
	private GameObject player2_PanelGameResultCoin;
	private GameObject player1_PanelPlayerStats;
	private GameObject player2_PanelPlayerStats;
	private GameObject player1_PanelGameOpening;
	private GameObject player2_PanelGameOpening;

	private GameObject sprite1_PanelGameResult;
	private GameObject sprite2_PanelGameResult;
	private GameObject sprite_PanelPlayerInfo;
	private GameObject spritePlayer1_PanelGameResultCoin;
	private GameObject spritePlayer2_PanelGameResultCoin;
	private GameObject spritePlayer_PanelPlayerStats;
	private GameObject sprite1_PanelGameOpening;
	private GameObject sprite2_PanelGameOpening;

	/// <summary>
	/// HUD avatar sprite, photo texture and turn timer for each player, found under
	/// PanelPlayerScores by FindSpriteAndTextures.
	/// </summary>
	private GameObject hud_player_sprite1;
	private GameObject hud_player_texture1;
	private GameObject hud_player_timer1;
	private GameObject hud_player_sprite2;
	private GameObject hud_player_texture2;
	private GameObject hud_player_timer2;
	private GameObject hud;

	private int player1_photo = -1;
	private int player2_photo = -1;

	private int cur_ind = 0;
	private GameObject cur_target_photo_object;
	private string cur_target_photo_path = string.Empty;
	/// <summary>
	/// Loaded photo textures for the local and the other player; null means no photo, and most
	/// avatar code then falls back to sprite names.
	/// </summary>
	Texture2D LocalPlayerTexture;
	Texture2D OtherPlayerTexture;

	/// <summary>
	/// Set by the alert handler when the watch button is chosen; ShowTutorialVideo opens the
	/// tutorial page half a second later.
	/// </summary>
	private bool show_video = false;
	private float show_video_ref_time;

	/// <summary>
	/// Physics tuning panel, the material chosen in its list, and a click counter whose parity
	/// shows or hides the panel.
	/// </summary>
	GameObject PanelPhysicsSettings;
	PhysicMaterial SelectedMaterial;
	int physics_switch = 0;

	/// <summary>
	/// -1 means the time warning clip may start. HandleMpTimeAlmostEnd sets it when it plays the
	/// clip and resets it after mpTimeAlmostEndRefClipDuration (1 s), so while mpTimeAlmostEnd
	/// stays true the clip repeats about once a second.
	/// </summary>
	private float mpTimeAlmostEndRefTime = -1.0f;
	private float mpTimeAlmostEndRefClipDuration = 1.0f;
	private bool mpTimeAlmostEnd = false;

	/// <summary>
	/// Runs once when the scene starts: it caches scene objects by name and puts the HUD in its
	/// starting state. The order matters: AdjustScreenSize sets manualHeight before any GetRectV2
	/// measurement, the stores and game logic are fetched before anything reads them, and gameCtrl
	/// is filled before buttonEnable, ShowControls or the color methods index it. GameObject.Find
	/// only returns active objects, so each panel is found before it is hidden (panelHowTo,
	/// panelChat).
	/// </summary>
	private void Start()
	{
		// Time.time is truncated to whole seconds since startup, for example 3.8 gives seed 3.
		UnityEngine.Random.seed = (int)Time.time;

		AdjustScreenSize ();

		// Anchors are collected now, while all of them are still active and can be found.
		FindAllAcnhors ();

		lastPublishTime = 0;

		pushCB = new GameObject();
		pushAckCB = new GameObject();
		hintCB = new GameObject();
		roomCB = new GameObject();
		
		CDisplayWidgets.Show(false);

		// Nineteen ball sprites (fifteen numbered plus four special) and nine gameCtrl slots.
		BallCount = 19;
		objectCount = 9;
		BALL_DISP_OFFSET = 60;
		BALL_DISP_OFFSET_X = 55;

		// Achievements, the platform helper Etc, the live service and the data stores all hang off
		// the GameCenter object; a missing component makes the cast or the next call fail here.
		GameAchv = (ScAchivement) GameObject.Find("GameCenter").GetComponent("ScAchivement");
		Etc = ((ScLiveUserPlayServices)GameObject.Find("GameCenter").GetComponent("ScLiveUserPlayServices")).GetEtc();

		gameCenterScript = ((ScLiveUserPlayServices)GameObject.Find("GameCenter").GetComponent("ScLiveUserPlayServices")).GetLiveService();
		gameCenterDataObj = (ScGameCenterDataObject) GameObject.Find("GameCenter").GetComponent("ScGameCenterDataObject");
		playerStore = (ScPlayerStore) GameObject.Find("GameCenter").GetComponent("ScPlayerStore");

		gameData = (ScGameData) GameObject.Find("GameDataObject").GetComponent("ScGameData");

		// MainAd is assigned only when the stored main ad choice is E_MAIN_AD.CHART_BOOST.
		if (GetMainAd () == E_MAIN_AD.CHART_BOOST) {
			MainAd = (ScAdChartBoost) GameObject.Find("GameCenter").GetComponent("ScAdChartBoost");
		}

		AdAppLovin = (ScAdAppLovin) GameObject.Find("GameCenter").GetComponent("ScAdAppLovin");
		AdUnity = (ScUnityAds) GameObject.Find("GameCenter").GetComponent("ScUnityAds");
		// Passes null as the game menu object to the ScUnityAds component.
		AdUnity.SetGameMenuObject (null);
        AdColonyObj = (ScAdColony)GameObject.Find("GameCenter").GetComponent("ScAdColony");
		
		gameLogic = (ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
		internetConn = (ScInternetConnCheck) GameObject.Find("GameCenter").GetComponent("ScInternetConnCheck");

		// The tutorial runs only when the stored profile says it has not been taken yet.
		tutorialEn = !playerStore.getObject ().getHasTutorial ();

		// Registers the native alert callback; GameLogicExit passes false for the same handler
		// when leaving.
		Etc.AddRemoveEtcAlertButtonClickedEvent (new System.Action<string> (GameCtrlEtcAlertButtonClicked), true);

		// Connection checking is switched on only for local multiplayer games;
		// HandleLocalMpInternetConnection reads it.
		internetConn.SetEnabled (gameData.getLocalMpGame());
		// gameLogic was fetched just above, which SetPrizeValue needs to read the game player
		// type.
		SetPrizeValue ();

		AdjustHowToSize ();

		InitAppRateStuff ();

		gameMusic = (ScMusic) GameObject.Find("Music").GetComponent("ScMusic");

		// Gives the game-center data object a reference back to this controller.
		gameCenterDataObj.SetGameCtrl(this);

		// Holds objectCount (9) entries, filled further down.
		gameCtrl = new GameObject[objectCount];

		labelPlayerNames = new UILabel[2];
		labelPlayerGameScores = new UILabel[2];
		labelPlayerMatchScores = new UILabel[2];

		panelMain = GameObject.Find ("Panel");
		panelControls = GameObject.Find ("Controls");
		panelHowTo = GameObject.Find ("PanelHowTo");

		NGUITools.SetActive (panelHowTo, false);
		panelPlayerPresent = GameObject.Find("PanelGameOpening");

		panelPlayerPresentSprite1 = GameObject.Find("spriteGameOpeningPlayerInfo1");
		panelPlayerPresentSprite2 = GameObject.Find("spriteGameOpeningPlayerInfo2");
		panelPlayerPresentClubSprite = GameObject.Find("spriteClubOpening");
		panelPlayerPresentLabel = GameObject.Find("lbPlayerGameOpeningText");
		panelPlayerPresentPrize = GameObject.Find("lbGameOpeningPrize");

		player1CoinLabel = GameObject.Find("lbPlayerCoins1");
		player2CoinLabel = GameObject.Find("lbPlayerCoins2");

		panelPlayerAchv = GameObject.Find("PanelGameResultAchv");
        panelMatchResult = GameObject.Find("PanelGameResult");
        panelMatchResultControls = GameObject.Find("PanelGameResult/panelControls");
		panelMatchResultCoin = GameObject.Find("PanelGameResultCoin");
        playerStats = GameObject.Find("PanelPlayerStats");

		panelTimer = GameObject.Find("PanelTimer");
		tutorialPanel = GameObject.Find("PanelTutorial");

		// Needs panelPlayerPresentClubSprite, found a few lines above.
		initClubSprite ();

		// The tutorial object always exists, but the control restrictions are only applied when it
		// is enabled.
		tutorial = new CTutorial (this);
		if (tutorialEn) {
			InitTutorial ();
		}
		// Created before InitPhysicsSettings, which pushes materials into its model.
		PhysicsSettingMVC = new ScPhysicsSettingsController (this, gameLogic);
		InitPhysicsSettings ();

		// Finds the avatar objects and starts loading photos; with synchronous loading the
		// textures may already be assigned when this returns.
		LoadAllPhotos();

		panelOptions = GameObject.Find("PanelOptions");
        labelPlayerNames[0] = GameObject.Find("lbPlayer1").GetComponent<UILabel>();
		labelPlayerNames[1] = GameObject.Find("lbPlayer2").GetComponent<UILabel>();

		labelPlayerGameScores[0] = GameObject.Find("lbGameScore1").GetComponent<UILabel>();
		labelPlayerGameScores[1] = GameObject.Find("lbGameScore2").GetComponent<UILabel>();

		labelPlayerMatchScores[0] = GameObject.Find("lbMatchScore1").GetComponent<UILabel>();
		labelPlayerMatchScores[1] = GameObject.Find("lbMatchScore2").GetComponent<UILabel>();

		labelPerformanceString = GameObject.Find("lbPerformanceString").GetComponent<UILabel>();
		labelPerformanceString.text = string.Empty;

		labelErrorString = GameObject.Find("lbError").GetComponent<UILabel>();
		labelMPString = GameObject.Find("lbMPText").GetComponent<UILabel>();
		labelStateString = GameObject.Find("lbStateText").GetComponent<UILabel>();

		labelMPString.text = string.Empty;
		labelStateString.text = string.Empty;

		sliderPitchBack = GameObject.Find("SliderPitchBackground");
		sliderPower = GameObject.Find("Slider");
		cueIncline = GameObject.Find("cueIncline");
		spriteSpin = GameObject.Find("spriteSpin");
		spriteDot = GameObject.Find("dot");

		spinPreviewPanel = GameObject.Find("PanelDotPreview");
		spinPreviewBack = GameObject.Find("dotBack");
		spinPreviewDot = GameObject.Find("dotPreview");
		// This first GetRectV2 call also caches root_obj for SetDotLocation.
		GetRectV2(ref spinPreviewDotRect, spinPreviewPanel.transform, spinPreviewBack.transform);

		panelSpriteSpin = GameObject.Find("PanelSpin");
		panelSliderPitchBackground = GameObject.Find("PanelSliderPitchBackground");

		panelPowerSliderBackground = GameObject.Find ("PanelPowerCue");
		powerSliderBackground = GameObject.Find ("powerSliderBackground");
		powerCue = GameObject.Find("powerCue");
		// Rest height of the power cue; MoveCue offsets from it and ResetPowerCuePos returns to
		// it.
		powerCueInitialY = powerCue.transform.localPosition.y;

		InitCue ();

		// Here we need to display cue/ball levels currently same.
		UpdateCueLevelText ();

		GetRectV2(ref SpinRect, panelSpriteSpin.transform, spriteSpin.transform);

		GetRectV2(ref SpinSliderRect, panelSliderPitchBackground.transform,  sliderPitchBack.transform);

		// Spin controls start hidden; Update shows them when the game logic enables spin.
		ShowSpinControls(false, false);

		// Slot numbers must match the btn*Ind fields; ShowControls and buttonEnable index by them.
		gameCtrl[0] = GameObject.Find ("PanelPowerCue");
        gameCtrl[1] = GameObject.Find("btnUndo");
		btnUndoInd = 1;
        gameCtrl[2] = GameObject.Find("btnReset");
        gameCtrl[3] = GameObject.Find("btnX5");
		btnX5Ind = 3;
        gameCtrl[4] = GameObject.Find("btnMove");
		btnMoveInd = 4;
        gameCtrl[5] = GameObject.Find("btnSpin");
		btnSpinInd = 5;
        gameCtrl[6] = GameObject.Find("btnTopView");
		btnTopViewInd = 6;
        gameCtrl[7] = GameObject.Find("btnOk");
		btnOkInd = 7;
		gameCtrl [8] = GameObject.Find ("btnShootSprite");

        panelPlayer1 = GameObject.Find("PanelPlayer1");
        panelPlayer2 = GameObject.Find("PanelPlayer2");

        panelPlayerScore1 = GameObject.Find("ScorePlayer1");
        panelPlayerScore2 = GameObject.Find("ScorePlayer2");
		panelChat = GameObject.Find("PanelChatWindow");
		NGUITools.SetActive (panelChat, false);

		panelMessageBox = GameObject.Find("PanelMessageBox");
		panelAllert = GameObject.Find ("PanelAllert");
		panelPlayerInfo = GameObject.Find ("PanelPlayerInfo");

		btnMenu = GameObject.Find("btnMain");

		RandomizeTableColor ();

        // Initializeing ball sprites
		ballSprites = new GameObject[BallCount];
		// ind runs 1 to 15 and fills slots 0 to 14 with spriteBall1 to spriteBall15, so sprite
		// number n sits at index n - 1.
		for (int ind = 1; ind <= STRIPE_SPRITE_IND; ++ind) {
			ballSprites [ind - 1] = GameObject.Find ("spriteBall" + ind);
		}
		ballSprites [STRIPE_SPRITE_IND] = GameObject.Find ("spriteBallStripe");
		ballSprites [SOLID_SPRITE_IND] = GameObject.Find ("spriteBallSolid");
		ballSprites [WHITE_SPRITE_IND] = GameObject.Find ("spriteBallWhite");
		ballSprites [YELLOW_SPRITE_IND] = GameObject.Find ("spriteBallYellow");

		// Its default color becomes the shared normal color of the highlighted buttons.
		UIButton top_view_button= gameCtrl[btnTopViewInd].GetComponent<UIButton>();

		speedUpDefaultColor = top_view_button.defaultColor;
		// Asking with show false hides the message box and leaves AnswerWaiting false; it passes
		// the guard because nothing is waiting yet.
		AskQuestion(E_QUESTION_TYPE.QUESTION_NONE, false, string.Empty, string.Empty, string.Empty);
		pushCB = GameObject.Find("cbPush");
		pushAckCB = GameObject.Find("cbPushAck");
		hintCB = GameObject.Find("cbShowHint");
		roomCB = GameObject.Find("cbShowRoom");

		ShowPush(false);
		// With en false this hides all nineteen ball sprites for both players.
		ShowOnlySpecificUserBall (E_PLAYER_NO.PLAYER_NO_FIRST, 1, false);
		ShowOnlySpecificUserBall (E_PLAYER_NO.PLAYER_NO_SECOND, 1, false);

		OwnedBallVis = new bool[4];
		OwnedBallNo = new int[4];
		for (int ind = 0; ind < 4; ++ind)
			OwnedBallVis[ind] = false;
		
		// Hides the player info panel without starting its slide animation.
		ShowPlayerPanel (false, false);
		ShowOptions (false);

		NGUITools.SetActive (panelPlayerPresent, false);
		PresentTime = Time.time;

		// The OK button only appears during hole nomination.
		buttonEnable(btnOkInd, false);

		// Resets both coin labels to "0.0".
		guiRematchClear();

		// One display per unlock kind, each given the achievement store; the durations below are
		// in seconds.
		unlock_disp = new S_STREAM_DISPLAY[3];
		for (int ind = 0; ind < 3; ++ind) {
			unlock_disp[ind] = new S_STREAM_DISPLAY();
			unlock_disp[ind].Reset();
			unlock_disp[ind].GameAchv = GameAchv;
		}

		unlock_disp [0].panel = GameObject.Find("PanelUnlockLevel");
		unlock_disp [0].dispDuration = 2.2f;
		unlock_disp [1].panel = GameObject.Find("PanelUnlockClub");
		unlock_disp [1].dispDuration = 3.0f;

		unlock_disp [2].panel = GameObject.Find("PanelUnlockPlayer");
		unlock_disp [2].dispDuration = 2.0f;

        XpGamePlayText = GameObject.Find("PanelGameResult/PanelStat/lbStatTextXpGamePlay").GetComponent<UILabel>();
        XpGamePlayVal = GameObject.Find("PanelGameResult/PanelStat/lbStarValGamePly").GetComponent<UILabel>();
        XpClubText = GameObject.Find("PanelGameResult/PanelStat/lbStatTextXpClub").GetComponent<UILabel>();
        XpClubVal = GameObject.Find("PanelGameResult/PanelStat/lbStatValClub").GetComponent<UILabel>();
        XpOppText = GameObject.Find("PanelGameResult/PanelStat/lbStatTextXpOpponent").GetComponent<UILabel>();
        XpOppVal = GameObject.Find("PanelGameResult/PanelStat/lbStatValOpponent").GetComponent<UILabel>();

		NGUITools.SetActive (panelPlayerAchv, false);

		NGUITools.SetActive (panelMatchResult, false);
		NGUITools.SetActive (panelMatchResultCoin, false);
		ClosePlayerStatWindow ();

		// The timer panel stays only for online games or when shots have a time limit.
		if (gameData.getGamePlayerType () != E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE
		    && gameData.getShotDuration () == E_SHOT_DURATION.SHOT_DURATION_INFINITE) {
			NGUITools.SetActive(panelTimer, false);
		}

		// Needs gameData, since the ball panel layout depends on the game type.
		BallPanelInit ();
		// Message box activation
		ShowMessage (false);

		InitMpChat ();

        load_time = Time.time;
	}

    /// <summary>
    /// Shows the equipped cue's level as "LVL n" on the cue level button.
    /// </summary>
    private void UpdateCueLevelText()
    {
        GameObject go = GameObject.Find("btnCueLevel/LabelDesc");
		go.GetComponent<UILabel> ().text = "LVL " + playerStore.getObject ().getLocalPlayerCue ().getLevel ().ToString ();
    }

	/// <summary>
	/// Anchoring functions for automatic preservation of components on UI SCreen space
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="en">If set to <c>true</c> en.</param>
	private void FindAndEnAnchor(string name, bool en)
	{
		// Finds the named object's anchor and turns it on or off; a missing object or anchor
		// throws.
		UIAnchor anchor = GameObject.Find(name).GetComponent<UIAnchor>();
		anchor.enabled = en;
	}

	private UIAnchor FindAnchor(string name)
	{
		UIAnchor anchor = GameObject.Find(name).GetComponent<UIAnchor>();
		return anchor;
	}

	/// <summary>
	/// Turn Controls ON or OFF
	/// </summary>
	/// <param name="en">If set to <c>true</c> en.</param>
	private void AnchorCtrl(bool en)
	{
		// Switches every collected anchor at once; OnClickHowTo turns them off while the panels
		// are moved away and OnClickCloseHowTo turns them back on.
		for (int ind = 0; ind < anchor_buff.Length; ++ind) {
			anchor_buff[ind].enabled = en;
		}
	}

	private void FindAllAcnhors()
	{
		// Eleven anchors for the buttons, the power cue panel, both player panels and the camera
		// anchor.
		anchor_buff = new UIAnchor[11];
		anchor_buff [0] = FindAnchor ("btnMain");
		anchor_buff [1] = FindAnchor ("btnMove");
		anchor_buff [2] = FindAnchor ("btnSpin");
		anchor_buff [3] = FindAnchor ("btnTopView");
		anchor_buff [4] = FindAnchor ("btnX5");
		anchor_buff [5] = FindAnchor ("cbPush");
		anchor_buff [6] = FindAnchor ("btnUndo");
		anchor_buff [7] = FindAnchor ("PanelPowerCue");
		anchor_buff [8] = FindAnchor ("PanelPlayer1");
		anchor_buff [9] = FindAnchor ("PanelPlayer2");
		anchor_buff [10] = FindAnchor ("Camera/Anchor");
	}

	private void AnchorControl(bool en)
	{
        // First call records the time; later calls return until five seconds have passed, then
        // apply en to every anchor once and never act again.
        if (anchor_ctrl_finish)
            return;
        
		if (anchor_ref_time < 0.0f)
			anchor_ref_time = Time.time;

		if (Time.time - anchor_ref_time < 5.0)
			return;

		anchor_ctrl_finish = true;
		
		for (int ind = 0; ind < anchor_buff.Length; ++ind) {
			anchor_buff[ind].enabled = en;
		}
	}

	private void SetPrizeValue()
	{
        // Prize shown on the score panel: "-" for single player and AI-to-AI, twice the club
        // entrance fee plus the challenge coin for real-versus-AI, and twice the fee otherwise.
        // With a fee of 50, a two-player game shows "100".
        int coin_prize = GameAchv.GetClubStore().Clubs[(int)gameData.getClubInd()].EntranceFee;

        if (gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER ||
            gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI) {
            ScGameMenu.SetLabel("PanelPlayerScores/prize_val", "-");
        } else if (gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
            ScGameMenu.SetLabel("PanelPlayerScores/prize_val", (2 * coin_prize + gameLogic.getGamePly().getChallengeCoin(coin_prize)).ToString());
        } else {
            ScGameMenu.SetLabel("PanelPlayerScores/prize_val", (2 * coin_prize).ToString());
        }
	}

    /// <summary>
	/// Sets position of spin dots
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="dot">Dot.</param>
	/// <param name="rect">Rect.</param>
	private void SetDotLocation(float x, float y, GameObject dot, Rect rect)
	{
		// Places a spin dot inside its ball sprite from the cue tip offset. x and y are divided by
		// the cue ball radius, capped at 1, then scaled to half the rectangle size converted from
		// pixels back to UI units. With a radius of 1, x = 0.5, rect.width = 200 px and 2 px per
		// unit, the dot moves 0.5 * 0.5 * 200 / 2 = 25 units right. Hidden dots are skipped.
		if (!NGUITools.GetActive (dot))
			return;

		float ball_rad = gameLogic.getCueBallRendererRadius();
		Vector3 tmp = Vector3.zero;
		float screenReal = (float)Screen.height / (float)root_obj.manualHeight;
		float tx = x / ball_rad;
		float ty = y / ball_rad;

		if (tx >= 1.0f)
			tx = 1.0f;

		if (ty >= 1.0f)
			ty = 1.0f;

		tmp.x = 1.0f / screenReal * 0.5f * rect.width * tx;
		tmp.y = 1.0f / screenReal * 0.5f * rect.height * ty;

		dot.transform.localPosition = tmp;
		UIWidget dot_wid = dot.GetComponent<UIWidget>();
		dot_wid.MarkAsChanged();
	}

	/// <summary>
	/// Updates the cue incline.
	/// </summary>
	private void UpdateCueIncline()
	{
		if (NGUITools.GetActive (cueIncline)) {
			// The indicator's angle is 90 - pitch around the screen axis: a pitch of 0 gives 90
			// degrees and a pitch of 30 gives 60.
			float pitch_angle = gameLogic.getUserEnteredPitchAngle ();
			cueIncline.transform.rotation = Quaternion.AngleAxis (-pitch_angle + 90, Vector3.forward);

			// MarkAsChanged makes NGUI redraw the widget with its new rotation.
			UIWidget widget = cueIncline.GetComponent<UIWidget> ();
			widget.MarkAsChanged ();
		}
	}

	/// <summary>
	/// Sets the spin controls.
	/// </summary>
	/// <param name="pitch">If set to <c>true</c> pitch.</param>
	/// <param name="aimPoint">If set to <c>true</c> aim point.</param>
	private void ShowSpinControls(bool pitch, bool aimPoint)
	{
		// pitch controls the pitch slider and incline indicator, aimPoint the spin ball and its
		// dot.
		NGUITools.SetActive (sliderPitchBack, pitch);
		NGUITools.SetActive (cueIncline, pitch);
		NGUITools.SetActive (spriteSpin, aimPoint);
		NGUITools.SetActive (spriteDot, aimPoint);
	}

	/// <summary>
	/// Gets the state of the button.
	/// </summary>
	/// <returns><c>true</c>, if button state was gotten, <c>false</c> otherwise.</returns>
	/// <param name="no">No.</param>
	private bool GetButtonState(int no)
	{
		// A button counts as on when its gameCtrl object is active.
		return NGUITools.GetActive (gameCtrl[no]);
	}

	/// <summary>
	/// Enables the button.
	/// </summary>
	/// <param name="no">No.</param>
	/// <param name="en">If set to <c>true</c> en.</param>
	private void buttonEnable(int no, bool en)
	{
		// Null slots are skipped. Turning the X5 button off also resets the game speed, so a
		// fast-forward never stays on with its button hidden.
		if (gameCtrl[no] != null)
			NGUITools.SetActive (gameCtrl[no], en);

		if (no == btnX5Ind && en == false) {
			gameLogic.guiSetDefaultSpeed ();
		}
	}

	/// <summary>
	/// Handles the cue allignment issue
	/// </summary>
	private void PowerCueAllign()
	{
		// Restarts the PowerRect measurement loop in HandlePowerCueAllignement.
		allign_power_cue = true;
		allign_power_cue_count = 0;
	}

	private void HandlePowerCueState()
	{
		// Detects the frame on which the power panel turns active and restarts the measurement
		// then, so PowerRect matches where the panel now sits.
		bool power_is_active = NGUITools.GetActive (panelPowerSliderBackground);
		if (power_is_active) {
			if (power_cue_prev_state == false) {
				PowerCueAllign ();
			}
		} else {
			power_cue_prev_state = false;
		}
		power_cue_prev_state = power_is_active;
	}

	private void HandlePowerCueAllignement()
	{
		// Measures PowerRect and hands it to the game logic on five calls in a row (count 0 to 4);
		// the sixth call clears the flag and measuring stops until the next PowerCueAllign.
		if (allign_power_cue) {
			if (allign_power_cue_count++ < 5) {
				GetRectV2 (ref PowerRect, panelPowerSliderBackground.transform, powerSliderBackground.transform);
				gameLogic.setPowerRect(PowerRect);
			} else {
				allign_power_cue = false;
			}
		}
	}
	
	/// <summary>
	/// Per-frame HUD refresh. Several steps write the same button states, and the last writer in a
	/// frame wins: the X5 button, for instance, may be shown by the control branch and then hidden
	/// again by the push-acknowledge, simulation-ended, result-panel and multiplayer checks further
	/// down. Moving a step changes which rule takes effect.
	/// </summary>
	private void Update()
	{
		float curTime = Time.realtimeSinceStartup;
		update_cnt++;
		HandlePowerCueState ();

		// During the first three frames the ball panel, its current-ball effect and the HUD timers
		// are drawn once the game logic holds a turn.
		if (update_cnt < 4) {
			BallPanelShow ((int)gameLogic.getGamePly().getPlayerTurn());
			BallPanelCurrentBallEffect();
            HudTimerChange();
			once_ball_panel_show = false;
		}

		// The OK button is for the human player only.
		if (gameLogic.getGamePly().isAiTurn()) {
			buttonEnable(btnOkInd, false);
		}

		// Hole nomination: controls and X5 hide, the current top view state is saved once, OK
		// appears for a human player, and top view is forced on until OnClickOk restores it.
		if (gameLogic.getNominatedHoleEn()) {
			ShowControls(false);
			buttonEnable(btnX5Ind, false);

			if (gameLogic.getGamePly().isAiTurn() == false) {
				if (has_top_view_before_nominate == false) {
					top_view_before_nominate = gameLogic.guiGetTopView();
					has_top_view_before_nominate = true;
				}
				buttonEnable(btnOkInd, true);
			}
			
			gameLogic.guiSetTopView(true, false);
		} else if (gameLogic.guiGetShowControlsEn () && !IsMenuClicked() &&
		           !IsTutorSkipClicked()) {
			// Controls are shown only when the game logic allows them and neither the main menu
			// question nor the tutorial skip question is open.
			ShowControls(true);
			buttonEnable(btnOkInd, false);
		} else {
			// Otherwise controls hide, and X5 follows the game logic's fast-forward permission.
			ShowControls(false);
			buttonEnable(btnX5Ind, gameLogic.guiGetShowControlsEnFastForward());
		}

		// The push-out acceptance question overrides everything above.
		if (pushAckDiagShowing) {
			ShowControls(false);
			buttonEnable(btnX5Ind, false);
		}

		GetPlayerInfo();
		ShowErrorString();
		ShowPerformanceString();

		// Spin on shows the spin ball; the pitch slider also shows, but only outside top view.
		if (gameLogic.guiGetSpinEn())
		{
			if (!gameLogic.guiGetTopView())
			{
				ShowSpinControls(true, true);
			}
			else
			{
				ShowSpinControls(false, true);
			}
		} else
			ShowSpinControls(false, false);

		// Once the simulation has ended there is nothing to fast-forward.
		if (gameLogic.getSimEnded())
			buttonEnable(btnX5Ind, false);

		// The undo button follows the game logic's permission on every frame.
		buttonEnable(btnUndoInd, gameLogic.guiGetUndoEn());

		SpeedUpColorChange();
		TopViewColorChange ();
		SpinColorChange ();
		MoveColorChange ();
		MoveButtonManage ();
		WaitForMenuAnswer();
		
        Handle9BallPush();
		Handle9BallPushAck ();
        HandleUserNextBall();
        HandlePlayerPanelDisplay();
		ShowPlayerInfos();
		
		PublishScore(false);

        // While the result panel is open or a result sequence runs, the game controls and menu
        // button hide and the periodic GUI is paused; AutoResultDisplayed marks that the saved
        // states must be put back afterwards.
        if (NGUITools.GetActive(panelMatchResult) || ResultPresent) {
			ShowControls(false);
			buttonEnable(btnX5Ind, false);
            buttonEnable(btnTopViewInd, false);
            buttonEnable(btnMoveInd, false);
            gameLogic.setPeriodicGuiEn(false);
            NGUITools.SetActive(btnMenu, false);
			AutoResultDisplayed = true;
        } else {
            gameLogic.setPeriodicGuiEn(true);
			// Runs once after the result view closes and restores the button states saved by
			// OnSetEnd.
			if (AutoResultDisplayed) {
				buttonEnable(btnX5Ind, btnX5StatebeforeAutoDislay);
				buttonEnable(btnTopViewInd, btnTopViewStatebeforeAutoDislay);
				buttonEnable(btnMoveInd, btnMoveStatebeforeAutoDislay);
				NGUITools.SetActive(btnMenu, btnMenuStatebeforeAutoDislay);
				AutoResultDisplayed = false;
			}
        }

		// Fast-forward is never offered in multiplayer, and the move button is hidden while it is
		// the remote player's turn.
		if (gameLogic.getGamePly().isMPEnabled()) {
			buttonEnable(btnX5Ind, false);
		}

		if (gameLogic.getGamePly().isMPEnabled() && gameLogic.getGamePly().isRemotePlayer()) {
			buttonEnable(btnMoveInd, false);
		}

		// Tells the game logic whether the power cue panel is on screen.
		gameLogic.setShotStickShowing(NGUITools.GetActive (panelPowerSliderBackground));

		HandleMPTextDisplay();

		HandleShowMessage ();
		HandleMpChatMessage();

		BallPanelChangePanelPositionFor8Ball();

		HandlePowerCueAllignement ();

		// The spin dot is placed only while spin is enabled; the preview dot is placed every frame
		// and SetDotLocation skips it when it is hidden.
		if(gameLogic.guiGetSpinEn())
			SetDotLocation(gameLogic.getLastCueTipPosX(), gameLogic.getLastCueTipPosY(), spriteDot, SpinRect);

		SetDotLocation(gameLogic.getLastCueTipPosX(), gameLogic.getLastCueTipPosY(), spinPreviewDot, spinPreviewDotRect);

		HandleShotDuration ();
		HandleMpTimeAlmostEnd ();

		UpdateCueIncline ();
		HandleLocalMpInternetConnection ();

		// The tutorial is paused while the options panel is open.
		if (tutorialEn && GetOptions() == false) {
			tutorial.Handle ();
		}

		// Runs last so it sees this frame's final OK button state.
		UpdateTabInhibit ();
	}
	
	/// <summary>
	/// With en true, slots 0, 1, 2, 3, 5, 7 and 8 are shown; with en false only 0, 2, 5 and 8 are
	/// hidden. Move (4) and top view (6) are never touched, and undo, X5 and OK are left to their
	/// own logic when hiding. Note that &amp;&amp; binds tighter than ||.
	/// </summary>
	private void ShowControls(bool en)
	{
		for (int ind = 0; ind < objectCount; ++ind)
		{
			if (en == false && ind == btnUndoInd || en == false && ind == btnX5Ind ||
			    en == false && ind == btnOkInd || ind == btnMoveInd || ind == btnTopViewInd)
				continue;
			
			if (gameCtrl[ind] == null)
				continue;
			
			NGUITools.SetActive(gameCtrl[ind], en);
		}
	}

	private void UpdateTabInhibit()
	{
		// Tab input goes to the GUI while a question is open, the OK button is visible or the
		// tutorial's next panel shows.
		bool isTabInhibits = AnswerWaiting || GetButtonState(btnOkInd) || tutorial.IsPanelNextShowing();
		gameLogic.setGuiInhibitsTab(isTabInhibits);
	}
	private void OnClickOk()
	{
		// Confirms the hole under the pointer during nomination, then restores the top view saved
		// when nomination began and clears the saved-state flag so the next nomination saves
		// again.
		if (gameLogic.getNominatedHoleEn() == true && gameLogic.getCurrentHole() != null) {
			gameLogic.setSelectedHole();

			gameLogic.guiSetTopView(top_view_before_nominate, true);
			has_top_view_before_nominate = false;
			buttonEnable(btnOkInd, false);
		}
	}

	private void OnClickMsgBoxCancel()
	{
		// Only records the answer; WaitForMenuAnswer acts on it during the next Update.
		Answer = ANSWER_CANCEL;
	}

	private void OnClickMsgBoxOk()
	{
		Answer = ANSWER_OK;
	}
	
	private bool IsMessageBox()
	{
        // Reports whether a question box is open; several result-window buttons do nothing while
        // it is.
        return NGUITools.GetActive(panelMessageBox);
    }

	public string ParseLocalizedString(string str)
	{
		// Empty strings come back unchanged. Any text containing "key" is looked up through
		// Localization; anything else is logged and returned as is, so already localized text
		// passes through.
		if (str == string.Empty)
			return str;

		if (str.Contains("key")) {
            return GetKey(str);
		}
        Debug.Log ("Invalid Key");
        return str;
	}
	
	private void AskQuestion(E_QUESTION_TYPE type, bool show, string str, string buttonOk, string buttonNo)
	{
		// A new question is ignored while another is waiting. With show false it only hides the
		// box and records the type. With show true it clears Answer and fills the prompt and both
		// button labels through ParseLocalizedString.
		if (AnswerWaiting == true)
			return;

        questionType = type;
        NGUITools.SetActive(panelMessageBox, show);
        AnswerWaiting = show;
        if(!show) return;
        Answer = 0;

		UILabel label = GameObject.Find("lbPrompt").GetComponent<UILabel>();
        label.text = ParseLocalizedString(str);

        label = GameObject.Find("lbMsgBoxOk").GetComponent<UILabel>();
        label.text = ParseLocalizedString(buttonOk);
        label = GameObject.Find("lbMsgBoxCancel").GetComponent<UILabel>();
        label.text = ParseLocalizedString(buttonNo);
    }
    private void AskQuestionSuspend()
    {
        // Closes the open question without acting on it and resets the type, which lets
        // IsMenuClicked and AskQuestion work again.
        AnswerWaiting = false;
        questionType = E_QUESTION_TYPE.QUESTION_NONE;
        NGUITools.SetActive(panelMessageBox, false);
    }
	
	private bool IsMenuClicked()
	{
		// True while the main menu confirmation is open.
		return questionType == E_QUESTION_TYPE.QUESTION_MENU;
	}

	private bool IsTutorSkipClicked()
	{
		return questionType == E_QUESTION_TYPE.QUESTION_TUTOR_SKIP;
	}

	private void ShowAd()
	{
		// Android plays the video through AdColonyObj. Elsewhere MainAd's interstitial is used if
		// it reports a cached ad, otherwise AdAppLovin's if it does, and nothing is shown when
		// neither has one.
		if (ScGameMenu.IsAndroid ()) {
            AdColonyObj.PlayVideoWhenGameEnded();
		} else if (MainAd.HasCashed ()) {
			MainAd.ShowInterstitial();
		} else if (AdAppLovin.HasCashed()){
			AdAppLovin.ShowInterstitial();
		}
	}
	private void WaitForMenuAnswer()
	{
		// Polled every Update. Once Answer holds OK or Cancel, it runs the action for the open
		// questionType and closes the question; with no answer it only checks the rematch response
		// timeout.
		if (AnswerWaiting == true)
		{
			if (Answer == ANSWER_OK)
			{
				// OK on the skip-tutorial question marks the tutorial as taken and leaves the
				// scene.
				if (questionType == E_QUESTION_TYPE.QUESTION_TUTOR_SKIP) {
					SkipTutorial();
				}

				if (questionType == E_QUESTION_TYPE.QUESTION_MENU) {
					HandleMenuClick ();
				}
                // Accepting the opponent's push-out is passed to the game player and lifts the
                // control block set in Handle9BallPushAck.
                if(questionType == E_QUESTION_TYPE.QUESTION_PUSH_ACK)
                {
                    gameLogic.getGamePly().setPushedOutAck(true);
					pushAckDiagShowing = false;
                }
                if(questionType == E_QUESTION_TYPE.QUESTION_PUSH_REMATCH)
                {
                    // Online rematch: the ball panels are reset, a waiting text is shown, the
                    // request goes out through gameCenterDataObj and the result window closes; the
                    // game restarts only when the opponent agrees.
                    if (gameLogic.getGamePly().isMPEnabled()) {
                        BallPanelScriptInit();
                        ShowMPText(GetKey("key_rematch_wait_for_response"));
                        gameCenterDataObj.RematchRequestedFromUser();
                        guiRematchClear();
                        ResultPresentationForPlayers(false, false);
                    } else {
						// Offline rematch: an ad is shown for non-online player types, the ball
						// panels reset, the game logic restarts the match and the result window
						// closes.
						if (gameData.getGamePlayerType () != E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE)
                            ShowAd ();

                        BallPanelScriptInit();
                        gameLogic.reMatch ();
                        guiRematchClear();
                        ResultPresentationForPlayers(false, false);
                        // Keeps HandleResultPresentation from leaving the scene after the next
                        // set's results.
                        localMpAskRematch = true;
                    }
                }
                // Accepting the opponent's rematch request sends the acceptance and resets the
                // panels like a local rematch.
                if (questionType == E_QUESTION_TYPE.QUESTION_PUSH_REMATCH_MP_RESPONSE)
                {
                    BallPanelScriptInit();
                    gameCenterDataObj.RematchRequestFromOpponentAcceptStat(true);
                    guiRematchClear();
                    ResultPresentationForPlayers(false, false);
                }
		
                if(questionType == E_QUESTION_TYPE.QUESTION_PUSH_REMATCH_OR_MAIN_MENU)
                {
                    gameLogic.reMatch ();
                    guiRematchClear();
                }
				// Resigning first tells an online opponent, then lets the game player record the
				// resignation.
				if(questionType == E_QUESTION_TYPE.QUESTION_RESIGN)
				{
					NotifyUnexpectedQuit();
					gameLogic.getGamePly().resign();
				}

                // Every OK path ends here, so the question closes even for types with no OK
                // action.
                AskQuestionSuspend();
			}
			else if (Answer == ANSWER_CANCEL)
			{
				// Cancelling the skip-tutorial question resumes the tutorial paused in
				// OnClickSkipTutorial.
				if (questionType == E_QUESTION_TYPE.QUESTION_TUTOR_SKIP) {
					OptionStateSwitch (true);
				}
                // Rejecting the push-out is passed on and also lifts the control block.
                if(questionType == E_QUESTION_TYPE.QUESTION_PUSH_ACK)
                {
                    gameLogic.getGamePly().setPushedOutAck(false);
					pushAckDiagShowing = false;
                }
                // On the rematch-or-menu question, Cancel means the main menu button.
                if (questionType == E_QUESTION_TYPE.QUESTION_PUSH_REMATCH_OR_MAIN_MENU)
                {
                    HandleMenuClick();
                }
                if (questionType == E_QUESTION_TYPE.QUESTION_PUSH_REMATCH_MP_RESPONSE)
                {
                    gameCenterDataObj.RematchRequestFromOpponentAcceptStat(false);
                    HandleMenuClick();
                }
                AskQuestionSuspend();
            }
            else
            if(questionType == E_QUESTION_TYPE.QUESTION_PUSH_REMATCH_MP_RESPONSE &&
                    (Time.time - mp_rematch_request_time) > gameCenterDataObj.GetRematchResponseTimeout())
            {
                // No answer came within the timeout: the opponent's request is declined and the
                // scene is left as if Cancel had been pressed.
                AskQuestionSuspend();
                gameCenterDataObj.RematchRequestFromOpponentAcceptStat(false);
                HandleMenuClick();
            }
		}
	}

	private bool HasCoinLossThreat()
	{
		// A player can lose coins by leaving only while the set is still running in real-versus-AI
		// or online games; every other case returns false.
		if (gameLogic.getGamePly().getSetFinished() == false) {
			if (gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI ||
			    gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
				return true;
			}
		} else {
			return false;
		}

		return false;
	}

	private void HandleCoinLoss()
	{
	}

	private void CoinRevert()
	{
		// Gives the club entrance fee back to the main player's coins.
		int clubEntrance = GameAchv.GetClubStore().Clubs[(int)gameData.getClubInd()].EntranceFee;
		
		GameAchv.PlayerStore.getObject().setCoinInc((int)E_PLAYER_IND.PLAYER_IND_MAIN, clubEntrance, true);
	}
	
	public string GetKey(string key)
	{
		// Looks a key up in NGUI's Localization; all localized texts in this controller go through
		// here.
		return Localization.instance.Get (key);
	}
	
	private void NotifyOppenentQuit()
	{
		// Shows a three-second notice and ends the multiplayer match with player index 0 as
		// winner.
		ShowMessage (true, GetKey("key_opponent_quit_and_win"), 3.0f);

		gameLogic.getGamePly().setMPMatchEndedWithWinner (true, 0);
	}

	private void NotifyUnexpectedQuit()
	{
		// Only for online games. Quit messages go out only while the set is unfinished, but
		// OwnQuited is reported even after the set has ended.
		if (gameData.getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			if (gameLogic.getGamePly().getSetFinished() == false) {
				// lets send it twice to make sure it sends once
				// Send quit needs to be called prior to OwnQuit call
				gameCenterDataObj.SendPlayerQuit();
				gameCenterDataObj.SendPlayerQuit(); 
			}
			
			gameCenterDataObj.OwnQuited();
		}
	}

	private void HandleMenuClick()
	{

        // Shows a wait text and drops the XP increment gathered in this game, so leaving never
        // banks it.
        labelErrorString.text = GetKey("key_please_wait");
        GameAchv.PlayerStore.getObject().resetXpInc();

		HandleCoinLoss ();
		// Leaving during a coin-risk game is recorded as a loss for the main player.
		if (HasCoinLossThreat ()) {
			GameAchv.PlayerStore.getObject ().setPlayerLost ((int)E_PLAYER_IND.PLAYER_IND_MAIN);

		}

		// Hack for opponent quit and opponent can not controlled while we were waiting MP match to be started.
		NotifyUnexpectedQuit();
		
		// An ad appears only when leaving before the set has ended.
		if (gameLogic.getGamePly().getSetFinished() == false) {
            ShowAd();
        }
        // Unregisters the alert callback and hands control to the game logic's menu exit.
        GameLogicExit();
	}

	public void InitTutorial()
	{
		// Blocks every guarded control; the tutorial re-enables them one at a time through the
		// setters below.
		guiSpeedUpEn = false;
		guiMoveEn = false;
		guiSpinEn = false;
		guiUndoEn = false;
		guiTopViewEn = false;
		guiShotEn = false;
	}

	/// <summary>
	/// Setters used by the tutorial to allow or block one control each; the click handlers read the
	/// flags.
	/// </summary>
	public void GuiSpeedUpEn(bool en)
	{
		guiSpeedUpEn = en;
	}

	public void GuiMoveEn(bool en)
	{
		guiMoveEn = en;
	}

	public void GuiSpinEn(bool en)
	{
		guiSpinEn = en;
	}

	public void GuiUndoEn(bool en)
	{
		guiUndoEn = en;
	}

	public void GuiTopViewEn(bool en)
	{
		guiTopViewEn = en;
	}

	public void GuiShotEn(bool en)
	{
		guiShotEn = en;
	}

	private void OnClickReset()
	{
		// Passes the reset request to the game logic without any permission check.
		gameLogic.guiReset();
	}

	private void OnClickMove()
	{
		// Ignored when the tutorial blocks moving or when the move button is hidden; otherwise the
		// tutorial is told first, then the move mode switches and the button color is updated.
		if (guiMoveEn == false)
			return;

		if (NGUITools.GetActive (gameCtrl [btnMoveInd]) == false)
			return;

		NotifyTutorialEvent (E_TUTOR_EVENT.LAST_MOVE_CTRL_CLICK);

		gameLogic.guiMove ();
		MoveColorChange();
	}

	private void OnClickSpin()
	{
		// Hands the latest spin and pitch rectangles to the game logic before it switches spin
		// mode, so touch tests use current positions.
		if (guiSpinEn == false)
			return;

		NotifyTutorialEvent (E_TUTOR_EVENT.LAST_SPIN_CTRL_CLICK);
		SetAimSelectAimIncRects ();
		gameLogic.guiSpin();
	}

	private void OnClickUndo()
	{
		// Ignored while the tutorial blocks undo.
		if (guiUndoEn == false)
			return;

		Debug.Log ("undo clicked");
		gameLogic.guiUndo();
	}

	private void OnClickShoot()
	{
		// Fires the shot at the current power without further checks in this method.
		gameLogic.guiShoot();
	}

	private void OnClickTopView()
	{
		// Toggles top view and recolors the button; blocked while the tutorial forbids it.
		if (guiTopViewEn == false)
			return;

		NotifyTutorialEvent (E_TUTOR_EVENT.LAST_TOPVIEW_CTRL_CLICK);
		bool curTop = gameLogic.guiGetTopView();
		gameLogic.guiSetTopView(!curTop, true);
		TopViewColorChange();
	}
	
	private void OnClickSpeedup()
	{
		// Asks the game logic to switch the speed-up and recolors the button to match.
		gameLogic.guiSpeedUpX5();
		SpeedUpColorChange();
	}

	public void MoveColorChange()
	{
		// The move button turns half-transparent red while move mode is allowed and active, and
		// returns to the shared default color otherwise. UpdateColor applies the new default at
		// once.
		UIButton move_button= gameCtrl[btnMoveInd].GetComponent<UIButton>();
		if(gameLogic.guiGetMoveEn() && gameLogic.guiGetMoveActive())
		{
			Color col = Color.red;
			col.a = 0.5f;
			move_button.defaultColor = col;
		} else {
			move_button.defaultColor = speedUpDefaultColor;
		}

		move_button.UpdateColor(true, true);
	}
	private void SpeedUpColorChange()
	{

		// A speed factor above 1 counts as sped up and turns the button half-transparent red.
		UIButton speedup_button= gameCtrl[btnX5Ind].GetComponent<UIButton>();
		if (gameLogic.guiGetSpeedUpX5() > 1.0f){
			Color col = Color.red;
			col.a = 0.5f;
			speedup_button.defaultColor = col;
		}else {
			speedup_button.defaultColor = speedUpDefaultColor;
		}
		
		speedup_button.UpdateColor(true, true);
	}

	public void TopViewColorChange()
	{
		// Top view uses fully opaque red, unlike the half-transparent red of the other buttons.
		UIButton top_view_button= gameCtrl[btnTopViewInd].GetComponent<UIButton>();
		if (gameLogic.guiGetTopView()){
			Color col = Color.red;
			col.a = 1.0f;
			top_view_button.defaultColor = col;
		}else {
			top_view_button.defaultColor = speedUpDefaultColor;
		}

		top_view_button.UpdateColor(true, true);
	}

	public void SpinColorChange()
	{
		// Red while spin is enabled in the game logic.
		UIButton spin_button= gameCtrl[btnSpinInd].GetComponent<UIButton>();
		if (gameLogic.guiGetSpinEn()){
			Color col = Color.red;
			col.a = 0.5f;
			spin_button.defaultColor = col;

		} else {
			spin_button.defaultColor = speedUpDefaultColor;
		}

		spin_button.UpdateColor(true, true);
	}

	private void MoveButtonManage()
	{
		// The move button's visibility follows the game logic's move permission every frame.
		if (gameLogic.guiGetMoveEn()) {
			buttonEnable(btnMoveInd, true);	
		} else {
			buttonEnable(btnMoveInd, false);
		}
	}

	private void OnSliderValueChanged(float val)
	{
		// Slider events can come before Start has fetched gameLogic, hence the null check.
		if (gameLogic == null)
			return;
		
		gameLogic.guiSetPowerRatio(val);
	}

	private void OnSliderPitchValueChanged(float val)
	{
	}

    private void SetPlayerVisible(int no, bool vis)
    {
        // Player 0 maps to the first name and score panels; any other number maps to the second.
        if (no == 0)
        {
            NGUITools.SetActive(panelPlayer1, vis);
            NGUITools.SetActive(panelPlayerScore1, vis);
        }
        else
        {
            NGUITools.SetActive(panelPlayer2, vis);
            NGUITools.SetActive(panelPlayerScore2, vis);
        }
    }
    private void GetPlayerInfo()
    {
        // Refreshes names, scores and owned ball groups every frame. OwnedBallVis is cleared
        // first, so a player whose group is no longer reported shows no owned ball.
        int nPlayers = gameLogic.getGamePly().getPlayerCount();
        string playerName;

        for (int ind = 0; ind < 4; ++ind)
            OwnedBallVis[ind] = false;

        if (nPlayers == 1)
        {
            SetPlayerVisible(0, true);
            SetPlayerVisible(1, true);
        }
        else
            if (nPlayers == 2)
            {
                SetPlayerVisible(0, true);
                SetPlayerVisible(1, true);
            }
            else
            {
                SetPlayerVisible(0, false);
                SetPlayerVisible(0, false);
            }

        // Loops only over existing players; with one player, slot 1's text is cleared after the
        // loop.
        for (int ind = 0; ind < nPlayers; ++ind)
        {
            playerName = GetPlayerName(ind);
            int pScore = gameLogic.getGamePly().getPlayerGameScore(ind);
            int mScore = gameLogic.getGamePly().getPlayerMatchScore(ind);
            SetPlayerNameScore(ind, playerName, mScore, pScore);

            // 8-ball games map the player's solid or stripe group to its group sprite index.
            if (gameLogic.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL || gameLogic.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
            {
                if (gameLogic.getGamePly().getPlayerTargetBallType(ind) == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID)
                {
                    OwnedBallVis[ind] = true;
                    OwnedBallNo[ind] = SOLID_SPRITE_IND;

                }
                else if (gameLogic.getGamePly().getPlayerTargetBallType(ind) == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP)
                {
                    OwnedBallVis[ind] = true;
                    OwnedBallNo[ind] = STRIPE_SPRITE_IND;
                }
                else
                {
                    OwnedBallVis[ind] = false;
                }
            }

            // Cushion games map the player's white or yellow cue ball to its sprite index.
            if (gameLogic.getGameType() == E_GAME_TYPE.GAME_TYPE_1_CUSHION || gameLogic.getGameType() == E_GAME_TYPE.GAME_TYPE_0_CUSHION || gameLogic.getGameType() == E_GAME_TYPE.GAME_TYPE_3_CUSHION)
            {
                if (gameLogic.getGamePly().getPlayerTargetBallType(ind) == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE)
                {
                    OwnedBallVis[ind] = true;
                    OwnedBallNo[ind] = WHITE_SPRITE_IND;

                }
                else if (gameLogic.getGamePly().getPlayerTargetBallType(ind) == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_YELLOW)
                {
                    OwnedBallVis[ind] = true;
                    OwnedBallNo[ind] = YELLOW_SPRITE_IND;
                }
                else
                {
                    OwnedBallVis[ind] = false;
                }
            }
        }

        // If there is no second player, clear text
		if (nPlayers == 1)
			SetPlayerNameScore(1, string.Empty, 0, 0);

        // Owned ball sprites are drawn only outside the 8, 8 UK, 9 and 10 ball games; the pool
        // games use the ball panels instead.
        if (gameLogic.getGameType() != E_GAME_TYPE.GAME_TYPE_8_BALL && gameLogic.getGameType() != E_GAME_TYPE.GAME_TYPE_8_BALL_UK && gameLogic.getGameType() != E_GAME_TYPE.GAME_TYPE_9_BALL && gameLogic.getGameType() != E_GAME_TYPE.GAME_TYPE_10_BALL)
        {
            HandleOwnedBall(2, OwnedBallVis, OwnedBallNo);
        }
    }

	private void SetPlayerNameScore(int no, string name, int matchScore, int gameScore)
	{
        // After the set ends, names are white with no markers. During play the player to move is
        // green and marked, ">" before the name for player 0 and "<" after it for player 1 (for
        // example ">Name"), and the other is gray.
        string namee = name;
        if (gameLogic.getGamePly().getSetFinished())
        {
            labelPlayerNames[no].color = Color.white;
            labelPlayerNames[no].text = namee;
            labelPlayerGameScores[no].text = string.Empty + gameScore;
            labelPlayerMatchScores[no].text = string.Empty + matchScore;
            return;
        }

		if ((int)gameLogic.getGamePly().getPlayerTurn() == no) {
			if (no == 0)
				namee = ">" + name;
			else
				namee = name + "<";
			labelPlayerNames[no].color = Color.green;
		}
		else {
			labelPlayerNames[no].color = Color.gray;
		}

		labelPlayerNames[no].text = namee;
        labelPlayerGameScores[no].text = string.Empty + gameScore;
        labelPlayerMatchScores[no].text = string.Empty + matchScore;
	}
	
	private void ShowErrorString()
	{
		// The error text is localized each frame, and its alpha follows the game player's fade
		// value while it is not empty.
		string str = gameLogic.getGamePly().getErrorString();
		labelErrorString.text = ParseLocalizedString(str);

		if (labelErrorString.text != string.Empty)
			labelErrorString.alpha = gameLogic.getGamePly().getErrorStringAlpha();
	}

	private void HandleMPTextDisplay()
	{
		// An empty label needs no timeout; otherwise the text clears 2.5 seconds after ShowMPText.
		if (labelMPString.text == string.Empty)
			return;

		if (Time.time - mp_text_update_time > 2.5) {
			labelMPString.text = string.Empty;
		}
	}

	private void ShowMPText(string text)
	{
		// Stamps the time so HandleMPTextDisplay knows when to clear the text.
		mp_text_update_time = Time.time;
		labelMPString.text = text;
	}

	private void ShowState(string state)
	{
		labelStateString.text = state;
	}

	private void ShowPush(bool en)
	{
        // Shows or hides the push-out checkbox.
        NGUITools.SetActive(pushCB, en);
	}

	private void OnPushClicked()
	{
        // Passes the checkbox state to the game player as the push-out choice.
        UICheckbox checkBox = pushCB.GetComponent<UICheckbox>();
        gameLogic.getGamePly().setPushOut(checkBox.isChecked);
	}

	private void Handle9BallPush()
	{
		// The checkbox appears only when push-out is allowed, it is a human's turn and the balls
		// have stopped.
		if (gameLogic.getGamePly().getPushOutAllowed()
            && !gameLogic.getGamePly().isAiTurn() && gameLogic.getSimEnded())
        {
            ShowPush(true);
            return;
        }
        ShowPush(false);
	}

	private void OnPushAckClicked()
	{
	}

    private void Handle9BallPushAck()
    {
        // Runs every frame while acceptance is allowed; AskQuestion ignores the repeats because
        // the first call leaves AnswerWaiting set.
        if (!gameLogic.getSimEnded())
            return;
        
        if (gameLogic.getGamePly().isAiTurn())
            return;
        
        if (gameLogic.getGamePly().getPushOutAckAllowed())
        {
            AskQuestion(E_QUESTION_TYPE.QUESTION_PUSH_ACK, true, "key_accept_push_out", "key_accept", "key_reject");
            pushAckDiagShowing = true;
        }
    }
	private void HandleRematch()
	{
		// Offers a rematch only when the game player asks for one and the club is still
		// affordable.
		if (gameLogic.getGamePly().getRematch() && GameAchv.IsClubAccessable((int)gameData.getClubInd())) {
			ShowControls(false);
			AskQuestion(E_QUESTION_TYPE.QUESTION_PUSH_REMATCH_OR_MAIN_MENU, true, "key_rematch", "key_sure", "key_main_menu");
		}
	}

	private void ShowBallSprite(int no, bool en, Vector3 pos)
	{
        // no is a 1-based sprite number, stored at index no - 1; the position is only set when
        // showing.
        NGUITools.SetActive(ballSprites[no - 1], en);
		if (en == true)
			ballSprites [no - 1].transform.localPosition = pos;
	}

	private void ShowUserBall(E_PLAYER_NO playerNo, int ballNo, bool en)
	{
		Vector3 tmp;
		
		E_GAME_TYPE type = gameData.getGameType ();
		
		// The sprite is placed BALL_DISP_OFFSET units below the chosen player's panel.
		if (playerNo == E_PLAYER_NO.PLAYER_NO_FIRST) {
			tmp = panelPlayer1.transform.localPosition;
			tmp.y -= BALL_DISP_OFFSET;
			ShowBallSprite(ballNo, en, tmp);
		}else
			if (playerNo == E_PLAYER_NO.PLAYER_NO_SECOND)
			{
				tmp = panelPlayer2.transform.localPosition;
				tmp.y -= BALL_DISP_OFFSET; 
				ShowBallSprite(ballNo, en, tmp);
			}
	}
	
	private void ShowOnlySpecificUserBall(E_PLAYER_NO playerNo, int ballNo, bool en)
	{
		// Hides every other sprite for that player, then sets the chosen one.
		for (int ind = 1; ind <= BallCount; ++ind)
		{	
			if (ind != ballNo)
				ShowUserBall(playerNo, ind, false);
		}
		
		ShowUserBall(playerNo, ballNo, en);
	}
	
	private void HandleUserNextBall()
	{
		if (!gameLogic.getSimEnded())
			return;
		
		if (gameLogic.getGameType() == E_GAME_TYPE.GAME_TYPE_9_BALL ||
		    gameLogic.getGameType() == E_GAME_TYPE.GAME_TYPE_10_BALL)
		{
			int ballNo = gameLogic.getGamePly().getCurrentBallToShoot();
		}
	}

    private void HandleOwnedBall(int playerCount, bool[] en, int[] ballNo)
    {
        bool gameType8B = false;

        for (int ind = 0; ind < 4; ++ind)
        {
            gameType8B = false;

            for (int i = 0; i < 2; ++i)
            {
                if (en[i] == true)
                {
                    if (STRIPE_SPRITE_IND + ind == ballNo[i])
                        gameType8B = true;
                }
            }
        }

        // The sprite number passed is the stored index plus one, because ShowBallSprite subtracts
        // one. For the white ball: OwnedBallNo 17 gives number 18, which lands on ballSprites[17],
        // the spriteBallWhite entry.
        for (int playerInd = 0; playerInd < playerCount; ++playerInd)
        {
            if (en[playerInd])
            {
                ShowUserBall((E_PLAYER_NO)playerInd,
                                ballNo[playerInd] + 1, true);
            }
        }

    }

	private void GetRectV2(ref Rect rect, Transform parent, Transform trans) 
	{
		// Measures trans's widget bounds relative to parent and returns them as a screen-pixel
		// rectangle. Sizes are UI units times screenReal; x counts from the left edge and y from
		// the top. With manualHeight 800 on a 1600-pixel screen, screenReal is 2, so a 100-unit
		// wide widget gives rect.width 200.
		GameObject obj1 = GameObject.Find("Camera");
		Camera camera1 = (Camera)obj1.GetComponent("Camera");
		Vector3 screenPosition1 = camera1.WorldToScreenPoint(trans.position);
		
		Bounds parBound1 = NGUIMath.CalculateRelativeWidgetBounds(parent, trans);
		Bounds camBound1 = NGUIMath.CalculateRelativeWidgetBounds(camera1.transform, parent);
        GameObject go = GameObject.Find("UI Root (2D)");
        UIRoot root = (UIRoot)go.GetComponent("UIRoot");
		
		float screenReal1 = (float)Screen.height / (float)root.manualHeight;
		
		// Caches the root for SetDotLocation; every call overwrites it with the same object.
		root_obj = root;

		rect.width = parBound1.size.x * screenReal1;
		rect.height = parBound1.size.y * screenReal1;


		// The parent's centre relative to the camera, converted to pixels, moved to a top-left
		// origin, minus half the size so x and y mark the corner.
		rect.x = screenReal1 * camBound1.center.x + Screen.width / 2 - 1.0f * rect.width / 2.0f;
		rect.y = Screen.height / 2.0f - screenReal1 * camBound1.center.y - 1.0f * rect.height / 2.0f;
	}

	private void SetAimSelectAimIncRects()
	{
		// Hands the spin and pitch slider rectangles to the game logic for touch testing.
		gameLogic.setAimSelectRect(SpinRect);
		gameLogic.setAimSelectIncRect(SpinSliderRect);
		Debug.Log ("gameLogic.setPowerRect(PowerRect) " + PowerRect);
	}

	private string GetPlayerName(int turn)
	{
		// Names holding "key_" are localization keys and are translated; other names are shown
		// unchanged.
		string name = gameLogic.getGamePly().getPlayerDisplayName(turn);

		if (name.Contains("key_") == true) {
			return GetKey(name);
		}

		return name;
	}

	private string GetPlayerWonName()
	{
		// Any winner name containing "you" or "You" is shown as the localized "you"; the first
		// test also covers "key_you" keys.
		string name = gameLogic.getGamePly().getPlayerWonName();
		
		if (name.Contains("key_you") == true) {
			return GetKey(name);
		}

		if (name.Contains("you") == true) {
			return GetKey("key_you");
		}
		
		if (name.Contains("You") == true) {
			return GetKey("key_you");
		}
		
		return name;
	}
	

	private void AssignHudSprites()
	{
		// Avatar sprites are set only for players without a photo texture; with a photo the
		// texture object is shown instead.
		int [] avatars = new int[2];
		
		gameData.getSelectedAvatars (avatars);
		
		if (LocalPlayerTexture == null) {
			UIFilledSprite sprite = hud_player_sprite1.GetComponent<UIFilledSprite>();
			sprite.spriteName = playerStore.getObject().getAvatarSpriteName(avatars[0]);
		}
		
		if (OtherPlayerTexture == null) {
			UIFilledSprite sprite = hud_player_sprite2.GetComponent<UIFilledSprite>();
			sprite.spriteName = playerStore.getObject().getAvatarSpriteName(avatars[1]);
		}
	}

	/// <summary>
	/// Loads the sprite.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="no">No.</param>
	/// <param name="showResultStr">If set to <c>true</c> show result string.</param>
	private void LoadSprite(GameObject parent, int no, bool showResultStr)
	{
		// Fills the player info panel with an avatar sprite. In turn mode it shows the avatar
		// passed in and "your turn" or the player's name. In result mode it shows the winner's
		// avatar and the victor line, followed, except in single player, by the winner and loser
		// scores.
		string turnStr = string.Empty;

		NGUITools.SetActive (sprite_PanelPlayerInfo, true);

		NGUITools.SetActive (player1_PanelPlayerInfo, false);
		NGUITools.SetActive (player2_PanelPlayerInfo, false);

		UISlicedSprite sliced_spr = sprite_PanelPlayerInfo.GetComponent<UISlicedSprite> ();

		if (sliced_spr != null) {
			if (showResultStr == false) {
				name = playerStore.getObject().getAvatarSpriteName(no);
				sliced_spr.spriteName = name;
			} else {
				turnStr = GetPlayerWonName ();
				sliced_spr.spriteName = playerStore.getObject().getAvatarSpriteName(gameLogic.getGamePly().getPlayerWonInd());
				Debug.Log("PlayerwonName: " + sliced_spr.spriteName);
			}
			
			// The label is searched under parent, which may differ from the panel whose sprite was
			// set.
			UILabel label = parent.GetComponentInChildren<UILabel>();
			int turn = (int)gameLogic.getGamePly().getPlayerTurn();
			if (label != null) {
				if (showResultStr == false) {
					turnStr = GetPlayerName(turn);
					
					if (turnStr == gameLogic.getGamePly().getYouString()) {
						label.text = GetKey("key_your_turn");
					}
					else {
						label.text = turnStr;
					}
				} else {
					string tmp;
					
					if (gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER)
						tmp = string.Empty;
					else
						tmp = "\n" + GetKey("key_winner")
							+ " " + gameLogic.getGamePly().getWinnerScore() + " - " + gameLogic.getGamePly().getLooserScore() +  " " + GetKey("key_looser");
					
					if (turnStr == gameLogic.getGamePly().getYouString()) {
						label.text = GetKey("key_you_are_winner") + tmp;
					}
					else {
						label.text = GetKey("key_victor") + " " + turnStr + tmp;
					}
				}
			}
		}
	}

	private void LoadSpriteTexture(GameObject parent, int no, bool showResultStr)
	{
		// Same text logic as LoadSprite, but the avatar is a photo: the photo object of the player
		// to move is shown and the other player's photo and the sprite are hidden.
		string turnStr = string.Empty;
		GameObject panel;
		UILabel label;
		int turn = (int)gameLogic.getGamePly ().getPlayerTurn ();

		NGUITools.SetActive (sprite_PanelPlayerInfo, false);

		Debug.Log ("LoadSpriteTexture no: " + no);

		if (turn == 0) {
			panel = player1_PanelPlayerInfo;

			NGUITools.SetActive (player1_PanelPlayerInfo, true);
			NGUITools.SetActive (player2_PanelPlayerInfo, false);
		} else {
			panel = player2_PanelPlayerInfo;

			NGUITools.SetActive (player1_PanelPlayerInfo, false);
			NGUITools.SetActive (player2_PanelPlayerInfo, true);
		}

		if (panel != null) {
			
			if (showResultStr == false) {
				name = playerStore.getObject ().getAvatarSpriteName (no);
			} else {
				turnStr = GetPlayerWonName ();
			}
			
			label = parent.GetComponentInChildren<UILabel> ();
			if (label != null) {
				if (showResultStr == false) {
					turnStr = GetPlayerName (turn);
					
					if (turnStr == gameLogic.getGamePly().getYouString()) {
						label.text = GetKey ("key_your_turn");
					} else {
						label.text = turnStr;
					}
				} else {
					string tmp;
					
					if (gameLogic.getGamePly ().getGamePlayerType () == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER)
						tmp = string.Empty;
					else
						tmp = "\n" + GetKey ("key_winner")
							+ " " + gameLogic.getGamePly().getWinnerScore() +
							" - " + gameLogic.getGamePly().getLooserScore() +
								" " + GetKey ("key_looser");
					
					if (turnStr == gameLogic.getGamePly ().getYouString ()) {
						label.text = GetKey ("key_you_are_winner") + tmp;
					} else {
						label.text = GetKey ("key_victor") + " " + turnStr + tmp;
					}
				}
			}
		}
	}

	
	private void HandlePlayerPanelDisplay()
	{	
		// The result sequence runs only after the set has finished; HandleResultPresentation has
		// further gates.
		if (gameLogic.getGamePly().getSetFinished()) {
			HandleResultPresentation();
		}
	}

	private void ShowScoreBoard(bool en)
	{
	}

	private bool ShowPlayerPanel(bool show, bool showResultStr)
	{
		// Hiding is immediate. Showing fills the panel once, then slides it each call from half a
		// screen height down to 0: y = finalY - (t / 0.25) * finalY, clamped at 0. With
		// Screen.height 800 the panel starts at 400, is at 200 after 0.125 s and at 0 from 0.25 s.
		// After 1.5 s it returns true and clears PlayerPanelShowStarted so the next show starts
		// over.
		if (show == false) {
			NGUITools.SetActive(panelPlayerInfo, show);
		} else {
			if (PlayerPanelShowStarted == false)
			{
				NGUITools.SetActive(panelPlayerInfo, true);
				int [] avatars = new int[2];
				gameLogic.getGamePly().getSelectedAvatars(avatars);

				int turn = (int)gameLogic.getGamePly().getPlayerTurn();
				string name = playerStore.getObject().getAvatarSpriteName(turn);

				if (turn == 0) {
					if (LocalPlayerTexture == null) {
						LoadSprite (panelPlayerInfo, avatars [turn], showResultStr);
					} else {
						LoadSpriteTexture (panelPlayerInfo, avatars [turn], showResultStr);
					}
				} else {
					if (OtherPlayerTexture == null) {
						LoadSprite (panelPlayerInfo, avatars [turn], showResultStr);
					} else {
						LoadSpriteTexture (panelPlayerInfo, avatars [turn], showResultStr);
					}
					

				}

				PlayerPanelShowStartTime = Time.time;
			}
			
			float finalYLoc = Screen.height / 2.0f;
			float totalSecond = spriteShowTotalSecond;
			float downDuration = spriteDownDuration;

			PlayerPanelShowStarted = true;
			float time = Time.time - PlayerPanelShowStartTime;
			float delta = finalYLoc - (time / downDuration) * finalYLoc;
			if (delta < 0.0f)
				delta = 0.0f;
			Vector3 loc = new Vector3();
			if (time >= totalSecond) {
				loc.Set (0, 0, 0);
				panelPlayerInfo.transform.localPosition = loc;
				PlayerPanelShowStarted = false;
				return true;
			}
			
			loc.Set(0, delta, 0);
			panelPlayerInfo.transform.localPosition = loc;
			NGUITools.SetActive(panelPlayerInfo, show);
		}
		return false;
	}
	
	private void AdjustPowerLevel(float level)
	{
		// Sets the power slider's value; NGUI then reports it back through OnSliderValueChanged.
		UISlider slider_scr = sliderPower.GetComponent<UISlider>();
        slider_scr.sliderValue = level;
	}

	private void HandleAutomaticPowerValue()
	{
		// After a shot ends, the ended flag is cleared and the power returns to the middle (0.5).
		if (gameLogic.guiIsShootEnded()) {
			gameLogic.guiResetShootEnded ();
			AdjustPowerLevel(0.5f);
		}
	}

	/// <summary>
	/// Shows the options.
	/// </summary>
	/// <param name="en">If set to <c>true</c> en.</param>
	private void ShowOptions(bool en)
	{
		// The game logic is told as well, so it can ignore table input while options are open.
		NGUITools.SetActive(panelOptions, en);
		gameLogic.guiSetOptionShowing(en);
	}

	private bool GetOptions()
	{
        return NGUITools.GetActive(panelOptions);
    }

	private void OnClickMenu()
	{
        // Toggles the options panel and pauses the tutorial while it is open.
        if (!NGUITools.GetActive(panelOptions))
        {
			ShowOptions(true);
			OptionStateSwitch (false);
        } else
        {
			ShowOptions(false);
			OptionStateSwitch (true);
		}
	}

	/// <summary>
	/// Option panel display manages tutorial as well. This method is for controlling the state of tutorial steps.
	/// </summary>
	/// <param name="en">If set to <c>true</c> en.</param>
	private void OptionStateSwitch(bool en)
	{
		// Pausing stops the tutorial before hiding it, and resuming shows it before running it.
		if (tutorialEn) {
			if (en == false) {
				tutorial.RunCtrl (false);
				tutorial.ShowCtrl (false);
			} else {
				tutorial.ShowCtrl (true);
				tutorial.RunCtrl (true);
			}
		}
	}

	private void OnClickCloseOptions()
	{
		ShowOptions(false);
		OptionStateSwitch (true);
	}
	
	private void OnClickMainMenu()
	{	
		// The prompt warns about losing coins when leaving a coin-risk game in progress.
		string str = string.Empty;
		if (HasCoinLossThreat()) {
			str = GetKey("key_return_to_main_menu_when_game_not_ended");
		} else {
			str = GetKey("key_return_to_main_menu");
		}

		AskQuestion(E_QUESTION_TYPE.QUESTION_MENU, true,
		            str, "key_yes", "key_no");
	}

	private void OnClickResign()
	{
		// WaitForMenuAnswer carries out the resignation after OK.
		AskQuestion(E_QUESTION_TYPE.QUESTION_RESIGN, true,
		            "key_resign", "key_yes", "key_no");
	}

	private void OnClickCbHint()
	{
		// With guide lines disabled in the game data, the checkbox is forced back off and the
		// lines stay hidden.
		UICheckbox hintCheck = hintCB.GetComponent<UICheckbox>();

		if (!gameData.getGuideLinesEn())
		{
			hintCheck.isChecked = false;
			return;
		}

		gameLogic.showLines(hintCheck.isChecked);
	}
	
	private void OnClickCbRoom()
	{
		// Passes the room checkbox state to the game logic.
		UICheckbox roomCheck = roomCB.GetComponent<UICheckbox>();
		gameLogic.showRoom(roomCheck.isChecked);
	}
	
	private void ShowPlayerInfos()
	{
		// For the first two seconds after Start the opening panel shows both avatars, names, the
		// club sprite and a prize of twice the entrance fee; after that it hides. Single player
		// never shows it.
		if (gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER)
			return;
		
		int [] avatars = new int[2];
        gameLogic.getGamePly().getSelectedAvatars(avatars);
		
		if ((Time.time - PresentTime) < 2.0f) {
			Vector3 loc = panelPlayerPresent.transform.localPosition;
			
			panelPlayerPresent.transform.localPosition = loc;
			
			NGUITools.SetActive(panelPlayerPresent, true);
			
			string name = playerStore.getObject().getAvatarSpriteName(avatars[0]);
			UISprite sprite = panelPlayerPresentSprite1.GetComponent<UISlicedSprite>();
			sprite.spriteName = name;

			name = playerStore.getObject().getAvatarSpriteName(avatars[1]);
			sprite = panelPlayerPresentSprite2.GetComponent<UISlicedSprite>();
			sprite.spriteName = name;

			string player1 = GetPlayerName(0);
			string player2 = GetPlayerName(1);
			panelPlayerPresentLabel.GetComponent<UILabel>().text = player1 + "\n-\n" + player2;
			panelPlayerPresentClubSprite.GetComponent<UISprite>().spriteName = GameAchv.GetClubStore().Clubs[(int)gameData.getClubInd()].SpriteName;
			
			panelPlayerPresentPrize.GetComponent<UILabel>().text = (2 * GameAchv.GetClubStore().Clubs[(int)gameData.getClubInd()].EntranceFee).ToString();

		} else {
			NGUITools.SetActive(panelPlayerPresent, false);
		}
	}
	
	private void onSliderValueGameMusicFx(float val)
	{
		// One slider sets both the logic's effect volume and the music object's volume.
		if (gameLogic != null) {
			gameLogic.setMusicFxVolume(val);
			gameMusic.setVolume(val);
		}
	}

    private void onSliderCamTopView(float val)
    {
        if (gameLogic != null)
        {
            // Maps the 0..1 slider to a camera height offset of -0.5..0.5.
            gameLogic.setCamHeight(val - 0.5f);
        }
    }
	private void onSliderValueGameMusic(float val)
	{
		if (gameLogic != null) {
			gameLogic.setMusicVolume(val);
		}
	}

	private void PublishScore(bool immadiated)
	{
		// Only real-versus-AI and online games upload. Since && binds tighter than ||, a true
		// immadiated uploads at once whatever the state, while the per-frame call uploads only
		// after the set ends and five seconds have passed since the last upload. Seven leaderboard
		// values are sent each time.
		if (gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI ||
		    gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			if (gameLogic.getGamePly().getSetFinished() && Time.time - lastPublishTime > 5.0f || immadiated) {
				gameCenterScript.PublishScore(E_LEADER_BOARD_ID.TOTAL_XP, (int)GameAchv.PlayerStore.getObject().getXpSoFar((int)E_PLAYER_IND.PLAYER_IND_MAIN));
				gameCenterScript.PublishScore(E_LEADER_BOARD_ID.LEVEL, GameAchv.PlayerStore.getObject().getLevel((int)E_PLAYER_IND.PLAYER_IND_MAIN));
				gameCenterScript.PublishScore(E_LEADER_BOARD_ID.WIN_COUNT, GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).winCount);
				gameCenterScript.PublishScore(E_LEADER_BOARD_ID.NICE_SHOT_COUNT, GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).niceShotCount);
				gameCenterScript.PublishScore(E_LEADER_BOARD_ID.GREAT_SHOT_COUNT, GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).greatShotCount);
				gameCenterScript.PublishScore(E_LEADER_BOARD_ID.FANTASTIC_SHOT_COUNT, GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).fantasticShotCount);
				gameCenterScript.PublishScore(E_LEADER_BOARD_ID.IMPOSSIBLE_SHOT_COUNT, GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).impossibleShotCount);
				lastPublishTime = Time.time;
			}
		}
	}
	
    public void ShotDurationCtrl(string en)
    {
        // "1" starts timing and stamps the warning reference time, which holds back the first
        // warning clip by up to a second; any other string stops timing and silences the warning.
        if(en.Equals("1"))
        {
            handle_shot_duration = true;
            mpTimeAlmostEndRefTime = Time.time;
        }
        else
        {
            handle_shot_duration = false;
            SetMpTimeAlmostEndFlag(false);
        }

    }

    private void HandleShotDuration()
    {
        // Skipped for remote multiplayer and for games without a shot limit.
        if(!handle_shot_duration) return;
        
        if(gameLogic.getGamePly().isMPEnabled() && gameLogic.getGamePly().getLocalMpGame() == false)
            return;

        if(gameData.getShotDuration() == E_SHOT_DURATION.SHOT_DURATION_INFINITE)
            return;

        // During an AI turn in a non-local game the warning is turned off and the timer is left
        // alone.
        if(gameLogic.getGamePly().isAiTurn() && gameLogic.getGamePly().getLocalMpGame() == false)
        {
			SetMpTimeAlmostEndFlag (false);
            return;
        }

		// The warning threshold for the shot timer is 5 seconds, lower than the 10-second initial
		// value.
		timeAlertLimit = 5.0f;
        float remaining_time = gameLogic.getGamePly().getShotRemaningTime();
        float shotDuration = gameLogic.getGamePly().getShotDuration();
		SetMPRemaningTime(GetTimerSprite(), remaining_time, shotDuration, true);
    }

	private void HandleMpTimeAlmostEnd()
	{
		// While the flag holds, the clip plays at once when the reference is -1, and the reference
		// resets after one clip length so it plays again.
		if (mpTimeAlmostEnd == true) {
			if (mpTimeAlmostEndRefTime < 0.0f) {
				mpTimeAlmostEndRefTime = Time.time;
				gameMusic.playClip(E_CLIP_ID.TIME_ALMOST_END);
			}
			
			if (Time.time - mpTimeAlmostEndRefTime >= mpTimeAlmostEndRefClipDuration) {
				mpTimeAlmostEndRefTime = -1.0f;
			}
		}
	}

	public void SetMpTimeAlmostEndFlag(bool en)
	{
		mpTimeAlmostEnd = en;
	}
    public UIFilledSprite GetTimerSprite()
    {
        // The timer of the player to move; every turn other than 0 maps to the second timer.
        int turn = (int)gameLogic.getGamePly().getPlayerTurn();
        if (turn == 0)
        {
            return hud_player_timer1.GetComponent<UIFilledSprite>();
        }
        else
        {
            return hud_player_timer2.GetComponent<UIFilledSprite>();
        }
    }
	/// <summary>
	/// Seconds left below which SetMPRemaningTime raises the time warning.
	/// </summary>
	private float timeAlertLimit = 10.0f;
    public void SetMPRemaningTime(UIFilledSprite spriteTimer, float time_f, float maxTime, bool is_counting)
    {
        // A null sprite is ignored. Negative time empties the fill, but only when counting, and
        // clears the warning. Otherwise the fill is the fraction left and the warning is on below
        // timeAlertLimit: 3 s left of 20 gives a fill of 0.15 with the warning on.
        if (spriteTimer == null)
            return;

        if (time_f < 0)
        {
            if(is_counting)
				spriteTimer.fillAmount = 0.0f;
	
			SetMpTimeAlmostEndFlag(false);
        }
        else
        {
			spriteTimer.fillAmount = time_f / maxTime;
			SetMpTimeAlmostEndFlag(time_f < timeAlertLimit);
        }
    }

    public void guiRematchClear()
    {
        // Puts both per-game coin labels back to "0.0" before a new match.
        UILabel label = player1CoinLabel.GetComponent<UILabel>();
        label.text = "0.0";

        label = player2CoinLabel.GetComponent<UILabel>();
        label.text = "0.0";
    }

    public void MoveCue(string offset)
    {
        // offset is a drag distance in pixels, passed as text. It is turned into UI units, the cue
        // sprite moves down by that much and the power ratio becomes distance / track height. With
        // screenReal 2, a 100 px drag on a 400 px track gives 50 of 200 units, a ratio of 0.25. A
        // drag past the track end leaves cue and power as they were; zero or negative resets the
        // cue. Ignored while the how-to panel is open.
        if (NGUITools.GetActive(panelHowTo))
            return;

        // float.Parse throws FormatException on text that is not a number in the current culture.
        float offset_f = float.Parse(offset);

        GameObject go = GameObject.Find("UI Root (2D)");
        UIRoot root_obj = (UIRoot)go.GetComponent("UIRoot");
        float screenReal = (float)Screen.height / (float)root_obj.manualHeight;

        offset_f = offset_f / screenReal;
        if (offset_f > 0)
        {
            if (offset_f <= PowerRect.height / screenReal)
            {
                Vector3 loc = powerCue.transform.localPosition;
                loc.y = powerCueInitialY - offset_f;
                powerCue.transform.localPosition = loc;
                gameLogic.guiSetPowerRatio(offset_f / (PowerRect.height / screenReal));
            }
        }
        else
        {
            ResetPowerCuePos();
        }
    }

    public void MoveCueEnd(string offset)
    {
        // A release with a positive drag fires the shot, then resets the cue and tells the
        // tutorial. When shooting is blocked the cue only resets, and releases at zero do nothing.
        if (NGUITools.GetActive(panelHowTo))
            return;
        
        float offset_f = float.Parse(offset);
        if (offset_f <= 0) return;

        if (!guiShotEn)
        {
            ResetPowerCuePos();
            return;
        }

        gameLogic.guiShoot();
        ResetPowerCuePos();
        NotifyTutorialEvent(E_TUTOR_EVENT.LAST_SHOT_CTRL);
    }

    public void ResetPowerCuePos()
    {
        // Returns the power cue sprite to the rest height saved in Start.
        Vector3 loc = powerCue.transform.localPosition;
        loc.y = powerCueInitialY;
        powerCue.transform.localPosition = loc;
    }

    public void AlignControl(GameObject obj_parent, GameObject backgrnd, E_ALLIGN allign, float clearance, float allign_scale)
    {
		// Scales the object, measures its background with GetRectV2 and moves it against the
		// chosen screen edge, clearance units away. The scale multiplies the current one, so each
		// call compounds it.
		obj_parent.transform.localScale *= allign_scale;
        Rect rect = new Rect();
        GetRectV2(ref rect, obj_parent.transform, backgrnd.transform);
        Vector3 pos = obj_parent.transform.localPosition;

        GameObject go = GameObject.Find("UI Root (2D)");
        UIRoot root_obj = (UIRoot)go.GetComponent("UIRoot");
        float screenReal = (float)Screen.height / (float)root_obj.manualHeight;
        
        // Half the screen width in UI units gives the right edge; half the control's width is
        // taken off so the whole control stays on screen.
        if (allign == E_ALLIGN.RIGHT)
        {
            pos.x = Screen.width / 2.0f / screenReal - rect.width / 2.0f - clearance;
        }
        else if (allign == E_ALLIGN.LEFT)
        {
            pos.x = -Screen.width / 2.0f / screenReal + rect.width / 2.0f + clearance;
        }
        else if (allign == E_ALLIGN.TOP)
        {
            pos.y = Screen.height / 2.0f / screenReal - rect.height / 2.0f - clearance;
        }
        else if (allign == E_ALLIGN.BOTTOM)
        {
            pos.y = Screen.height / 2.0f / screenReal - rect.height / 2.0f + clearance;
        }

        obj_parent.transform.localPosition = pos;
    }

    public void AllignButton(GameObject obj_parent, E_ALLIGN allign, float clearance, float scale)
    {
        // Looks up the button's child named Background to measure it.
        GameObject backgrnd = GameObject.Find(obj_parent.name + "/Background");
        if (obj_parent != null)
        {
            AlignControl(obj_parent, backgrnd, allign, clearance, scale);
        }
    }
    public void AllignRelativeButton(GameObject ref_object, GameObject obj_parent, E_ALLIGN allign, float clearance)
    {
        // Places obj_parent beside ref_object, to the right (also 30 pixels' worth lower) or to
        // the left, measuring both through their Background children.
        Rect ref_rect = new Rect();
        Rect rect = new Rect();
        
        GameObject go = GameObject.Find("UI Root (2D)");
        UIRoot root_obj = (UIRoot)go.GetComponent("UIRoot");
        float screenReal = (float)Screen.height / (float)root_obj.manualHeight;
        
        GameObject backgrnd = GameObject.Find(ref_object.name + "/Background");
        GetRectV2(ref ref_rect, ref_object.transform, backgrnd.transform);
        
        backgrnd = GameObject.Find(obj_parent.name + "/Background");
        GetRectV2(ref rect, obj_parent.transform, backgrnd.transform);
        
        Vector3 pos = ref_object.transform.localPosition;
        
        if (allign == E_ALLIGN.RIGHT)
        {
            pos.x = pos.x + ref_rect.width / 2.0f / screenReal + clearance / screenReal + rect.width / 2.0f / screenReal / screenReal;
            pos.y -= 30.0f / screenReal;
        }
        else if (allign == E_ALLIGN.LEFT)
        {
            pos.x = pos.x + (-ref_rect.width / 2.0f - clearance / screenReal  - rect.width / 2.0f);
        }
        
        obj_parent.transform.localPosition = pos;
    }
    private void SetPlayerPerformance(string str)
    {
        // Shows a performance text and restarts its fade.
        currentPerformanceString = str;
        performaceStringChangeTime = Time.time;

        labelPerformanceString.text = currentPerformanceString;
    }

    private void ShowPerformanceString()
    {
        // Alpha falls linearly from 1 to 0 over two seconds: 0.75 after 0.5 s, 0.5 after 1 s, and
        // 0 from then on.
        float delta = Time.time - performaceStringChangeTime;
        if (delta > 2.0f)
        {
            labelPerformanceString.alpha = 0.0f;
            return;
        }
        else
            labelPerformanceString.alpha = 1.0f - delta / 2.0f;
    }

    private string GetAchievementString()
    {
        // Compares the current performance string with the four shot grade strings and returns the
        // matching localized label, or an empty string when none match.
        string stat = gameLogic.getGamePly().getCurrentPlayerPerformanceString();
        if (stat.Equals(gameLogic.getGamePly().getCurrentPlayerPerformance().getNiceShotString()))
            return GetKey("key_nice_shot");
        else if (stat.Equals(gameLogic.getGamePly().getCurrentPlayerPerformance().getGreatShotString()))
            return GetKey("key_great_shot"); 
        else if (stat.Equals(gameLogic.getGamePly().getCurrentPlayerPerformance().getFantasticShotString()))
            return GetKey("key_fantastic_shot");
        else if (stat.Equals(gameLogic.getGamePly().getCurrentPlayerPerformance().getImpossibleShotString()))
            return GetKey("key_impossible_shot");
        return string.Empty;
    }
    public void NotiftAchievementUpdate()
    {
		// Updates both per-game coin labels with one decimal, then, if the last shot earned more
		// than 0.001 XP, shows "+x.x XP" with the shot grade for 1.5 seconds.
		float 	pl_coin 	  = gameLogic.getGamePly().getPlayerCoinInc (0);
		float	 otherplayer_coin = gameLogic.getGamePly().getPlayerCoinInc(1);
		UILabel label = player1CoinLabel.GetComponent<UILabel> ();
		label.text = string.Format ("{0:0.0}", pl_coin);


		label = player2CoinLabel.GetComponent<UILabel> ();
		label.text = string.Format ("{0:0.0}", otherplayer_coin);

        float last_perf = gameLogic.getGamePly().getCurrentPlayerLastPerformance();

        if (last_perf <= 0.001)
            return;
        
        string perfStr = string.Format("{0:0.0}", last_perf);
        string message = "+" + perfStr + " " + GetKey("key_xp") + "\n" + GetAchievementString();
        ShowMessage (true, message, 1.5f);
        { 
            // Shot indices 2, 3 and 4 play their own clips, and any index of 1 or more is counted
            // in the shot statistics of the player to move.
            int shotInd = gameLogic.getGamePly().getShotIndex();
            if (shotInd == 2)
                gameMusic.playClip(E_CLIP_ID.GREAT_SHOT);
            else if (shotInd == 3)
                gameMusic.playClip(E_CLIP_ID.FANTASTIC_SHOT);
            else if (shotInd == 4)
                gameMusic.playClip(E_CLIP_ID.IMPOSSIBLE_SHOT);
            
            if (shotInd >= 1)
                playerStore.getObject().updateShotType(gameLogic.getGamePly().getPlayerInd((int)gameLogic.getGamePly().getPlayerTurn()), shotInd);
        }
    }

    private float GetIncrementalPerformanceMultipler(int player_no)
    {
		// Total XP factor 1 + club multiplier + opponent multiplier: club 0.5 and opponent 0.25
		// give 1.75. OnSetEnd passes this to addXpIncToTotalXp.
		float opponent_multip = GetOpponentMultipWithPlayerNo (player_no);
		float club_multip = GameAchv.GetClubStore ().Clubs [(int)gameData.getClubInd ()].GetMultiplier ();
		return (1.0f + club_multip + opponent_multip) ; 
    }

    private void GetIncrementalPerformance(int player_no, ref float base_total, ref float club_added, ref float player_added)
    {
		// Splits the pending XP gain into base, club share (base times club multiplier) and
		// opponent share (base times opponent multiplier). A base of 40 with 0.5 and 0.25 gives 20
		// and 10, 70 in all, which is 40 times the 1.75 from the method above.
		float opponent_multip = 1.0f;
		CPerformance player = gameLogic.getGamePly().getPlayerPerformance(player_no);

		opponent_multip = GetOpponentMultipWithPlayerNo (player_no);

		base_total = GameAchv.PlayerStore.getObject().getPlayerXpInc(gameLogic.getGamePly().getPlayerInd(player_no));
		float club_multip = GameAchv.GetClubStore ().Clubs [(int)gameData.getClubInd ()].GetMultiplier ();
		
		club_added = base_total * club_multip; 
		player_added = base_total * opponent_multip;
		
		Debug.Log ("base_total: " + base_total +  "club_added: " + club_added + "player_added: " + player_added);
    }

    private void NotifyPlayerAchivementReport(string str)
    {
        // str is the player index as text; Convert.ToInt32 throws on anything else.
        int player_no = Convert.ToInt32(str);

        CPerformance player = gameLogic.getGamePly().getPlayerPerformance(player_no);

        float total = 0;
        float ach_perc = 1.0f;
        float opponent_multip = 0.0f;
        float clubPerc = 0.0f;
        float avatar_multip = 0.0f;
        float combo_total = 0;
        
        opponent_multip = GetOpponentMultipWithPlayerNo (player_no);

        NGUITools.SetActive(panelPlayerAchv, true);

        // Each of the ten XP categories is drawn the same way: its multiplier and earned points,
        // against its maximum points times the number of pot attempts.
        ScXPBase xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_COMBO);
		total += UpdateAchivementReport("PanelAchCombo", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.combinationalPerformance,
		                                xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );

        xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_CUT);
		total += UpdateAchivementReport("PanelAchCut", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.cutPerformance,
										xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );

        xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_DRAW);
		total += UpdateAchivementReport("PanelAchDraw", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.drawPerformance,
										xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );

		xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_FOLLOW);
		total += UpdateAchivementReport("PanelAchFollow", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.followPerformance,
										xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );

        xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_HIGHSPEED);
		total += UpdateAchivementReport("PanelAchSpeed", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.highSpeedPerformance,
										xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );

        xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_JUMP);
		total += UpdateAchivementReport("PanelAchJump", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.jumpPerformance,
										xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );

        xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_MASSE);
		total += UpdateAchivementReport("PanelAchMasse", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.massePerformance,
										xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );

        xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_POT);
		total += UpdateAchivementReport("PanelAchPot", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.potPerformance,
										xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );
		

        xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_QUICK);
		total += UpdateAchivementReport("PanelAchQuick", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.quickPerformance,
										xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );

        xpobj = GameAchv.GetXpStore().GetXp((int)E_ACHV_IND.ACVH_RAIL);
		total += UpdateAchivementReport("PanelAchRail", xpobj.GetMultiplier(),
		                                GameAchv.GetXpStore().MaxMultiplier,
		                                player.railPerformance,
										xpobj.GetMaxPoint() * player.getPotAttempt(),
		                                opponent_multip
		                                );

		// Sum of the ten category totals, one decimal.
		UILabel label = GameObject.Find("PanelAchTotal/stat").GetComponent<UILabel>();
        label.text = string.Format("{0:0.0}", (total));
        
        
        label = GameObject.Find("PanelGameResultAchv/playerName").GetComponent<UILabel>();
        label.text = GetKey("key_xp_stats") + ", " + GetPlayerName(player_no);

        label = GameObject.Find("PanelGameResultAchv/PanelAchTotal/statOverAll").GetComponent<UILabel>();
        // Overall XP of the reported player, cut to a whole number.
        label.text = ((int)GameAchv.PlayerStore.getObject().getXpSoFar(gameLogic.getGamePly().getPlayerInd(player_no))).ToString();
    }

	public float GetOpponentMultipWithPlayerNo(int player)
	{
		// The XP multiplier of the other player, or 1 when the game has only one player, so single
		// player games use 2 + club multiplier as total factor.
		float opponent_multip = 1.0f;
		CPlayer[] players = gameLogic.getGamePly ().getPlayers();
		if (players.Length > 1)
		{
			if (player == 0)
				opponent_multip = GameAchv.PlayerStore.getObject().getXpMultip(gameLogic.getGamePly().getPlayerInd(1));
			else
				opponent_multip = GameAchv.PlayerStore.getObject().getXpMultip(gameLogic.getGamePly().getPlayerInd(0));
		}

		return opponent_multip;
	}
	
    public float GetOpponentMultip()
    {
        // Like the method above but only for real-versus-AI games, and the opponent is chosen from
        // whose turn it is rather than by a given index.
        float opponent_multip = 1.0f;
        CPlayer[] players = gameLogic.getGamePly().getPlayers();
        if (players.Length > 1 && gameLogic.getGamePly().getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI)
        {
			if (gameLogic.getGamePly().getPlayerTurn() == E_PLAYER_NO.PLAYER_NO_FIRST)
				opponent_multip = GameAchv.PlayerStore.getObject().getXpMultip(gameLogic.getGamePly().getPlayerInd(1));
			else
				opponent_multip = GameAchv.PlayerStore.getObject().getXpMultip(gameLogic.getGamePly().getPlayerInd(0));
        }

        return opponent_multip;
    }
	
	public float GetAchvMultipler(E_ACHV_IND ind)
	{
		// The value returned is the XP entry's own multiplier.
		float 		opponent_multip = GetOpponentMultip ();
		ScXPBase 	xpobj = GameAchv.GetXpStore ().GetXp ((int)ind);
		float 		club_multip = GameAchv.GetClubStore ().Clubs [(int)gameData.getClubInd ()].GetMultiplier ();
		

		return xpobj.GetMultiplier();
	}
	
	public void GetAchvMultiplerSync(string str_ind)
	{
		// str_ind is an E_ACHV_IND value as text; the result goes to the game logic's shared
		// variable.
		int ind = Convert.ToInt32 (str_ind);
		gameLogic.setAcvhGlobalVar (GetAchvMultipler ((E_ACHV_IND)ind));
 	}

	public void GetGamePlayPerformanceIncremental(ref float perf_overall, float cur_perf, ref int count)
	{
		// Running sum and count for an average: after values 2 and 4, perf_overall is 6 and count
		// 2.
		perf_overall = perf_overall + cur_perf ;
		count = count + 1;
	}

    private float UpdateAchivementReport(string panel_name, float multip, float max_multip,
                                        float achv_point, float ach_max_point, float opponent_multip)
    {
		// Category XP is (1 + club + opponent) times multiplier times points, and the maximum uses
		// the store's top multiplier and maximum points. With a factor of 2, multiplier 3 and 5
		// points, total is 30. When the maximum is 0, for example with no pot attempts, the float
		// division gives NaN or infinity instead of throwing.
		float 	club_perc = GameAchv.GetClubStore ().Clubs [(int)gameData.getClubInd ()].GetMultiplier ();
        float 	total = (1.0f + club_perc + opponent_multip) * (multip * achv_point);
        float	total_max = (1.0f + club_perc + opponent_multip) * (max_multip * ach_max_point);
        
        UILabel label = GameObject.Find(panel_name + "/stat").GetComponent<UILabel>();
        UISlider slider = GameObject.Find(panel_name + "/Progress Bar").GetComponent<UISlider>();
        
        UILabel label_curxp = GameObject.Find(panel_name + "/Curxp").GetComponent<UILabel>();
        UILabel label_multip = GameObject.Find(panel_name + "/CurMultip").GetComponent<UILabel>();
        
        label_curxp.text = string.Format("{0:0.0}", achv_point);
        // The multiplier is shown as a whole number after an X, for example "X3".
        label_multip.text = "X" + ((int)multip).ToString();

		slider.sliderValue = total / total_max;
        label.text = string.Format("{0:0.0}", total);

        return total;
    }

    public void OnClickShowAch1()
    {
        // Shows the first player's XP report.
        Debug.Log("NotifyPlayerAchivementReport_0");
        NotifyPlayerAchivementReport("0");
        
    }

    public void OnClickShowAch2()
    {
        // The second report is offered only when a second player exists.
        if (gameLogic.getGamePly().getPlayerCount() > 1)
        {
            Debug.Log("NotifyPlayerAchivementReport_1");
            NotifyPlayerAchivementReport("1");
        }
    }

    public void CloseAchvWindow()
    {
        // If the report was opened from the result window, closing it brings the result window
        // back with its buttons.
        NGUITools.SetActive(panelPlayerAchv, false);
        if (AchvTriggeredFromGameResult)
        {
            ResultPresentationForPlayers(true, true);
            AchvTriggeredFromGameResult = false;
        }
    }

    public bool AnimatedResultUpdate()
    {
        // One step of the XP count-up per call. Each step points the shared ScTextEffectInc at the
        // next label pair and starts counting its value, with a sound. It returns true once, after
        // the one-second pause that follows the last count, and false on all other calls.
        float speed = 1.0f;

        ScTextEffectInc textModification = (ScTextEffectInc)GameObject.Find("PanelGameResult/PanelStat").GetComponent("ScTextEffectInc");

        if (anim_result_state == E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_IDLE)
        {
			XpGamePlayVal.text = "...";
			XpClubVal.text = "...";
			XpOppVal.text = "...";

            anim_result_state = E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_BASE;
            textModification.lbStatText = XpGamePlayText;
            textModification.lbStatVal = XpGamePlayVal; 
			// The target label starts at the XP held before this set: the three parts add up to
			// base times the same multiplier OnSetEnd applied.
			textModification.lbTargetVal.text = string.Format ("{0:0.0}", GameAchv.PlayerStore.getObject().getPlayerXp((int)E_PLAYER_IND.PLAYER_IND_MAIN) - (XpBaseTotal + XpClubAdded + XpPlayerAdded));
			textModification.Enable(GetKey("key_xp_from_game_play"), XpBaseTotal, speed, true);
			gameMusic.playClip(E_CLIP_ID.POINT_ADD);
        }
        else if (anim_result_state == E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_BASE)
        {
            if (textModification.IsComplete())
            {
                textModification.lbStatText = XpClubText;
                textModification.lbStatVal = XpClubVal;

                anim_result_state = E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_CLUB;
                textModification.Enable(GetKey ("key_xp_from_club"), XpClubAdded, speed, true);
				gameMusic.playClip(E_CLIP_ID.POINT_ADD);
            }
        }
        else if (anim_result_state == E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_CLUB)
        {
            if (textModification.IsComplete())
            {
                textModification.lbStatText = XpOppText;
                textModification.lbStatVal = XpOppVal;

                anim_result_state = E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_PLAYER;
                textModification.Enable (GetKey ("key_xp_from_opponet"), XpPlayerAdded, speed, true);
				gameMusic.playClip(E_CLIP_ID.POINT_ADD);
            }
        }
        else if (anim_result_state == E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_PLAYER)
        {
            if (textModification.IsComplete())
            {
                anim_result_state = E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_WAIT;
            }
        }
        else if (anim_result_state == E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_WAIT)
        {
            // The first WAIT call stores the start time; the state changes once more than a second
            // has passed.
            if (XpWaitTime < 0.0f)
                XpWaitTime = Time.time;
            if ((Time.time - XpWaitTime) > 1)
            {
                anim_result_state = E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_COIN_FROM_CLUB;
                XpWaitTime = -1.0f;
                return true;
            }
        }
        
        return false;
    }

	/// <summary>
	/// Club Info can be shown often, so initilizes it once at start
	/// </summary>
	private void initClubSprite()
	{
		// Shows the current club's sprite on the opening panel.
		UISprite sprite = panelPlayerPresentClubSprite.GetComponent<UISprite>();
		sprite.spriteName = GameAchv.GetClubStore().Clubs[(int)gameData.getClubInd()].SpriteName;
		Debug.Log ("panelPlayerPresentClubSprite: " + gameData.getClubInd());
	}
	
	public bool AnimatedCoinUpdate()
	{
		// One step of the coin result per call; it returns true once the coin panel has been shown
		// and closed, and false on every other call.
		float waitTime = 1.5f; // seconds
		float addedCoin = 0.0f; // seconds
		float waitTimeFinal = 2.5f;
		
		if (anim_coin_result_state == E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_COIN_IDLE) {
			// The first call only stamps the time; the panel appears one second later.
			initWaitTime = Time.time;
			anim_coin_result_state = E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_COIN_WAIT;
			return false;
		} else if (anim_coin_result_state == E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_COIN_WAIT) {
			if (Time.time - initWaitTime < 1.0f)
				return false;
			
			// The coin panel replaces the result panel, and both player names, sprites, the winner
			// text and the club sprite are filled.
			NGUITools.SetActive(panelMatchResultCoin, true);
			NGUITools.SetActive(panelMatchResult, false);

			// Make local position of Coin panels zero, since we set it to something else in HandleResultPresentation function
			// For some reason these were not set locally, so we moved them in wrong place.
			panelMatchResultCoin.transform.localPosition = Vector3.zero;

			int[] avatars = new int[2];
			gameLogic.getGamePly().getSelectedAvatars (avatars);

			name = playerStore.getObject().getAvatarSpriteName(avatars[0]);

			if (LocalPlayerTexture == null) {
				UISprite sprite = GameObject.Find("PanelGameResultCoin/spritePlayer1").GetComponent<UISprite>();
				sprite.spriteName = name;
			}

			UILabel label = GameObject.Find("PanelGameResultCoin/player1Name").GetComponent<UILabel>();
			label.text = GetPlayerName(0);

			name = playerStore.getObject().getAvatarSpriteName(avatars[1]);

			if (OtherPlayerTexture == null) {
				UISprite sprite = GameObject.Find("PanelGameResultCoin/spritePlayer2").GetComponent<UISprite>();
				sprite.spriteName = name;
			}

			label = GameObject.Find("PanelGameResultCoin/player2Name").GetComponent<UILabel>();
			label.text = GetPlayerName(1);

			label = GameObject.Find("resultText").GetComponent<UILabel>();
			label.text = Localization.instance.Get ("key_winner") + " " + GetPlayerWonName();


			UISprite clubspr = GameObject.Find("PanelGameResultCoin/spriteInfoClub").GetComponent<UISprite>();
			clubspr.spriteName = GameAchv.GetClubStore().Clubs[(int)gameData.getClubInd()].SpriteName;


			// The counter component is fetched once here and reused by the following steps.
			anim_coin_result_state = E_ANIM_RESULT_STATE_COIN.ANIM_STATE_COIN_FROM_CLUB;
			text_effect_for_coin = (ScTextEffectInc)GameObject.Find("PanelGameResultCoin").GetComponent("ScTextEffectInc");
            PlaySetEndMusic();

			return false;
		} else if (anim_coin_result_state == E_ANIM_RESULT_STATE_COIN.ANIM_STATE_COIN_FROM_CLUB) {
			ScFlowEffect flowObj 	  = (ScFlowEffect) GameObject.Find("PanelGameResultCoin/PanelMoney").GetComponent("ScFlowEffect");
			int mul = 1;

			// We will display all losses and gains from windows user perspective
			if (playerWon == 0)
				mul = -1;

			// The money flow effect runs for 1.5 seconds toward the winner's side.
			flowObj.Enable(waitTime + addedCoin, playerWon);

			text_effect_for_coin.lbStatVal = GameObject.Find("PanelGameResultCoin/PanelStat/lbStarValClub").GetComponent<UILabel>();
			text_effect_for_coin.lbStatText = GameObject.Find("PanelGameResultCoin/PanelStat/lbStatTextClub").GetComponent<UILabel>();

			text_effect_for_coin.lbTargetVal = GameObject.Find("PanelGameResultCoin/totalCoinPlayer1").GetComponent<UILabel>();
			// The coin gain from the club is counted up from the coins held before this set: total
			// coins minus both gains. With 500 coins, 60 from the club and 40 from XP, it counts
			// from 400.
			int xp_coin = GameAchv.PlayerStore.getObject().getCoinIncFromClub((int)E_PLAYER_IND.PLAYER_IND_MAIN);
			int gameply_coin = GameAchv.PlayerStore.getObject().getCoinIncFromXp((int)E_PLAYER_IND.PLAYER_IND_MAIN);
			int tot_coin = GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN);
			int solid_club_coin = tot_coin - (xp_coin + gameply_coin);
			text_effect_for_coin.lbTargetVal.text = solid_club_coin.ToString();
			
			text_effect_for_coin.Enable(GetKey("key_coin_from_club"), xp_coin , waitTime, true);
			
			// Goes straight to waiting for this count to finish.
			anim_coin_result_state = E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_XP_COIN_WAIT;
			return false;
			
		} else if (anim_coin_result_state == E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_COIN_FROM_XP) {
			if (text_effect_for_coin.IsComplete()) {
				int xp_coin = GameAchv.PlayerStore.getObject().getCoinIncFromXp((int)E_PLAYER_IND.PLAYER_IND_MAIN);
				anim_coin_result_state = E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_XP_COIN_WAIT;
				
				text_effect_for_coin.lbStatVal = GameObject.Find("PanelGameResultCoin/PanelStat/lbStatValGamePlay").GetComponent<UILabel>();
				text_effect_for_coin.lbStatText = GameObject.Find("PanelGameResultCoin/PanelStat/lbStatTextGamePlay").GetComponent<UILabel>();
				
				text_effect_for_coin.lbTargetVal = GameObject.Find("PanelGameResultCoin/totalCoinPlayer1").GetComponent<UILabel>();
				
				text_effect_for_coin.Enable("Coin From Game Play", xp_coin , addedCoin, true);
			}
		} else if (anim_coin_result_state == E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_XP_COIN_WAIT) {
			// When the count is done, the panel stays for waitTimeFinal (2.5 s) before closing.
			if (text_effect_for_coin.IsComplete())
			{
				anim_coin_result_state = E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_XP_COIN_WAIT_FOR_DISPLAY;
				finalCoinWaitTime = Time.time;
			}

		} else if (anim_coin_result_state == E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_XP_COIN_WAIT_FOR_DISPLAY) {
			// Closing swaps the result panel back in and resets the state to IDLE for the next
			// set.
			if ((Time.time - finalCoinWaitTime) > waitTimeFinal) {
				anim_coin_result_state = E_ANIM_RESULT_STATE_COIN.ANIM_RESULT_STATE_COIN_IDLE;
				NGUITools.SetActive(panelMatchResultCoin, false);
				NGUITools.SetActive(panelMatchResult, true);
				return true;
			}
			
		}
		
		return false;
	}
	
	public bool ResultPresentationForPlayers(bool show_en, bool show_ctrl)
	{
		// Shows or hides the result panel; hiding returns true at once. Showing fills names,
		// levels, coins and winner text, then runs one AnimatedResultUpdate step and returns its
		// result, so callers that show the panel on each frame drive the XP animation.
		int [] avatars = new int[2];
		
        NGUITools.SetActive (panelMatchResult, show_en);

        if (show_en == false)
            return true;
		
		// show_ctrl decides whether the rematch and menu buttons appear.
		NGUITools.SetActive (panelMatchResultControls, show_ctrl);

        gameLogic.getGamePly().getSelectedAvatars(avatars);
		
		name = playerStore.getObject().getAvatarSpriteName(avatars[0]);


		if (LocalPlayerTexture == null) {
			UISprite sprite = GameObject.Find("spritePlayer1").GetComponent<UISprite>();
			sprite.spriteName = name;
		}

        UILabel label = GameObject.Find("player1Name").GetComponent<UILabel>();
        label.text = GetPlayerName(0);

        label = GameObject.Find("levelPlayer1").GetComponent<UILabel>();
        label.text = playerStore.getObject().getLevel(avatars[0]).ToString();

        label = GameObject.Find("totalCoinPlayer1").GetComponent<UILabel>();
        label.text = playerStore.getObject().getCoin(avatars[0]).ToString();

        label = GameObject.Find("PanelGameResult/totalCoinIncPlayer1").GetComponent<UILabel>();
        // The local coin change shows the entrance fee plus the challenge coin as a gain when
        // player 0 won, otherwise the fee as a loss. Fee 50 with challenge 10 gives "(+)60", or
        // "(-)50" on a loss.
        int super_coin = GameAchv.GetClubStore().Clubs[(int)gameData.getClubInd()].EntranceFee;
        float adds_coin = gameLogic.getGamePly().getChallengeCoin((float)super_coin);
        if (gameLogic.getGamePly().getPlayerWon() == 0)
        {
            label.text = "(+)" + (super_coin + (int)adds_coin).ToString() + "";
        }
        else
        {
            label.text = "(-)" + super_coin.ToString() + "";
        }
		name = playerStore.getObject().getAvatarSpriteName(avatars[1]);


		if (OtherPlayerTexture == null) {
			UISprite sprite = GameObject.Find("spritePlayer2").GetComponent<UISprite>();
			sprite.spriteName = name;
		}
		
        label = GameObject.Find("player2Name").GetComponent<UILabel>();
        label.text = GetPlayerName(1);

        label = GameObject.Find("levelPlayer2").GetComponent<UILabel>();
        label.text = playerStore.getObject().getLevel(avatars[1]).ToString();

        label = GameObject.Find("XPPlayer2").GetComponent<UILabel>();
        label.text = ((int)playerStore.getObject().getPlayerXp(avatars[1])).ToString();

        label = GameObject.Find("totalCoinPlayer2").GetComponent<UILabel>();
        label.text = playerStore.getObject().getCoin(avatars[1]).ToString();

		label = GameObject.Find("resultText").GetComponent<UILabel>();
		label.text = Localization.instance.Get ("key_winner") + " " + GetPlayerWonName();

        return AnimatedResultUpdate();
	}
	
	public void ResultPresentationForLocalPlayer()
	{
	}

	public void ResultPresentationOfAchv()
	{
		// Single player, real-versus-AI and online games report player 0; AI-to-AI and offline
		// two-player games report the winner; other types show nothing.
		int winner = gameLogic.getGamePly().getPlayerWon ();
		E_GAME_PLAYER_TYPE type = gameLogic.getGamePly().getGamePlayerType();
		switch(type) {
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER:
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI:
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE:
			NotifyPlayerAchivementReport ("0");
			break;
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI:
		// Both of these show the winner's stats.
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE:
			NotifyPlayerAchivementReport (winner.ToString());
			break;
		}
	}

	public void HandleResultPresentation()
	{
        // Called every frame after the set ends. It needs two players and AutoResultDisplay from
        // OnSetEnd, then advances one step per call: coin animation, XP animation, unlock banners,
        // two seconds of achievement report, and finally the result window with buttons. Each step
        // returns early until it completes.
        if (gameLogic.getGamePly().getPlayerCount() <= 1)
			return;

		if (AutoResultDisplay == false) {
			return;
		}

		// First frame of a sequence: marks it started and hides the player info panel.
		if (ResultPresent == false)
		{
			ResultPresent = true;
			ResultPresentTime = Time.time;
			AnimatedResultComplete = false;
            ShowPlayerPanel(false, false);
			ShowScoreBoard (false);
		}

		if (ResultPresent)
		{
			// The coin screen runs to completion before anything else.
			if (AnimatedCoinUpdateComplete == false) {
				AnimatedCoinUpdateComplete = AnimatedCoinUpdate();
				return;
			}


			// The result panel is centred and shown each frame until the XP count finishes.
			if (AnimatedResultComplete == false) {
				panelMatchResult.transform.localPosition = new Vector3(0.0f,
				                                                         0.0f,
				                                                         0.0f);
				AnimatedResultComplete = ResultPresentationForPlayers (true, false);
				return;
			}
			
			// While any unlock banner is still playing, the result panel stays hidden.
			if (ShowAnimatedUnlocks() == false) {
				ResultPresentationForPlayers (false, true);
				return;
			}

			// Entering the achievement step stamps its start time once.
			if (ResultPresentAchv == false)
			{
				ResultPresentAchv = true;
				ResultPresentAchvTime = Time.time;
				ResultPresentationForPlayers(false, true);
			}

			if (ResultPresentAchv)
			{
				// The report is rebuilt on every frame of its two seconds.
				if ((Time.time - ResultPresentAchvTime) < 2.0)
				{
                    ResultPresentationOfAchv();
				}
				else
				{ 
					NGUITools.SetActive(panelPlayerAchv, false);
					ResultPresentationForPlayers(true, true);

					AutoResultDisplay = false;
					ResultPresentAchv = false;
					AnimatedCoinUpdateComplete = false;
					ResetAllUnlocks();
					
					ResultPresent = false;
					// After the sequence the scene is left when the data object asks for it or
					// when no local rematch is pending.
					if (gameCenterDataObj.GetReturnToMainMenuAfterResultDisplay() || !localMpAskRematch) {
						GameLogicExit();
					}
				}
			}
		}
	}

	public void OnMainMenuClickOfGameResult()
	{
        // Ignored while the stats window or a question box is open.
        if (NGUITools.GetActive(playerStats))
        {
            return;
        }

        if (IsMessageBox())
        {
            return;
        }
		OnClickMainMenu();
	}
	
	public void OnShowStatClickOfGameResult()
	{
		// Marks the report as opened from the result window so CloseAchvWindow brings the window
		// back.
		AchvTriggeredFromGameResult = true;
		ResultPresentationForPlayers(false, false);
		ResultPresentationOfAchv (); 
	}

    private void GameLogicExit()
    {
        // The alert callback added in Start is removed before the game logic leaves the scene.
        Etc.AddRemoveEtcAlertButtonClickedEvent (new System.Action<string> (GameCtrlEtcAlertButtonClicked), false);
        gameLogic.guiMenu();
    }
	public void OnShowStatClickOfPerformanceUpgrade()
	{
        if (NGUITools.GetActive(playerStats))
        {
            return;
        }

        if (IsMessageBox())
        {
            return;
        }
        // Stores a flag under "_performace_update" in PlayerPrefs, then leaves the scene.
        PlayerPrefs.SetInt("_performace_update", 12345678);
        GameLogicExit();
	}

	public void OnClickSwitchCue()
	{
		// Cycles through the owned cues: with three cues the index goes 0, 1, 2, 0. The new cue is
		// stored and the logic and power sprite are updated. An empty list makes the modulo throw
		// DivideByZeroException.
		CCue[]	cues = GameAchv.PlayerStore.getObject().getCues();
		cue_index++;
		cue_index %= cues.Length;

		GameAchv.PlayerStore.getObject().setLocalPlayerCue( cues[cue_index].getName());
		gameLogic.initCueObjects();

		UISprite sprite;
		sprite = powerCue.GetComponent<UISprite>();
		sprite.spriteName = cues[cue_index].getName();
	}

	private void InitCue()
	{
		UISprite sprite;
		// The power cue sprite takes the equipped cue's name.
		sprite = powerCue.GetComponent<UISprite>();
		sprite.spriteName = GameAchv.PlayerStore.getObject().getLocalPlayerCue().getName();
	}

    public void OnRematchClickOfGameResult()
    {
        if (NGUITools.GetActive(playerStats))
        {
            return;
        }

        if (IsMessageBox())
        {
            return;
        }

		// A rematch is offered only when the club is still affordable; otherwise a notice is
		// shown.
		if (GameAchv.IsClubAccessable ((int)gameData.getClubInd())) {
	        AskQuestion(E_QUESTION_TYPE.QUESTION_PUSH_REMATCH, true, GetKey("key_rematch"),
	                    GetKey("key_sure"), GetKey("key_no"));
		} else {
			ShowMessage(true, GetKey("key_not_have_enough_coin"), -1);
		}
    }

	public void OnCloseGameResultWindow()
	{
		// Stops the automatic result sequence and hides the result window.
		AutoResultDisplay = false;
		ResultPresentationForPlayers(false, false);
	}

	private void GetButtonStatesBeforeAutoResultDisplay()
	{
		// Saved so Update can restore these buttons after the result view.
		btnX5StatebeforeAutoDislay = GetButtonState (btnX5Ind);
		btnTopViewStatebeforeAutoDislay = GetButtonState (btnTopViewInd);
		btnMoveStatebeforeAutoDislay = GetButtonState (btnMoveInd);
		btnMenuStatebeforeAutoDislay = NGUITools.GetActive (btnMenu);
	}
    public void PlaySetEndMusic()
    {
		if (gameData.getGamePlayerType () == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE || gameData.getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
            // playerWon is the winner's index, and 0 is the local player.
            if (playerWon != 0)
                gameMusic.playClip(E_CLIP_ID.GAME_LOST);
            else
                gameMusic.playClip(E_CLIP_ID.GAME_WON);
		}
	}

    public void OnSetEnd()
    {
		// Called when a set ends. The XP parts are read before addXpIncToTotalXp applies the
		// pending gain. The winner and loser are stored as the other index of 0 and 1, the button
		// states are saved, the XP animation is reset and automatic result display starts. Scores
		// are uploaded at once.
		BallPanelHideAll ();
        HudTimerControl(false, false);
		GetIncrementalPerformance(0, ref XpBaseTotal, ref XpClubAdded, ref XpPlayerAdded); 
		playerWon = gameLogic.getGamePly().getPlayerWon();
		GameAchv.PlayerStore.getObject().addXpIncToTotalXp(GetIncrementalPerformanceMultipler(0));

        int ind = gameLogic.getGamePly().getPlayerInd(playerWon); 
        GameAchv.PlayerStore.getObject().setPlayerWon(ind);
        
        int loseInd = playerWon == 1 ? 0 : 1;
        GameAchv.PlayerStore.getObject().setPlayerLost(gameLogic.getGamePly().getPlayerInd(loseInd));
		GetButtonStatesBeforeAutoResultDisplay ();

        anim_result_state = E_ANIM_RESULT_STATE.ANIM_RESULT_STATE_XP_IDLE;
        AutoResultDisplay = true;

        PublishScore(true);
    }

    public void CheckClubUnlock()
    {
        // -1 means no club is locked. When the main player's level reaches the requirement, the
        // club is unlocked and the logic is told which one.
        int levelForUnlock = GameAchv.GetClubStore().GetLevelForLockedClub();
        if (levelForUnlock == -1)
            return;
        if (playerStore.getObject().getLevel((int)E_PLAYER_IND.PLAYER_IND_MAIN) >= levelForUnlock)
        {
            // Club Unlocked
            int unlocked_pool = GameAchv.GetClubStore().UnlockCurrentLockedClub();
            gameLogic.onClubUnlock(unlocked_pool);
        }
    }
    public void GetClubFee()
    {
        // Writes the current club's entrance fee to the game logic's shared integer.
        gameLogic.setGlobalIntVar(GameAchv.GetClubStore().Clubs[(int)gameData.getClubInd()].EntranceFee);
    }
    
    public void ResetAllUnlocks()
    {
        // Puts all three unlock banners back to their starting state after a result sequence.
        for (int ind = 0; ind < 3; ++ind)
        {
            unlock_disp[ind].Reset();
        }
    }
    
    public bool ShowAnimatedUnlocks()
    {
        // Plays unlock banners one at a time in the order level, club, player. A banner that has
        // not started is stamped, with its sound; one still playing is redrawn; a finished one is
        // hidden, its unlock cleared in the logic, and the loop moves to the next. The method
        // returns false while any banner is active and true when none remain.
        int levelInfo = 0;
        int clubInfo = 1;
        int playerInfo = 2;
        S_STREAM_DISPLAY streamObj;
        CUnlocks unlocks = gameLogic.getUnlocks();
            
        unlock_disp[levelInfo].unlocked = unlocks.hasLevelUnlocked;
        unlock_disp[clubInfo].unlocked = unlocks.hasClubUnlocked;
        unlock_disp[playerInfo].unlocked = unlocks.hasPlayerUnlocked;
            
        for (int ind = 0; ind < 3; ++ind)
        {
            streamObj = unlock_disp[ind];

            if (streamObj.unlocked == true)
            {
                if (streamObj.dispStarted == false)
                {
                    streamObj.dispStarted = true;
                    
                    streamObj.dispTime = Time.time;
                    
                    if (ind == levelInfo)
                    {
                        gameMusic.playClip(E_CLIP_ID.LEVEL_UNLOCK);
                    }
                    else if (ind == clubInfo)
                    {
                        gameMusic.playClip(E_CLIP_ID.CLUB_UNLOCK);
                    }
                    else if (ind == playerInfo)
                    {
                        gameMusic.playClip(E_CLIP_ID.PLAYER_UNLOCK);
                    }
                }
                else
                    if (streamObj.IsDispEnded() == false)
                    {
                        if (ind == levelInfo)
                        {
                            streamObj.ShowLevelUnlocked(streamObj, unlocks.levelUnlocked);
                        }
                        else if (ind == clubInfo)
                        {
                            streamObj.ShowClubUnlocked(streamObj, (int)unlocks.clubUnlocked);
                        }
                        else if (ind == playerInfo)
                        {
                            streamObj.ShowPlayerUnlocked(streamObj, unlocks.playerUnlocked);
                        }
                    }
                    else
                    {
                        streamObj.HidePanel();
                        
                        if (ind == levelInfo)
                            unlocks.resetLevelUnlocked();
                        else if (ind == clubInfo)
                           unlocks.resetClubUnlocked();
                        else if (ind == playerInfo)
                            unlocks.resetPlayerUnlocked();
                        continue;
                    }
                    
                // Reached after starting or redrawing a banner, so later banners wait their turn.
                return false;
            }
        }
            
        return true;
    }

    private UILabel FindUILabel(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>();
    }
    public void ShowPlayerStatInfo(int ind, int avatar_no)
    {
        // Fills the stats window from the stored player record and shows the photo or the sprite
        // for the given side.
        CPlayerUnit player = GameAchv.PlayerStore.getObject().getPlayer(avatar_no);
        UILabel label;
		NGUITools.SetActive (playerStats, true);
        
        label = FindUILabel("PanelPlayerStats/lbLevel");
        label.text = player.level.ToString();
        
        label = FindUILabel("PanelPlayerStats/lbCoin");
        label.text = player.coin.ToString();
        
        label = FindUILabel("PanelPlayerStats/lbXP");
        label.text = ((int)player.xpSoFar).ToString();
        
        label = FindUILabel("PanelPlayerStats/lbGamePlayed");
        label.text = player.matchCount.ToString();
        
        label = FindUILabel("PanelPlayerStats/lbWinPercent");
        // Win percentage with two decimals.
        label.text = string.Format("{0:0.00}", player.winPercent);
        
        label = FindUILabel("PanelPlayerStats/lbWinStreak");
        label.text = player.winStreak.ToString();
        
        label = FindUILabel("PanelPlayerStats/lbTotalPots");
        label.text = player.totalPot.ToString();
        
        label = FindUILabel("PanelPlayerStats/playerName");
        // For avatar number 6 the title is shown without a player name.
        if (avatar_no == 6) {
            label.text = GetKey("key_player_card");
        } else {
            label.text = GetKey("key_player_card") + ", " + player.playerName;
        }

		// Cleared when a photo is shown, so the sprite name is only written on the sprite path.
		bool isTextureLoaded = true;

		if (ind == 0) {
			if (LocalPlayerTexture != null) {
				NGUITools.SetActive(player1_PanelPlayerStats, true);
				NGUITools.SetActive(spritePlayer_PanelPlayerStats, false);
				NGUITools.SetActive(player2_PanelPlayerStats, false);
				
				isTextureLoaded = false;
			} else {
				NGUITools.SetActive(spritePlayer_PanelPlayerStats, true);
				NGUITools.SetActive(player1_PanelPlayerStats, false);
				NGUITools.SetActive(player2_PanelPlayerStats, false);
			}
		}
		
		if (ind == 1) {
			if (OtherPlayerTexture != null) {
				NGUITools.SetActive(player2_PanelPlayerStats, true);
				NGUITools.SetActive(spritePlayer_PanelPlayerStats, false);
				NGUITools.SetActive(player1_PanelPlayerStats, false);
				isTextureLoaded = false;
			} else {
				NGUITools.SetActive(player1_PanelPlayerStats, false);
				NGUITools.SetActive(player2_PanelPlayerStats, false);
				NGUITools.SetActive(spritePlayer_PanelPlayerStats, true);
			}
		}
		
		if (isTextureLoaded) {
	        UISprite sprite = GameObject.Find("PanelPlayerStats/spritePlayer").GetComponent<UISprite>();
	        sprite.spriteName = player.playerSprite;
		}
    }
    private void OnClickPlayer1()
    {
        // Shows the stats of the first player, whose store index comes from the game player.
        ShowPlayerStatInfo(0, gameLogic.getGamePly().getPlayerInd(0));
    }
    private void OnClickPlayer2()
    {
        ShowPlayerStatInfo(1, gameLogic.getGamePly().getPlayerInd(1));
    }
    private void ClosePlayerStatWindow()
    {
		NGUITools.SetActive (playerStats, false);
    }

    private void ReturnToMainMenu()
    {
        // Leaves the game the same way as confirming the main menu question.
        HandleMenuClick();
    }

    private void MpRematchRequest()
    {
        // Hides the result window, asks whether to accept the opponent's rematch, and stamps the
        // time for the timeout in WaitForMenuAnswer.
        ResultPresentationForPlayers(false, false);
        AskQuestion(E_QUESTION_TYPE.QUESTION_PUSH_REMATCH_MP_RESPONSE, true, "key_opponent_asks_rematch", "key_sure", "key_not_now");
        mp_rematch_request_time = Time.time;
    }

    /// <summary>
    /// Disables the 8 ball most righ ball btn.
    /// </summary>
    private void OnClickDisableBalls()
    {
        gameLogic.disActivateStripBalls(6);
        gameLogic.disActivateSolidBalls(6);
    }

    /// <summary>
    /// Sets the color of the hud timer.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="col">Col.</param>
    private void SetHudTimerColor(GameObject obj, Color col)
    {
        // Colors one HUD timer sprite.
        UIFilledSprite fs = obj.GetComponent<UIFilledSprite>();
        fs.color = col;
    }
    /// <summary>
    /// Sets the hud timer fill amount.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="amount">Amount.</param>
    private void SetHudTimerFillAmount(GameObject obj, float amount)
    {
        UIFilledSprite fs = obj.GetComponent<UIFilledSprite>();
        fs.fillAmount = amount;
    }

	/// <summary>
	/// Activates or deactivates right or left timer
	/// </summary>
	/// <param name="one">Left hand side indicator</param>
	/// <param name="two">Right hand side indicator</param>
    public void HudTimerControl(bool one, bool two)
    {
        // Shows or hides each HUD timer.
        NGUITools.SetActive(hud_player_timer1, one);
        NGUITools.SetActive(hud_player_timer2, two);
    }

	/// <summary>
	/// Handles HUD Timer Chnage
	/// </summary>
	/// <description>Hud Timer events such as switch user and color change are done here.</description>
    public void HudTimerChange()
    {
        // Both timers show and fill; the player to move gets green and the other gray.
        HudTimerControl(true, true);
        if (gameLogic.getGamePly().getPlayerTurn() == E_PLAYER_NO.PLAYER_NO_FIRST)
        {
            SetHudTimerColor(hud_player_timer1, Color.green);
            SetHudTimerColor(hud_player_timer2, Color.gray);
            
            SetHudTimerFillAmount(hud_player_timer1, 1);
            SetHudTimerFillAmount(hud_player_timer2, 1);
        }
        else
        {
            SetHudTimerColor(hud_player_timer1, Color.gray);
            SetHudTimerColor(hud_player_timer2, Color.green);
            
            SetHudTimerFillAmount(hud_player_timer1, 1);
            SetHudTimerFillAmount(hud_player_timer2, 1);
        }
    }

    public void OnChangeTurn()
    {
		// On a turn change the ball panel moves to the new player, a sound plays and the timers
		// switch.
		if (gameLogic != null) {
			BallPanelShow ((int)gameLogic.getGamePly().getPlayerTurn());
			gameMusic.playClip(E_CLIP_ID.TURN_CHANGE);
			HudTimerChange ();
		}
    }
    public void OnGameEnded()
    {
        // Resets the ball panels. For real-versus-AI and online games each player's potted score
        // goes into their record, then an ad may show.
        BallPanelScriptInit();
        BallPanelCurrentBallEffect();
		if (gameData.getGamePlayerType () == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI || gameData.getGamePlayerType () == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			playerStore.getObject ().addPot (gameLogic.getGamePly ().getPlayerInd (0), gameLogic.getGamePly ().getPlayerGameScore (0));
			playerStore.getObject ().addPot (gameLogic.getGamePly ().getPlayerInd (1), gameLogic.getGamePly ().getPlayerGameScore (1));
		}
		ShowAd ();
    }
    public void OnRespot()
    {
        // Redraws each ball's panel state from the logic; the loop starts at 1, so index 0 is
        // never passed.
        for(int ind = 1; ind < gameLogic.getBalls().getBallCount(); ++ind)
        {
            BallPanelBallActivity(ind, gameLogic.getBalls().isBallActive(ind), false);
        }
    }
    public void redrawBallPanel()
    {
        // Redraw ball panel
        BallPanelShow((int)gameLogic.getGamePly().getPlayerTurn());
        // Places the panel for the player to move, updates each ball from index 1, then highlights
        // the ball to shoot.
        for(int ind = 1; ind < gameLogic.getBalls().getBallCount(); ++ind)
        {
            BallPanelBallActivity(ind, gameLogic.getBalls().isBallActive(ind), false);
        }
        BallPanelCurrentBallEffect();
    }
    
    /// <summary>
    /// Raises the shot end event.
    /// </summary>
    public void OnShotEnd()
    {
        
        //Turning Shot Duration Controller Off
        if (gameLogic.getGamePly().isShotDurationActive())
        {
            // With timed shots, timing stops when the set has ended and restarts with fresh timers
            // otherwise.
            if (gameLogic.getGamePly().getGameSet().getSetFinished())
            {
                ShotDurationCtrl("0");
            }
            else
            {
                ShotDurationCtrl("1");
				HudTimerChange();   
            }
        }

        // The ball panels follow the table after every shot, then the tutorial is told.
        redrawBallPanel();
        NotifyTutorialEvent (E_TUTOR_EVENT.LAST_DISABLE_SHOT);
    }
    public void BallPanelCurrentBallEffect()
    {
        GameObject go;
        ScFillEffect fe;
        int nBall = 0;
        // Only 9 and 10 ball games use this: every panel ball stops rotating, then only the ball
        // to shoot, if it is 1 or more, rotates.
        if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_9_BALL)
        {
            nBall = 9;
        }else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_10_BALL)
        {
            nBall = 10;
        }
        
        if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_9_BALL || gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_10_BALL)
        {
            int currentShootBall = gameLogic.getGamePly().getCurrentBallToShoot();
            
            for (int ind = 1; ind <= nBall; ++ind)
            {
                go = GameObject.Find(panel9and10Ball.name + "/panelBall" + ind + "/ball");
                if (go != null)
                {
                    fe = (ScFillEffect)go.GetComponent("ScFillEffect");
                    fe.SetRotationCtrl(false);
                }
            }
            
            if (currentShootBall >= 1)
            {
                go = GameObject.Find(panel9and10Ball.name + "/panelBall" + currentShootBall + "/ball");
                if (go != null)
                {
                    fe = (ScFillEffect)go.GetComponent("ScFillEffect");
                    fe.SetRotationCtrl(true);
                }
            }
        }
    }

    public void BallPanelScriptInit()
    {
        // Resets every panel ball for the game type. In 8-ball the solid panel holds balls 1 to 8
        // and the stripe panel 8 to 15, so ball 8 appears in both.
        if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL)
        {
            NGUITools.SetActive(panelSolid, true);
            NGUITools.SetActive(panelStrip, true);
            
            for (int ind = 1; ind <= 8; ++ind)
            {
                GameObject go = GameObject.Find(panelSolid.name + "/panelBall" + ind + "/ball");
                ScFillEffect fe = (ScFillEffect)go.GetComponent("ScFillEffect");
                fe.Reset();
                go.GetComponent<UIFilledSprite>().alpha = sprite_alpha_level;
            }
            
            for (int ind = 8; ind <= 15; ++ind)
            {
                GameObject go = GameObject.Find(panelStrip.name + "/panelBall" + ind + "/ball");
                ScFillEffect fe = (ScFillEffect)go.GetComponent("ScFillEffect");
                fe.Reset();
                go.GetComponent<UIFilledSprite>().alpha = sprite_alpha_level;
            }
        }
        else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
        {
            NGUITools.SetActive(panelSolid, true);
            NGUITools.SetActive(panelStrip, true);
            
            for (int ind = 1; ind <= 8; ++ind)
            {
                GameObject go = GameObject.Find(panelSolid.name + "/panelBall" + ind + "/ball");
                ScFillEffect fe = (ScFillEffect)go.GetComponent("ScFillEffect");
                fe.Reset();
                go.GetComponent<UIFilledSprite>().alpha = sprite_alpha_level;
                // In UK 8-ball all balls except 8 use one shared sprite, red on the solid panel
                // and yellow on the other.
                if (ind != 8)
                {
                    go.GetComponent<UIFilledSprite>().spriteName = "spinPreview";
                    go.GetComponent<UIFilledSprite>().color = Color.red;
                    
                }
            }
            
            for (int ind = 8; ind <= 15; ++ind)
            {
                GameObject go = GameObject.Find(panelStrip.name + "/panelBall" + ind + "/ball");
                ScFillEffect fe = (ScFillEffect)go.GetComponent("ScFillEffect");
                fe.Reset();
                go.GetComponent<UIFilledSprite>().alpha = sprite_alpha_level;
                if (ind != 8)
                {
                    go.GetComponent<UIFilledSprite>().spriteName = "spinPreview";
                    go.GetComponent<UIFilledSprite>().color = Color.yellow;
                }
            }
        }
        else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_9_BALL)
        {
            NGUITools.SetActive(panel9and10Ball, true);
            for (int ind = 1; ind <= 9; ++ind)
            {
                GameObject go = GameObject.Find(panel9and10Ball.name + "/panelBall" + ind + "/ball");
                ScFillEffect fe = (ScFillEffect)go.GetComponent("ScFillEffect");
                // 9-ball sets each ball to appear rather than resetting it, and hides the tenth
                // slot.
                fe.SetMode(E_EFFECT_MODE.APPEAR);
                go.GetComponent<UIFilledSprite>().alpha = sprite_alpha_level;

            }
            
            GameObject gk = GameObject.Find(panel9and10Ball.name + "/panelBall10");
            if (gk != null)
            {
                NGUITools.SetActive(gk, false);
            }

        }
        else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_10_BALL)
        {
            NGUITools.SetActive(panel9and10Ball, true);
            for (int ind = 1; ind <= 10; ++ind)
            {
                GameObject go = GameObject.Find(panel9and10Ball.name + "/panelBall" + ind + "/ball");
                ScFillEffect fe = (ScFillEffect)go.GetComponent("ScFillEffect");
                fe.Reset();
                go.GetComponent<UIFilledSprite>().alpha = sprite_alpha_level;
            }
        }
    }
    public void BallPanelHideAll()
    {
        // Hides all three ball panels, for example at set end.
        NGUITools.SetActive(panelSolid, false);
        NGUITools.SetActive(panelStrip, false);
        NGUITools.SetActive(panel9and10Ball, false);
    }
    public void BallPanelInit()
    {
        // Finds the three panels, hides those the game type does not use, then resets the balls.
        panelSolid = GameObject.Find("PanelSolid");
        panelStrip = GameObject.Find("PanelStrip");
        panel9and10Ball = GameObject.Find("Panel9And10Ball");
        if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL)
        {
            NGUITools.SetActive(panel9and10Ball, false);
        }
        else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
        {
            NGUITools.SetActive(panel9and10Ball, false);
        }
        else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_9_BALL)
        {
            NGUITools.SetActive(panelSolid, false);
            NGUITools.SetActive(panelStrip, false);
        }
        else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_10_BALL)
        {
            NGUITools.SetActive(panelSolid, false);
            NGUITools.SetActive(panelStrip, false);
        }else
        {
            NGUITools.SetActive(panelSolid, false);
            NGUITools.SetActive(panelStrip, false);
            NGUITools.SetActive(panel9and10Ball, false);
        }
        BallPanelScriptInit();
        
    }
    public void BallPanelShow(int turn)
    {
        // 8-ball games place the panel of the player to move, and the opponent's panel when there
        // are two players. With one player the other ball group's panel goes on the opponent side
        // once a group is set. 9 and 10 ball show one panel beside the player to move.
        int oppTurn;
        if (turn == 0)
            oppTurn = 1;
        else
            oppTurn = 0;
        
        int playerCount = gameLogic.getGamePly().getPlayerCount();
        if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL || gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
        {
            BallPanelShow(gameData.getGameType(), turn);
			if (playerCount > 1) {
                BallPanelShow(gameData.getGameType(), oppTurn);
            }
            else
            {
                if (gameLogic.getGamePly().getPlayer(turn).getTargetBallType() != E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE)
                {
                    if (gameLogic.getGamePly().getPlayer(turn).getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID)
                    {
                        BallPanelAllignPosition(panelStrip, oppTurn);
                    }
                    else
                    {
                        BallPanelAllignPosition(panelSolid, oppTurn);
                    }
                }
            }
        }
        else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_9_BALL)
        {
            BallPanelShow(gameData.getGameType(), turn);
        }
        else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_10_BALL)
        {
            BallPanelShow(gameData.getGameType(), turn);
        }
    }

	public void BallPanelChangePanelPositionFor8Ball()
	{
		if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL || gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
		{
			// Until the first player has a ball group, the solid and stripe panels swap sides at
			// most once a second; even swap counts put solids on the left.
			if (gameLogic.getGamePly().getPlayer(0).getTargetBallType() ==
			    E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE && Time.time - iter_time >= 1.0)
			{
				if (iter % 2 == 0)
				{
					BallPanelAllignPosition(panelSolid, 0);
					BallPanelAllignPosition(panelStrip, 1);
				}
				else
				{
					BallPanelAllignPosition(panelSolid, 1);
					BallPanelAllignPosition(panelStrip, 0);
				}

				iter++;
				iter_time = Time.time;
			}
		}
	}

    public void BallPanelShow(E_GAME_TYPE type, int turn)
    {
        if (type == E_GAME_TYPE.GAME_TYPE_8_BALL || type == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
        {
            // A player with no group yet gets no panel placement here.
            if (gameLogic.getGamePly().getPlayer(turn).getTargetBallType
                              () == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID)
            {
                BallPanelAllignPosition(panelSolid, turn);
            }
            else if (gameLogic.getGamePly().getPlayer(turn).getTargetBallType
                                ()== E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP)
            {
                BallPanelAllignPosition(panelStrip, turn);
            }
        }
        else if (type == E_GAME_TYPE.GAME_TYPE_9_BALL)
        {
            BallPanelAllignPosition(panel9and10Ball, turn);
        }
        else if (type == E_GAME_TYPE.GAME_TYPE_10_BALL)
        {
            BallPanelAllignPosition(panel9and10Ball, turn);
        }
    }
    private void BallPanelAllignPosition(GameObject panel, int turn)
    {
        Vector3 loc;
		int 	x_offset = 0;
        // Both sides use the first player panel's height minus 60, and shift 55 units outward from
        // their own panel. A first panel at (-300, 350) puts the panel at (-355, 290).
        if (turn == 0)
        {
            loc = panelPlayer1.transform.localPosition;
			x_offset = - BALL_DISP_OFFSET_X;
        }
        else
        {
            loc = panelPlayer2.transform.localPosition;
			x_offset = BALL_DISP_OFFSET_X; 
        }
        loc.y = panelPlayer1.transform.localPosition.y;
        loc.y -= BALL_DISP_OFFSET;
		loc.x += x_offset;
        
        panel.transform.localPosition = loc;
    }
    public void BallPanelOn()
    {
        int turn = (int)gameLogic.getGamePly().getPlayerTurn();
        BallPanelShow(turn);
    }
    public void BallPanelBallActivity(int no, bool en, bool is_hitted)
    {
        GameObject go = null;
        if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL || gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
        {
            // 8-ball panels are chosen by the game rule's stripe or solid test; balls in neither
            // group get no effect.
            if (gameLogic.getBalls().gamerule8.isStripBall(no))
            {
                go = GameObject.Find(panelStrip.name + "/panelBall" + no + "/ball");
            }
            else if (gameLogic.getBalls().gamerule8.isSolidBall(no))
            {
                go = GameObject.Find(panelSolid.name + "/panelBall" + no + "/ball");
            }

            if (go != null)
            {
                ScFillEffect fillEffect = (ScFillEffect)go.GetComponent("ScFillEffect");
                if (fillEffect != null)
                {
                    if (en == false)
                    {
                        fillEffect.SetMode(E_EFFECT_MODE.DISAPPEAR);
                    }
                    else
                    {
                        fillEffect.SetMode(E_EFFECT_MODE.APPEAR);
                    }
                }
            }
            
        }else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_9_BALL ||
            gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_10_BALL)
        {
            go = GameObject.Find(panel9and10Ball.name + "/panelBall" + no + "/ball");
            
            if (go != null)
            {
                ScFillEffect fillEffect = (ScFillEffect)go.GetComponent("ScFillEffect");
                if (fillEffect != null)
                {
                    // A 9 or 10 ball leaving the table also stops rotating.
                    if (en == false)
                    {
                        fillEffect.SetRotationCtrl(false);
                        fillEffect.SetMode(E_EFFECT_MODE.DISAPPEAR);
                    }
                    else
                    {
                        fillEffect.SetMode(E_EFFECT_MODE.APPEAR);
                    }
                }
            }
        }

    }
    public ScFillEffect GetBallEffect(int no)
    {
        // Numbers below 1 have no panel ball, which is how OnBallHitted's -1 clears highlights.
        if (no < 1)
        return null;

        Debug.Log("OnBallHitted: " + no);
        GameObject gameObjectBall = null;

        if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL || gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
        {
            if (gameLogic.getBalls().gamerule8.isStripBall(no))
            {
                gameObjectBall = GameObject.Find(panelStrip.name + "/panelBall" + no + "/ball");
            }
            else if (gameLogic.getBalls().gamerule8.isSolidBall(no))
            {
                gameObjectBall = GameObject.Find(panelSolid.name + "/panelBall" + no + "/ball");
            }
        }
        else if (gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_9_BALL ||
                   gameData.getGameType() == E_GAME_TYPE.GAME_TYPE_10_BALL)
        {
            gameObjectBall = GameObject.Find(panel9and10Ball.name + "/panelBall" + no + "/ball");
        }
        
        if (gameObjectBall == null)
            return null;

        ScFillEffect fillEffect = (ScFillEffect)gameObjectBall.GetComponent("ScFillEffect");
        return fillEffect;
    }

    public void OnBallHitted(string no_str)
    {
        // Moves the hit highlight from the previously hit ball to this one; "-1" only clears the
        // old highlight. Int32.Parse throws on text that is not a whole number.
        int no = Int32.Parse(no_str);
        ScFillEffect given = GetBallEffect(no);

        if (last_hitted_ball != no) {
            ScFillEffect last = GetBallEffect(last_hitted_ball);
            if (last != null)
                last.SetHitEn(false);
        }


        if (given != null)
            given.SetHitEn(true);

        last_hitted_ball = no;
    }
    public void OnShotStart()
    {
        // Clears any hit highlight as a new shot begins.
        OnBallHitted("-1");
    }

    public void BallPanelSetTargetBall(int no)
	{
	}

	public void BallPanelSetCueIntersectBall(int no)
    {
    }

    private void ShowBasicMessage(string message)
    {
		// The game's push-out rejection text is replaced by its localized version; other texts are
		// shown as they are for the default 4 seconds.
		string localizedStr = message;
        
		if (message.Equals (gameLogic.getGamePly().getPushoutRejetString()))
			localizedStr = GetKey ("key_pushout_rejeceted");
             
		ShowMessage (true, localizedStr, -1.0f);
    }

    private void ShowMessage(bool show, string message = "", float duration = -1.0f)
    {
        
        // Showing resets the alert to the centre at scale 0.8 and stamps the start time that
        // HandleShowMessage measures from.
        message_show_en = show;
        NGUITools.SetActive(panelAllert, show);
        
        if (show)
        {
            if (duration <= 0.0f)
            {
                message_duration = default_message_duration;
            }
            else
            {
                message_duration = duration;
            }
            
            panelAllert.transform.localPosition = Vector3.zero;

			Vector3 scale = new Vector3 ();
			scale.Set (0.8f, 0.8f, 0.8f);
			panelAllert.transform.localScale = scale;
            
            message_show_time = Time.time;

            GameObject.Find("PanelAllert/text").GetComponent<UILabel>().text = message;
        }
        
    }

    private void HandleShowMessage()
    {
        if (!message_show_en)
            return;
        
        // Animates the alert: it grows from 0.1 to 0.8 over 0.2 s, or a quarter of the duration if
        // that is 0.2 s or less. It stays until half the duration, then slides toward the lower
        // right, and hides once the duration has passed.
        float alert_msg_sca_time = 0.2f;
        if (alert_msg_sca_time >= message_duration)
        {
            alert_msg_sca_time = message_duration * 0.25f;
        }

		Vector3 outputMessageScale = new Vector3 ();
		outputMessageScale.Set (0.8f, 0.8f, 0.8f);

        if (NGUITools.GetActive(panelAllert))
        {
            // With 0.1 s gone of a 0.2 s grow time, the scale is halfway: 0.45.
            if (Time.time - message_show_time <= alert_msg_sca_time)
            {
                Vector3 inputMessageScale = new Vector3();
                inputMessageScale.Set(0.1f, 0.1f, 0.1f);
				outputMessageScale.Set(0.8f, 0.8f, 0.8f);

					Vector3 scaleVal = Vector3.Lerp(inputMessageScale, 
					                                outputMessageScale,
					                                (Time.time - message_show_time) / alert_msg_sca_time);

                panelAllert.transform.localScale = scaleVal;
            }
            else
				if ((Time.time - message_show_time) > message_duration * 0.5f &&
				    Time.time - message_show_time < message_duration)
            {
				Vector3 locVal = panelAllert.transform.localPosition;
                // The step is added every frame and grows with time, so the slide speeds up.
                // -Vector3.left - Vector3.up is (1, -1, 0); with a 4 s message at 2.5 s the step
                // is 0.5 * 500 = 250 units along that direction.
                locVal += (Time.time - message_show_time - message_duration / 2) * 500.0f * (-Vector3.left - Vector3.up);
				panelAllert.transform.localPosition = locVal;

				panelAllert.transform.localScale = outputMessageScale;
            }else
				if ((Time.time - message_show_time) > message_duration)
				{
					// Past the duration the alert hides and stops being animated.
					NGUITools.SetActive(panelAllert, false);
					message_show_en = false;
				}
        }
    }

    private void OnTargetBallSelected()
    {
        // Announces the ball groups: red and yellow in UK 8-ball, solid and stripe otherwise.
        // tartype is the group of the player to move and tartype2 the other group.
        int turn = (int)gameLogic.getGamePly().getPlayerTurn();
        string tartype = string.Empty;
        string tartype2 = string.Empty;
        if (gameLogic.getGamePly().getPlayer(turn).getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID)
        {
            if (gameLogic.getGamePly().getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
            {
                tartype = GetKey("key_red");
                tartype2 = GetKey("key_yellow");
            }
            else
            {
                tartype = GetKey("key_solid");
                tartype2 = GetKey("key_strip");
            }

        }
        else if (gameLogic.getGamePly().getPlayer(turn).getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP)
        {
            if (gameLogic.getGamePly().getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
            {
                tartype = GetKey("key_yellow");
                tartype2 = GetKey("key_red");
            }
            else
            {
                tartype = GetKey("key_strip");
                tartype2 = GetKey("key_solid");
            }
        }

        string message;
		// For these player types the text is from the local player's view: turn 0 shows the group
		// of the player to move, any other turn shows the opposite group.
		if (gameData.getGamePlayerType () == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE || gameData.getGamePlayerType () == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI || gameData.getGamePlayerType () == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
            if (turn == 0)
                message = GetKey("key_your_objective_ball") + ": " + tartype;
            else
                message = GetKey("key_your_objective_ball") + ": " + tartype2;
        }
        else
        {
            // Otherwise the text says whose group it is by comparing the player's name with the
            // "you" string.
            if (gameLogic.getGamePly().getYouString() == gameLogic.getGamePly().getPlayer(turn).name)
                message = GetKey("key_your_objective_ball") + ": " + tartype;
            else
                message = GetKey("key_opponent_objective_ball") + ": " + tartype;
        }

        ShowMPText(message);
        Debug.Log("ShowGameTypeSelection " + message);
    }

    private void OnClickChatOpps()
    {
        // The preset chat buttons send localization keys, which both sides translate on display.
        SendChatText("key_opps");
    }

    private void OnClickChatHee()
    {
        SendChatText("key_hehe");
    }
    private void OnClickChatHi()
    {
        SendChatText("key_hi");
    }
    private void OnClickChatGoodGame()
    {
        SendChatText("key_good_game");
    }

    private void OnClickChatIamLucky()
    {
        SendChatText("key_i_am_lucky");
    }

    private void OnClickChatYouareLucky()
    {
        SendChatText("key_you_are_lucky");
    }

    private void OnClickChatNiceShot()
    {
        SendChatText("key_nice_shot");
    }

    private void OnClickChatWellPlayed()
    {
        SendChatText("key_well_played");
    }


	private void OnClickChatWindowClose()
	{
		NGUITools.SetActive (panelChat, false);
	}

    private void OnClickChatWindow()
    {
		// Chat opens only for online or local multiplayer games, with an empty input; otherwise a
		// notice is shown.
		if (gameData.getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE || gameData.getLocalMpGame())
        {
			NGUITools.SetActive(panelChat, true);
			UIInput obj = GameObject.Find("PanelChatWindow/Input").GetComponent<UIInput>();
			obj.text = string.Empty;
        }
        else
            ShowMessage(true, GetKey("key_chat_availablity"), -1f);
    }
    private void SendChatText(string text)
	{
		// Sends the text, shows it in the local bubble, and closes the chat window.
		gameCenterDataObj.SendTextMessage(text);
		ShowMpChatText(GetKey(text), false);
        OnClickChatWindowClose();
	}

    private void InitMpChat ()
    {
		// Both bubbles start hidden.
		panel_remote_mp_chat = GameObject.Find ("PanelMpDiagRemote");
		panel_local_mp_chat = GameObject.Find ("PanelMpDiagLocal");

		remote_mp_chat_label = GameObject.Find ("PanelMpDiagRemote/text").GetComponent<UILabel>();
		local_mp_chat_label= GameObject.Find ("PanelMpDiagLocal/text").GetComponent<UILabel>();

		NGUITools.SetActive (panel_remote_mp_chat, false);
		NGUITools.SetActive (panel_local_mp_chat, false);
	}

    private void HandleMpChatMessage()
    {
        // Each bubble hides 2.5 seconds after it was shown.
        if (remote_mp_chat_show_en)
        {
            if (Time.time - remote_mp_chat_show_time >= 2.5f)
            {
				NGUITools.SetActive(panel_remote_mp_chat, false);
                remote_mp_chat_show_en = false;
            }
        }
        
        if (local_mp_chat_show_en)
        {
            if (Time.time - local_mp_chat_show_time >= 2.5f)
            {
				NGUITools.SetActive(panel_local_mp_chat, false);
                local_mp_chat_show_en = false;
            }
        }
    }

    private void MpChatTextFromOpponentReceived(string text)
    {
        // Incoming text is translated, shown in the remote bubble and announced by a sound.
        ShowMpChatText(GetKey(text), true);
        gameMusic.playClip(E_CLIP_ID.MP_CHAT_RECEIVED);
    }


    private void ShowMpChatText(string text, bool is_remote)
    {
        if (is_remote)
        {
            // Blocked opponent messages are dropped without display.
            if (opponentChatBlocked == false)
            {
                remote_mp_chat_show_en = true;
                remote_mp_chat_show_time = Time.time;
				NGUITools.SetActive (panel_remote_mp_chat, true);
                remote_mp_chat_label.text = text;
            }
        }
        else
        {
            local_mp_chat_show_en = true;
            local_mp_chat_show_time = Time.time;
			NGUITools.SetActive (panel_local_mp_chat, true);
            local_mp_chat_label.text = text;
        }
    }
    private string GetTextFieldString(string input)
    {
        // Reads a UIInput with NGUI symbol markup stripped; empty input gives an empty string.
        UIInput textField = GameObject.Find(input).GetComponent<UIInput>();
        string text = NGUITools.StripSymbols(textField.text);
        
        if (!string.IsNullOrEmpty(text))
        {
            return text;
        }
        return string.Empty;
    }
    private void OnChatInputSubmit()
    {
        // Non-empty input clears the field and is sent like a preset message.
        UIInput textField = GameObject.Find("PanelChatWindow/Input").GetComponent<UIInput>();

        string text = NGUITools.StripSymbols(textField.text);
        
        if (!string.IsNullOrEmpty(text))
        {
            textField.text = string.Empty;
            Debug.Log("OnChatInputSubmit " + text);
            SendChatText(text);
        }
    }
    
    private void OnClickBlockOpponent()
    {
    }
    
    private void OnClickChatWindowOpponent()
    {
		// Blocking chat is only available in online or local multiplayer games.
		if (gameData.getGamePlayerType () != E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE && !gameData.getLocalMpGame ()) {
			ShowMessage (true, GetKey ("key_chat_availablity"), -1f);
			return;
		}
        // Each click toggles the block, marks the opponent's chat icon with "X" or ":)" and tells
        // the player.
        opponentChatBlocked = !opponentChatBlocked; 
        if (opponentChatBlocked)
        {
            UILabel chatLabel = GameObject.Find("PanelPlayer2/PanelChat/chatLabel").GetComponent<UILabel>();
            chatLabel.text = "X";
			ShowMessage(true, GetKey ("key_blocked_opponent_chat") , -1f);
        }
        else
        {

			ShowMessage(true, GetKey ("key_unblocked_opponent_chat"), -1f);
            UILabel chatLabel = GameObject.Find("PanelPlayer2/PanelChat/chatLabel").GetComponent<UILabel>();
            chatLabel.text = ":)";
        }
    }

    private void ShowMPErrorText(string err)
    {
        // Shows a localized multiplayer error for two seconds.
        ShowMessage(true, GetKey(err), 2.0f);
    }
	
    private void OnClickHowTo()
    {
		// Closes options, switches the anchors off and moves the main and controls panels 5000
		// units to the right before showing the how-to panel, so the panels stay away while the
		// anchors are off.
		OnClickCloseOptions ();

		local_pos_before_move = panelMain.transform.localPosition;
		Vector3 loc = local_pos_before_move;
		loc.x += 5000f;

		AnchorCtrl (false);
		panelMain.transform.localPosition = loc;

		local_pos_controls_before_move = panelControls.transform.localPosition;
		loc = local_pos_controls_before_move;
		loc.x += 5000f;
		panelControls.transform.localPosition = loc;

		NGUITools.SetActive (panelHowTo, true);
    }

	private void OnClickCloseHowTo()
	{
		// Puts the panels back, turns the anchors on again and restarts the power cue measurement,
		// since the panel has moved.
		NGUITools.SetActive (panelHowTo, false);
		panelMain.transform.localPosition = local_pos_before_move;
		panelControls.transform.localPosition = local_pos_controls_before_move;
		AnchorCtrl (true);

		PowerCueAllign ();
	}

    private void onSliderValueIDLEFPS(float val)
    {
        if (gameLogic == null)
            return;

        UILabel label = GameObject.Find("labelIdleFrameRate").GetComponent<UILabel>();
        // Maps the 0..1 slider to 15..35 frames per second, cut to whole numbers: 0.5 gives 25.
        int frameRate10 = (int)(15 + val * 20);
        label.text = frameRate10.ToString();
        gameLogic.setTargetFrameRateIdle((float)(frameRate10));
    }

    private void onSliderValueTargetFPS(float val)
    {
        if (gameLogic == null)
            return;
        
        UILabel label = GameObject.Find("labelTargetFrameRate").GetComponent<UILabel>();
        int frameRate10 = (int)(15 + val * 20);
        label.text = frameRate10.ToString();
        gameLogic.setTargetFrameRateActive((float)(frameRate10));
    }

    private void onSliderValueIDLEDelay(float val)
    {
        if (gameLogic == null)
            return;
        
        UILabel label = GameObject.Find("labelIdleDelay").GetComponent<UILabel>();
        // Maps the slider to 1..50 ms, cut to whole milliseconds, and passes seconds: 0.5 gives 25
        // ms, that is 0.025.
        int deltaTimeActive = (int)(1 + val * 49);
        label.text = deltaTimeActive.ToString() + "ms";
        gameLogic.setDeltaTimeIdle((float)deltaTimeActive / 1000.0f);
    }

    private void onSliderValueTargetDelay(float val)
    {
        if (gameLogic == null)
            return;
        
        UILabel label = GameObject.Find("labelTargetDelay").GetComponent<UILabel>();
        int deltaTimeActive = (int)(1 + val * 49);
        label.text = deltaTimeActive.ToString() + "ms";
        gameLogic.setDeltaTimeActive((float)deltaTimeActive / 1000.0f);
    }

    void ConsumeClubCoinForRematch()
    {
        // For real-versus-AI, AI-to-AI and online games the club entrance fee is charged again for
        // the rematch.
        E_GAME_PLAYER_TYPE type = gameData.getGamePlayerType();
        if (type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI || type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI || type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE)
        {
            GameAchv.ConsumeCarrerModeCoin(GameAchv.GetClubStore().Clubs[(int)gameData.getClubInd()].EntranceFee);
        }
    }

	void FindSpriteAndTextures()
	{
		// Finds every avatar photo and sprite object of the panels and the HUD; the texture code
		// below needs them. Single player games hide the second player's HUD pictures.
		hud = GameObject.Find ("PanelPlayerScores");

		player1_PanelGameResult = GameObject.Find ("PanelGameResult/textspritePlayer1");
		player2_PanelGameResult = GameObject.Find ("PanelGameResult/textspritePlayer2");

		player1_PanelPlayerInfo = GameObject.Find ("PanelPlayerInfo/textSpritePlayerInfo1");
		player2_PanelPlayerInfo = GameObject.Find ("PanelPlayerInfo/textSpritePlayerInfo2");

		player1_PanelGameResultCoin = GameObject.Find ("PanelGameResultCoin/textspritePlayer1");
		player2_PanelGameResultCoin = GameObject.Find ("PanelGameResultCoin/textspritePlayer2");

		player1_PanelPlayerStats = GameObject.Find ("PanelPlayerStats/textSpritePlayer1Stat");
		player2_PanelPlayerStats = GameObject.Find ("PanelPlayerStats/textSpritePlayer2Stat");

		player1_PanelGameOpening = GameObject.Find ("PanelGameOpening/texturespritePlayer1");
		player2_PanelGameOpening = GameObject.Find ("PanelGameOpening/texturespritePlayer2");

		sprite1_PanelGameResult = GameObject.Find ("PanelGameResult/spritePlayer1");
		sprite2_PanelGameResult = GameObject.Find ("PanelGameResult/spritePlayer2");

		sprite_PanelPlayerInfo = GameObject.Find ("PanelPlayerInfo/spritePlayerInfo");

		spritePlayer1_PanelGameResultCoin = GameObject.Find ("PanelGameResultCoin/spritePlayer1");
		spritePlayer2_PanelGameResultCoin = GameObject.Find ("PanelGameResultCoin/spritePlayer2");

		spritePlayer_PanelPlayerStats = GameObject.Find ("PanelPlayerStats/spritePlayer");

		sprite1_PanelGameOpening = GameObject.Find ("PanelGameOpening/spriteGameOpeningPlayerInfo1");
		sprite2_PanelGameOpening = GameObject.Find ("PanelGameOpening/spriteGameOpeningPlayerInfo2");


		hud_player_sprite1 = GameObject.Find ("PanelPlayerScores/ScorePlayer1/playerPics/playerSprite");
		hud_player_texture1 = GameObject.Find ("PanelPlayerScores/ScorePlayer1/playerPics/playerTexture");
		hud_player_timer1 = GameObject.Find ("PanelPlayerScores/ScorePlayer1/playerPics/timer");
		hud_player_sprite2 = GameObject.Find ("PanelPlayerScores/ScorePlayer2/playerPics/playerSprite");
		hud_player_texture2 = GameObject.Find ("PanelPlayerScores/ScorePlayer2/playerPics/playerTexture");
		hud_player_timer2 = GameObject.Find ("PanelPlayerScores/ScorePlayer2/playerPics/timer");

		if (gameData.getGamePlayerType () == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER)
		{
			GameObject panel_player2 = GameObject.Find("PanelPlayerScores/ScorePlayer2/playerPics");
			NGUITools.SetActive(panel_player2, false);
		}
	}

    public void textureLoadedLocalPlayer(Texture2D texture)
    {
		Debug.Log("textureLoadedLocalPlayer is Loaded ");
		// Stores the local photo and puts it on every first-player spot.
		LocalPlayerTexture = texture;
		
        AssignLocalPlayerTextures();
    }

	private void AssignLocalPlayerTextures()
	{
		// Without a photo, every local texture object is hidden so the sprites stay visible.
		if (LocalPlayerTexture == null) {
			NGUITools.SetActive(player1_PanelGameResult, false);
			NGUITools.SetActive(player1_PanelPlayerInfo, false);
			NGUITools.SetActive(player1_PanelGameResultCoin, false);
			NGUITools.SetActive(player1_PanelPlayerStats, false);
			NGUITools.SetActive(player1_PanelGameOpening, false);
			NGUITools.SetActive(hud_player_texture1, false);
			return;
		}

		// With a photo, all six local texture objects get it and the matching sprites are hidden.
		player1_PanelGameResult.GetComponent<UITexture> ().mainTexture = LocalPlayerTexture;
		player1_PanelPlayerInfo.GetComponent<UITexture> ().mainTexture = LocalPlayerTexture;
		player1_PanelGameResultCoin.GetComponent<UITexture> ().mainTexture = LocalPlayerTexture;
		player1_PanelPlayerStats.GetComponent<UITexture> ().mainTexture = LocalPlayerTexture;
		player1_PanelGameOpening.GetComponent<UITexture> ().mainTexture = LocalPlayerTexture;
		hud_player_texture1.GetComponent<UITexture> ().mainTexture = LocalPlayerTexture;

		NGUITools.SetActive (sprite1_PanelGameResult, false);
		NGUITools.SetActive (spritePlayer1_PanelGameResultCoin, false);
		NGUITools.SetActive (sprite1_PanelGameOpening, false);
		NGUITools.SetActive (hud_player_sprite1, false);

	}

    /// <summary>
    /// A failed load leaves LocalPlayerTexture as it was, and with it null the method below hides
    /// the texture objects.
    /// </summary>
    public void textureLoadFailedLocalPlayer(string err)
    {
        Debug.Log("textureLoadFailedLocalPlayer Error: " + err);
		AssignLocalPlayerTextures();
    }

    public void textureLoadedOtherPlayer(Texture2D texture)
    {
        Debug.Log("textureLoadedOtherPlayer is Loaded ");
		OtherPlayerTexture = texture;

		AssignRemotePlayerTextures();
    }

	private void AssignRemotePlayerTextures()
	{
		if (OtherPlayerTexture == null) {
			NGUITools.SetActive(player2_PanelGameResult, false);
			NGUITools.SetActive(player2_PanelPlayerInfo, false);
			NGUITools.SetActive(player2_PanelGameResultCoin, false);
			NGUITools.SetActive(player2_PanelPlayerStats, false);
			NGUITools.SetActive(player2_PanelGameOpening, false);
			NGUITools.SetActive(hud_player_texture2, false);
			return;
		}
		
		player2_PanelGameResult.GetComponent<UITexture> ().mainTexture = OtherPlayerTexture;
		player2_PanelPlayerInfo.GetComponent<UITexture> ().mainTexture = OtherPlayerTexture;
		player2_PanelGameResultCoin.GetComponent<UITexture> ().mainTexture = OtherPlayerTexture;
		player2_PanelPlayerStats.GetComponent<UITexture> ().mainTexture = OtherPlayerTexture;
		player2_PanelGameOpening.GetComponent<UITexture> ().mainTexture = OtherPlayerTexture;
		hud_player_texture2.GetComponent<UITexture> ().mainTexture = OtherPlayerTexture;

		NGUITools.SetActive (sprite2_PanelGameResult, false);
		NGUITools.SetActive (spritePlayer2_PanelGameResultCoin, false);
		NGUITools.SetActive (sprite2_PanelGameOpening, false);
		NGUITools.SetActive (hud_player_sprite2, false);


		// Once both photos exist, the shared sprites of the info and stats panels are hidden too.
		if (OtherPlayerTexture != null && LocalPlayerTexture != null) {
			NGUITools.SetActive(sprite_PanelPlayerInfo, false);
			NGUITools.SetActive(spritePlayer_PanelPlayerStats, false);
		}
	}

    public void textureLoadFailedOtherPlayer(string err)
    {
        Debug.Log("textureLoadedOtherPlayer Error: " + err);
		AssignRemotePlayerTextures();
    }

    private void LoadAllPhotos()
    {
		// The objects must be found before loading, and AssignHudSprites runs last so it sees any
		// texture loaded synchronously.
		FindSpriteAndTextures ();

		LoadLocalPhotos ();
		LoadRemotePhotos ();

		AssignHudSprites ();
    }

    private void LoadLocalPhotos()
    {
        try
        {
            // An empty photo path means no photo: the texture objects are hidden and the avatar
            // sprites stay.
            string path = playerStore.getObject().getPhotoPath((int)E_PLAYER_IND.PLAYER_IND_MAIN);
            if (path != string.Empty)
            {
                // With async support the load runs as a coroutine and the callbacks arrive later;
                // otherwise it may complete during this call.
                if (Etc.IsAsyncTextureLoadingSupported ()) {
                    StartCoroutine(Etc.TextureFromFileAtPathAsync(path, textureLoadedLocalPlayer, textureLoadFailedLocalPlayer));
                }else{
                    Etc.TextureFromFileAtPath(path, textureLoadedLocalPlayer, textureLoadFailedLocalPlayer);
                }
                return;
            }
            AssignLocalPlayerTextures();
        }catch (Exception exc)
        {
            // Exceptions while loading are only logged; the HUD keeps its sprites.
            Debug.Log("Exception: " + exc);
        }
    }
	
    private void LoadRemotePhotos()
    {
        try
        {
			// Only online games load the other player's photo; all other types hide the second
			// player's texture objects.
			if (gameData.getGamePlayerType () != E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
				AssignRemotePlayerTextures();
				return;
			}

            string path = playerStore.getObject().getPhotoPath((int)E_PLAYER_IND.PLAYER_IND_REMOTE);
            if (path != string.Empty)
            {
				if (Etc.IsAsyncTextureLoadingSupported ()) {
					StartCoroutine(Etc.TextureFromFileAtPathAsync(path, textureLoadedOtherPlayer, textureLoadFailedOtherPlayer));
				}else{
					Etc.TextureFromFileAtPath(path, textureLoadedOtherPlayer, textureLoadFailedOtherPlayer);
				}
                return;
            }
            AssignRemotePlayerTextures();
        }catch (Exception exc)
        {
            Debug.Log("Exception: " + exc);
        }
    }

    private void GamePlyInputEnable(string en)
    {
        // "1" shows the power cue panel and anything else hides it; HandlePowerCueState notices
        // the change on the next frame.
        if (en.Equals("1"))
            NGUITools.SetActive(panelPowerSliderBackground, true);
        else
            NGUITools.SetActive(panelPowerSliderBackground, false);
    }

	private void OnClickRateThisApp()
	{
        if (NGUITools.GetActive(playerStats))
        {
            return;
        }

        if (IsMessageBox())
        {
            return;
        }

		// Ignored while the stats window or a question box is open, or once the app has been
		// rated; otherwise the review prompt opens through Etc.
		if (GameAchv.PlayerStore.getObject().getAppRated ())
			return;

		int coinPrize = GameAchv.PlayerStore.getObject ().getCoinForReview ();
		Etc.AskForReview (GetKey("key_rate_now"), GetKey("key_rate_desc"), "APP_STORE_ID");
	}

	private void InitAppRateStuff()
	{
		// Once the app has been rated, the rate button gives way to the upgrade button.
		if (GameAchv.PlayerStore.getObject ().getAppRated()) {
			NGUITools.SetActive (GameObject.Find ("ButtonRatePoolClub"), false);	
            NGUITools.SetActive(GameObject.Find("ButtonUpgrade"), true);
		} else {
			NGUITools.SetActive (GameObject.Find ("ButtonRatePoolClub"), true);
            NGUITools.SetActive(GameObject.Find("ButtonUpgrade"), false);
		}
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void GameCtrlEtcAlertButtonClicked(string text)
	{
		Debug.Log ("EtcAlertButtonClicked " + text);

		// Matches the pressed button by its text. OK marks the app as rated, watch schedules the
		// tutorial video, skip finishes the tutorial, and any other button delays the next review
		// request.
		if (text.Contains(GetKey("key_ok")) || text.Contains("ok") || text.Contains ("Ok")) {
			
			if (GameAchv.PlayerStore.getObject ().getAppRated() == false) {
				GameAchv.PlayerStore.getObject ().setAppRated ();
			}

		} else if (text.Contains(GetKey("key_watch"))) {
			// The video opens half a second later from ShowTutorialVideo, not during the alert
			// callback.
			show_video_ref_time = Time.time;
			show_video = true;
		} else if (text.Contains(GetKey("key_skip"))) {
			SkipTutorial();
		} else {
			GameAchv.PlayerStore.getObject ().delayAskReview ();
		}
	}

	private void OnClickWatchTutorial()
	{
		Etc.ShowWebPage  ("http://tutorial-video.example/watch",	true);
	}

	private void ShowTutorialVideo()
	{
		// Opens the tutorial page once the half-second delay has passed, then clears the request.
		if (show_video && Time.time - show_video_ref_time > 0.5) {
			OnClickWatchTutorial();
			show_video = false;
		}
	}

	// Tutorial Stuff

	public void NotifyTutorialEvent (E_TUTOR_EVENT ev)
	{
		// Forwards a control event to the tutorial only while it is enabled.
		if (tutorialEn == false)
			return;
		
		tutorial.NotifyTutorEvent (ev);
	}

	public ScGameLogicPoolGames GetGameLogic()
	{
		return gameLogic;
	}

	public ScMusic GetGameMusic()
	{
		return gameMusic;
	}

	public void OnClickTutorialNext ()
	{
		// Lets the tutorial advance to its next step.
		if (tutorialEn == true) {	
			tutorial.SetNextClick(true);
		}
	}

	public void OnClickSkipTutorial ()
	{
		if (tutorialEn == true) {
			// Ask tutorial state If we are at final state then if user clicks skip tutorial just finish it with skip tutorial.
			if (tutorial.GetState () != E_TUTOR_STATE.TUTOR_FINALIZE) {
				// Before the final step, skipping pauses the tutorial and asks first; at the final
				// step it finishes at once.
				OptionStateSwitch (false);
				AskQuestion (E_QUESTION_TYPE.QUESTION_TUTOR_SKIP, true, GetKey("key_skip_tutorial_desc"), "key_ok", "key_cancel");
			} else {
				SkipTutorial();
			}
		}

	}

	public void OnClickRestartTutorial ()
	{
		if (tutorialEn == true) {
			tutorial.Restart ();
		}
	}

	public void SkipTutorial()
	{
		// Marks the tutorial as taken and leaves the scene.
		GameAchv.PlayerStore.getObject().setHasTutorial(true);
		GameLogicExit ();
	}

	public void OnClickTakeTutorial()
	{
        if (NGUITools.GetActive(playerStats))
        {
            return;
        }

        if (IsMessageBox())
        {
            return;
        }
        // Stores a flag under "_take_tutorial" in PlayerPrefs, then leaves the scene; ignored
        // while the stats window or a question box is open.
        PlayerPrefs.SetInt("_take_tutorial", 87654321);
        GameLogicExit();
    }
	
	private E_MAIN_AD GetMainAd()
	{
		// The stored choice of main ad network, read once in Start.
		return GameAchv.PlayerStore.getObject ().getMainAd ();
	}

	private COLOR_STYLE color_style = COLOR_STYLE.RED;

	private void OnClickTableColorBlue()
	{
		// Each color button sets the style and repaints the table at once.
		color_style = COLOR_STYLE.BLUE;
		
		SetTableColor ();
	}

	private void OnClickTableColorRed()
	{
		color_style = COLOR_STYLE.RED;
		SetTableColor ();
	}

	private void OnClickTableColorGreen()
	{
		color_style = COLOR_STYLE.GREEN;
		
		SetTableColor ();
	}

	private void RandomizeTableColor()
	{
		// After more than one match, a random color is chosen. Random.Range with ints excludes the
		// top, so rn is 0 to 89: 0 to 30 gives blue (31 values), 31 to 60 green (30) and 61 to 89
		// red (29). Earlier matches always get blue.
		if (GameAchv.PlayerStore.getObject ().getMatchCount ((int)E_PLAYER_IND.PLAYER_IND_MAIN) > 1) {
			int rn = UnityEngine.Random.Range(0, 90);

			if (rn <= 30) {
				OnClickTableColorBlue ();
			} else if (rn > 30 && rn <= 60) {
				OnClickTableColorGreen();
			} else if (rn > 60) {
				OnClickTableColorRed ();
			}
		} else {
			OnClickTableColorBlue();
		}
	}

	private void SetTableColor()
	{
		// Both colors start from blue and are overwritten per style.
		Color tableColor = Color.blue;
		Color railColor = Color.blue;

		if (color_style == COLOR_STYLE.GREEN) {
			tableColor.r = 0.16470589f;
			tableColor.g = 0.3019608f;
			tableColor.b = 0.18039216f;
			tableColor.a = 1.0f;
			
			railColor.r = 0.14117648f;
			railColor.g = 0.25882354f;
			railColor.b = 0.14509805f;
			railColor.a = 1.0f;
		} else if (color_style == COLOR_STYLE.BLUE) {
			tableColor.r = 0.0f;
			tableColor.g = 0.2509804f;
			tableColor.b = 0.3372549f;
			tableColor.a = 1.0f;
			
			railColor.r = 0.0f;
			railColor.g = 0.21176471f;
			railColor.b = 0.28627452f;
			railColor.a = 0.0f;
		} else if (color_style == COLOR_STYLE.RED) {
			tableColor.r = 0.30196078f;
			tableColor.g = 0.078431375f;
			tableColor.b = 0.078431375f;
			tableColor.a = 0.0f;

			railColor.r = 0.28627452f;
			railColor.g = 0.07058824f;
			railColor.b = 0.06666667f;
			railColor.a = 1.0f;
		}

		// Pool tables paint six objects named Rail0 to Rail5 and the Plane; other tables paint
		// BantCollider0 to BantCollider3 and the Table. A missing object makes the loop throw.
		if (gameData.isPoolType()) {
			for ( int i = 0; i < 6; ++i) {
				GameObject rail = GameObject.Find ("Rail" + i);
				rail.renderer.material.color = railColor;
			}

			GameObject plane = GameObject.Find ("Plane");
			plane.renderer.material.color = tableColor;
		} else {
			for ( int i = 0; i < 4; ++i) {
				GameObject rail = GameObject.Find ("BantCollider" + i);
				rail.renderer.material.color = railColor;
			}

			GameObject table = GameObject.Find ("Table");
			table.renderer.material.color = tableColor;
		}

	}

	/// <summary>
	/// Local multiplayer connection watch: the start of an outage, the wall-clock time of the last
	/// check with its counter, and whether an outage is being timed.
	/// </summary>
	private float connection_timeout_ref = -1.0f;
	private int lastMpLocalProcessingTimeCnt = -1;
	private bool wait_for_connection;
	private DateTime lastMpLocalProcessingTime;
	private void processLocalMpConnectionLoss()
	{
		// Ends the match with a random winner: rnd is 0 to 99, so index 0 wins only for 91 to 99
		// (9 in 100) and index 1 otherwise. The timeout check stops and a later rematch prompt is
		// suppressed, so the scene is left after the results.
		int winner = 0;
		gameLogic.setMPMessage ("Connection Lost");
		int rnd = UnityEngine.Random.Range (0, 100);

		if (rnd > 90)
			winner = 0;
		else
			winner = 1;

		gameLogic.getGamePly ().setMPMatchEndedWithWinner (true, winner);
		gameLogic.getGamePly ().setTimeoutCheck (false);
		connection_timeout_ref = Time.time;
		localMpAskRematch = false;
	}

	private bool localMpAskRematch = true;
	/// <summary>
	/// Runs every frame for local multiplayer until the match ends. A match is lost after five
	/// seconds without connection, or when more than 60 seconds of wall-clock time pass between two
	/// calls.
	/// </summary>
	public void HandleLocalMpInternetConnection()
	{
		if (gameData.getLocalMpGame () == false)
			return;
		
		if (gameLogic.getGamePly ().getMPMatchEnded ())
			return;

		// The first frame without connection starts the five-second timer.
		if (wait_for_connection == false && internetConn.GetConnection () == false) {
			wait_for_connection = true;
			connection_timeout_ref = Time.time;
		}
		
		// The counter is positive only after a first call, so the first frame never compares
		// against an unset time.
		if (lastMpLocalProcessingTimeCnt > 0) {
			if ((DateTime.Now - lastMpLocalProcessingTime).TotalSeconds > 60) {
				processLocalMpConnectionLoss ();
				lastMpLocalProcessingTimeCnt = -1;
			}
		}
		
		// A returning connection cancels the timer; otherwise the five-second limit ends the
		// match.
		if (wait_for_connection) {
			if (internetConn.GetConnection () == true) {
				wait_for_connection = false;
			} else if (Time.time - connection_timeout_ref > 5.0f) {
				processLocalMpConnectionLoss ();
			}
		}

		// DateTime.Now keeps counting when frames stop, unlike Time.time.
		lastMpLocalProcessingTime = DateTime.Now;
		lastMpLocalProcessingTimeCnt = 1;
	}

	private void AdjustHowToSize()
	{
		// Shrinks the how-to panel to 0.8 when the close sprite's height scale reaches 0.8 of the
		// virtual height: 720 on 800 gives 0.9, so it shrinks.
		GameObject topView = GameObject.Find ("PanelHowTo/SlicedSprite X");
		GameObject howToParent = GameObject.Find ("PanelHowTo");
		GameObject go = GameObject.Find("UI Root (2D)");
		UIRoot root = (UIRoot)go.GetComponent("UIRoot");

		float screenReal = topView.transform.localScale.y / root.manualHeight;

		if (screenReal >= 0.8f) {
			howToParent.transform.localScale = 0.8f * Vector3.one;
		}
	}

	private void MessageDropPercent0 ()
	{
		// Passes a drop percentage to gameCenterDataObj; each button sets one fixed value.
		gameCenterDataObj.SetDropPercent (0);
	}
	private void MessageDropPercent10 ()
	{
		gameCenterDataObj.SetDropPercent (10);
	}
	private void MessageDropPercent25 ()
	{
		gameCenterDataObj.SetDropPercent (25);
	}
	private void MessageDropPercent50 ()
	{
		gameCenterDataObj.SetDropPercent (50);
	}
	private void MessageDropPercent75 ()
	{
		gameCenterDataObj.SetDropPercent (75);
	}
	private void MessageDropPercent100 ()
	{
		gameCenterDataObj.SetDropPercent (100);
	}


	public void UpdateTextField (string name, string val)
	{
		// Missing objects are logged and skipped; found ones must carry a UIInput.
		GameObject name_obj = GameObject.Find (name);

		if (name_obj == null) {
			Debug.Log ("UpdateTextField Object not found: " + name);
			return;
		}

		UIInput inp = name_obj.GetComponent<UIInput> ();
		inp.text = val;
	}

	public float GetTextFieldFloatValue (string name)
	{
		// Empty input gives an empty string, which float.Parse rejects with FormatException.
		return float.Parse (GetTextFieldString (name));
	}
	public PhysicMaterialCombine GetTextFieldPhysicsMaterialCombineValue (string val)
	{
		PhysicMaterialCombine val_e;
		// Maps the four combine names to their values; any other text shows a notice and falls
		// back to Average.
		if (val == "Maximum") {
			return val_e = PhysicMaterialCombine.Maximum;
		} else if (val == "Minimum") {
			return val_e = PhysicMaterialCombine.Minimum;
		} else if (val == "Average") {
			return val_e = PhysicMaterialCombine.Average;
		} else if (val == "Multiply") {
			return val_e = PhysicMaterialCombine.Multiply;
		} else {
			ShowMessage (true, "Unknown PhysicMaterialCombine string: " + val, -1f);
			return val_e = PhysicMaterialCombine.Average;
		}
	}
	public string GetStringForPhysicsMaterialCombineValue (PhysicMaterialCombine val)
	{
		PhysicMaterialCombine val_e;

		// Inverse of the method above; unknown values show a notice and read as "Average".
		if (val == PhysicMaterialCombine.Maximum) {
			return "Maximum";
		} else if (val == PhysicMaterialCombine.Minimum) {
			return "Minimum";
		} else if (val == PhysicMaterialCombine.Average) {
			return "Average";
		} else if (val == PhysicMaterialCombine.Multiply) {
			return "Multiply";
		} else {
			ShowMessage (true, "Unknown PhysicMaterialCombine value", -1f);
			return "Average";
		}
	}

	public PhysicMaterial GetMaterial(string name)
	{
		// Material of the named object's collider.
		GameObject name_obj = GameObject.Find (name);
		return name_obj.collider.material;
	}
	public void FindPhysicsMaterialAndPush(string base_object)
	{
		// Lists the material's name in the popup and adds it to the settings model.
		UIPopupList ls = GameObject.Find ("PhysicsItems").GetComponent<UIPopupList> ();
		GameObject go = GameObject.Find (base_object);

		ls.items.Add (go.collider.material.name);
		PhysicsSettingMVC.GetModel ().Push (go.collider.material);
	}

	public void OnClickPhysicsSettings()
	{
		physics_switch++;

		// Starts at 0, so the first click gives 1 and shows the panel. Every second click hides
		// it.
		if (physics_switch % 2 == 1) {
			ShowPhysicsSettings (true);
		} else {
			ShowPhysicsSettings (false);
		}
	}

	public void InitPhysicsSettings()
	{
		// Lists the cue ball, table and first cushion materials, then registers groups of
		// materials that belong together: all balls, the table, and the remaining cushions (Rail1
		// to Rail5 on pool tables, BantCollider1 to BantCollider3 otherwise). The panel starts
		// hidden.
		PanelPhysicsSettings = GameObject.Find ("PanelPhysicsSettings");
		if (gameLogic.isPoolType ()) {
			FindPhysicsMaterialAndPush ("0");
			FindPhysicsMaterialAndPush ("Table");
			FindPhysicsMaterialAndPush ("Rail0");

			PhysicMaterial[] mats;

			// Balls
			// The array holds one entry per ball of the game. Ball objects are named "1".."n".
			int mode = 15;
			// 15 balls for 8-ball, 9 for 9-ball, 10 for 10-ball; other game types keep 15.
			if (gameLogic.getGameType () == E_GAME_TYPE.GAME_TYPE_8_BALL) {
				mode = 15;
			} else if (gameLogic.getGameType () == E_GAME_TYPE.GAME_TYPE_9_BALL) {
				mode = 9;
			} else if (gameLogic.getGameType () == E_GAME_TYPE.GAME_TYPE_10_BALL) {
				mode = 10;
			}

			mats = new PhysicMaterial[mode];
			for (int iter = 0; iter < mode; ++iter) {
				mats [iter] = GetMaterial (""+(iter + 1));
			}
			
			PhysicsSettingMVC.GetModel ().AddMaterailDependency (mats);

			mats = new PhysicMaterial[1];
			mats [0] = GetMaterial ("Table");
			PhysicsSettingMVC.GetModel ().AddMaterailDependency (mats);


			mats = new PhysicMaterial[5];
			for (int iter = 0; iter < mats.Length; ++iter) {
				mats [iter] = GetMaterial ("Rail" + (iter + 1));
			}
			
			PhysicsSettingMVC.GetModel ().AddMaterailDependency (mats);

		} else {
			FindPhysicsMaterialAndPush ("0");
			FindPhysicsMaterialAndPush ("Table");
			FindPhysicsMaterialAndPush ("BantCollider0");

			PhysicMaterial[] mats;

			// Non-pool tables register two balls named "1" and "2".
			mats = new PhysicMaterial[2];
			for (int iter = 0; iter < mats.Length; ++iter) {
				mats [iter] = GetMaterial ("" + (iter + 1));
			}
			
			PhysicsSettingMVC.GetModel ().AddMaterailDependency (mats);

			mats = new PhysicMaterial[1];
			mats [0] = GetMaterial ("Table");
			PhysicsSettingMVC.GetModel ().AddMaterailDependency (mats);

			mats = new PhysicMaterial[3];
			for (int iter = 0; iter < mats.Length; ++iter) {
				mats [iter] = GetMaterial ("BantCollider" + (iter + 1));
			}
			
			PhysicsSettingMVC.GetModel ().AddMaterailDependency (mats);
		}

		ShowPhysicsSettings (false);
	}

	public void ShowPhysicsSettings(bool val)
	{
		// The panel is always centred; when shown, its fields are filled with the logic's current
		// values.
		NGUITools.SetActive (PanelPhysicsSettings, val);
		Vector3 loc = PanelPhysicsSettings.transform.localPosition;
		loc.x = 0.0f;
		loc.y = 0.0f;
		PanelPhysicsSettings.transform.localPosition = loc;

		if (val == true) {
			UpdateTextField ("PanelPhysicsSettings/fixed_time/input", gameLogic.getDeltaTimeActive().ToString());
			UpdateTextField ("PanelPhysicsSettings/rotation_drag/input", gameLogic.getTargetAngularDrag().ToString());
			UpdateTextField ("PanelPhysicsSettings/force_scale/input", gameLogic.getForceScaleGUI().ToString());
			UpdateTextField ("PanelPhysicsSettings/angular_vel_lim/input", gameLogic.getMaxAngularVel().ToString());
		}
	}

	public void OnSubmitFixedTime()
	{
		// The submit handlers parse the field and pass it to the game logic; a non-numeric entry
		// throws.
		gameLogic.setDeltaTimeActive (GetTextFieldFloatValue ("PanelPhysicsSettings/fixed_time/input"));
	}

	public void OnSubmitRotationDrag()
	{
		gameLogic.setTargetAngularDrag (GetTextFieldFloatValue ("PanelPhysicsSettings/rotation_drag/input"));
	}

	public void OnSubmitForceScale()
	{
		gameLogic.setForceScaleGUI (GetTextFieldFloatValue ("PanelPhysicsSettings/force_scale/input"));
	}

	public void OnSubmitAngularVelLimit()
	{
		gameLogic.setMaxAngularVel (GetTextFieldFloatValue ("PanelPhysicsSettings/angular_vel_lim/input"));
	}

	public void OnSelectionPhysicsMateraialChange()
	{
		UIPopupList ls = GameObject.Find ("PhysicsItems").GetComponent<UIPopupList> ();
		// Looks up the chosen popup entry in the model and shows its values; the OnSubmit material
		// handlers need this selection first.
		SelectedMaterial = PhysicsSettingMVC.GetModel ().GetMaterial (ls.selection);
		DisplayeSelectedMaterial ();
	}

	public void DisplayeSelectedMaterial()
	{
		// Copies friction, bounce and the combine modes of the selected material into the input
		// fields.
		RefreshStaticFriction (SelectedMaterial.staticFriction);
		RefreshDynamicFriction (SelectedMaterial.dynamicFriction);
		RefreshBounce (SelectedMaterial.bounciness);
		RefreshFrictionCombine (SelectedMaterial.frictionCombine);
		RefreshBounceCombine (SelectedMaterial.bounceCombine);
	}

	public void SetSelectedPhysicsMaterial(string name)
	{
		// Clears the selection whatever name is passed; the material submit handlers then fail
		// until a new one is chosen.
		SelectedMaterial = null;
	}
	public void RefreshStaticFriction(float val)
	{
		UpdateTextField ("PanelPhysicsSettings/static_friction/input", val.ToString ());
	}

	public void RefreshDynamicFriction(float val)
	{
		UpdateTextField ("PanelPhysicsSettings/dyn_friction/input", val.ToString ());
	}

	public void RefreshBounce(float val)
	{
		UpdateTextField ("PanelPhysicsSettings/bounce/input", val.ToString ());
	}


	public void RefreshFrictionCombine(PhysicMaterialCombine val)
	{
		UpdateTextField ("PanelPhysicsSettings/fricition_combine/input",
		 	GetStringForPhysicsMaterialCombineValue(val));
	}
	public void RefreshBounceCombine(PhysicMaterialCombine val)
	{
		UpdateTextField ("PanelPhysicsSettings/bounce_combine/input",
		 	GetStringForPhysicsMaterialCombineValue(val));
	}

	public void OnSubmitStaticFriction ()
	{
		// Passes the new value to the settings controller under the selected material's name.
		PhysicsSettingMVC.OnUpdateStaticFriction (SelectedMaterial.name,
		 	GetTextFieldFloatValue ("PanelPhysicsSettings/static_friction/input"));
	}
	public void OnSubmitDynFriction ()
	{
		PhysicsSettingMVC.OnUpdateDynamicFriction (SelectedMaterial.name,
		 	GetTextFieldFloatValue ("PanelPhysicsSettings/dyn_friction/input"));
	}
	public void OnSubmitBounce ()
	{
		PhysicsSettingMVC.OnUpdateBounce (SelectedMaterial.name,
		 	GetTextFieldFloatValue ("PanelPhysicsSettings/bounce/input"));
	}

	public void OnSubmitFrictionCombine ()
	{
		// The combine fields are read as text and mapped through
		// GetTextFieldPhysicsMaterialCombineValue, so unknown text becomes Average.
		PhysicsSettingMVC.OnUpdateFrictionCombine (SelectedMaterial.name,
			GetTextFieldPhysicsMaterialCombineValue ( GetTextFieldString("PanelPhysicsSettings/fricition_combine/input")));
	}

	public void OnSubmitBounceCombine ()
	{
		PhysicsSettingMVC.OnUpdateBounceCombine (SelectedMaterial.name,
			GetTextFieldPhysicsMaterialCombineValue ( GetTextFieldString("PanelPhysicsSettings/bounce_combine/input")));
	}

}
