/*
 * Runs one billiards table scene: Start reads the game settings object, builds the CGamePlay rules
 * object, collects the balls and cue sticks, sets the physics values and places the camera and
 * cue. Each Update reads input, orbits the camera and cue, and sphere-casts the aim to draw the
 * guide lines; each FixedUpdate tunes the physics step and frame rate, applies any queued shot
 * force and detects when every ball is at rest. A shot moves from guiShoot or makeShoot to onShoot
 * (forceApplyReq), then to makeDelayedUserShoot (applyForce), then to computeAndApplyForce, and
 * finally through checkSimulationEnd to endSimulation, which resets the shot state. AI shots and
 * multiplayer messages enter through makeShoot and guiShoot in the same way. Several methods write
 * to the shared scratch Transform trans, so callers copy its pose out before the next such call.
 */
using UnityEngine;

using System;

[System.Serializable]
public class ScGameLogicPoolGames : MonoBehaviour{
	
		/// <summary>
		/// Created in getGameData. It stays null until Start reaches setGameFromLevel, and most
		/// methods dereference it without a check.
		/// </summary>
		private CGamePlay gamePly = null;
		private E_LICENCE gameLicence;
		
		/// <summary>
		/// Platform codes; PLATFORM defaults to the first one.
		/// </summary>
		public static byte PLATFORM_IOS = 0;
		public static byte PLATFORM_ANDROID = 1;
		public static byte PLATFORM_WIN = 2;
		byte PLATFORM = PLATFORM_IOS;
		
		/// <summary>
		/// Number of FixedUpdate steps in which computeAndApplyForce pushes the cue ball;
		/// applyForce is cleared once forceCnt reaches it.
		/// </summary>
		int FORCE_APPLY_CNT = 1;
		/// <summary>
		/// Copied into the active flag of each of the six pool bant colliders by findBantColliders.
		/// </summary>
		bool bantColliderEn=false;
	
		float ballInitialY =0.0f;
		
		/// <summary>
		/// computeForceMag derives forceMag from forceMagBase; the initial value of forceMag only
		/// lasts until the first recompute.
		/// </summary>
		float forceMagBase = 3333.3f;
		float forceMag=3333.3f;
		float forceMagDown=200;
		
		/// <summary>
		/// AdjustSystemSettings multiplies deltaTimeActive by this during a simulation. In the
		/// first second after the force it also multiplies by the value below, e.g. 0.003 * 1.0 *
		/// 0.5 = 0.0015 s per physics step.
		/// </summary>
		public float UPDATE_TIME_SCALE = 1.0f;
		public float UPDATE_TIME_SCALE_JUST_AFTER_FORCE_APPLY = 0.5f;
		
		/// <summary>
		/// Extra multiplier on the shot force, set through setForceScaleGUI.
		/// </summary>
		float forceScaleGUI= 1;
		
		/// <summary>
		/// Evaluates to 1.105 / 0.5 = 2.21; the carom value below evaluates to 1.425 / 0.5 = 2.85.
		/// </summary>
		float POOL_TYPE_FORCE_SCALE = (1.105f/1.0f/0.5f);
		/// <summary>
		/// Pool body settings that setPhysicsParams writes to every ball; the maximum angular
		/// velocity is further scaled by the cue's spin value.
		/// </summary>
		float POOL_TYPE_MAX_ANG_VEL = 250.0f;
		float POOL_TYPE_BALL_MASS = 0.3f;
		float POOL_TYPE_ANGULAR_DRAG = 1.1f;
		float POOL_TYPE_DRAG = 0.4f;
		
		/// <summary>
		/// Carom counterparts of the pool constants above.
		/// </summary>
		float CAROM_TYPE_FORCE_SCALE = (1.425f/1.0f/0.5f);
		float CAROM_TYPE_MAX_ANG_VEL = 250.0f;
		float CAROM_TYPE_BALL_MASS = 0.4f;
		float CAROM_TYPE_ANGULAR_DRAG = 1.1f;
		float CAROM_TYPE_DRAG = 0.2f;
		

		
		/// <summary>
		/// Table mesh whose render bounds autoCamHeightCompute measures; it is assigned only at the
		/// end of Start.
		/// </summary>
		GameObject tableRenderObject =null;
		
		private CInput inputManag = null;
		GameObject room = null;		
		
		
		/// <summary>
		/// World y used for the top-view camera when isAutoComputeCamHeight is true;
		/// setWideAngleCam recomputes it on every call.
		/// </summary>
		float autoComputedCamHeight = 0.0f; 
		E_GAME_TYPE gameType =  E_GAME_TYPE.GAME_TYPE_8_BALL;
		byte isMouseDown = 0;
		int mouseXPos = 0;
		int mouseYPos = 0;
		float speed = 5.0f;
		
		/// <summary>
		/// Rigidbody of the active cue object; setCueStick swaps it and every cue-placement method
		/// moves its transform.
		/// </summary>
		private Rigidbody cueStick; 
		private Rigidbody table;
		/// <summary>
		/// Shared scratch transform. computeCueStickTransform, adjustCueTipPos and
		/// findDesiredDirection overwrite and return it, so any pose read from it is valid only
		/// until the next such call.
		/// </summary>
		private Transform trans;
		
		/// <summary>
		/// Region where a ball may be placed by hand. Its bounds are cached, and the collider is
		/// then disabled so it does not take part in the physics.
		/// </summary>
		private Collider tableMoveRegion;
		private Bounds tableMoveRegionBounds;
		
		/// <summary>
		/// Non-zero enables creation of the shadow objects in getObjectsFromScene and their
		/// per-frame placement in Update.
		/// </summary>
		private int placeProjectorEn = 1;
		private Projector projectorTemplate;
		
		
		/// <summary>
		/// Camera and cue poses captured when a shot starts; placeBalls(true) restores them on
		/// undo.
		/// </summary>
		private CPoolObjectTransform camePoseShoot = null;
		private CPoolObjectTransform camePoseShootTopView = null;
		private CPoolObjectTransform cueStickShootPose= null;
		Vector3 cueStickDirBeforeTopView;
		
		/// <summary>
		/// Shot state: forceApplyReq marks a shot waiting for its delay, applyForce marks force
		/// being applied, forceCnt counts the push steps, forceTime is when the shot was requested
		/// and forceTimeApplied is when the push began.
		/// </summary>
		private int applyForce = 0;
		private bool forceApplyReq = false;
		private int forceCnt = 0;
		private float forceTime=0.0f;  
		private float forceTimeApplied = 0.0f;
		float curTipDiffStep = 0.00001f;
		float hPowerSliderValue = 0.5f;
		
		/// <summary>
		/// Local axis of the cue transform that getCueDirection treats as the shooting direction.
		/// </summary>
		Vector3 cueStickForward = new Vector3(0, 0, 1);
		Vector3 cueStickSize;
		
		//cue and ball related
		Vector3 cueOriginalPos;
		Quaternion cueOriginalRot;
		
		Vector3 cueCurrentPos;
		Quaternion cueCurrentRot;
		
		byte cueCasePlacementEn = 0;
		float cueCaseTimeScale = 0.0f;
		
		/// <summary>
		/// True while the balls are at rest and the player may aim. onShoot clears it and
		/// endSimulation sets it again.
		/// </summary>
		bool simEnded = true;
		
		//inputs 
		
		float camSpeed = 40.0f;
		
		float CAM_SPEED_SCALE_BALL_HIT = 1.0f;
		
		/// <summary>
		/// Pivot for camera orbit and cue placement. It is refreshed to the cue ball position only
		/// while simEnded, so during a simulation it holds the last rest position.
		/// </summary>
		Vector3 camRotationPositionOrigin;
		
		/// <summary>
		/// Rest thresholds on squared speeds: 0.5 lets a ball count as resting below about 0.707
		/// units per second, both linear and angular.
		/// </summary>
		float BALL_REST_LINEAR_VEL_SQR_MAG = 0.5f;
		float BALL_REST_LINEAR_ANG_SQR_MAG = 0.5f;
		
		
		float CAM_TO_TARGET_MAX_RADIS = 9.0f;
		float CAM_TO_TARGET_DEFAULT_RADIS = 8.0f;
		float CAM_TO_TARGET_RADIS = 0.5f;
		
		public float CAM_TO_TARGET_DEFAULT_PITCH = 20.0f;
		/// <summary>
		/// Distance from the orbit pivot as tracked by moveCamToTargetPos; initCam places the
		/// camera this far from the target outside top view.
		/// </summary>
		float camToTargetDistance = 8.0f;
		
		
		/// <summary>
		/// cuePitchOffsetAngle is the pitch actually applied to the cue. The GUI writes the
		/// user-entered value, and the tip-adjust step copies it across while no shot is pending.
		/// </summary>
		float cuePitchOffsetAngle = 0.0f;
		float userEnteredCuePitchOffsetAngle = 0.0f;
		
		
		float mousePrevX = 0;
		float mousePrevY = 0;
		
		int cueTipOffsetCnt = 0;
		/// <summary>
		/// Offset between the cue's render-bounds centre and its transform pivot along the cue
		/// axis, measured once in Start.
		/// </summary>
		float cueStickRenderToCOMOffset =0.0f;
		float cueStickLen=0;
		
		public string stringToEdit = "FPS: ";
		
		float cueBallRadius=0.0f;
		
		float INERTIA_TENSOR_SCALE = 1.0f;
		
		private int updateLoopCnt = 0;
		
		
		/// <summary>
		/// Seconds over which computeFPS averages before refreshing stringToEdit.
		/// </summary>
		public float updateInterval = 0.5f;
		
		float cueXOffset = 0.0f;
		float cueYOffset = 0.0f;
		
		int cueIntersectionEn = 1;
		
		/// <summary>
		/// Set when the cue ball is pocketed or leaves the table; restoreCueBall consumes it.
		/// </summary>
		bool cueBallRestore = false;
		LineRenderer lineRenderer1;
		LineRenderer lineRenderer2;
		public LineRenderer[] lineRendererDbg;
		
		/// <summary>
		/// Clamp for aim-point offsets. Start resets it to 0.75 of the ball radius, so spin offsets
		/// stay within three quarters of the radius.
		/// </summary>
		public float axisLimit = 0.75f;
		GameObject holeNominationObj;
		GameObject guideBall;
		
		/// <summary>
		/// Margins around the table collider bounds; a ball beyond any of them counts as out of the
		/// table in checkBallOutofTable.
		/// </summary>
		float BALL_JUMP_CHECK_HIGH_Y_FROM_TABLE = 0.5f;
		float BALL_CHECK_LOW_Y_FROM_TABLE = 5;
		float BALL_CHECK_HIGH_Y_FROM_TABLE = 5;
		float BALL_CHECK_LOW_X_FROM_TABLE = 5;
		float BALL_CHECK_HIGH_X_FROM_TABLE = 5;
		float BALL_CHECK_LOW_Z_FROM_TABLE = 5;
		float BALL_CHECK_HIGH_Z_FROM_TABLE = 5;
		
		bool moveStarted = false;
		
		bool shootBegin = false;
		
		Vector3 cueStickPos = new Vector3();
		
		float cueStickSpeed = 0.0f;
		
		float simTime=0.0f;
		
		/// <summary>
		/// ballRadius is the scaled collider radius of the first stored ball. Two balls touch when
		/// their centres are 2r apart, hence the 4 * r² comparisons.
		/// </summary>
		float ballRadius=1.0f;
		float ballRadiusSqrtMag = 1.0f;
		
		//GUI
		float accum = 0;
		/// <summary>
		/// accum sums timeScale / deltaTime per frame, and frames counts the frames; their ratio is
		/// the reported rate.
		/// </summary>
		int frames = 0;
		float timeleft;
		
		Rect powerBarRect;
		/// <summary>
		/// Shot power in the 0..1 range set by the GUI; makeShoot turns it into cueStickSpeed =
		/// power * 10.
		/// </summary>
		float powerRatio=0.3f;
		float powerRatioLast = 0.3f;
		
		/// <summary>
		/// Force and application point of the last local shot, replayed as-is when a remote
		/// multiplayer player's shot is simulated.
		/// </summary>
		Vector3 lastNetForce = new Vector3();
		Vector3 lastForcePos = new Vector3();
		bool forceApplied = false;
		/// <summary>
		/// Time of the last actual push, which AdjustDynamicDrag uses as its ramp origin.
		/// </summary>
		float forceAppliedActualTime=1.0f;
		
		public Texture2D progressBarEmpty;
		public Texture2D progressBarFull;
		public Texture2D aimPointTexture;
		public Texture cueIncTexture;
		public Texture2D aimSelectTexture;
		public Texture2D aimSelectIncTexture;
		public Texture2D solidBallTexture;
		public Texture2D stripBallTexture;
		public Texture2D whiteBallTexture;
		public Texture2D yellowBallTexture;
		float simSpeed = 1.0f;
		
		bool onGuiEn = false;
		
		/// <summary>
		/// bantColliderY is the height that cue rays are lifted to at the cushions, and tableY is
		/// the top of the table surface for shadows. A negative ballY means the resting cue-ball
		/// height has not yet been sampled.
		/// </summary>
		float bantColliderY=0;
		float tableY =1.0f;
		public float ballY = -1.0f;
		
		float globalSoundVolume = 0.6f;
		CSoundManag soundManag;
		CLib lib;
		
		public AudioClip audioCueHit;
		
		public AudioClip audioBallToBallHit;
		public AudioClip audioBallDropPacket;
		public AudioClip audioBallRailHit;
		public AudioClip audioBallRackem;
		
		CBallStore ballStore;
		
		//debug info
		public bool limitBallYVelocity = true;
		
		/// <summary>
		/// Most recent AI shot; makeDelayedAiShoot reads its force and direction when it fires.
		/// </summary>
		CShootParams lastComputedParam = new CShootParams();
		
		/// <summary>
		/// Position of ball index 0 at load, used as the respot point and as the resting y for the
		/// cue ball.
		/// </summary>
		Vector3 reSpotPos = new Vector3();
	
		
		/// <summary>
		/// Multipliers on the table width that set camera distance in top view and in the initial
		/// view; AdjustScreenDependentParams scales them per device.
		/// </summary>
		public float TOP_VIEW_OFFSET_CAROM = 1.0f;
		public float TOP_VIEW_OFFSET_POOL = 1.1f;
		
		public float INIT_CAM_VIEW_OFFSET_CAROM = 2.7f;
		public float INIT_CAM_VIEW_OFFSET_POOL = 3.0f;

		
		float CAM_DIST_FOR_SHOOT_POOL = 2.2f;
		float CAM_DIST_FOR_CAROM = 1.8f;
		
		float xStart;
		float yStart;
		
		public float ballRadisEpsilon = 0.0f;
		
		Vector3 camDirBeforeMove;
		
		/// <summary>
		/// Filled by findBantColliders: six of each for pool types, and only the bant colliders for
		/// carom.
		/// </summary>
		Collider[] holeColliders;
		int holeColliderCount =0;
		Vector3[] holeAimPoints = null;
		int holeAimPointCount = 0;
		
		Collider[] bantColliders;
		int bantCollidersCount =0;
		
		int[] selectedAvatars ;
		
		bool guiTurnChangeDetectSignal = false;
		
		bool isShootMade = false;
		bool showGuideLines = true;
		
		GameObject musicObj = null;
		
		
		bool isOptionShowing = false;
		
		bool ballHitted = false;
		/// <summary>
		/// Becomes 1 after a cue-ball jump is reported, so that each simulation reports at most one
		/// jump.
		/// </summary>
		int  reportJumpOnlyOncePerSim = 0;
		bool onPeriodicGuiEn = true;
		
		bool shotStickShowing= true;
		
		CUnlocks unlocks;

		
		/// <summary>
		/// Table collider material, held as an object and cast to PhysicMaterial where it is used.
		/// </summary>
		System.Object tableColliderMaterial = null;
		/// <summary>
		/// Target frame rates and physics step lengths for the idle and active phases, chosen by
		/// AdjustSystemSettings.
		/// </summary>
		float frameRateIdle = 20;
		float frameRatePreIdle = 25;
		float frameRateActive = 25;
		float deltaTimeIdle = 0.015f;
		float deltaTimeActive = 0.003f;
		
		GameObject gameDataObj = null;
		
		/// <summary>
		/// User adjustments to the top-view height, kept in [-0.3, 0.1] by setCamHeight.
		/// </summary>
		float userTopViewOffsetForPool = 0;
		float userTopViewOffsetForCarom = 0;
		
		
		float tableRenderScale = 1.35f; 
		

		/// <summary>
		/// Local axis ("z" or "x") along which the cue mesh is measured.
		/// </summary>
		public string cueOrientation = "z";
		
		Component GameCenterDataObject = null;
		Component GameCtrlScript;
		ScPlayerStore PlayerStore = null;
		
		public GameObject cueObject = null;
		public GameObject[] cueObjects;
		public string cue_model_name = "";
		public GameObject[] cue_models;
		
		CCueIntersection resx = null;
		
		public static string CUE_STICK_NAME = "zCueStick";
		
		
		/// <summary>
		/// Indices into guiRects; GUI_ITEM_CNT sizes the array and index 0 is the shoot button.
		/// </summary>
		public static int GUI_RESET_IND = 1;
		public static int GUI_UNDO_IND = 2;
		public static int GUI_POWER_IND = 3;
		public static int GUI_MENU_IND = 4;
		public static int GUI_AIM_POINT_IND = 5;
		public static int GUI_AIM_SELECT_IND = 6;
		public static int GUI_AIM_SELECT_INC_IND = 7;
		public static int GUI_SIM_SPEED_UP_IND = 8;
		public static int GUI_MOVE_IND = 9;
		public static int GUI_ITEM_CNT = 10;	
		public static int GUI_SHOOT_IND = 0;
		/// <summary>
		/// Screen region where input reaches the table; onGuiElement treats a pointer outside it as
		/// being over the GUI.
		/// </summary>
		public static Rect guiAllowedMoveRect;
		
		/// <summary>
		/// Start of the wait before findBallPosY samples the resting cue-ball height.
		/// </summary>
		float BallYFindStartTime = -1;
		float updateStartTime=-1;
		/// <summary>
		/// While 1, FixedUpdate waits 2.5 s after its first run before timed AI shots can proceed.
		/// </summary>
		int firstAiShot = 1;
		
		bool moveEn = false;
		
		Vector3 cueDirX;
		Vector3 cueDirDuringMove;
		
		float CAM_ANGLE = 15;
		
		public float maxJump = 0.0f;
		
		/// <summary>
		/// topViewEn is the current view mode; posCueBallBeforeTopView records the cue ball
		/// position when the user entered top view.
		/// </summary>
		bool topViewEn=false;
		bool topViewEnFromUser=false;
		Vector3 posCueBallBeforeTopView =Vector3.zero;
		float simEndedTime = 0.0f;
		
		public float camYOffset = 0.25f;
		/// <summary>
		/// Interpolation clock and flag for moveCamToTargetTrasform, started by initCam when
		/// useCamInterp is on.
		/// </summary>
		float interpStartTime = 0;
		bool startInterpEn = false;
		
		bool inhibitTabFromGui= false;
		
		
		/// <summary>
		/// Scale applied to the table collider size before initCam computes top-view distances.
		/// </summary>
		public float camDist = 1.0f;
		CObstacleIntersect xintersect = null ;
		float aimYAutoAdjustVal = 0;
		
		bool useCamInterp = false;
		
		/// <summary>
		/// Inputs recorded by cueStickAutoTipAdjustNew at the end of each run.
		/// </summary>
		float lastXEntered = -10;
		float lastYEntered = -10;
		float lastPitchEntered = -500;
		Vector3 lastCamDir = new Vector3();
		Vector3 lastCamPos = new Vector3();
		
		/// <summary>
		/// Set during a simulation so that the first top-view frame after it ends places the cue
		/// once from the camera.
		/// </summary>
		bool computeCueTransAfterSimEndedOnce = false;
		
		public float prevMouseX;
		public float prevMouseY;
		float lastCueTipPosX;
		float lastCueTipPosY;

		bool curDirShow = false;
		/// <summary>
		/// Ball number reported by the last aim sphere-cast, or -1; setBallHitted messages the
		/// controller only when it changes.
		/// </summary>
		int ballHittedByCue = -1;
		
		
		float debugLineWidth = 0.03f;
		float debugLineWidthEndForSecondStage = 0.03f;
		public CBallHitInfo LastHitRet = new CBallHitInfo();
		

	

		
		/// <summary>
		/// Two screen-space lines: the first draws the cue-ball path and the second the object-ball
		/// or rebound path.
		/// </summary>
		Vectrosity.VectorLine[] vectorLines = null;
		public Material[] vectorLineMaterials = new Material[2];
		
		public int lineWidth1 = 6;
		public int lineWidth2 = 6;
		
		private Vectrosity.VectorLine vectorCircle = null;
		
		/// <summary>
		/// AI aim animation state: start time, cue direction at the start and target direction.
		/// </summary>
		bool aiShootStarted = false;
		float aiShootStartTime = 0.0f;
		Vector3 cueDirBeforeAiShoot;
		Vector3 cueDirAiShoot;
		
		/// <summary>
		/// Last factor used by the local-multiplayer cue animation, held so that stepped rotation
		/// can repeat it.
		/// </summary>
		float prevFactor = 0;
		float factorTemp =0;
		
		Rigidbody currentHole = null;
		Rigidbody selectedHole = null;
		
		/// <summary>
		/// Camera poses used by handleInterpTransform to follow the remote player's camera.
		/// </summary>
		public Transform targetTransform;
		public Transform initialTransform;
		public Transform currentTransform;
		
		public Transform interpTransformTo;	
		public Transform interpTransformFrom;
		
		public float transformUpdateTime;
		public bool transformInterpEn = false;
		public bool finalizeInterp = false;
		public float transformInterpCompleteTime = 0.5f;
		
		/// <summary>
		/// prevCounterMesBeforeShot rejects aim messages whose counter is not newer;
		/// mesBeforeShotCount counts the accepted ones.
		/// </summary>
		int prevCounterMesBeforeShot =-1;
		int mesBeforeShotCount = 0;		
		
		
		/// <summary>
		/// Top-view state saved before the first remote aim message of a turn, restored in
		/// gamePlyOnChangeTurn.
		/// </summary>
		bool topViewMPBeforeRomotePlayerTurn;
		bool topViewMPBeforeRomotePlayerTurnSet = false;
		
		/// <summary>
		/// Allows one shot message per simulation; endSimulation re-arms it.
		/// </summary>
		bool shotPerMessage = true;
		
		CMesBeforeShot mesBeforeShotBuffer;
		int mesBeforeShotUpdateCount = 0;
		int mesBeforeShotUpdateCountLast = -1;
		
		/// <summary>
		/// Timing and randomness for the local-multiplayer cue animation, re-rolled on each AI turn
		/// in gamePlyOnChangeTurn.
		/// </summary>
		float localMpShotTime = 3.0f;
		
		float range1 = 0.4f;
		float range2 = 0.5f;
		float range3 = 0.75f;
		
		float localMpCueRotationSpeed= 1.0f;
		
		int rotStepPercent = 10;
		
		
		bool guiInputEnable = true;
		
		
		/// <summary>
		/// Values written back by the controller through setAcvhGlobalVar and setGlobalIntVar while
		/// a SendMessage call is in progress.
		/// </summary>
		float achvGlobal =0.0f;
		int GlobalInt = 0;
		
		float pauseTime = -1.0f;
		
		
		
		/// <summary>
		/// Shot direction and contact point captured by makeShoot. relCueBallPosAtForce keeps the
		/// contact relative to the ball centre so later push steps follow the moving ball.
		/// </summary>
		public static Vector3 cueForceDir;
		public static Vector3 cueForcePos;
		public static Vector3 relCueBallPosAtForce;
		bool raisedCue = false;
		
		bool preShot = false; 

		
		float guiTime = 0;
		bool onGuiControl = false;
		
		float aimPointXPrev = 0.0f;
		float aimPointYPrev =0.0f;
		
		float aimPointX = 0.0f;
		float aimPointY =0.0f;
		float aimPointXUserEntered = 0.0f;
		float aimPointYUserEntered =0.0f;
		float aimInc = 0.0f;
		float aimIncPrev = 0.0f;
		
		public bool trackPowerBar = false;
		public bool trackAimSelect = false;
		public bool trackAimSelectInc = false;
		
		public bool userEnteredInput =false;
		
		/// <summary>
		/// Pointer position and time at which a drag on the power control started.
		/// </summary>
		Vector2 cuePowerBegin = new Vector2(0,0);
		bool cueTrack = false;
		float curTrackStartTime = 0.0f;
		
		/// <summary>
		/// Screen rectangles for the controls, indexed by the GUI_*_IND constants.
		/// </summary>
		UnityScript.Lang.Array guiRects = null;
		/// <summary>
		/// aimSelectIncRectOrginal is the pitch control as laid out; aimSelectIncRect is an
		/// enlarged hit area used only for GUI hit tests.
		/// </summary>
		Rect aimSelectRect = new Rect(), aimSelectIncRect = new Rect(), aimSelectIncRectOrginal = new Rect() , powerRect = new Rect();
		
		public Vector3 getLastShotNetForce() {
			return lastNetForce;
		}
		
		public Vector3 getLastShotPosition() {
			return lastForcePos;
		}
		
		public bool isForceApplied() {
			return forceApplied;
		}
		
		public E_LICENCE getLicence() {
			return gameLicence;
		}
		
		/// <summary>
		/// Builds the sound manager on this object's audio source and hands it each clip. Start
		/// calls this before anything that plays a sound, such as onRackem.
		/// </summary>
		public void initSound() {
			soundManag = new CSoundManag(audio, globalSoundVolume);
			soundManag.setAudioClipBallToBallHit(audioBallToBallHit);
			soundManag.setAudioClipCueHit(audioCueHit);
			soundManag.setAudioClipBallDropPacket(audioBallDropPacket);
			soundManag.setAudioClipBallRailHit(audioBallRailHit);
			soundManag.setAudioClipRackem(audioBallRackem);
		}
		
		/// <summary>
		/// Time.timeScale is global, so this speeds up or slows down all physics and animation;
		/// AdjustSystemSettings treats any value above 1 as fast-forward.
		/// </summary>
		public void setSimSpeed(float speed) {
			simSpeed = speed;
			Time.timeScale = simSpeed;
		}
		
		public void setGameType(byte type) {
			gameType = (E_GAME_TYPE)type;
		}
		
		/// <summary>
		/// Refreshes the cached gameType from gamePly. getBallNumberOfGameTyp and
		/// handleBallTextures read the cached field directly, so they rely on an earlier call to
		/// this method.
		/// </summary>
		public E_GAME_TYPE getGameType() {
			gameType = gamePly.getGameType();
			return gameType;
		}
		
		/// <summary>
		/// Copies the first two avatar ids into the caller's array, which must hold at least two
		/// elements.
		/// </summary>
		public void getSelectedAvatars(int[] avatars) {
			avatars[0] = selectedAvatars[0];
			avatars[1] = selectedAvatars[1];
		}
		
		public bool isPoolType() {
			return getGamePly().isPoolType();
		}
		
		public bool isCaromType() {
			return getGamePly().isCaromType();
		}
		
		/// <summary>
		/// Uses the remote player's cue while it is a remote player's multiplayer turn, so force
		/// uses that player's cue stats; carom and pool read different power values.
		/// </summary>
		public float getCuePower() {
			CCue cue = getCue();
			if (getGamePly().isMPEnabled() && getGamePly().isRemotePlayer())
				cue = getRemotePlayerCue();
			if (isCaromType())
				return cue.getEffectedPowerForCarom();
			return cue.getEffectedPowerForPool();
		}
		
		public float getCueGuideLine() {
			CCue cue = getCue();
			if (getGamePly().isMPEnabled() && getGamePly().isRemotePlayer())
				cue = getRemotePlayerCue();
			return cue.getEffectedGuideLine();
		}
		
		public float getCueSpin() {
			CCue cue = getCue();
			if (getGamePly().isMPEnabled() && getGamePly().isRemotePlayer())
				cue = getRemotePlayerCue();
			if (isCaromType())
				return cue.getEffectedSpinForCarom();
			return cue.getEffectedSpinForPool();
		}
		
		/// <summary>
		/// Example: 3333.3 * 2.21 (pool) * cue power 0.5 * GUI scale 1 gives a forceMag of about
		/// 3683.3.
		/// </summary>
		public void computeForceMag() {
			if (isPoolType())
				forceMag = forceMagBase * POOL_TYPE_FORCE_SCALE * getCuePower() * forceScaleGUI;
			else
				forceMag = forceMagBase * CAROM_TYPE_FORCE_SCALE * getCuePower() * forceScaleGUI;
		}
		
		public void setForceScaleGUI(float val) {
			forceScaleGUI = val;
			computeForceMag();
		}
		
		public float getForceScaleGUI() {
			return forceScaleGUI;
		}
		
		/// <summary>
		/// Stores the limit for the current game family and reapplies every body setting at once.
		/// </summary>
		public void setMaxAngularVel(float val) {
			if (isPoolType())
				POOL_TYPE_MAX_ANG_VEL = val;
			else if (isCaromType())
				CAROM_TYPE_MAX_ANG_VEL = val;
			setPhysicsParams();
		}
		
		public float getMaxAngularVel() {
			if (isPoolType())
				return POOL_TYPE_MAX_ANG_VEL;
			if (isCaromType())
				return CAROM_TYPE_MAX_ANG_VEL;
			return 0;
		}
		
		/// <summary>
		/// Pool types set mass, drags and the angular-velocity cap on every ball, and also scale
		/// the inertia tensor by 100 on each call; carom types leave the tensor unchanged. The game
		/// type is re-read before the second check, and no type belongs to both groups.
		/// </summary>
		public void setPhysicsParams() {
			Rigidbody body;
			E_GAME_TYPE type = getGameType();
			if (type == E_GAME_TYPE.GAME_TYPE_9_BALL || type == E_GAME_TYPE.GAME_TYPE_8_BALL || type == E_GAME_TYPE.GAME_TYPE_8_BALL_UK || type == E_GAME_TYPE.GAME_TYPE_10_BALL) {
				Physics.maxAngularVelocity = POOL_TYPE_MAX_ANG_VEL * getCueSpin();
				for (int i = 0; i < ballStore.ballCount; i++) {
					body = ballStore.getRigidBody(i);
					body.mass = POOL_TYPE_BALL_MASS;
					body.angularDrag = POOL_TYPE_ANGULAR_DRAG;
					body.drag = POOL_TYPE_DRAG;
					body.inertiaTensor = body.inertiaTensor * 100.0f;
					body.maxAngularVelocity = POOL_TYPE_MAX_ANG_VEL * getCueSpin();
				}
			}
			type = getGameType();
			if (type == E_GAME_TYPE.GAME_TYPE_3_CUSHION || type == E_GAME_TYPE.GAME_TYPE_1_CUSHION || type == E_GAME_TYPE.GAME_TYPE_0_CUSHION) {
				Physics.maxAngularVelocity = CAROM_TYPE_MAX_ANG_VEL * getCueSpin();
				for (int i = 0; i < ballStore.ballCount; i++) {
					body = ballStore.getRigidBody(i);
					body.mass = CAROM_TYPE_BALL_MASS;
					body.angularDrag = CAROM_TYPE_ANGULAR_DRAG;
					body.drag = CAROM_TYPE_DRAG;
					body.maxAngularVelocity = CAROM_TYPE_MAX_ANG_VEL * getCueSpin();
				}
			}
		}
		
		/// <summary>
		/// Looks up rail0 to rail3 by name. A missing object makes Find return null and the
		/// collider access then throws.
		/// </summary>
		public void controlRailCollider(bool val) {
			for (int i = 0; i < 4; i++)
				GameObject.Find("rail" + i).collider.enabled = val;
		}
		
		/// <summary>
		/// Pool tables have six bant colliders, six hole colliders and six aim markers; the markers
		/// are hidden after their positions are read. Carom tables have four bant colliders. The
		/// cushion height is taken from the top of the rail or bant renderer plus a small lift.
		/// </summary>
		public void findBantColliders() {
			showBantColliders(false);
			E_GAME_TYPE type = getGameType();
			if (type == E_GAME_TYPE.GAME_TYPE_9_BALL || type == E_GAME_TYPE.GAME_TYPE_8_BALL || type == E_GAME_TYPE.GAME_TYPE_8_BALL_UK || type == E_GAME_TYPE.GAME_TYPE_10_BALL) {
				bantCollidersCount = 6;
				bantColliders = new Collider[bantCollidersCount];
				for (int i = 0; i < 6; i++)
					bantColliders[i] = GameObject.Find("BantCollider" + i).collider;
				for (int i = 0; i < 6; i++)
					bantColliders[i].active = bantColliderEn;
				
				holeColliderCount = 6;
				holeColliders = new Collider[holeColliderCount];
				for (int i = 0; i < 6; i++) {
					holeColliders[i] = GameObject.Find("HoleCollider" + i).collider;
					if (i == 0)
						Debug.Log(holeColliders[0].name);
				}
				
				holeAimPointCount = 6;
				holeAimPoints = new Vector3[holeColliderCount];
				for (int i = 0; i < 6; i++) {
					Renderer aimPoint = GameObject.Find("AimPoint" + i).renderer;
					holeAimPoints[i] = aimPoint.transform.position;
					aimPoint.enabled = false;
				}
				
				// The pool cushion height comes from Rail0 plus 0.01, and the pool table top from
				// TableCollider.
				Collider rail = GameObject.Find("Rail0").collider;
				bantColliderY = rail.renderer.bounds.max.y + 0.01f;
				tableY = GameObject.Find("TableCollider").renderer.bounds.max.y;
				Debug.Log("tableY " + tableY);
			} else if (type == E_GAME_TYPE.GAME_TYPE_3_CUSHION || type == E_GAME_TYPE.GAME_TYPE_1_CUSHION || type == E_GAME_TYPE.GAME_TYPE_0_CUSHION) {
				bantCollidersCount = 4;
				bantColliders = new Collider[bantCollidersCount];
				for (int i = 0; i < 4; i++)
					bantColliders[i] = GameObject.Find("BantCollider" + i).collider;
				bantColliderY = bantColliders[0].renderer.bounds.max.y + 0.05f;
				tableY = GameObject.Find("Table").renderer.bounds.max.y;
			}
			// Taken from the object named Table for both families; AdjustDynamicTableFriction
			// later changes this material.
			tableColliderMaterial = GameObject.Find("Table").collider.material;
			Debug.Log("************ ColliderY: " + bantColliderY);
		}
		
		/// <summary>
		/// The avatar array is filled before init receives it, and findBantColliders runs last
		/// because it needs gamePly to know the game type. If the data object is missing, only an
		/// error is logged and gamePly stays null.
		/// </summary>
		public void getGameData() {
			gameDataObj = GameObject.Find("GameDataObject");
			if (gameDataObj != null) {
				ScGameData gameData = (ScGameData)gameDataObj.GetComponent("ScGameData");
				gameData.printGameData();
				gamePly = new CGamePlay();
				gameData.getSelectedAvatars(selectedAvatars);
				gamePly.init(gameData.getGameType(), gameData.getGamePlayerType(), gameData.getGameCount(), gameData.getGameAiSkill(), gameData.getCaromPointPerGame(), gameData.getFirstPlayerRadomize(), gameData.getPlayerNames(), selectedAvatars, gameData.getShotDuration(), gameData.getGuideLinesEn(), gameData.getLocalMpGame());
				gameLicence = gameData.getLicence();
				showLines(gameData.getGuideLinesEn());
				Debug.Log("++++++++++ GetGameType: " + getGameType());
				findBantColliders();
			} else {
				Debug.LogError("level data not found");
			}
		}
		
		public void setGameFromLevel() {
			getGameData();
		}
		
		public RuntimePlatform getPlatform() {
			return Application.platform;
		}
		
		public iPhoneGeneration getIphoneGen() {
			return iPhoneSettings.generation;
		}
		
		/// <summary>
		/// iOS devices get lower targets based on their generation; every other platform targets 50
		/// fps idle and 60 fps active. The physics steps are the same in all branches.
		/// </summary>
		public void platformSpecificPerformaceSettings() {
			if (getPlatform() == RuntimePlatform.IPhonePlayer) {
				iPhoneGeneration gen = getIphoneGen();
				if (gen == iPhoneGeneration.iPhone4S || gen == iPhoneGeneration.iPhone4) {
					frameRateIdle = 20;
					frameRatePreIdle = 22.5f;
					frameRateActive = 22.5f;
					deltaTimeIdle = 0.015f;
					deltaTimeActive = 0.003f;
					QualitySettings.antiAliasing = 0;
				} else if (gen == iPhoneGeneration.iPad1Gen || gen == iPhoneGeneration.iPad2Gen || gen == iPhoneGeneration.iPad3Gen || gen == iPhoneGeneration.iPad4Gen) {
					frameRateIdle = 20;
					frameRateActive = 25;
					frameRatePreIdle = 25;
					deltaTimeIdle = 0.015f;
					deltaTimeActive = 0.003f;
				} else {
					frameRateIdle = 25;
					frameRateActive = 32;
					frameRatePreIdle = 32;
					deltaTimeIdle = 0.015f;
					deltaTimeActive = 0.003f;
				}
			} else {
				frameRateIdle = 50;
				frameRateActive = 60;
				frameRatePreIdle = 60;
				deltaTimeIdle = 0.015f;
				deltaTimeActive = 0.003f;
			}
		}
		
		public void setTargetFrameRateActive(float val) {
			frameRateActive = val;
		}
		
		public void setTargetFrameRateIdle(float val) {
			frameRateIdle = val;
		}
		
		public void setDeltaTimeActive(float val) {
			deltaTimeActive = val;
		}
		
		public float getDeltaTimeActive() {
			return deltaTimeActive;
		}
		
		public void setDeltaTimeIdle(float val) {
			deltaTimeIdle = val;
		}
		
		/// <summary>
		/// Example during a simulation: 0.5 s after the push the step is 0.003 * 1 * 0.5 = 0.0015
		/// and the active frame rate applies. At 3 s the step is 0.003 and the pre-idle rate
		/// applies. From 5 s, or whenever the speed is above 1, the idle rate applies.
		/// </summary>
		public void AdjustSystemSettings() {
			bool normalSpeed = true;
			if (simSpeed > 1)
				normalSpeed = false;
			if (simEnded) {
				Time.fixedDeltaTime = deltaTimeIdle;
				Application.targetFrameRate = (int)frameRateIdle;
			} else {
				float sinceForce = Time.time - forceTimeApplied;
				if (sinceForce > 1f)
					Time.fixedDeltaTime = deltaTimeActive * UPDATE_TIME_SCALE;
				else
					Time.fixedDeltaTime = deltaTimeActive * UPDATE_TIME_SCALE * UPDATE_TIME_SCALE_JUST_AFTER_FORCE_APPLY;
				
				if (sinceForce <= 2f && normalSpeed)
					Application.targetFrameRate = (int)frameRateActive;
				else if (sinceForce > 2f && sinceForce < 5f && normalSpeed)
					Application.targetFrameRate = (int)frameRatePreIdle;
				else
					Application.targetFrameRate = (int)frameRateIdle;
			}
			AdjustDynamicDrag();
		}
		
		/// <summary>
		/// Lerp clamps its factor, so friction falls from 0.5 to 0.2 over ten seconds, e.g. 0.35 at
		/// 5 s, and then stays at 0.2. This changes the shared table material.
		/// </summary>
		public void AdjustDynamicTableFriction() {
			if (!simEnded) {
				float sinceForce = Time.time - forceTimeApplied;
				PhysicMaterial material = (PhysicMaterial)tableColliderMaterial;
				material.dynamicFriction = Mathf.Lerp(0.5f, 0.2f, sinceForce / 10f);
			}
		}
		
		public void setCaromTargetAngularDrag(float val) {
			CAROM_TYPE_ANGULAR_DRAG = val;
		}
		
		public void setPoolTargetAngularDrag(float val) {
			POOL_TYPE_ANGULAR_DRAG = val;
		}
		
		public void setTargetAngularDrag(float val) {
			if (isPoolType())
				POOL_TYPE_ANGULAR_DRAG = val;
			else
				CAROM_TYPE_ANGULAR_DRAG = val;
		}
		
		public float getTargetAngularDrag() {
			if (isPoolType())
				return POOL_TYPE_ANGULAR_DRAG;
			return CAROM_TYPE_ANGULAR_DRAG;
		}
		
		/// <summary>
		/// Ramps only the cue ball's angular drag up to the family target: 60% over the first 4 s,
		/// then the remaining 40% by 6 s. With a target of 1.1, the drag is 0.33 at 2 s and 0.66 +
		/// 0.22 = 0.88 at 5 s. The drag remains 0 at exactly zero elapsed time.
		/// </summary>
		public void AdjustDynamicDrag() {
			float targetDrag = 1f;
			if (isCaromType())
				targetDrag = CAROM_TYPE_ANGULAR_DRAG;
			else if (isPoolType())
				targetDrag = POOL_TYPE_ANGULAR_DRAG;
			
			if (!simEnded && forceApplied) {
				float sinceForce = Time.time - forceAppliedActualTime;
				float drag = 0;
				if (sinceForce > 0 && sinceForce < 4f)
					drag = sinceForce / 4f * (0.6f * targetDrag);
				else if (sinceForce >= 4f && sinceForce < 6f)
					drag = 0.6f * targetDrag + (sinceForce - 4f) / 2f * (0.4f * targetDrag);
				else if (sinceForce >= 6f)
					drag = targetDrag;
				getBalls().setAngularDragCueBall(drag);
			}
		}
		
		public float getCamHeight() {
			if (isPoolType())
				return userTopViewOffsetForPool;
			return userTopViewOffsetForCarom;
		}
		
		/// <summary>
		/// Example: 0.25 is clamped to 0.1 and -0.5 to -0.3.
		/// </summary>
		public float limitCamHeightVal(float val) {
			if (val > 0.1f)
				val = 0.1f;
			else if (val < -0.3f)
				val = -0.3f;
			return val;
		}
		
		public void setCamHeight(float val) {
			val = limitCamHeightVal(val);
			if (isPoolType())
				userTopViewOffsetForPool = val;
			else
				userTopViewOffsetForCarom = val;
		}
		
		public void findTableRenderObject() {
			if (isPoolType()) {
				tableRenderObject = GameObject.Find("Plane");
				tableRenderScale = 1.35f;
			} else {
				tableRenderScale = 1.35f;
				tableRenderObject = GameObject.Find("Table");
			}
		}
		
		/// <summary>
		/// Returns the camera y at which the scaled table width fills the horizontal field of view.
		/// width / 2 / tan(fov / 2) gives the distance for the vertical extent, and dividing by the
		/// aspect converts it. For width 2, fov 40 and aspect 1.5 this is 2.747 / 1.5 ≈ 1.83 above
		/// the table. It returns 0 until findTableRenderObject has run.
		/// </summary>
		public float autoCamHeightCompute() {
			if (tableRenderObject == null)
				return 0;
			GameObject tableObj = tableRenderObject;
			float width = tableObj.renderer.bounds.size.x * tableRenderScale;
			float fov = Camera.main.fieldOfView;
			float tableHeight = tableObj.transform.position.y;
			float camHeight = width / 2 / Mathf.Tan(0.5f * fov * Mathf.Deg2Rad) / Camera.main.aspect;
			return camHeight + tableHeight;
		}
		
		/// <summary>
		/// iOS devices of the listed generations, or with the two exact resolutions, use the stored
		/// per-device heights from AdjustCamHeight instead.
		/// </summary>
		public bool isAutoComputeCamHeight() {
			bool autoCompute = true;
			if (getPlatform() == RuntimePlatform.IPhonePlayer) {
				iPhoneGeneration gen = getIphoneGen();
				if (gen == iPhoneGeneration.iPad1Gen || gen == iPhoneGeneration.iPad2Gen || gen == iPhoneGeneration.iPad3Gen || gen == iPhoneGeneration.iPad4Gen) {
					// iPads keep the automatic height
				} else if (gen == iPhoneGeneration.iPhone5 || gen == iPhoneGeneration.iPhone5S || gen == iPhoneGeneration.iPhone5C) {
					autoCompute = false;
				} else if (gen == iPhoneGeneration.iPhone6 || isIphone6SSize()) {
					autoCompute = false;
				} else if (gen == iPhoneGeneration.iPhone6Plus || isIphone6SPlusSize()) {
					autoCompute = false;
				}
			}
			return autoCompute;
		}
		
		/// <summary>
		/// Needs gamePly, since isPoolType reads it; Start therefore calls this after
		/// setGameFromLevel.
		/// </summary>
		public void AdjustCamHeight() {
			if (getPlatform() == RuntimePlatform.IPhonePlayer) {
				iPhoneGeneration gen = getIphoneGen();
				if (gen == iPhoneGeneration.iPad1Gen || gen == iPhoneGeneration.iPad2Gen || gen == iPhoneGeneration.iPad3Gen || gen == iPhoneGeneration.iPad4Gen) {
					// iPads keep the default height
				} else if (gen == iPhoneGeneration.iPhone5 || gen == iPhoneGeneration.iPhone5S || gen == iPhoneGeneration.iPhone5C) {
					if (isPoolType())
						setCamHeight(-0.1071163f);
					else
						setCamHeight(-0.08337076f);
				} else if (gen == iPhoneGeneration.iPhone6 || isIphone6SSize()) {
					if (isPoolType())
						setCamHeight(-0.1277874f);
					else
						setCamHeight(-0.09554088f);
				} else if (gen == iPhoneGeneration.iPhone6Plus || isIphone6SPlusSize()) {
					if (isPoolType())
						setCamHeight(-0.09618693f);
					else
						setCamHeight(-0.08372318f);
				}
			}
		}
		
		/// <summary>
		/// Matches only this exact landscape resolution.
		/// </summary>
		public bool isIphone6SSize() {
			return Screen.width == 1334 && Screen.height == 750;
		}
		
		public bool isIphone6SPlusSize() {
			return Screen.width == 1920 && Screen.height == 1080;
		}
		
		/// <summary>
		/// Multiplies the camera constants in place, so a second call would scale them again; Start
		/// calls it once.
		/// </summary>
		public void AdjustScreenDependentParams() {
			if (getPlatform() == RuntimePlatform.IPhonePlayer) {
				iPhoneGeneration gen = getIphoneGen();
				if (gen == iPhoneGeneration.iPad1Gen || gen == iPhoneGeneration.iPad2Gen || gen == iPhoneGeneration.iPad3Gen || gen == iPhoneGeneration.iPad4Gen) {
					TOP_VIEW_OFFSET_CAROM *= 1.35f;
					TOP_VIEW_OFFSET_POOL *= 1.35f;
					CAM_DIST_FOR_SHOOT_POOL *= 0.75f;
					CAM_DIST_FOR_CAROM *= 0.75f;
					CAM_ANGLE = 25;
				} else if (gen == iPhoneGeneration.iPhone5 || gen == iPhoneGeneration.iPhone5S || gen == iPhoneGeneration.iPhone5C) {
					CAM_DIST_FOR_CAROM *= 1.1f;
					TOP_VIEW_OFFSET_CAROM *= 1.175f;
					TOP_VIEW_OFFSET_POOL *= 1.075f;
					CAM_ANGLE = 25;
					INIT_CAM_VIEW_OFFSET_CAROM *= 1.1f;
					INIT_CAM_VIEW_OFFSET_POOL *= 1.1f;
				} else if (gen == iPhoneGeneration.iPhone6 || gen == iPhoneGeneration.iPhone6Plus || isIphone6SSize() || isIphone6SPlusSize()) {
					CAM_DIST_FOR_CAROM *= 0.9f;
					CAM_DIST_FOR_SHOOT_POOL *= 0.9f;
					TOP_VIEW_OFFSET_CAROM *= 1.175f;
					TOP_VIEW_OFFSET_POOL *= 1.075f;
					CAM_ANGLE = 25;
					INIT_CAM_VIEW_OFFSET_CAROM *= 1.1f;
					INIT_CAM_VIEW_OFFSET_POOL *= 1.1f;
				} else if (gen == iPhoneGeneration.iPhone4S || gen == iPhoneGeneration.iPhone4) {
					// older iPhones keep the defaults
				} else if (gen == iPhoneGeneration.iPadUnknown || gen == iPhoneGeneration.iPadMini1Gen) {
					// keep the defaults
				} else {
					CAM_DIST_FOR_CAROM *= 1.1f;
					TOP_VIEW_OFFSET_CAROM *= 1.375f;
					TOP_VIEW_OFFSET_POOL *= 1.275f;
					CAM_ANGLE = 25;
					INIT_CAM_VIEW_OFFSET_CAROM *= 1.1f;
					INIT_CAM_VIEW_OFFSET_POOL *= 1.1f;
				}
			} else {
				CAM_DIST_FOR_CAROM *= 1.1f;
				TOP_VIEW_OFFSET_CAROM *= 1.375f;
				TOP_VIEW_OFFSET_POOL *= 1.275f;
				CAM_ANGLE = 25;
				INIT_CAM_VIEW_OFFSET_CAROM *= 1.1f;
				INIT_CAM_VIEW_OFFSET_POOL *= 1.1f;
			}
		}
		
		public Vector3 getCueStickSize() {
			return cueStick.renderer.bounds.size;
		}
		
		/// <summary>
		/// Distance along the cue axis from the mesh's render-bounds centre to the transform pivot.
		/// </summary>
		public float getCueStickCOM() {
			if (cueOrientation == "z")
				return -cueStick.renderer.bounds.center.z + cueStick.transform.position.z;
			if (cueOrientation == "x")
				return -cueStick.renderer.bounds.center.x + cueStick.transform.position.x;
			return 0;
		}
		
		public float getCueStickRenderingOffset() {
			if (cueOrientation == "z")
				return cueStickSize.z / 2f;
			if (cueOrientation == "x")
				return cueStickSize.x / 2f;
			return 0;
		}
		
		public float getCueStickLen() {
			if (cueOrientation == "z")
				return cueStick.renderer.bounds.size.z;
			return cueStick.renderer.bounds.size.x;
		}
		
		public void setRemotePlayerCueParams(byte power, byte spin, byte guideline) {
			CCue cue = getRemotePlayerCue();
			cue.setPower((int)power);
			cue.setSpin((int)spin);
			cue.setGuideLine((int)guideline);
		}
		
		public CCue getRemotePlayerCue() {
			return PlayerStore.getObject().getRemotePlayerCue();
		}
		
		public CCue getCue() {
			return PlayerStore.getObject().getLocalPlayerCue();
		}
		
		public void showCue(bool en) {
			cueObject.active = en;
		}
		
		/// <summary>
		/// Each cue's mesh is found in the scene by the cue's name and wrapped by makeCueStick.
		/// cueObject ends up as the wrapper for the last cue, and initCueObjects relies on that.
		/// </summary>
		public void collectCueObjects() {
			CCue[] cues = PlayerStore.getObject().getCues();
			cueObjects = new GameObject[cues.Length];
			for (int i = 0; i < cues.Length; i++) {
				GameObject cueGraph = GameObject.Find(cues[i].getName());
				cueObjects[i] = makeCueStick(cueGraph);
				Debug.Log("cue collected " + cues[i].getName());
			}
		}
		
		/// <summary>
		/// Matches wrappers to cues by position in the array and by the "cue_" name prefix,
		/// activates the local player's cue and hides the rest.
		/// </summary>
		public void initCueObjects() {
			CCue[] cues = PlayerStore.getObject().getCues();
			CCue localCue = PlayerStore.getObject().getLocalPlayerCue();
			for (int i = 0; i < cues.Length; i++) {
				if ("cue_" + localCue.getName() == cueObjects[i].name)
					setCueStick(cueObjects[i]);
				else
					cueObjects[i].active = false;
			}
		}
		
		/// <summary>
		/// Ignored during a simulation. The new cue takes over the current cue's pose, so swapping
		/// cues does not move the aim; force is then recomputed for the new cue's power.
		/// </summary>
		public void setCueStick(GameObject obj) {
			if (!simEnded)
				return;
			if (cueObject != null) {
				obj.transform.rotation = cueObject.transform.rotation;
				obj.transform.position = cueObject.transform.position;
				obj.active = true;
			} else {
				obj.active = true;
			}
			cueObject = obj;
			cueStick = (Rigidbody)obj.GetComponent("Rigidbody");
			computeForceMag();
		}
		
		/// <summary>
		/// Wraps a cue mesh in a new kinematic, gravity-free root. The mesh is turned 90° about Y
		/// and shifted back half its rendered length along z, which puts the root origin at the
		/// mesh's +z end.
		/// </summary>
		public GameObject makeCueStick(GameObject cueGraph) {
			GameObject graph = cueGraph;
			graph.transform.position = Vector3.zero;
			cueObject = new GameObject();
			cueObject.AddComponent("Rigidbody");
			cueObject.AddComponent("MeshRenderer");
			cueObject.rigidbody.isKinematic = true;
			cueObject.rigidbody.useGravity = false;
			graph.transform.position = Vector3.zero;
			graph.transform.Rotate(Vector3.up * 90.0f);
			graph.transform.parent = cueObject.transform;
			float z = graph.transform.position.z - graph.renderer.bounds.size.z / 2;
			Vector3 pos = graph.transform.position;
			pos.z = z;
			graph.transform.position = pos;
			cueObject.name = "cue_" + graph.name;
			Debug.Log(cueStick);
			return cueObject;
		}
		
		public void Start() {
			initMesBeforeShotParams();
			AdjustScreenDependentParams();
			platformSpecificPerformaceSettings();
			GameCenterDataObject = GameObject.FindGameObjectWithTag("TagGameCenter").GetComponent("ScGameCenterDataObject");
			GameCtrlScript = GameObject.Find("Anchor").GetComponent("ScGameCtrl");
			if (GameCtrlScript == null)
				Debug.LogError("GameCtrlScript is not found");
			// tableRenderObject is still null at this point, so this yields 0 until
			// setWideAngleCam recomputes it.
			autoComputedCamHeight = autoCamHeightCompute();
			PlayerStore = (ScPlayerStore)GameObject.FindGameObjectWithTag("TagGameCenter").GetComponent("ScPlayerStore");
			Debug.Log("iphone ipad gen " + getIphoneGen());
			musicObj = GameObject.Find("Music");
			lib = new CLib();
			// Must exist before setGameFromLevel, which fills it from the game data.
			selectedAvatars = new int[2];
			createVectorLineRenderers();
			inputManag = new CInput(Application.platform);
			initSound();
			// Creates gamePly; every call after this depends on it.
			setGameFromLevel();
			AdjustCamHeight();
			collectCueObjects();
			initCueObjects();
			// Builds ballStore, so ball-dependent steps such as setPhysicsParams and the radius
			// reads must come after it.
			getObjectsFromScene();
			initInterpTransforms();
			gamePly.selectAndSetOtherBallNo();
			setPhysicsParams();
			handleBallTextures();
			// Radius of stored ball 0, scaled by its local y scale.
			SphereCollider ballCollider = (SphereCollider)ballStore.getRigidBody(0).collider;
			ballRadius = ballCollider.radius * ballStore.getRigidBody(0).collider.transform.localScale.y;
			ballRadiusSqrtMag = ballRadius * ballRadius;
			gamePly.setupRack();
			applyForce = 0;
			forceApplyReq = false;
			forceCnt = 0;
			cueOriginalPos = cueStick.transform.position;
			cueOriginalRot = cueStick.transform.rotation;
			cueCasePlacementEn = 0;
			cueStickForward = new Vector3(0, 0, 1);
			cueStickSize = getCueStickSize();
			cueCaseTimeScale = 0;
			cueOriginalPos = cueStick.transform.position;
			cueOriginalRot = cueStick.transform.rotation;
			camToTargetDistance = CAM_TO_TARGET_DEFAULT_RADIS;
			cueStickRenderToCOMOffset = getCueStickCOM();
			cueStickLen = getCueStickLen();
			// The camera is placed before placeCue, because placeCue takes its direction from the
			// same getCamCueDir rule.
			initCam(ballStore.getCueBallRigidBody().position, getCamCueDir());
			placeCue();
			cueStickPos = cueStick.transform.position;
			simTime = Time.time;
			timeleft = updateInterval;
			initGuiRect();
			soundManag.onRackem();
			lastComputedParam = new CShootParams();
			// Aim offsets are limited to 75% of the ball radius.
			axisLimit = getCueBallRendererRadius() * 0.75f;
			unlocks = new CUnlocks();
			room = GameObject.Find("3d_Pool_Room_ retouched");
			GameCenterDataObject.SendMessage("SetGameScript", this);
			GameCenterDataObject.SendMessage("OnStartNewGame");
			findTableRenderObject();
		}
		
		public void monitorPhys() {
		}
		
		/// <summary>
		/// Order matters here: the step and drag settings are updated first, then any queued force
		/// is applied, then the rules run, then the timed AI shot advances. End of simulation is
		/// checked only when no shot is pending and at least 0.5 s has passed since the push.
		/// </summary>
		public void FixedUpdate() {
			AdjustSystemSettings();
			periodicProcessMesBeforeShot();
			computeAndApplyForce();
			gamePly.update();
			if (updateStartTime < 0)
				updateStartTime = Time.time;
			// For 2.5 s after the first FixedUpdate, the AI timer is held at the current time,
			// which delays the first AI shot.
			if (firstAiShot == 1) {
				if (Time.time - updateStartTime > 2.5f) {
					firstAiShot = 0;
					aiShootStartTime = Time.time;
				}
			} else if (gamePly.getLocalMpGame()) {
				makeDelayedAiShoot(localMpShotTime);
			} else {
				makeDelayedAiShoot(1.5f);
			}
			if (!simEnded) {
				if (!forceApplyReq && Time.time - forceTimeApplied > 0.5f && checkSimulationEnd()) {
					endSimulation(true);
					initCam(ballStore.getCueBallRigidBody().position, getCamCueDir());
				}
				handleCueBallJump();
			}
			simTime = Time.time;
			cueStickPos = cueStick.transform.position;
		}
		
		/// <summary>
		/// Waits 5 s after the first call, then takes the cue ball's local y once as the resting
		/// height, unless a non-negative value was set beforehand. checkCueBallJump does nothing
		/// until then.
		/// </summary>
		public bool findBallPosY() {
			if (BallYFindStartTime <= 0)
				BallYFindStartTime = Time.time;
			if (Time.time - BallYFindStartTime >= 5) {
				if (ballY < 0) {
					Rigidbody cueBall = ballStore.getRigidBody(ballStore.getCueBallInd());
					ballY = cueBall.transform.localPosition.y;
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Per-frame input and visuals. The letter keys trigger debug and test actions, "m" drags
		/// the cue ball and "e" applies the spin offsets.
		/// </summary>
		public void Update() {
			findBallPosY();
			if (onGuiElement() || isOptionShowing)
				onGuiEn = true;
			else
				onGuiEn = false;
			inputManag.setInsideControl(onGuiEn);
			if (!getGamePly().isMPEnabled())
				getNominatedHole();
			
			ballStore.update();
			rotateCamCueFromUser();
			disActivatesBalls();
			
			if (inputManag.getKeyDown("r"))
				guiSetPitchAngle(30.0f);
			if (inputManag.getKeyDown("y") && isTabbed())
				findTabLocationOnTheTable();
			if (inputManag.getKeyDown("a"))
				toArcadeTable();
			if (inputManag.getKeyDown("t"))
				switchCueBall();
			if (inputManag.getKeyDown("p"))
				placeBalls(false);
			if (inputManag.getKeyDown("u"))
				placeBalls(true);
			if (inputManag.getKeyDown("g"))
				computeAndShowAIShoot(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID);
			if (inputManag.getKeyDown("h"))
				computeAndShowAIShoot(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP);
			if (inputManag.getKeyDown("j"))
				computeAndShowAIRailShoot(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID);
			if (inputManag.getKeyDown("k"))
				computeAndShowAIRailShoot(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP);
			if (inputManag.getKeyDown("l"))
				getLineTrace();
			if (simEnded)
				drawCueShootDirection();
			if (inputManag.getKey("f")) {
				Rigidbody ball = getBalls().getRigidBody(0);
				ball.AddForce(new Vector3(1, 1, 0) * 100.0f);
			}
			
			// While "m" is held, outside the GUI and at rest, the cue ball follows the axes. The
			// cue keeps its direction from the start of the drag in top view, or follows the
			// camera otherwise; releasing the key restores the physics.
			if (inputManag.getKey("m") && simEnded && !inputManag.getInsideControl()) {
				if (!moveStarted) {
					onStartMoveSelectedBall(ballStore.cueBallInd);
					camDirBeforeMove = getCamLookDir();
					cueDirX = getCueDirection(cueStick.transform);
				}
				moveStarted = true;
				moveSelectedBall(ballStore.cueBallInd);
				cueDirDuringMove = getCueDirection(cueStick.transform);
				if (guiGetTopView()) {
					placeCueFromDir(cueDirX);
				} else {
					initCam(ballStore.getCueBallRigidBody().transform.position, cueDirDuringMove);
					placeCueFromCam();
				}
				ballStore.storeLastPosition(ballStore.getCueBallInd());
			} else if (moveStarted) {
				moveStarted = false;
				onEndMoveSelectedBall(ballStore.cueBallInd);
				// If the camera's look direction before the drag had y within 0.001 of 1, the
				// camera is re-aimed along world left instead of along the cue.
				if (1f - camDirBeforeMove.y < 0.001f)
					initCam(ballStore.getCueBallRigidBody().transform.position, Vector3.left);
				else
					initCam(ballStore.getCueBallRigidBody().transform.position, cueDirDuringMove);
			}
			
			if (inputManag.getKey("e")) {
				cueYawPitchOffet(getAimSelectPointsX(), getAimSelectPointsY());
				if (guiGetTopView())
					placeCueFromDir(getCueDirection(cueStick.transform));
				else
					placeCueFromCam();
				cueTipOffsetCnt++;
			} else {
				cueTipOffsetCnt = 0;
			}
			if (!getGamePly().isAiTurn())
				cueStickAutoTipAdjust();
			
			if (inputManag.getKeyDown("q")) {
				endSimulation(true);
				initCam(ballStore.getCueBallRigidBody().position, getCamCueDir());
			}
			// Debug shot. It fires only when the ray test reports a contact point, which then
			// becomes the force position.
			if (inputManag.getKey("z") && simEnded) {
				cueStickSpeed = powerRatio * 10;
				cueForceDir = getCueDirection(cueStick.transform);
				resx = findCueAndCueBallIntersection(cueForceDir);
				if (resx.result) {
					cueForcePos = resx.point;
					guiShoot();
				}
			}
			
			makeDelayedUserShoot(0.5f);
			computeFPS();
			// After the first 50 frames, resting balls are frozen every frame while the table is
			// idle.
			if (updateLoopCnt > 50)
				velocityRecover();
			if (placeProjectorEn != 0)
				placeProjectors();
			updateLoopCnt++;
		}
		
		public void velocityRecover() {
			if (simEnded)
				ballStore.freezeActiveBalls();
		}
		
		/// <summary>
		/// Example: 30 frames at dt = 1/60 and timeScale 1 accumulate 1800, giving "60.00".
		/// </summary>
		public void computeFPS() {
			timeleft -= Time.deltaTime;
			accum += Time.timeScale / Time.deltaTime;
			frames++;
			if (timeleft <= 0) {
				stringToEdit = "" + (accum / frames).ToString("f2");
				timeleft = updateInterval;
				accum = 0;
				frames = 0;
			}
		}
		
		/// <summary>
		/// Ball counts include the cue ball. Any type not listed gives 1.
		/// </summary>
		public int getBallNumberOfGameTyp() {
			if (gameType == E_GAME_TYPE.GAME_TYPE_8_BALL)
				return 16;
			if (gameType == E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
				return 16;
			if (gameType == E_GAME_TYPE.GAME_TYPE_9_BALL)
				return 10;
			if (gameType == E_GAME_TYPE.GAME_TYPE_10_BALL)
				return 11;
			if (gameType == E_GAME_TYPE.GAME_TYPE_3_CUSHION || gameType == E_GAME_TYPE.GAME_TYPE_1_CUSHION || gameType == E_GAME_TYPE.GAME_TYPE_0_CUSHION)
				return 3;
			return 1;
		}
		
		/// <summary>
		/// UK eight-ball only: the balls of each group lose their texture and become flat red or
		/// yellow. Index 0 is skipped.
		/// </summary>
		public void handleBallTextures() {
			if (gameType != E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
				return;
			CGameRule8Ball rule = new CGameRule8Ball();
			int count = ballStore.getBallCount();
			for (int i = 1; i < count; i++) {
				Rigidbody ball = ballStore.getRigidBody(i);
				if (rule.isSolidBall(i)) {
					ball.renderer.material.mainTexture = null;
					ball.renderer.material.color = Color.red;
				}
				if (rule.isStripBall(i)) {
					ball.renderer.material.mainTexture = null;
					ball.renderer.material.color = Color.yellow;
				}
			}
		}
		
		/// <summary>
		/// Rigidbodies with numeric names are balls. If there are none, the method returns before
		/// ballStore is created. Balls that the game rule rejects are hidden, deactivated and have
		/// their colliders disabled.
		/// </summary>
		public void getObjectsFromScene() {
			int numericCount = 0;
			int ballCount = getBallNumberOfGameTyp();
			Rigidbody[] bodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
			for (int i = 0; i < bodies.Length; i++) {
				if (lib.isNumeric(bodies[i].name))
					numericCount++;
			}
			if (numericCount == 0)
				return;
			Debug.Log("Ball Count: " + ballCount);
			ballStore = new CBallStore(ballCount);
			bodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
			for (int i = 0; i < bodies.Length; i++) {
				bodies[i].useConeFriction = false;
				bodies[i].interpolation = RigidbodyInterpolation.None;
				if (lib.isNumeric(bodies[i].name)) {
					if (gamePly.getGameRule().isValidBall(lib.getBallNoFromName(bodies[i].name))) {
						ballStore.addBall(bodies[i]);
					} else {
						bodies[i].active = false;
						bodies[i].renderer.enabled = false;
						bodies[i].collider.enabled = false;
					}
				}
			}
			// The respot point is the position of the store's index-0 ball at load.
			reSpotPos = ballStore.getBallPosition(0);
			Debug.Log("Respot Pos: " + reSpotPos);
			
			if (GameObject.Find("ProjectorShadowTemplate") != null)
				projectorTemplate = GameObject.Find("ProjectorShadowTemplate").GetComponent(typeof(Projector)) as Projector;
			GameObject shadowTemplate = GameObject.Find("ShadowTemplate");
			if (shadowTemplate == null)
				Debug.LogError("shadowTemplate is missing!!!");
			// Each ball gets its own copy of the projector and shadow templates; the templates
			// themselves are hidden afterwards.
			if (placeProjectorEn != 0) {
				if (projectorTemplate)
					Debug.Log("PRojector Enabled");
				for (int i = 0; i < ballStore.ballCount; i++) {
					if (projectorTemplate)
						ballStore.balls[i].ballProjector = (Projector)Instantiate(projectorTemplate);
					if (shadowTemplate != null)
						ballStore.balls[i].ballShadowsPlanes = (GameObject)Instantiate(shadowTemplate);
				}
			}
			if (shadowTemplate != null)
				shadowTemplate.renderer.enabled = false;
			if (projectorTemplate)
				projectorTemplate.enabled = false;
			
			// Carom games set the store's other-ball number to 2, which getCamCueDir aims toward.
			if (isCaromType())
				ballStore.setOtherBallNo(2);
			if (cueStick == null)
				Debug.LogError("CueStick is missing!!!");
			SphereCollider cueBallCollider = ballStore.getCueBallRigidBody().GetComponent(typeof(SphereCollider)) as SphereCollider;
			cueBallRadius = cueBallCollider.radius * cueBallCollider.transform.localScale.y;
			
			trans = GameObject.Find("GameObjectTransform").transform;
			if (trans == null)
				Debug.LogError("trans is missing!!!");
			table = GameObject.Find("Table").rigidbody;
			if (table == null)
				Debug.LogError("table is missing!!!");
			tableMoveRegion = GameObject.Find("TableMoveRegion").collider;
			if (tableMoveRegion == null)
				Debug.LogError("tableMoveRegion is missing!!!");
			tableMoveRegionBounds = tableMoveRegion.bounds;
			// The move region's xz footprint is passed to the rules as a Rect: x and z become the
			// Rect's x and y.
			Rect tableRect = new Rect(tableMoveRegionBounds.min.x, tableMoveRegionBounds.min.z, tableMoveRegionBounds.size.x, tableMoveRegionBounds.size.z);
			Debug.Log("Table Rect: " + tableRect);
			gamePly.setTableParams(tableRect);
			tableMoveRegion.enabled = false;
			
			lineRenderer1 = GameObject.Find("LineRenderer1").GetComponent(typeof(LineRenderer)) as LineRenderer;
			if (lineRenderer1 == null)
				Debug.LogError("lineRenderer1 is missing!!!");
			lineRenderer2 = GameObject.Find("LineRenderer2").GetComponent(typeof(LineRenderer)) as LineRenderer;
			if (lineRenderer2 == null)
				Debug.LogError("lineRenderer2 is missing!!!");
			
			holeNominationObj = GameObject.Find("NominatedBallHalo");
			guideBall = GameObject.Find("GuideBall");
			setNominatedBallEn(false, 0);
			
			camePoseShoot = new CPoolObjectTransform();
			camePoseShootTopView = new CPoolObjectTransform();
			cueStickShootPose = new CPoolObjectTransform();
		}
		
		/// <summary>
		/// Pool only; it hides or shows the six bant collider renderers.
		/// </summary>
		public void showBantColliders(bool show) {
			if (isPoolType()) {
				for (int i = 0; i < 6; i++)
					GameObject.Find("BantCollider" + i).collider.renderer.enabled = show;
			}
		}
		
		/// <summary>
		/// Moves each ball's shadow plane under its ball at table height plus a small lift, and
		/// shows it only while the ball is visible. It requires the shadow planes created in
		/// getObjectsFromScene.
		/// </summary>
		public void placeProjectors() {
			E_GAME_TYPE type = getGameType();
			float shadowOffset;
			if (type == E_GAME_TYPE.GAME_TYPE_3_CUSHION || type == E_GAME_TYPE.GAME_TYPE_1_CUSHION || type == E_GAME_TYPE.GAME_TYPE_0_CUSHION)
				shadowOffset = 0.01f;
			else
				shadowOffset = 0.0005f;
			for (int i = 0; i < ballStore.ballCount; i++) {
				GameObject shadow = ballStore.balls[i].ballShadowsPlanes;
				shadow.renderer.enabled = ballStore.balls[i].rigidBody.renderer.enabled;
				shadow.transform.position = ballStore.balls[i].rigidBody.transform.position;
				Vector3 pos = shadow.transform.position;
				pos.y = tableY + shadowOffset;
				shadow.transform.position = pos;
			}
		}
		
		/// <summary>
		/// Undo restores the previous aim and pitch first, and then ends the simulation with
		/// modifyState false so that those values are not archived over. It then restores every
		/// ball and the camera and cue poses captured at the shot. Reset ends with archiving,
		/// restores only ball index 0 (the loop runs once) and re-racks through the rules.
		/// </summary>
		public void placeBalls(bool undo) {
			if (undo) {
				aimPointXUserEntered = aimPointXPrev;
				aimPointYUserEntered = aimPointYPrev;
				userEnteredCuePitchOffsetAngle = aimIncPrev;
				endSimulation(false);
			} else {
				endSimulation(true);
			}
			if (!undo) {
				for (int i = 0; i < 1; i++)
					restoreBallInitial(i);
				gamePly.setupRack();
				initCam(ballStore.getCueBallRigidBody().position, getCamCueDir());
				soundManag.onRackem();
			} else {
				for (int i = 0; i < ballStore.ballCount; i++)
					restoreBallBeforeShoot(i);
				transform.position = camePoseShoot.position;
				transform.rotation = camePoseShoot.rotation;
				cueStick.transform.position = cueStickShootPose.position;
				cueStick.transform.rotation = cueStickShootPose.rotation;
			}
		}
		
		/// <summary>
		/// Snapshot taken when a shot starts; restoreBallBeforeShoot and undo read it.
		/// </summary>
		public void getBallsAndCueShootTransform() {
			for (int i = 0; i < ballStore.ballCount; i++) {
				ballStore.balls[i].ballInitPose.shootPosition = ballStore.getRigidBody(i).transform.position;
				ballStore.balls[i].ballInitPose.shootRotation = ballStore.getRigidBody(i).transform.rotation;
				ballStore.balls[i].ballInitPose.activeBeforeShoot = ballStore.getRigidBody(i).collider.enabled;
			}
			camePoseShoot.position = transform.position;
			camePoseShoot.rotation = transform.rotation;
			cueStickShootPose.position = cueStick.transform.position;
			cueStickShootPose.rotation = cueStick.transform.rotation;
		}
		
		public Transform cueYawPitchOffet(float x, float y) {
			return adjustCueTipPos(x, y);
		}
		
		public void cueMoveForward(float val) {
			Vector3 dir = getCueDirection(cueStick.transform);
			cueStick.transform.position = cueStick.transform.position + dir * val;
		}
		
		/// <summary>
		/// Looks at the table from the side the cue points toward. (±1, -0.4, 0) normalises to
		/// about (±0.928, -0.371, 0), and the distance is the table width times 2.2 for pool or 1.8
		/// for carom.
		/// </summary>
		public void placeCamForShot() {
			Vector3 cueDir = getCueDirection(cueStick.transform);
			Vector3 viewDir;
			if (cueDir.x > 0)
				viewDir = new Vector3(1f, -0.4f, 0);
			else
				viewDir = new Vector3(-1f, -0.4f, 0);
			viewDir.Normalize();
			Vector3 tableSize = table.collider.bounds.size;
			if (isPoolType())
				transform.position = table.transform.position - viewDir * tableSize.x * CAM_DIST_FOR_SHOOT_POOL;
			else
				transform.position = table.transform.position - viewDir * tableSize.x * CAM_DIST_FOR_CAROM;
			transform.LookAt(table.transform.position);
		}
		
		public float getTopViewForPool() {
			return TOP_VIEW_OFFSET_POOL + userTopViewOffsetForPool;
		}
		
		public float getTopViewForCarom() {
			return TOP_VIEW_OFFSET_CAROM + userTopViewOffsetForCarom;
		}
		
		/// <summary>
		/// Subtracting a downward vector places the camera above the table; the position and the
		/// look target are both shifted 0.5 along +z. On devices using automatic height, y is
		/// replaced by the computed height.
		/// </summary>
		public void placeCamForTopView() {
			Vector3 down = new Vector3(0, -1, 0);
			down.Normalize();
			Vector3 tableSize = table.collider.bounds.size;
			Vector3 pos;
			if (isPoolType()) {
				transform.position = table.transform.position - down * tableSize.x * getTopViewForPool();
				pos = transform.position;
				pos.z = transform.position.z + 0.5f;
				transform.position = pos;
				if (isAutoComputeCamHeight()) {
					pos = transform.position;
					pos.y = autoComputedCamHeight;
					transform.position = pos;
				}
			} else if (isCaromType()) {
				transform.position = table.transform.position - down * tableSize.x * getTopViewForCarom();
				pos = transform.position;
				pos.z = transform.position.z + 0.5f;
				transform.position = pos;
				if (isAutoComputeCamHeight()) {
					pos = transform.position;
					pos.y = autoComputedCamHeight;
					transform.position = pos;
				}
			}
			Vector3 lookAt = table.transform.position;
			lookAt.z = lookAt.z + 0.5f;
			transform.LookAt(lookAt);
		}
		
		public void placeCamAndLookAlong(Vector3 pos, Vector3 dir) {
			transform.position = pos;
			transform.LookAt(pos + 2.0f * dir);
		}
		
		/// <summary>
		/// Yaws the camera around the cue ball so that its flattened up vector points along the
		/// flattened dir.
		/// </summary>
		public void forceCamProjectedLook(Vector3 dir) {
			Vector3 camUp = transform.TransformDirection(Vector3.up);
			camUp.y = 0;
			camUp.Normalize();
			dir.y = 0;
			dir.Normalize();
			float angle = CLib.getAngleBetweenVectors(camUp, dir);
			rotateCamYaw(-angle, ballStore.getCueBallRigidBody().position);
		}
		
		/// <summary>
		/// The field of view changes the visible width, so the automatic top-view height is
		/// recomputed on each call.
		/// </summary>
		public void setWideAngleCam(bool en) {
			if (!en)
				camera.fov = CAM_ANGLE;
			else
				camera.fov = 40f;
			autoComputedCamHeight = autoCamHeightCompute();
		}
		
		/// <summary>
		/// When the user leaves top view, the camera is re-centred behind the cue, and the narrow
		/// field of view is restored only if the cue ball moved at least 0.1 radius in the
		/// meantime. A non-user exit uses the side shot view. A user entry saves the camera pose,
		/// cue direction and ball position.
		/// </summary>
		public void guiSetTopView(bool en, bool user) {
			topViewEn = en;
			if (!topViewEn) {
				if (user) {
					float moved = Vector3.Distance(posCueBallBeforeTopView, ballStore.getCueBallPosition());
					if (moved < 0.1f * getCueBallRadius()) {
						initCam(ballStore.getCueBallRigidBody().position, getCueDirection(cueStick.transform));
					} else {
						initCam(ballStore.getCueBallRigidBody().position, getCueDirection(cueStick.transform));
						setWideAngleCam(false);
					}
				} else {
					placeCamForShot();
				}
			} else if (user) {
				posCueBallBeforeTopView = ballStore.getCueBallPosition();
				camePoseShootTopView.position = transform.position;
				camePoseShootTopView.rotation = transform.rotation;
				cueStickDirBeforeTopView = getCueDirection(cueStick.transform);
			}
		}
		
		public bool guiGetTopView() {
			return topViewEn;
		}
		
		/// <summary>
		/// Turns the cue about the vertical axis through the cue ball. The angle is scaled by
		/// camSpeed and again by getCamYawSpeedScale, so slow axis motion turns it very little.
		/// </summary>
		public void rotateCueTopView() {
			if (getGamePly().isTurnMpRemotePlayer())
				return;
			float xAxis = inputManag.getXAxis();
			float angle;
			if (ballHitted)
				angle = xAxis * Time.deltaTime * camSpeed * CAM_SPEED_SCALE_BALL_HIT;
			else
				angle = xAxis * Time.deltaTime * camSpeed;
			cueStick.transform.RotateAround(getBalls().getCueBallPosition(), Vector3.up, angle * getCamYawSpeedScale(ballHitted));
		}
		
		public bool isGuiInhibitsTab() {
			return inhibitTabFromGui;
		}
		
		public void setGuiInhibitsTab(bool val) {
			inhibitTabFromGui = val;
		}
		
		/// <summary>
		/// A tap counts only when no drag, move, spin or power gesture is active and the pointer is
		/// not over a control.
		/// </summary>
		public bool isTabable() {
			if (inputManag.getKey("b") || inputManag.getKey("s") || inputManag.getKey("m") || inputManag.getKey("x") || inputManag.getKey("e") || cueTrack || isGuiInhibitsTab() || inputManag.getInsideControl())
				return false;
			return true;
		}
		
		public bool isTabbed() {
			return isTabable() && inputManag.isTabbed();
		}
		
		/// <summary>
		/// Maps axis speed per second onto 0..1 over a range of 50, with Lerp clamping. Example: an
		/// axis value of 0.5 over dt 0.02 gives 25 / 50 = 0.5, and 0.25 after a ball was hit. dt is
		/// floored so that it is never divided by zero.
		/// </summary>
		public float getCamYawSpeedScale(bool ballHitted) {
			float dt = Time.deltaTime;
			if (dt < 1e-06f)
				dt = 1e-06f;
			float axisSpeed = Mathf.Abs(inputManag.getXAxis() / dt);
			if (ballHitted)
				axisSpeed *= 0.5f;
			return Mathf.Lerp(0, 1f, axisSpeed / 50f);
		}
		
		/// <summary>
		/// While an interpolation runs nothing else happens. While a drag key or power drag is
		/// active, only the move view is set. Otherwise the user orbits, zooms or taps at rest; the
		/// camera and cue are placed for the current state; and the guide lines are traced at rest
		/// or hidden during motion.
		/// </summary>
		public void rotateCamCueFromUser() {
			if (useCamInterp && !moveCamToTargetTrasform())
				return;
			if (inputManag.getKey("b") || inputManag.getKey("s") || inputManag.getKey("m") || inputManag.getKey("x") || cueTrack) {
				if (inputManag.getKey("m")) {
					drawGuideLines(false, null);
					if (guiGetTopView()) {
						placeCamForTopView();
						setWideAngleCam(true);
					} else {
						setWideAngleCam(false);
					}
				}
			} else {
				if (simEnded)
					camRotationPositionOrigin = ballStore.getCueBallRigidBody().position;
				if (!gamePly.isAiTurn() && simEnded) {
					float wheel;
					if (!guiGetTopView()) {
						setWideAngleCam(false);
						float rotSpeed;
						if (ballHitted)
							rotSpeed = camSpeed * CAM_SPEED_SCALE_BALL_HIT;
						else
							rotSpeed = camSpeed;
						if (!getGamePly().isRemotePlayer()) {
							if (isTabbed()) {
								findTabLocationOnTheTable();
							} else {
								float yawScale = getCamYawSpeedScale(ballHitted);
								rotateCamPitch(inputManag.getYAxis() * Time.deltaTime * rotSpeed * 0.5f);
								rotateCamYaw(inputManag.getXAxis() * Time.deltaTime * rotSpeed * yawScale, camRotationPositionOrigin);
								wheel = inputManag.getMouseWheel();
								moveCamToTargetPos(-wheel * Time.deltaTime * 4 * camSpeed, camRotationPositionOrigin);
							}
						}
					} else if (isTabbed() && !getGamePly().isRemotePlayer()) {
						findTabLocationOnTheTable();
					} else {
						setWideAngleCam(true);
						wheel = inputManag.getMouseWheel();
						// Wheel input changes the top-view height offset, which setCamHeight
						// clamps to [-0.3, 0.1].
						setCamHeight(getCamHeight() + -wheel * Time.deltaTime * 2 * camSpeed);
						rotateCueTopView();
					}
				}
				
				if (!simEnded) {
					if (gamePly.isAiTurn()) {
						placeCamForTopView();
						setWideAngleCam(true);
					} else if (guiGetTopView()) {
						placeCamForTopView();
						setWideAngleCam(true);
					} else {
						placeCamForShot();
						setWideAngleCam(false);
					}
					computeCueTransAfterSimEndedOnce = true;
				} else if (gamePly.isAiTurn()) {
					placeCamForTopView();
					setWideAngleCam(true);
				} else if (guiGetTopView()) {
					// After a simulation, the cue in top view is placed from the camera once, and
					// is then left where the user turns it.
					if (computeCueTransAfterSimEndedOnce) {
						computeCueTransAfterSimEndedOnce = false;
						placeCueFromCam();
					}
					setWideAngleCam(true);
					placeCamForTopView();
				} else {
					setWideAngleCam(false);
					placeCueFromCam();
				}
				
				if (simEnded) {
					if (!inputManag.getKey("m")) {
						findBallHitInfo(ballStore.cueBallInd, getCueDirection(cueStick.transform));
					} else {
						drawGuideLines(false, null);
						ballHitted = false;
					}
				} else {
					drawGuideLines(false, null);
				}
			}
		}
		
		/// <summary>
		/// Pitches the cue about the horizontal axis through the cue ball, perpendicular to the
		/// cue. rotateCueStick ignores yaw.
		/// </summary>
		public float cuePitch(float val) {
			Transform pose = rotateCueStick(ballStore.getCueBallRigidBody().position, 0, val);
			cueStick.transform.position = pose.position;
			cueStick.transform.rotation = pose.rotation;
			return val;
		}
		
		/// <summary>
		/// Tests only xz distance. Example with r = 0.03: 4 * 0.0009 = 0.0036, so another ball
		/// within 0.06 of nextPos counts as overlapping. Balls with disabled colliders, such as
		/// pocketed balls, are ignored.
		/// </summary>
		public bool checkOtherBallIntersection(Vector3 nextPos) {
			for (int i = 0; i < ballStore.ballCount; i++) {
				if (i == ballStore.cueBallInd)
					continue;
				if (ballStore.getRigidBody(i).collider.enabled) {
					Vector3 diff = ballStore.getRigidBody(i).position - nextPos;
					diff.y = 0;
					if (diff.sqrMagnitude < 4 * ballRadiusSqrtMag)
						return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Same test as above, but in 3D, so height differences count.
		/// </summary>
		public bool checkCueBallToOtherBallIntersection(Vector3 nextPos) {
			for (int i = 0; i < ballStore.ballCount; i++) {
				if (i == ballStore.cueBallInd)
					continue;
				if (ballStore.getRigidBody(i).collider.enabled) {
					Vector3 diff = ballStore.getRigidBody(i).position - nextPos;
					if (diff.sqrMagnitude < 4 * ballRadiusSqrtMag)
						return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Includes the cue ball. A pocketed cue ball has its collider disabled and so does not
		/// block its own respot.
		/// </summary>
		public bool checkPosToOtherBallIntersection(Vector3 nextPos) {
			for (int i = 0; i < ballStore.ballCount; i++) {
				if (ballStore.getRigidBody(i).collider.enabled) {
					Vector3 diff = ballStore.getRigidBody(i).position - nextPos;
					if (diff.sqrMagnitude < 4 * ballRadiusSqrtMag)
						return true;
				}
			}
			return false;
		}
		
		public bool isPositionEmpty(Vector3 next_pos) {
			next_pos.y = tableMoveRegionBounds.center.y;
			return tableMoveRegionBounds.Contains(next_pos) && !checkOtherBallIntersection(next_pos) && gamePly.isMoveAllowed(next_pos, ballRadius);
		}
		
		/// <summary>
		/// The bounds test uses the y the caller supplied (region centre). y is then set to the cue
		/// ball's height for the overlap test, and the rules get the final say through
		/// isMoveAllowed.
		/// </summary>
		public bool isValidMove(Vector3 next_pos) {
			if (tableMoveRegionBounds.Contains(next_pos)) {
				next_pos.y = ballStore.getCueBallRigidBody().transform.position.y;
				if (!checkCueBallToOtherBallIntersection(next_pos) && gamePly.isMoveAllowed(next_pos, ballRadius))
					return true;
			}
			return false;
		}
		
		public bool isSpaceFree(Vector3 next_pos) {
			if (tableMoveRegionBounds.Contains(next_pos)) {
				next_pos.y = ballStore.getCueBallRigidBody().transform.position.y;
				return !checkPosToOtherBallIntersection(next_pos);
			}
			return false;
		}
		
		/// <summary>
		/// Scans offsets from pos in steps of a quarter radius: x up to a quarter of the region
		/// width and z through zOffset * xOffset. The first free candidate inside the region is
		/// returned at the respot height; the first candidate is pos itself. If none is found, pos
		/// is returned at the region's centre height.
		/// </summary>
		public Vector3 getRoomAround(Vector3 pos) {
			Vector3 candidate = pos;
			float maxX = tableMoveRegionBounds.size.x / 4f;
			float maxZ = tableMoveRegionBounds.size.z;
			float spotY = reSpotPos.y;
			for (float zOffset = 0; zOffset <= maxZ / 2; zOffset += ballRadius * 0.25f) {
				for (float xOffset = 0; xOffset <= maxX; xOffset += ballRadius * 0.25f) {
					for (int side = 1; side >= -1; side -= 2) {
						candidate.x = pos.x + xOffset;
						candidate.z = pos.z + zOffset * xOffset;
						candidate.y = tableMoveRegionBounds.center.y;
						if (tableMoveRegionBounds.Contains(candidate)) {
							candidate.y = spotY;
							if (checkPosToOtherBallIntersection(candidate))
								continue;
							Debug.Log("Respot found: " + candidate);
							return candidate;
						}
					}
				}
			}
			Debug.Log("Respot not found: " + pos);
			candidate = pos;
			candidate.y = tableMoveRegionBounds.center.y;
			return candidate;
		}
		
		/// <summary>
		/// An axis value counts only when it differs from the previous frame, so a held constant
		/// value does not move the ball. Steps follow the world axes in top view and the cue's
		/// flattened forward and right otherwise; x and z are applied only if the whole move is
		/// valid.
		/// </summary>
		public void moveSelectedBall(int ind) {
			float xAxis = inputManag.getXAxis();
			float yAxis = inputManag.getYAxis();
			float xMove = xAxis;
			float yMove = yAxis;
			if (prevMouseX == xAxis)
				xMove = 0;
			if (prevMouseY == yAxis)
				yMove = 0;
			float xStep = xMove * Time.deltaTime * camSpeed * 0.05f;
			float yStep = yMove * Time.deltaTime * camSpeed * 0.05f;
			prevMouseX = xAxis;
			prevMouseY = yAxis;
			Rigidbody ball = ballStore.getRigidBody(ind);
			Vector3 forward = getCueDirection(cueStick.transform);
			forward.y = 0;
			forward.Normalize();
			Vector3 right = Vector3.Cross(Vector3.up, forward);
			right.y = 0;
			right.Normalize();
			Vector3 move;
			if (guiGetTopView())
				move = new Vector3(0, 0, 1) * yStep + new Vector3(1, 0, 0) * xStep;
			else
				move = forward * yStep + right * xStep;
			Vector3 nextPos = new Vector3(ball.transform.position.x, tableMoveRegionBounds.center.y, ball.transform.position.z) + move;
			if (isValidMove(nextPos)) {
				Vector3 pos = ball.transform.position;
				pos.x = ball.transform.position.x + move.x;
				ball.transform.position = pos;
				pos = ball.transform.position;
				pos.z = ball.transform.position.z + move.z;
				ball.transform.position = pos;
			}
		}
		
		/// <summary>
		/// All balls go kinematic during a hand move so that pushing the cue ball does not disturb
		/// the others; the end handler restores physics with zero velocities.
		/// </summary>
		public void onStartMoveSelectedBall(object cueBallInd) {
			for (int i = 0; i < ballStore.ballCount; i++)
				ballStore.getRigidBody(i).isKinematic = true;
		}
		
		public void onEndMoveSelectedBall(object cueBallInd) {
			for (int i = 0; i < ballStore.ballCount; i++) {
				ballStore.getRigidBody(i).isKinematic = false;
				ballStore.getRigidBody(i).velocity = Vector3.zero;
				ballStore.getRigidBody(i).angularVelocity = Vector3.zero;
			}
		}
		
		public void placeCue() {
			Vector3 cueBallPos = ballStore.getCueBallRigidBody().position;
			Vector3 dir = getCamCueDir();
			Transform pose = computeCueStickTransform(dir, cueBallPos);
			cueStick.transform.position = pose.position;
			cueStick.transform.rotation = pose.rotation;
		}
		
		/// <summary>
		/// Does nothing while a shot is pending, so the cue holds its pose during the delay. The
		/// cue is aimed from the camera toward the pivot, falls back to +z when the two share xz,
		/// and is then pitched. The final position comes from trans plus the tip offset, while the
		/// rotation set by cuePitch is kept.
		/// </summary>
		public void placeCueFromCam() {
			if (forceApplyReq)
				return;
			Vector3 ballPos;
			if (simEnded)
				ballPos = ballStore.getCueBallRigidBody().position;
			else
				ballPos = camRotationPositionOrigin;
			Vector3 dir = ballPos - transform.position;
			dir.y = 0;
			dir.Normalize();
			if (dir.magnitude < 1e-05f)
				dir = Vector3.forward;
			Transform pose = computeCueStickTransform(dir, ballPos);
			cueStick.transform.position = pose.position;
			cueStick.transform.rotation = pose.rotation;
			cuePitch(cuePitchOffsetAngle);
			pose = cueYawPitchOffet(getAimSelectPointsX(), getAimSelectPointsY());
			cueStick.transform.position = pose.position;
		}
		
		/// <summary>
		/// Like placeCueFromCam, but with a given direction; a zero horizontal direction becomes
		/// +x.
		/// </summary>
		public void placeCueFromDir(Vector3 dir) {
			Vector3 ballPos;
			if (simEnded)
				ballPos = ballStore.getCueBallRigidBody().position;
			else
				ballPos = camRotationPositionOrigin;
			dir.y = 0;
			dir.Normalize();
			if (dir.magnitude < 1e-05f)
				dir.x = 1f;
			Transform pose = computeCueStickTransform(dir, ballPos);
			cueStick.transform.position = pose.position;
			cueStick.transform.rotation = pose.rotation;
			cuePitch(cuePitchOffsetAngle);
			pose = cueYawPitchOffet(getAimSelectPointsX(), getAimSelectPointsY());
			cueStick.transform.position = pose.position;
		}
		
		/// <summary>
		/// Puts the cue pivot behind the ball along dir: half the rendered length, minus the pivot
		/// offset, plus 1.001 radius. This leaves the tip just off the ball surface. The result is
		/// the shared trans.
		/// </summary>
		public Transform computeCueStickTransform(Vector3 dir, Vector3 cue_pos) {
			Vector3 pos = cue_pos - dir * (getCueStickRenderingOffset() - cueStickRenderToCOMOffset + cueBallRadius * 1.001f);
			trans.position = pos;
			trans.LookAt(cue_pos);
			return trans;
		}
		
		/// <summary>
		/// Reads the quaternion magnitudes from the diagonal, with Max(0) guarding against small
		/// negative values from rounding. The signs of x, y and z come from the differences between
		/// matching off-diagonal entries.
		/// </summary>
		public Quaternion QuaternionFromMatrix(Matrix4x4 m) {
			Quaternion q = new Quaternion();
			q.w = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] + m[1, 1] + m[2, 2])) / 2;
			q.x = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] - m[1, 1] - m[2, 2])) / 2;
			q.y = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] + m[1, 1] - m[2, 2])) / 2;
			q.z = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] - m[1, 1] + m[2, 2])) / 2;
			q.x = q.x * Mathf.Sign(q.x * (m[2, 1] - m[1, 2]));
			q.y = q.y * Mathf.Sign(q.y * (m[0, 2] - m[2, 0]));
			q.z = q.z * Mathf.Sign(q.z * (m[1, 0] - m[0, 1]));
			return q;
		}
		
		/// <summary>
		/// Rotates the cue transform itself and returns it; the yaw argument is not used.
		/// </summary>
		public Transform rotateCueStick(Vector3 cue_pos, float yaw, float pitch) {
			Vector3 cueDir = getCueDirection(cueStick.transform);
			Vector3 axis = Vector3.Cross(cueDir, Vector3.up);
			axis.Normalize();
			cueStick.transform.RotateAround(cue_pos, axis, pitch);
			return cueStick.transform;
		}
		
		public Vector3 getCueDirection(Transform cue_transform) {
			Vector3 dir = cue_transform.TransformDirection(cueStickForward);
			dir.Normalize();
			return dir;
		}
		
		public Vector3 getCueDirection() {
			Vector3 dir = cueStick.transform.TransformDirection(cueStickForward);
			dir.Normalize();
			return dir;
		}
		
		public Vector3 getCuePositon() {
			return cueStick.transform.position;
		}
		
		public float getLastCueTipPosX() {
			return lastCueTipPosX;
		}
		
		public float getLastCueTipPosY() {
			return lastCueTipPosY;
		}
		
		/// <summary>
		/// Shifts trans, not the cue, by the offsets along trans's own x and y axes, and records
		/// them. Callers copy only the position, so trans must still hold the pose from
		/// computeCueStickTransform.
		/// </summary>
		public Transform adjustCueTipPos(float x_diff, float y_diff) {
			lastCueTipPosX = x_diff;
			lastCueTipPosY = y_diff;
			Vector3 offset = new Vector3(x_diff, y_diff, 0);
			offset = trans.TransformDirection(offset);
			trans.position = trans.position + offset;
			return trans;
		}
		
		/// <summary>
		/// Casts from the cue transform along cue_dir. A hit on the cue ball gives the real contact
		/// point; anything else falls back to the cue ball centre. Every branch passes true as the
		/// result.
		/// </summary>
		public CCueIntersection findCueAndCueBallIntersection(Vector3 cue_dir) {
			RaycastHit hit;
			CCueIntersection result = new CCueIntersection();
			cue_dir.Normalize();
			Rigidbody cueBall = ballStore.getCueBallRigidBody();
			if (Physics.Raycast(cueStick.transform.position, cue_dir, out hit)) {
				if (hit.rigidbody != null) {
					if (hit.rigidbody != cueBall) {
						Debug.Log("No ray cast to cueBall");
						result.setPseudoResult(true, cueBall.transform.position);
					} else {
						result.setResult(true, hit.point);
					}
				} else {
					result.setPseudoResult(true, cueBall.transform.position);
				}
			} else {
				Debug.Log("No ray cast");
				result.setPseudoResult(true, cueBall.transform.position);
			}
			return result;
		}
		
		public bool isRaisedCue() {
			return raisedCue;
		}
		
		/// <summary>
		/// On the first step, the contact point is stored relative to the cue ball. Pitches up to
		/// 15° have the vertical part removed. Example: power 0.5 gives cueStickSpeed 5, so
		/// netForce = 5 / 5 / (2 * 1) * force = 0.5 * forceMag * dir. An eight-ball break adds 25%
		/// at no power progress, falling to 10% at full progress.
		/// </summary>
		public void computeAndApplyForce() {
			if (applyForce == 1) {
				ballStore.onSimStarted();
				forceCnt++;
				if (forceCnt == 1)
					relCueBallPosAtForce = cueForcePos - ballStore.getCueBallRigidBody().transform.position;
				Vector3 forcePos = relCueBallPosAtForce + ballStore.getCueBallRigidBody().transform.position;
				float pitch = Mathf.Abs(cuePitchOffsetAngle);
				Vector3 force = forceMag * cueForceDir;
				if (pitch <= 15f) {
					raisedCue = false;
					force.y = 0;
				} else {
					raisedCue = true;
					force.y = cueForceDir.y * forceMag;
				}
				Vector3 netForce = 1 * cueStickSpeed / 5f * 1f / (2f * forceCnt) * force;
				ballStore.unfreezeActiveBalls();
				if (getGamePly().getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL || getGamePly().getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK) {
					if (getGamePly().getGameRule().shootCount == 0) {
						float breakBoost = Mathf.Lerp(0.25f, 0.1f, getCue().getPowerProgress());
						netForce *= 1 + breakBoost;
					}
				}
				// A remote player's shot replays the force and position received from that player
				// instead of the locally computed ones.
				if (getGamePly().isTurnMpRemotePlayer()) {
					ballStore.getCueBallRigidBody().AddForceAtPosition(lastNetForce, lastForcePos, ForceMode.Force);
				} else {
					lastNetForce = netForce;
					lastForcePos = forcePos;
					ballStore.getCueBallRigidBody().AddForceAtPosition(netForce, forcePos, ForceMode.Force);
					Debug.Log("Applied: lastNetForce: " + lastNetForce + " lastForcePos: " + lastForcePos);
				}
				forceApplied = true;
				forceAppliedActualTime = Time.time;
			}
			if (forceCnt >= FORCE_APPLY_CNT)
				applyForce = 0;
		}
		
		public void onNewShot() {
			gamePly.onShootStart();
			getGameCtrlScript().SendMessage("OnShotStart");
		}
		
		/// <summary>
		/// Runs from Update. A pending shot waits delay seconds, or fires at once on an AI turn.
		/// The pre-shot hook runs once per shot. The push itself happens in FixedUpdate through
		/// applyForce.
		/// </summary>
		public void makeDelayedUserShoot(float delay) {
			if (!forceApplyReq)
				return;
			if (!preShot) {
				getGamePly().onNewShotPre();
				preShot = true;
			}
			if (Time.time - forceTime > delay || gamePly.isAiTurn()) {
				forceCnt = 0;
				applyForce = 1;
				showCue(false);
				inputManag.resetKey("e");
				if (forceCnt == 0) {
					soundManag.onCueHitBall(powerRatio);
					onNewShot();
				}
				forceTimeApplied = Time.time;
				forceApplyReq = false;
				preShot = false;
			}
		}
		
		/// <summary>
		/// Captures poses for undo, blocks further shots by clearing simEnded, clears the
		/// user-input flag and leaves move mode if it was active.
		/// </summary>
		public void onShoot() {
			forceApplyReq = true;
			forceTime = Time.time;
			getBallsAndCueShootTransform();
			simEnded = false;
			setUserEnteredFlag(false);
			if (guiGetMoveActive())
				guiMove();
		}
		
		/// <summary>
		/// Builds a new texture on each call and replaces the GUI skin's box style, so it belongs
		/// inside OnGUI.
		/// </summary>
		public void Render_Colored_Rectangle(int x, int y, int w, int h, float r, float g, float b) {
			Texture2D texture = new Texture2D(w, h);
			Color color = new Color(r, g, b);
			for (int i = 0; i < w; i++) {
				for (int j = 0; j < h; j++)
					texture.SetPixel(i, j, color);
			}
			texture.Apply();
			GUIStyle style = new GUIStyle();
			GUI.skin.box = style;
			GUI.Box(new Rect(x, y, w, h), texture);
		}
		
		public void guiSetOptionShowing(bool en) {
			isOptionShowing = en;
		}
		
		public void guiSetOnControl() {
			guiTime = Time.time;
		}
		
		public bool onGuiElementUser() {
			return false;
		}
		
		/// <summary>
		/// The aim controls count only while spin is held, and the pitch control is skipped in top
		/// view. Otherwise the pointer counts as being on the GUI whenever it is outside the
		/// allowed table region.
		/// </summary>
		public bool onGuiElement() {
			if (guiRects == null)
				return false;
			for (int i = 0; i < GUI_ITEM_CNT; i++) {
				Rect rect = (Rect)guiRects[i];
				if (i == GUI_AIM_SELECT_IND || i == GUI_AIM_SELECT_INC_IND) {
					if (!inputManag.getKey("e"))
						continue;
					if (guiGetTopView() && i == GUI_AIM_SELECT_INC_IND)
						continue;
					if (rect.Contains(inputManag.getPosition()))
						return true;
				}
			}
			return !guiAllowedMoveRect.Contains(inputManag.getPosition());
		}
		
		public float getAimSelectPointsX() {
			return aimPointX;
		}
		
		public float getAimSelectPointsY() {
			return aimPointY;
		}
		
		/// <summary>
		/// Clamps to ±axisLimit, e.g. with axisLimit 0.0225 a value of 0.03 becomes 0.0225.
		/// </summary>
		public void setAimSelectPointsX(float val) {
			if (val >= axisLimit)
				val = axisLimit;
			else if (val <= -axisLimit)
				val = -axisLimit;
			aimPointX = val;
		}
		
		public void setAimSelectPointsY(float val) {
			if (val >= axisLimit)
				val = axisLimit;
			else if (val <= -axisLimit)
				val = -axisLimit;
			aimPointY = val;
		}
		
		public void setUserEnteredFlag(bool flag) {
			userEnteredInput = flag;
		}
		
		public bool getUserEnteredFlag() {
			return userEnteredInput;
		}
		
		public void setAimSelectPointsXUserEntered(float val) {
			if (val >= axisLimit)
				val = axisLimit;
			else if (val <= -axisLimit)
				val = -axisLimit;
			aimPointXUserEntered = val;
		}
		
		public void setAimSelectPointsYUserEntered(float val) {
			if (val >= axisLimit)
				val = axisLimit;
			else if (val <= -axisLimit)
				val = -axisLimit;
			aimPointYUserEntered = val;
		}
		
		public float getAimSelectPointsXUserEntered() {
			return aimPointXUserEntered;
		}
		
		public float getAimSelectPointsYUserEntered() {
			return aimPointYUserEntered;
		}
		
		/// <summary>
		/// Dragging vertically from inside the power control sends the pixel offset as text to the
		/// controller. On touch, release sends MoveCueEnd only if the drag lasted over 0.2 s or
		/// moved more than 20 px. Touch paths read touch 0 and so need an active touch.
		/// </summary>
		public void showCuePower() {
			float moved;
			Vector2 pos = inputManag.getPosition();
			if (powerRect.Contains(pos)) {
				if (inputManag.isIOS() || inputManag.isAndroid()) {
					if (Input.touches[0].phase == TouchPhase.Began && !cueTrack) {
						cueTrack = true;
						cuePowerBegin = pos;
						curTrackStartTime = Time.time;
					}
				} else if (inputManag.isMac() || inputManag.isWindows()) {
					if (inputManag.getMouseDown() && !cueTrack) {
						cueTrack = true;
						cuePowerBegin = pos;
					}
				}
			}
			if (cueTrack) {
				if (inputManag.isIOS() || inputManag.isAndroid()) {
					moved = pos.y - cuePowerBegin.y;
					if (Input.touches[0].phase == TouchPhase.Moved)
						GameCtrlScript.SendMessage("MoveCue", moved.ToString());
					if (Input.touches[0].phase == TouchPhase.Ended) {
						cueTrack = false;
						if (Time.time - curTrackStartTime > 0.2f)
							GameCtrlScript.SendMessage("MoveCueEnd", moved.ToString());
						else if (moved > 20)
							GameCtrlScript.SendMessage("MoveCueEnd", moved.ToString());
					}
				} else if (inputManag.isMac() || inputManag.isWindows()) {
					moved = pos.y - cuePowerBegin.y;
					GameCtrlScript.SendMessage("MoveCue", moved.ToString());
					if (inputManag.getMouseUp()) {
						cueTrack = false;
						GameCtrlScript.SendMessage("MoveCueEnd", moved.ToString());
					}
				}
			}
		}
		
		/// <summary>
		/// Maps pointer y to an angle: inc = 90 * (y - centre - h / 2) / h. A pointer at the centre
		/// gives -45 and one at the lower edge gives 0. guiSetPitchAngle negates it again, so the
		/// stored user pitch equals inc.
		/// </summary>
		public void showAimSelectInc() {
			float inc;
			Vector2 pos = inputManag.getPosition();
			if (aimSelectIncRectOrginal.Contains(pos)) {
				if (inputManag.isIOS() || inputManag.isAndroid()) {
					if (Input.touches[0].phase == TouchPhase.Began)
						trackAimSelectInc = true;
					if (Input.touches[0].phase == TouchPhase.Moved && trackAimSelectInc) {
						inc = 90f * (pos.y - aimSelectIncRectOrginal.center.y - aimSelectIncRectOrginal.height / 2) / aimSelectIncRectOrginal.height;
						guiSetPitchAngle(-inc);
					}
					if (Input.touches[0].phase == TouchPhase.Ended)
						trackAimSelectInc = false;
				}
				if (inputManag.isMac() || inputManag.isWindows()) {
					inc = 90f * (pos.y - aimSelectIncRectOrginal.center.y - aimSelectIncRectOrginal.height / 2) / aimSelectIncRectOrginal.height;
					Debug.Log("Aim Inc: " + inc);
					guiSetPitchAngle(-inc);
				}
			}
		}
		
		/// <summary>
		/// Maps pointer offset from the control centre to a tip offset of ballRadius * offset /
		/// radius, with y inverted, where radius is half the rect diagonal. For a 256-pixel square,
		/// radius ≈ 181, so 90 px right gives about 0.5 r before the axisLimit clamp.
		/// </summary>
		public void showAimSelect() {
			float radius = Mathf.Sqrt(aimSelectRect.height / 2 * aimSelectRect.height / 2 + aimSelectRect.width / 2 * aimSelectRect.width / 2);
			Vector2 pos = inputManag.getPosition();
			if (aimSelectRect.Contains(pos)) {
				if (inputManag.isIOS() || inputManag.isAndroid()) {
					if (Vector2.Distance(aimSelectRect.center, pos) <= radius) {
						if (Input.touches[0].phase == TouchPhase.Began)
							trackAimSelect = true;
						if (Input.touches[0].phase == TouchPhase.Moved && trackAimSelect) {
							setUserEnteredFlag(true);
							setAimSelectPointsXUserEntered(ballRadius * (pos.x - aimSelectRect.center.x) / radius);
							setAimSelectPointsYUserEntered(-ballRadius * (pos.y - aimSelectRect.center.y) / radius);
						}
						if (Input.touches[0].phase == TouchPhase.Ended)
							trackAimSelect = false;
					}
				}
				if (inputManag.isMac() || inputManag.isWindows()) {
					setUserEnteredFlag(true);
					setAimSelectPointsXUserEntered(ballRadius * (pos.x - aimSelectRect.center.x) / radius);
					setAimSelectPointsYUserEntered(-ballRadius * (pos.y - aimSelectRect.center.y) / radius);
				}
			}
		}
		
		/// <summary>
		/// Example at 1920×1080: the allowed region is x 274, y 180, width ≈ 1371.4 and height 900.
		/// The remaining rects are fixed pixel sizes placed from the screen edges.
		/// </summary>
		public void initGuiRect() {
			int width = Screen.width;
			int height = Screen.height;
			guiAllowedMoveRect = new Rect(width / 7, height / 6, width - width / 3.5f, height - height / 6);
			guiRects = (UnityScript.Lang.Array)(System.Array)new Rect[GUI_ITEM_CNT];
			aimSelectRect = new Rect();
			aimSelectIncRect = new Rect();
			aimSelectIncRectOrginal = new Rect();
			guiRects[GUI_UNDO_IND] = new Rect(width - 120, 100, 100, 40);
			guiRects[GUI_RESET_IND] = new Rect(width - 120, 160, 100, 40);
			guiRects[GUI_SIM_SPEED_UP_IND] = new Rect(width - 120, 220, 100, 40);
			guiRects[GUI_MENU_IND] = new Rect(width - 70, 10, 50, 50);
			guiRects[GUI_AIM_POINT_IND] = new Rect(width - 120, 300, 100, 80);
			guiRects[GUI_SHOOT_IND] = new Rect(width - 120, 500, 100, 80);
			guiRects[GUI_POWER_IND] = new Rect(10, height - 350, 100, 300);
			guiRects[GUI_MOVE_IND] = new Rect(10, 100, 100, 40);
			powerBarRect = (Rect)guiRects[GUI_POWER_IND];
			aimSelectRect = new Rect(width - 300 - 120, height - 280, 256, 256);
			aimSelectIncRect = new Rect(width - 550 - 120 - 20, height - 300, 84, 290);
			guiRects[GUI_AIM_SELECT_IND] = aimSelectRect;
			guiRects[GUI_AIM_SELECT_INC_IND] = aimSelectIncRect;
		}
		
		/// <summary>
		/// Ignored on AI turns. It records the shot with aim normalised by the cue-ball radius and
		/// pitch sign-flipped, then fires along the current cue direction.
		/// </summary>
		public void guiShoot() {
			if (getGamePly().isAiTurn())
				return;
			CShootParams shootParams = gamePly.getUserShootParams();
			shootParams.force = powerRatio;
			shootParams.aimX = getAimSelectPointsX() / getCueBallRadius();
			shootParams.aimY = getAimSelectPointsY() / getCueBallRadius();
			shootParams.aimPitch = -cuePitchOffsetAngle;
			shootParams.prevShotTime = forceTime;
			shootParams.curShotTime = Time.time;
			makeShoot(powerRatio, getCueDirection(cueStick.transform));
			powerRatioLast = powerRatio;
			isShootMade = true;
		}
		
		public void guiReset() {
			placeBalls(false);
		}
		
		public void guiUndo() {
			placeBalls(true);
		}
		
		/// <summary>
		/// Toggles between normal speed and five times speed.
		/// </summary>
		public void guiSpeedUpX5() {
			if (simSpeed <= 1)
				setSimSpeed(5.0f);
			else
				setSimSpeed(1.0f);
		}
		
		public void guiSetDefaultSpeed() {
			setSimSpeed(1.0f);
		}
		
		public float guiGetSpeedUpX5() {
			return simSpeed;
		}
		
		public bool guiGetMoveActive() {
			return moveEn;
		}
		
		public void guiSetMoveActive(bool en) {
			moveEn = en;
		}
		
		/// <summary>
		/// Move mode is a simulated held "m" key, which Update and rotateCamCueFromUser read.
		/// </summary>
		public void guiMove() {
			if (!moveEn)
				inputManag.setKeyPressed("m");
			else
				inputManag.resetKey("m");
			moveEn = !moveEn;
		}
		
		public void guiSpin() {
			inputManag.setKeyPressed("e");
		}
		
		public void guiSpinDisable() {
			inputManag.resetKey("e");
		}
		
		public bool guiGetSpinEn() {
			return inputManag.getKey("e");
		}
		
		public bool guiGetMoveEn() {
			if (!simEnded)
				return false;
			if (gamePly.isAiTurn())
				return false;
			return gamePly.isMoveAllowed(ballStore.getCueBallPosition(), getCueBallRadius());
		}
		
		/// <summary>
		/// Clamps only the upper end, to 1.
		/// </summary>
		public void guiSetPowerRatio(float ratio) {
			if (ratio > 1) {
				ratio = 1;
				Debug.Log("Power is autoadjusted");
			}
			powerRatio = ratio;
		}
		
		public void guiSetPitchAngle(float pitch) {
			userEnteredCuePitchOffsetAngle = -pitch;
		}
		
		public float getUserEnteredPitchAngle() {
			return userEnteredCuePitchOffsetAngle;
		}
		
		public void setUserEnteredPitchAngle(float ang) {
			userEnteredCuePitchOffsetAngle = ang;
		}
		
		/// <summary>
		/// Time.timeScale outlasts the scene, so it is reset before scene 0 loads.
		/// </summary>
		public void guiMenu() {
			setSimSpeed(1f);
			Application.LoadLevel(0);
		}
		
		public bool guiGetShowControlsEn() {
			if (gamePly.isAiTurn() || !simEnded)
				return false;
			if (gamePly.isRemotePlayer())
				return false;
			return guiInputEnable;
		}
		
		public bool guiGetShowControlsEnFastForward() {
			return true;
		}
		
		/// <summary>
		/// Available only in single player, at rest, on a non-AI turn and after at least one shot.
		/// </summary>
		public bool guiGetUndoEn() {
			if (gamePly.isAiTurn() || !simEnded)
				return false;
			if (gamePly.getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER)
				return gamePly.getShootCountFromStart() > 0;
			return false;
		}
		
		public bool guiIsShootEnded() {
			return isShootMade;
		}
		
		public void guiResetShootEnded() {
			isShootMade = false;
		}
		
		public void setPeriodicGuiEn(bool en) {
			onPeriodicGuiEn = en;
		}
		
		public bool getPeriodicGuiEn() {
			return onPeriodicGuiEn;
		}
		
		public void setShotStickShowing(bool en) {
			shotStickShowing = en;
		}
		
		public bool getShotStickShowing() {
			return shotStickShowing;
		}
		
		public void OnGUI() {
			if (!onPeriodicGuiEn)
				return;
			if (inputManag.getKey("e")) {
				showAimSelect();
				if (!guiGetTopView())
					showAimSelectInc();
			}
			if (getGamePly().isLocalPlayer() && shotStickShowing)
				showCuePower();
			gamePly.onGUI();
		}
		
		public void OnMouseDown() {
		}
		
		public bool checkBallRest(Rigidbody ball) {
			float linear = ball.velocity.sqrMagnitude;
			float angular = ball.angularVelocity.sqrMagnitude;
			return linear < BALL_REST_LINEAR_VEL_SQR_MAG && angular < BALL_REST_LINEAR_ANG_SQR_MAG;
		}
		
		/// <summary>
		/// Jump is the height of the cue ball's centre above its rest height plus one radius, so it
		/// is positive only after a rise of more than a radius. maxJump keeps the largest rise in
		/// radii.
		/// </summary>
		public bool checkCueBallJump() {
			Rigidbody cueBall = ballStore.getRigidBody(ballStore.getCueBallInd());
			if (ballY < 0)
				return false;
			float jump = cueBall.transform.localPosition.y - (ballY + ballRadius);
			if (maxJump <= jump / ballRadius)
				maxJump = jump / ballRadius;
			return jump > 0;
		}
		
		/// <summary>
		/// Only balls that were in play before the shot and are still active are tested; margins
		/// extend past the table collider bounds on every axis.
		/// </summary>
		public bool checkBallOutofTable(int ball_no) {
			if (!ballStore.balls[ball_no].ballInitPose.activeBeforeShoot)
				return false;
			if (!ballStore.isBallActive(ball_no))
				return false;
			Rigidbody ball = ballStore.getRigidBody(ball_no);
			Vector3 pos = ball.transform.position;
			Vector3 tableSize = table.collider.bounds.size;
			if (pos.y < table.position.y - BALL_CHECK_LOW_Y_FROM_TABLE) {
				Debug.Log("LY y: " + ball.transform.position.y + " table pos.y: " + table.position.y);
				return true;
			}
			if (pos.y > table.position.y + BALL_CHECK_HIGH_Y_FROM_TABLE) {
				Debug.Log("HY");
				return true;
			}
			if (pos.x < table.position.x - tableSize.x * 0.5f - BALL_CHECK_LOW_X_FROM_TABLE) {
				Debug.Log("LX");
				return true;
			}
			if (pos.x > table.position.x + tableSize.x * 0.5f + BALL_CHECK_HIGH_X_FROM_TABLE) {
				Debug.Log("HX");
				return true;
			}
			if (pos.z < table.position.z - tableSize.z * 0.5f - BALL_CHECK_LOW_Z_FROM_TABLE) {
				Debug.Log("LZ");
				return true;
			}
			if (pos.z > table.position.z + tableSize.z * 0.5f + BALL_CHECK_HIGH_Z_FROM_TABLE) {
				Debug.Log("HZ");
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Reports the first jump of a simulation; after that, maxJump is zeroed on every step.
		/// </summary>
		public void handleCueBallJump() {
			if (reportJumpOnlyOncePerSim == 0) {
				if (checkCueBallJump()) {
					gamePly.onCueBallJump();
					reportJumpOnlyOncePerSim = 1;
				}
			} else {
				maxJump = 0;
			}
		}
		
		/// <summary>
		/// Handles out-of-table balls on every call: object balls are removed, and the cue ball is
		/// stopped and flagged for restore. The method returns true only when every active ball is
		/// below both rest thresholds.
		/// </summary>
		public bool checkSimulationEnd() {
			for (int i = 0; i < ballStore.ballCount; i++) {
				if (checkBallOutofTable(i)) {
					Debug.Log(">>>>>>>>>>>>>> Ball out of table");
					gamePly.onBallOutOfTable(i);
					if (i != ballStore.cueBallInd) {
						removeBallFromGame(ballStore.getRigidBody(i));
					} else {
						freezeBall(i);
						Debug.Log("CueBall Freezed");
						cueBallRestore = true;
					}
				}
			}
			for (int i = 0; i < ballStore.ballCount; i++) {
				if (ballStore.isBallActive(i) && !checkBallRest(ballStore.getRigidBody(i)))
					return false;
			}
			return true;
		}
		
		/// <summary>
		/// Kinematic balls are skipped.
		/// </summary>
		public void freezeBall(int ind) {
			if (ballStore.getRigidBody(ind).isKinematic)
				return;
			ballStore.getRigidBody(ind).velocity = Vector3.zero;
			ballStore.getRigidBody(ind).angularVelocity = Vector3.zero;
		}
		
		public bool guiGetTurnChangeDetectSignal() {
			return guiTurnChangeDetectSignal;
		}
		
		public void guiSetTurnChangeDetectSignal(bool val) {
			guiTurnChangeDetectSignal = val;
		}
		
		/// <summary>
		/// For a flagged cue ball, pool respots it at the nearest free place found from the respot
		/// point, while carom only clears the flag. An unflagged cue ball is snapped to the resting
		/// height.
		/// </summary>
		public void restoreCueBall() {
			if (cueBallRestore) {
				if (isPoolType()) {
					Vector3 pos = getRoomAround(reSpotPos);
					restoreBallToPos(ballStore.getCueBallInd(), pos);
				}
				cueBallRestore = false;
			} else {
				Transform cueBallTransform = ballStore.getRigidBody(ballStore.getCueBallInd()).transform;
				Vector3 pos = cueBallTransform.position;
				pos.y = reSpotPos.y;
				cueBallTransform.position = pos;
			}
		}
		
		/// <summary>
		/// Stops the balls, restores the cue ball and stores positions before the rules see the end
		/// of the shot. modifyState archives the aim as undo data and clears it. It also clears the
		/// shot state, the spin key and the power drag, and re-arms shot messages.
		/// </summary>
		public void endSimulation(bool modifyState) {
			for (int i = 0; i < ballStore.ballCount; i++)
				freezeBall(i);
			restoreCueBall();
			ballStore.storeLastPositionofAllBalls();
			applyForce = 0;
			forceCnt = 0;
			forceApplied = false;
			cuePitchOffsetAngle = 0;
			raisedCue = false;
			cueTipOffsetCnt = 0;
			showCue(true);
			if (modifyState) {
				aimPointXPrev = aimPointXUserEntered;
				aimPointYPrev = aimPointYUserEntered;
				aimIncPrev = userEnteredCuePitchOffsetAngle;
				aimPointX = 0;
				aimPointY = 0;
				aimPointXUserEntered = 0;
				aimPointYUserEntered = 0;
				userEnteredCuePitchOffsetAngle = 0;
			}
			gamePly.onShootEnd();
			placeCue();
			reportJumpOnlyOncePerSim = 0;
			simEnded = true;
			simEndedTime = Time.time;
			ballStore.onSimEnded();
			getGameCtrlScript().SendMessage("ResetPowerCuePos");
			inputManag.resetKey("e");
			cueTrack = false;
			shotPerMessage = true;
		}
		
		public void startCueToCase() {
			cueCasePlacementEn = 1;
			cueCaseTimeScale = 0;
		}
		
		public void rotateCamYaw(float angle, Vector3 targetPos) {
			transform.RotateAround(targetPos, Vector3.up, angle);
		}
		
		/// <summary>
		/// The pitch is the angle between the camera's up and world up. Rotations that would take
		/// it below 5° or above 85° are refused; for example, at 20° an input of 16 is refused.
		/// </summary>
		public void rotateCamPitch(float angle) {
			Vector3 cueDir = getCueDirection(cueStick.transform);
			Vector3 axis = Vector3.Cross(cueDir, Vector3.up);
			Vector3 camUp = transform.TransformDirection(Vector3.up);
			camUp.Normalize();
			float currentPitch = Mathf.Acos(Vector3.Dot(camUp, Vector3.up)) * Mathf.Rad2Deg;
			if (currentPitch - angle < 5)
				return;
			if (currentPitch - angle > 85)
				return;
			transform.RotateAround(camRotationPositionOrigin, axis, angle);
		}
		
		/// <summary>
		/// A positive dist moves away from the target. The move is refused if it would bring the
		/// camera within 1.5 units or push the tracked distance past 1.5 * 8 = 12.
		/// </summary>
		public void moveCamToTargetPos(float dist, Vector3 targetPos) {
			Vector3 toTarget = targetPos - transform.position;
			if (toTarget.magnitude + dist < 1.5f)
				return;
			toTarget.Normalize();
			if (camToTargetDistance + dist > 1.5f * CAM_TO_TARGET_DEFAULT_RADIS)
				return;
			camToTargetDistance += dist;
			transform.position = transform.position + -dist * toTarget;
		}
		
		/// <summary>
		/// Lerps the camera over one second from the stored start pose; it returns true when there
		/// is nothing to do or the lerp has finished.
		/// </summary>
		public bool moveCamToTargetTrasform() {
			if (!startInterpEn)
				return true;
			bool done;
			float t = Time.time - interpStartTime;
			if (t >= 1f) {
				t = 1f;
				done = true;
				startInterpEn = false;
			} else {
				done = false;
			}
			transform.rotation = Quaternion.Lerp(interpTransformFrom.rotation, interpTransformTo.rotation, t);
			transform.position = Vector3.Lerp(interpTransformFrom.position, interpTransformTo.position, t);
			return done;
		}
		
		public void startCamInterp() {
		}
		
		/// <summary>
		/// Skipped on AI turns. The view direction is pitched down by the default pitch (y = -tan
		/// 20° ≈ -0.364 before normalising). In top view the distance is the table width times the
		/// matching offset; otherwise the target is raised by camYOffset and camToTargetDistance is
		/// used.
		/// </summary>
		public void initCam(Vector3 targetPos, Vector3 cueDir) {
			Vector3 viewDir = cueDir;
			viewDir.y = -Mathf.Tan(Mathf.Deg2Rad * CAM_TO_TARGET_DEFAULT_PITCH);
			viewDir.Normalize();
			Vector3 tableSize = camDist * table.collider.bounds.size;
			float dist = 0;
			if (gamePly.isAiTurn())
				return;
			if (guiGetTopView()) {
				if (isPoolType()) {
					if (inputManag.getKey("m"))
						dist = tableSize.x * TOP_VIEW_OFFSET_POOL;
					else
						dist = tableSize.x * INIT_CAM_VIEW_OFFSET_POOL;
				} else if (isCaromType()) {
					if (inputManag.getKey("m"))
						dist = tableSize.x * TOP_VIEW_OFFSET_CAROM;
					else
						dist = tableSize.x * INIT_CAM_VIEW_OFFSET_CAROM;
				}
			} else {
				targetPos.y = targetPos.y + camYOffset;
				dist = camToTargetDistance;
			}
			if (!useCamInterp) {
				transform.position = targetPos - viewDir * dist;
				transform.LookAt(targetPos);
			} else {
				interpTransformFrom.position = transform.position;
				interpTransformFrom.rotation = transform.rotation;
				interpTransformTo.position = targetPos - viewDir * dist;
				interpTransformTo.LookAt(targetPos);
				interpStartTime = Time.time;
				startInterpEn = true;
			}
		}
		
		public Vector3 getCamLookDir() {
			return transform.TransformDirection(new Vector3(0, 0, 1));
		}
		
		public Vector3 getCamPos() {
			return transform.position;
		}
		
		/// <summary>
		/// Points from the cue ball toward the store's other ball, turned by a random angle within
		/// ±3° except on the first shot; +x is the default when there is no other ball. The result
		/// is always horizontal.
		/// </summary>
		public Vector3 getCamCueDir() {
			Vector3 dir;
			if (ballStore.getOtherBallNo() == -1) {
				dir = new Vector3(1, 0, 0);
			} else {
				dir = ballStore.getOtherBall().transform.position - ballStore.getCueBallRigidBody().position;
				float jitter;
				if (gamePly.isFirstShoot())
					jitter = 0;
				else
					jitter = UnityEngine.Random.Range(-3f, 3f);
				Quaternion rot = Quaternion.AngleAxis(jitter, Vector3.up);
				dir = rot * dir;
			}
			dir.y = 0;
			dir.Normalize();
			return dir;
		}
		
		/// <summary>
		/// Resets trans to the origin and rotates it by desiredAngle about the horizontal axis
		/// across currDir. It returns the flattened currDir pitched by that angle and overwrites
		/// trans.
		/// </summary>
		public Vector3 findDesiredDirection(Vector3 tipPos, Vector3 currDir, float desiredAngle) {
			Vector3 axis = Vector3.Cross(Vector3.up, currDir);
			axis.Normalize();
			Vector3 flatDir = new Vector3(currDir.x, 0, currDir.z);
			flatDir.Normalize();
			trans.position = Vector3.zero;
			trans.rotation = Quaternion.identity;
			trans.RotateAround(Vector3.zero, axis, desiredAngle);
			flatDir = trans.TransformDirection(flatDir);
			return flatDir;
		}
		
		/// <summary>
		/// The cue ball's collider is disabled and the ball made kinematic only for the cast, then
		/// restored. The ray starts 0.001 ahead of the cue transform and runs back along the
		/// pitched cue for its length. A hit records how far the obstacle top is above the hit
		/// point, and the negative angle needed to clear it; cushions use bantColliderY.
		/// </summary>
		public CObstacleIntersect findCueObstacleIntersect() {
			RaycastHit hit;
			if (xintersect == null)
				xintersect = new CObstacleIntersect();
			xintersect.reset();
			Rigidbody cueBall = ballStore.getCueBallRigidBody();
			bool colliderWasEnabled = cueBall.collider.enabled;
			bool wasKinematic = cueBall.isKinematic;
			cueBall.collider.enabled = false;
			cueBall.isKinematic = true;
			Vector3 dir = getCueDirection(cueStick.transform);
			dir *= -1f;
			Vector3 tipPos = cueStick.transform.position + dir * (cueStickLen * 0 - 0.001f);
			dir = findDesiredDirection(tipPos, -dir, -userEnteredCuePitchOffsetAngle);
			dir *= -1f;
			if (Physics.Raycast(tipPos, dir, out hit, cueStickLen) && hit.collider != null) {
				Vector3 hitPoint = hit.point;
				if (hitPoint.y <= hit.collider.bounds.max.y) {
					xintersect.dist = hit.collider.bounds.max.y - hitPoint.y;
					hitPoint.y = hit.collider.bounds.max.y;
					if (hit.collider.name.Contains("BantCollider") || hit.collider.name.Contains("Rail")) {
						hitPoint.y = bantColliderY;
						xintersect.dist = hit.collider.bounds.max.y - hitPoint.y;
					}
					Vector3 toHit = hitPoint - tipPos;
					toHit.Normalize();
					float dot = Vector3.Dot(toHit, dir);
					if (dot >= -1 && dot <= 1) {
						float angle = Mathf.Acos(Vector3.Dot(toHit, dir));
						angle *= Mathf.Rad2Deg;
						xintersect.ang = -angle;
					}
				}
			}
			cueBall.collider.enabled = colliderWasEnabled;
			cueBall.isKinematic = wasKinematic;
			return xintersect;
		}
		
		/// <summary>
		/// Copies the user-entered aim and pitch into the effective values, with clamping, unless a
		/// shot is pending, which freezes them for the delay.
		/// </summary>
		public float cueStickAutoTipAdjust() {
			aimYAutoAdjustVal = 0;
			if (!forceApplyReq) {
				float aimY = getAimSelectPointsYUserEntered();
				float aimX = getAimSelectPointsXUserEntered();
				setAimSelectPointsY(aimY);
				setAimSelectPointsX(aimX);
				cuePitchOffsetAngle = userEnteredCuePitchOffsetAngle;
			}
			return 0;
		}
		
		/// <summary>
		/// In a user-entered side view, the obstacle incline is added to the pitch, and a positive
		/// result is clamped to 0. In automatic mode, aimY is raised by half the obstacle depth
		/// until the incline is under maxIncline, widening maxIncline by 2° whenever aimY reaches
		/// the limit. It gives up after five tries.
		/// </summary>
		public float cueStickAutoTipAdjustNew() {
			float adjustStep = 0.1f * ballRadius;
			float maxIncline = 10f;
			CObstacleIntersect obstacle;
			int tries = 0;
			aimYAutoAdjustVal = 0;
			if (forceApplyReq)
				return 0;
			Vector3 camDir = getCamLookDir();
			Vector3 camPos = transform.position;
			float aimY = getAimSelectPointsYUserEntered();
			float aimX = getAimSelectPointsXUserEntered();
			float pitch = userEnteredCuePitchOffsetAngle;
			setAimSelectPointsY(aimY);
			setAimSelectPointsX(aimX);
			bool userEntered = getUserEnteredFlag();
			if (!guiGetTopView()) {
				if (userEntered) {
					obstacle = findCueObstacleIntersect();
					float incline = obstacle.ang;
					Debug.Log("Incline: " + incline);
					if (incline != 0) {
						cuePitchOffsetAngle = userEnteredCuePitchOffsetAngle + incline;
						if (-cuePitchOffsetAngle < 0)
							cuePitchOffsetAngle = 0;
					} else {
						cuePitchOffsetAngle = userEnteredCuePitchOffsetAngle;
					}
				} else {
					for (;;) {
						obstacle = findCueObstacleIntersect();
						float incline = obstacle.ang;
						float dist = obstacle.dist;
						if (-incline >= maxIncline) {
							if (dist <= 0.0001f)
								dist = 2 * adjustStep;
							aimY += dist * 0.5f;
							if (aimY >= axisLimit)
								maxIncline += 2f;
							setAimSelectPointsY(aimY);
							if (!gamePly.isAiTurn()) {
								if (!guiGetTopView())
									placeCueFromCam();
							} else {
								placeCueFromDir(lastComputedParam.cueBalldir);
							}
							tries++;
							if (tries >= 5)
								return 0;
						} else {
							if (incline != 0) {
								cuePitchOffsetAngle = userEnteredCuePitchOffsetAngle + incline;
								if (-cuePitchOffsetAngle < 0)
									cuePitchOffsetAngle = 0;
							} else {
								cuePitchOffsetAngle = userEnteredCuePitchOffsetAngle;
							}
							break;
						}
					}
				}
			}
			lastCamDir = camDir;
			lastCamPos = camPos;
			lastYEntered = aimY;
			lastXEntered = aimX;
			lastPitchEntered = pitch;
			return 0;
		}
		
		/// <summary>
		/// Kinematic balls are skipped, so a second call on the same ball changes nothing.
		/// </summary>
		public void removeBallFromGame(Rigidbody ball) {
			if (ball.isKinematic)
				return;
			ball.collider.enabled = false;
			ball.renderer.enabled = false;
			ball.velocity = Vector3.zero;
			ball.angularVelocity = Vector3.zero;
			ball.isKinematic = true;
		}
		
		/// <summary>
		/// The ball is kinematic while it is teleported, then released with zero velocity;
		/// visibility and collision follow its pre-shot state.
		/// </summary>
		public void restoreBallBeforeShoot(int ball_no) {
			Rigidbody ball = ballStore.getRigidBody(ball_no);
			ball.isKinematic = true;
			ball.transform.position = ballStore.getInitPose(ball_no).shootPosition;
			ball.transform.rotation = ballStore.getInitPose(ball_no).shootRotation;
			ball.collider.enabled = ballStore.getInitPose(ball_no).activeBeforeShoot;
			ball.renderer.enabled = ballStore.getInitPose(ball_no).activeBeforeShoot;
			ball.isKinematic = false;
			ball.velocity = Vector3.zero;
			ball.angularVelocity = Vector3.zero;
		}
		
		/// <summary>
		/// Restores the load-time pose and re-enables the ball; velocities are left as they are.
		/// </summary>
		public void restoreBallInitial(int ball_no) {
			ballStore.getRigidBody(ball_no).transform.position = ballStore.getInitPose(ball_no).position;
			ballStore.getRigidBody(ball_no).transform.rotation = ballStore.getInitPose(ball_no).rotation;
			ballStore.getRigidBody(ball_no).collider.enabled = true;
			ballStore.getRigidBody(ball_no).renderer.enabled = true;
			ballStore.getRigidBody(ball_no).isKinematic = false;
		}
		
		public void restoreBallToPos(int ball_no, Vector3 pos) {
			ballStore.getRigidBody(ball_no).transform.position = pos;
			ballStore.getRigidBody(ball_no).collider.enabled = true;
			ballStore.getRigidBody(ball_no).renderer.enabled = true;
			ballStore.getRigidBody(ball_no).isKinematic = false;
			ballStore.getRigidBody(ball_no).velocity = Vector3.zero;
			ballStore.getRigidBody(ball_no).angularVelocity = Vector3.zero;
		}
		
		/// <summary>
		/// The ball number comes from the collider's name, and 0 is the cue ball. If the pocketing
		/// happens at rest on a human turn, the cue ball is respotted at once. Other balls are
		/// looked up by number as a store index. Negative numbers are ignored.
		/// </summary>
		public void notifyHoleCollision(Collision theCollision) {
			int ballNo = lib.getBallNoFromName(theCollision.other.name);
			if (ballNo == 0) {
				cueBallRestore = true;
				removeBallFromGame(ballStore.getCueBallRigidBody());
				soundManag.onBallDropPacket(theCollision);
				gamePly.onBallToHoleHit(theCollision);
				if (simEnded && !gamePly.isAiTurn())
					restoreCueBall();
			} else if (ballNo > 0) {
				removeBallFromGame(ballStore.getRigidBody(ballNo));
				soundManag.onBallDropPacket(theCollision);
				gamePly.onBallToHoleHit(theCollision);
			}
		}
		
		public void notifyRailCollision(Collision theCollision) {
			int ballNo = lib.getBallNoFromName(theCollision.other.name);
			if (ballNo >= 0) {
				gamePly.onBallToRailHit(theCollision);
				soundManag.onBallToRailHit(theCollision);
			}
		}
		
		public void notifyRailCollisionExit(Collision theCollision) {
			int ballNo = lib.getBallNoFromName(theCollision.other.name);
			if (ballNo >= 0)
				gamePly.onBallToRailHitExit(theCollision);
		}
		
		/// <summary>
		/// Halves horizontal speed and sets a downward y of half the previous speed; for example
		/// (2, 0, 0) becomes (1, -1, 0).
		/// </summary>
		public void notifyCircleCollision(Collision theCollision) {
			ContactPoint[] contacts = theCollision.contacts;
			for (int i = 0; i < contacts.Length; i++) {
				int ballNo = lib.getBallNoFromName(contacts[i].otherCollider.name);
				if (ballNo >= 0) {
					Rigidbody ball = contacts[i].otherCollider.rigidbody;
					Vector3 vel = ball.velocity;
					if (!ball.isKinematic)
						ball.velocity = new Vector3(0.5f * vel.x, -vel.magnitude * 0.5f, 0.5f * vel.z);
				}
			}
		}
		
		/// <summary>
		/// Plays a sound for each ball contact, but reports the collision to the rules only once.
		/// </summary>
		public void notifyBallCollision(Collision theCollision) {
			bool ballHit = false;
			ContactPoint[] contacts = theCollision.contacts;
			for (int i = 0; i < contacts.Length; i++) {
				int ballNo = lib.getBallNoFromName(contacts[i].otherCollider.name);
				if (ballNo >= 0) {
					soundManag.onBallToBallHit(theCollision);
					ballHit = true;
				}
			}
			if (ballHit)
				gamePly.onBallToBallHit(theCollision);
		}
		
		public void drawCueShootDirection() {
			if (inputManag.getKeyDown("c"))
				curDirShow = !curDirShow;
			if (!curDirShow)
				return;
			Vector3 dir = getCueDirection(cueStick.transform);
			CCueIntersection intersection = findCueAndCueBallIntersection(dir);
			drawDebugLine(0, true, intersection.point, intersection.point + dir * 10.0f);
		}
		
		public void placeGuideBall(Vector3 pos) {
			guideBall.renderer.transform.position = pos;
		}
		
		/// <summary>
		/// Messages the controller only when the aimed-at ball changes.
		/// </summary>
		public void setBallHitted(int no) {
			if (ballHittedByCue != no)
				getGameCtrlScript().SendMessage("OnBallHitted", no.ToString());
			ballHittedByCue = no;
		}
		
		public int getBallHitted() {
			return ballHittedByCue;
		}
		
		public void setEnableLineRenderers(bool val) {
			lineRenderer1.enabled = val;
			lineRenderer2.enabled = val;
			vectorLines[0].active = val;
			vectorLines[1].active = val;
		}
		
		/// <summary>
		/// The first line runs from the cue ball to one radius short of the ghost-ball centre. For
		/// ball hits, the second line runs along the object ball's path and is shorter for thinner
		/// cuts. Example with guide value 1: a 40° cut gives Lerp(2.25, 8, 0.5) = 5.125 radii, and
		/// cuts of 80° or more give 2.25. Rail hits draw a fixed seven-radius rebound line.
		/// </summary>
		public void drawGuideLines(bool en, CBallHitInfo hitInfo) {
			if (!en) {
				setEnableLineRenderers(false);
				guideBall.renderer.enabled = false;
				return;
			}
			if (hitInfo != null)
				en = en && hitInfo.hittedObject;
			if (!en) {
				setEnableLineRenderers(false);
				guideBall.renderer.enabled = false;
				return;
			}
			setEnableLineRenderers(true);
			guideBall.renderer.enabled = true;
			Vector3 dir = hitInfo.hitOrigin - hitInfo.from;
			dir.y = 0;
			dir.Normalize();
			drawLine(vectorLines[0], hitInfo.from, hitInfo.hitOrigin - dir * ballRadius, debugLineWidth, debugLineWidth, Color.white, Color.white);
			if (!hitInfo.railHit) {
				Vector3 normal = hitInfo.hitNormal;
				normal.y = 0;
				normal.Normalize();
				Vector3 shotDir = hitInfo.hitOrigin - hitInfo.from;
				shotDir.y = 0;
				shotDir.Normalize();
				float cutAngle = Mathf.Abs(Mathf.Acos(Vector3.Dot(-normal, shotDir)) * Mathf.Rad2Deg);
				if (cutAngle > 80)
					cutAngle = 80f;
				float lineLen = Mathf.Lerp(2.25f, 8f * getCueGuideLine(), 1f - cutAngle / 80f);
				drawLine(vectorLines[1], hitInfo.hitPoint - 1 * ballRadius * normal, -lineLen * ballRadius * normal + hitInfo.hitPoint, debugLineWidth, debugLineWidthEndForSecondStage, Color.white, Color.white);
				handleShootAllowance(hitInfo.ballHitted);
			} else {
				drawLine(vectorLines[1], hitInfo.hitOrigin + ballRadius * hitInfo.cueBallDir, 7 * ballRadius * hitInfo.cueBallDir + hitInfo.hitOrigin, debugLineWidth, debugLineWidthEndForSecondStage, Color.white, Color.white);
				handleShootAllowance(-1);
			}
			placeGuideBall(hitInfo.hitOrigin);
		}
		
		/// <summary>
		/// Tints the ghost ball white or red, both at 0.8 alpha.
		/// </summary>
		public void guideBallCtrl(bool val) {
			if (guideBall == null)
				return;
			Color color;
			if (val) {
				guideBall.renderer.material.color = Color.white;
				color = guideBall.renderer.material.color;
				color.a = 0.8f;
				guideBall.renderer.material.color = color;
			} else {
				guideBall.renderer.material.color = Color.red;
				color = guideBall.renderer.material.color;
				color.a = 0.8f;
				guideBall.renderer.material.color = color;
			}
		}
		
		/// <summary>
		/// A ball the rules do not allow the player to hit turns the ghost ball red; rails count as
		/// allowed.
		/// </summary>
		public void handleShootAllowance(int no) {
			if (no < 0)
				guideBallCtrl(true);
			else if (getGamePly().isShotAllowed(no))
				guideBallCtrl(true);
			else
				guideBallCtrl(false);
		}
		
		public CBallHitInfo getLastHit() {
			return LastHitRet;
		}
		
		/// <summary>
		/// Disables the colliders of active balls that are level with or behind the cue ball along
		/// dir; a dot of dir with the ball-to-cue vector of 0 or more puts a ball there. Those
		/// balls are marked 1 so that unfilterBallsForHit can re-enable them.
		/// </summary>
		public int[] filterBallsForHit(Vector3 dir) {
			Vector3 cueBallPos = ballStore.getBallPosition(ballStore.getCueBallInd());
			int[] filtered = new int[ballStore.ballCount];
			for (int i = 0; i < ballStore.ballCount; i++) {
				filtered[i] = -1;
				if (!ballStore.isBallActive(i))
					continue;
				if (i != ballStore.getCueBallInd()) {
					Vector3 ballPos = ballStore.getBallPosition(i);
					Vector3 toCueBall = -ballPos + cueBallPos;
					toCueBall.Normalize();
					if (Vector3.Dot(dir, toCueBall) >= 0) {
						ballStore.getRigidBody(i).collider.enabled = false;
						filtered[i] = 1;
					}
				}
			}
			return filtered;
		}
		
		public void unfilterBallsForHit(int[] balls) {
			for (int i = 0; i < ballStore.ballCount; i++) {
				if (balls[i] == 1)
					ballStore.getRigidBody(i).collider.enabled = true;
			}
		}
		
		public bool isLimitBallUpVelocity() {
			return limitBallYVelocity;
		}
		
		/// <summary>
		/// Sphere-casts the cue ball up to 20 units, with cue-ball and rear-ball colliders off. The
		/// ghost position is the hit point plus one radius along the flattened normal. For a ball,
		/// the object ball goes along -normal and the cue ball along the perpendicular part of the
		/// aim; a rail reflects the aim. The result is stored in LastHitRet and drawn, and the
		/// method returns null.
		/// </summary>
		public CBallHitInfo findBallHitInfo(int ballInd, Vector3 dir) {
			RaycastHit hit;
			int ballNo = -1;
			bool hitSomething = false;
			CBallHitInfo info = new CBallHitInfo();
			bool railHit = false;
			Rigidbody cueBall = ballStore.getCueBallRigidBody();
			cueBall.collider.enabled = false;
			int[] filtered = filterBallsForHit(dir);
			Vector3 cueBallPos = ballStore.getBallPosition(ballStore.getCueBallInd());
			dir.y = 0;
			dir.Normalize();
			ballHitted = false;
			if (Physics.SphereCast(cueBallPos, ballRadius - ballRadisEpsilon, dir, out hit, 20.0f, -517)) {
				if (hit.collider.name.Contains("Rail")) {
					railHit = true;
					hitSomething = true;
				} else if (hit.collider.name.Contains("BantC")) {
					railHit = true;
					hitSomething = true;
				} else if (hit.collider != null) {
					ballNo = lib.getBallNoFromName(hit.collider.name);
					hitSomething = true;
					if (ballNo >= 0)
						ballHitted = true;
				}
				if (hitSomething) {
					Vector3 normal = hit.normal;
					normal.y = 0;
					normal.Normalize();
					info.from = cueBallPos;
					info.hitPoint = hit.point;
					info.hitNormal = normal;
					info.hitOrigin = hit.point + normal * ballRadius;
					Vector3 cueBallDir = dir;
					info.hittedObject = hitSomething;
					if (ballNo >= 0) {
						info.aimBallDir = -normal;
						Vector3 side = Vector3.Cross(-normal, cueBallDir);
						cueBallDir = Vector3.Cross(side, -normal);
						cueBallDir.Normalize();
						info.cueBallDir = cueBallDir;
						info.ballHitted = ballNo;
					} else if (railHit) {
						cueBallDir = Vector3.Reflect(cueBallDir, normal);
						cueBallDir.Normalize();
						Vector3 railPoint = hit.point;
						railPoint.y = cueBallPos.y;
						info.hitOrigin = railPoint + normal * ballRadius;
						info.cueBallDir = cueBallDir;
						info.railHit = true;
						info.ballHitted = -1;
					}
					setBallHitted(info.ballHitted);
				}
			}
			LastHitRet = info;
			drawGuideLines(showGuideLines, info);
			cueBall.collider.enabled = true;
			unfilterBallsForHit(filtered);
			return null;
		}
		
		/// <summary>
		/// Two-point LineRenderer used for the debug lines.
		/// </summary>
		public void drawLine(LineRenderer renderer, Vector3 from, Vector3 to, float startWidth, float endWidth, Color startColor, Color endColor) {
			renderer.SetPosition(0, from);
			renderer.SetPosition(1, to);
			renderer.SetWidth(startWidth, endWidth);
			renderer.SetColors(startColor, endColor);
		}
		
		public void createVectorLineRenderers() {
			vectorLines = new Vectrosity.VectorLine[2];
			vectorLines[0] = new Vectrosity.VectorLine("myline1", new Vector3[2], vectorLineMaterials[0], 5f);
			vectorLines[1] = new Vectrosity.VectorLine("myline2", new Vector3[2], vectorLineMaterials[1], 5f);
		}
		
		public void createCircle(int segments, Vector3 center, float radius) {
			vectorCircle = new Vectrosity.VectorLine("circle", new Vector3[segments + 1], vectorLineMaterials[0], 5f);
			vectorCircle.MakeCircle(center, radius, segments);
			vectorCircle.Draw3D();
		}
		
		/// <summary>
		/// Width scales with screen width relative to 1920, e.g. a width of 6 becomes 4 at 1280;
		/// the width and end-colour arguments are not used.
		/// </summary>
		public void drawLine(Vectrosity.VectorLine renderer, Vector3 from, Vector3 to, float startWidth, float endWidth, Color startColor, Color endColor) {
			if (renderer == vectorLines[0]) {
				renderer.material = vectorLineMaterials[0];
				renderer.lineWidth = lineWidth1 * (Screen.width / 1920f);
			} else {
				renderer.material = vectorLineMaterials[1];
				renderer.lineWidth = lineWidth2 * (Screen.width / 1920f);
			}
			renderer.points3[0] = from;
			renderer.points3[1] = to;
			renderer.color = startColor;
			renderer.Draw3D();
		}
		
		/// <summary>
		/// Distance in the xz plane from P to the line through A and B, computed as cross product
		/// over length; A and B must differ in x or z because that length is the divisor.
		/// </summary>
		public float pointToLineDistance(Vector3 A, Vector3 B, Vector3 P) {
			float len = Mathf.Sqrt((B.x - A.x) * (B.x - A.x) + (B.z - A.z) * (B.z - A.z));
			return Mathf.Abs((P.x - A.x) * (B.z - A.z) - (P.z - A.z) * (B.x - A.x)) / len;
		}
		
		public Texture2D getSolidBallTexture() {
			return solidBallTexture;
		}
		
		public Texture2D getStripBallTexture() {
			return stripBallTexture;
		}
		
		public Texture2D getWhiteBallTexture() {
			return whiteBallTexture;
		}
		
		public Texture2D getYellowBallTexture() {
			return yellowBallTexture;
		}
		
		public int getBallCount() {
			return ballStore.ballCount;
		}
		
		public CBallStore getBalls() {
			return ballStore;
		}
		
		public Collider[] getHoleColliders() {
			return holeColliders;
		}
		
		public Vector3[] getHoleAimPoints() {
			return holeAimPoints;
		}
		
		/// <summary>
		/// Holding key N (1 to 8) removes N balls from each group each frame.
		/// </summary>
		public void disActivatesBalls() {
			for (int cnt = 1; cnt <= 8; cnt++) {
				if (inputManag.getKey(cnt.ToString())) {
					disActivateStripBalls(cnt);
					disActivateSolidBalls(cnt);
				}
			}
		}
		
		/// <summary>
		/// Removes store indices 1 to cnt.
		/// </summary>
		public void disActivateSolidBalls(int cnt) {
			for (int i = 0; i < cnt && cnt <= 8; i++)
				removeBallFromGame(ballStore.getRigidBody(i + 1));
		}
		
		/// <summary>
		/// Eight-ball types only: removes store indices 9 to 8 + cnt when cnt is at most 7.
		/// </summary>
		public void disActivateStripBalls(int cnt) {
			E_GAME_TYPE type = getGamePly().getGameType();
			if (type != E_GAME_TYPE.GAME_TYPE_8_BALL && type != E_GAME_TYPE.GAME_TYPE_8_BALL_UK)
				return;
			for (int i = 0; i < cnt && cnt <= 7; i++)
				removeBallFromGame(ballStore.getRigidBody(i + 9));
		}
		
		public float getCueBallRendererRadius() {
			return ballRadius;
		}
		
		public float getCueBallRadius() {
			return 1f * cueBallRadius;
		}
		
		public void setPowerRatio(float ratio) {
			powerRatio = ratio;
		}
		
		/// <summary>
		/// Refused during a simulation. Power maps to cueStickSpeed = power * 10, and the shot is
		/// queued only if the contact test reports a result.
		/// </summary>
		public bool makeShoot(float powerR, Vector3 dir) {
			if (!simEnded)
				return false;
			cueStickSpeed = powerR * 10;
			cueForceDir = dir;
			CCueIntersection intersection = findCueAndCueBallIntersection(cueForceDir);
			if (intersection.result) {
				cueForcePos = intersection.point;
				onShoot();
				return true;
			}
			return false;
		}
		
		public Vector3 getCueDir() {
			return getCueDirection(cueStick.transform);
		}
		
		/// <summary>
		/// The first call captures the starting and target horizontal directions and the time; each
		/// call stores the parameters and poses the cue at the starting direction.
		/// </summary>
		public void makeAIShoot(CShootParams computedParam) {
			if (!aiShootStarted) {
				aiShootStarted = true;
				aiShootStartTime = Time.time;
				cueDirBeforeAiShoot = getCueDirection(cueStick.transform);
				cueDirBeforeAiShoot.y = 0;
				cueDirBeforeAiShoot.Normalize();
				cueDirAiShoot = computedParam.cueBalldir;
				cueDirAiShoot.y = 0;
				cueDirAiShoot.Normalize();
			}
			lastComputedParam = computedParam;
			adjustCueForAiShot(cueDirBeforeAiShoot, ballStore.getCueBallRigidBody().position);
		}
		
		/// <summary>
		/// AI aim values are in radii and are converted to world offsets; pitch is zeroed and the
		/// cue is placed behind cur_ball_pos along cueDir.
		/// </summary>
		public void adjustCueForAiShot(Vector3 cueDir, Vector3 cur_ball_pos) {
			setAimSelectPointsXUserEntered(lastComputedParam.aimX * ballRadius);
			setAimSelectPointsYUserEntered(lastComputedParam.aimY * ballRadius);
			cuePitchOffsetAngle = 0;
			userEnteredCuePitchOffsetAngle = 0;
			lastComputedParam.cueBalldir.y = 0;
			Transform pose = computeCueStickTransform(cueDir, cur_ball_pos);
			cueStick.transform.position = pose.position;
			cueStick.transform.rotation = pose.rotation;
			cuePitch(0);
			pose = cueYawPitchOffet(getAimSelectPointsXUserEntered(), getAimSelectPointsYUserEntered());
			cueStick.transform.position = pose.position;
		}
		
		public void interpCueDir(Vector3 dirForm, Vector3 dirTo, float factor) {
			if (factor >= 1) {
				adjustCueForAiShot(dirTo, ballStore.getCueBallRigidBody().position);
			} else {
				Vector3 dir = Vector3.Lerp(dirForm, dirTo, factor);
				adjustCueForAiShot(dir, ballStore.getCueBallRigidBody().position);
			}
		}
		
		/// <summary>
		/// Pulls the cue back along the AI direction by 3 radii * shot force * factor.
		/// </summary>
		public void interpCueTip(float factor) {
			Vector3 pos = -3 * getCueBallRadius() * lastComputedParam.force * factor * cueDirAiShoot + ballStore.getCueBallRigidBody().position;
			adjustCueForAiShot(cueDirAiShoot, pos);
		}
		
		/// <summary>
		/// Fires after sec seconds. Otherwise, for the AI, the cue turns over the first half of sec
		/// and is then pulled back; with sec 1.5 the turn finishes at 0.75 s. Local multiplayer
		/// floors the factor at range1, holds it in steps between range2 and range3 (advancing with
		/// rotStepPercent% chance), and snaps it to 1 past range3. Each step past range3 also has a
		/// 5-in-1000 chance of halving the shot time.
		/// </summary>
		public void makeDelayedAiShoot(float sec) {
			if (!aiShootStarted)
				return;
			if (Time.time - aiShootStartTime > sec) {
				makeShoot(lastComputedParam.force, lastComputedParam.cueBalldir);
				aiShootStarted = false;
				return;
			}
			float factor;
			if (!gamePly.getLocalMpGame()) {
				factor = (Time.time - aiShootStartTime) / (0.5f * sec);
				if (factor <= 1)
					interpCueDir(cueDirBeforeAiShoot, cueDirAiShoot, factor);
				else
					interpCueTip((Time.time + 0.5f - aiShootStartTime) / (0.75f * sec));
			} else {
				factor = (Time.time - aiShootStartTime) / (0.95f * sec * range3);
				if (factor < range1)
					factor = range1;
				else
					factor *= localMpCueRotationSpeed;
				if (factor >= range2 && factor <= range3) {
					if (UnityEngine.Random.Range(0, 100) < rotStepPercent)
						factorTemp = factor;
					else
						factorTemp = prevFactor;
				} else if (factor > range3) {
					factorTemp = 1;
					if (UnityEngine.Random.Range(0, 1000) < 5)
						localMpShotTime /= 2f;
				} else {
					factorTemp = factor;
				}
				interpCueDir(cueDirBeforeAiShoot, cueDirAiShoot, factorTemp);
				prevFactor = factorTemp;
			}
		}
		
		/// <summary>
		/// Line width is a tenth of the ball radius.
		/// </summary>
		public void drawDebugLine(int no, bool vis, Vector3 from, Vector3 to) {
			lineRendererDbg[no].enabled = vis;
			if (vis)
				drawLine(lineRendererDbg[no], from, to, 0.1f * ballRadius, 0.1f * ballRadius, Color.red, Color.red);
		}
		
		public void computeAndShowAIShoot(E_TARGET_BALL_TYPE ballType) {
			CShootParams shot = gamePly.getAiShoot(ballType);
			drawDebugLine(0, true, ballStore.getCueBallRigidBody().position, ballStore.getCueBallRigidBody().position + shot.cueBalldir * shot.aimDist);
		}
		
		public void computeAndShowAIRailShoot(E_TARGET_BALL_TYPE ballType) {
			CShootParams shot = gamePly.getAiRailShoot(ballType);
			drawLineTrace(shot.lineTrace);
		}
		
		/// <summary>
		/// Moves the cue-ball role to the next active index, wrapping around; it stays put if no
		/// other ball is active.
		/// </summary>
		public void switchCueBall() {
			int ind = ballStore.cueBallInd;
			for (int i = 0; i < ballStore.ballCount; i++) {
				ind++;
				ind %= ballStore.ballCount;
				if (ballStore.isBallActive(ind)) {
					ballStore.setCueBallInd(ind);
					Debug.Log("Next cueBall: " + ind);
					break;
				}
			}
		}
		
		public void debugLineAllEn(bool en) {
			for (int i = 0; i < lineRendererDbg.Length; i++)
				lineRendererDbg[i].enabled = en;
		}
		
		/// <summary>
		/// Hides all debug lines, then draws one per trace segment, so lineRendererDbg needs at
		/// least railCount entries.
		/// </summary>
		public void drawLineTrace(CLineTrace trace) {
			debugLineAllEn(false);
			for (int i = 0; i < trace.railCount; i++) {
				CLineTraceUnit unit = trace.getTrace(i);
				drawDebugLine(i, true, unit.from, unit.to);
			}
		}
		
		public void getLineTrace() {
			CLineTrace trace = gamePly.getLineTrace(getCueDirection(cueStick.transform), 5);
			drawLineTrace(trace);
		}
		
		public float getTableDiagonalLength() {
			Rect tableRect = gamePly.getTableParams();
			return Mathf.Sqrt(tableRect.height * tableRect.height + tableRect.width * tableRect.width);
		}
		
		public CGamePlay getGamePly() {
			return gamePly;
		}
		
		public CInput getInputManag() {
			return inputManag;
		}
		
		/// <summary>
		/// Top view only. It highlights the chosen hole red and the others white, and shows the
		/// halo over it.
		/// </summary>
		public void selectNominatedHole(Rigidbody hole, int no) {
			if (!guiGetTopView())
				return;
			currentHole = hole;
			for (int i = 0; i < 6; i++)
				holeColliders[i].rigidbody.renderer.material.color = Color.white;
			hole.renderer.material.color = Color.red;
			setNominatedBallEn(true, no);
		}
		
		public void resetSelectedBall() {
			currentHole = null;
			selectedHole = null;
			if (!isPoolType())
				return;
			for (int i = 0; i < 6; i++)
				holeColliders[i].rigidbody.renderer.material.color = Color.white;
			setNominatedBallEn(false, -1);
		}
		
		public Rigidbody getCurrentHole() {
			return currentHole;
		}
		
		public Rigidbody getSelectedHole() {
			return selectedHole;
		}
		
		/// <summary>
		/// Requires currentHole to be set by an earlier selection.
		/// </summary>
		public void setSelectedHole() {
			selectedHole = currentHole;
			gamePly.setNomintedHole(getHoleNo(selectedHole.name));
			setNominatedBallEn(true, getHoleNo(selectedHole.name));
		}
		
		/// <summary>
		/// Tries the digits 0 to 5 in order, so "HoleCollider3" gives 3; names without any of them
		/// give -1.
		/// </summary>
		public int getHoleNo(string name) {
			for (int i = 0; i < 6; i++) {
				if (name.Contains("" + i))
					return i;
			}
			return -1;
		}
		
		/// <summary>
		/// Un-projects the mouse at a depth of camera height minus hole height, which matches a
		/// top-down camera. It returns the first hole within 0.5 units in xz.
		/// </summary>
		public int findNearestHoleCollider() {
			Vector3 screenPos = Input.mousePosition;
			screenPos.z = transform.position.y - holeColliders[0].renderer.transform.position.y;
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
			worldPos.y = 0;
			for (int i = 0; i < 6; i++) {
				Vector3 holePos = holeColliders[i].renderer.transform.position;
				holePos.y = 0;
				if (Vector3.Distance(holePos, worldPos) <= 0.5f)
					return i;
			}
			return -1;
		}
		
		/// <summary>
		/// Always returns -1. Its effect is to select the hole under a mouse press while the rules
		/// allow nomination.
		/// </summary>
		public int getNominatedHole() {
			if (gamePly.getNominatedHoleEn()) {
				if (!inputManag.getMouseDown())
					return -1;
				int hole = findNearestHoleCollider();
				if (hole >= 0)
					selectNominatedHole(holeColliders[hole].rigidbody, hole);
			}
			return -1;
		}
		
		public bool getNominatedHoleEn() {
			if (!simEnded || gamePly.isAiTurn() || gamePly.isMPEnabled())
				return false;
			bool en = gamePly.getNominatedHoleEn();
			if (!en) {
				setNominatedBallEn(false, 0);
				return false;
			}
			return getSelectedHole() == null;
		}
		
		/// <summary>
		/// Places the halo 0.5 units above the given hole.
		/// </summary>
		public void setNominatedBallEn(bool en, int holeNo) {
			if (holeNominationObj == null)
				return;
			holeNominationObj.active = en;
			if (!en)
				return;
			Vector3 pos = holeColliders[holeNo].renderer.transform.position;
			pos.y = pos.y + 0.5f;
			holeNominationObj.transform.position = pos;
		}
		
		public bool getSimEnded() {
			return simEnded;
		}
		
		public void aiShootSkiped() {
			initCam(ballStore.getCueBallRigidBody().position, getCamCueDir());
		}
		
		public int turnCamToTouchedPoint() {
			return -1;
		}
		
		/// <summary>
		/// Removes upward ball velocity above 1 by zeroing y.
		/// </summary>
		public void monitorDownAxisSpeed() {
			for (int i = 0; i < ballStore.ballCount; i++) {
				if (ballStore.isBallActive(i)) {
					Rigidbody ball = ballStore.getRigidBody(i);
					Vector3 vel = ball.velocity;
					if (vel.y > 1f)
						vel.y = 0;
					ball.velocity = vel;
				}
			}
		}
		
		public void setPowerRect(Rect rect) {
			powerRect = rect;
			guiRects[GUI_POWER_IND] = rect;
		}
		
		public void setAimSelectRect(Rect rect) {
			aimSelectRect = rect;
			guiRects[GUI_AIM_SELECT_IND] = rect;
		}
		
		/// <summary>
		/// The hit area is centred on the control at twice the width and 1.5 times the height; for
		/// example, 84×290 at (100, 200) becomes (58, 127.5, 168, 435).
		/// </summary>
		public void setAimSelectIncRect(Rect rect) {
			aimSelectIncRectOrginal = rect;
			aimSelectIncRect.x = rect.x - rect.width / 2f;
			aimSelectIncRect.y = rect.y - rect.height / 4f;
			aimSelectIncRect.width = rect.width * 2;
			aimSelectIncRect.height = 1.5f * rect.height;
			guiRects[GUI_AIM_SELECT_INC_IND] = aimSelectIncRect;
		}
		
		public void OnDestroy() {
			if (gameDataObj != null)
				Destroy(gameDataObj);
			Debug.Log("GamePoolLogic is Destoryed");
		}
		
		public void showLines(bool en) {
			showGuideLines = en;
		}
		
		public void showRoom(bool en) {
			room.active = en;
		}
		
		public void setMusicFxVolume(float val) {
			soundManag.setVolume(val);
		}
		
		public void setMusicVolume(float val) {
			AudioSource source = (AudioSource)musicObj.GetComponent("AudioSource");
			source.volume = val;
		}
		
		public void reMatch() {
			GameCtrlScript.SendMessage("ConsumeClubCoinForRematch");
			if (getGamePly().isMPEnabled()) {
				reMatchPostProcess();
				guiGamePlyInputEnable(false);
			} else {
				reMatchPostProcess();
			}
		}
		
		public void reMatchPostProcess() {
			getGamePly().reMatch();
			initCam(ballStore.getCueBallRigidBody().position, getCamCueDir());
		}
		
		public void initInterpTransforms() {
		}
		
		/// <summary>
		/// Only while watching a remote player at rest after accepted aim messages. For 0.5 s after
		/// a shot ends, the camera snaps to the target. After that it lerps over
		/// transformInterpCompleteTime; finalizeInterp jumps to the end.
		/// </summary>
		public void handleInterpTransform() {
			if (!getGamePly().isMPEnabled())
				return;
			if (getGamePly().isLocalPlayer())
				return;
			if (!transformInterpEn)
				return;
			if (!simEnded)
				return;
			if (mesBeforeShotCount <= 0)
				return;
			if (Time.time - simEndedTime < 0.5f) {
				transform.rotation = targetTransform.rotation;
				transform.position = targetTransform.position;
				placeCueFromCam();
			} else {
				float elapsed = Time.time - transformUpdateTime;
				if (finalizeInterp)
					elapsed = 2 * transformInterpCompleteTime;
				if (elapsed >= transformInterpCompleteTime) {
					currentTransform = targetTransform;
					transformInterpEn = false;
				} else {
					currentTransform.rotation = Quaternion.Lerp(initialTransform.rotation, targetTransform.rotation, elapsed / transformInterpCompleteTime);
					currentTransform.position = Vector3.Lerp(initialTransform.position, targetTransform.position, elapsed / transformInterpCompleteTime);
				}
				transform.rotation = currentTransform.rotation;
				transform.position = currentTransform.position;
				placeCueFromCam();
			}
		}
		
		public void setTargetTransform(Transform tgt) {
			initialTransform = transform;
			targetTransform = tgt;
			transformInterpEn = true;
			transformUpdateTime = Time.time;
		}
		
		public void initMesBeforeShotParams() {
			mesBeforeShotBuffer = new CMesBeforeShot();
			mesBeforeShotUpdateCount = 0;
			mesBeforeShotUpdateCountLast = -1;
		}
		
		public CMesBeforeShot getMesBeforeShot() {
			return mesBeforeShotBuffer;
		}
		
		public void periodicProcessMesBeforeShot() {
		}
		
		public void processMesBeforeShot(CMesBeforeShot mes) {
			mesBeforeShotUpdateCount++;
		}
		
		/// <summary>
		/// Only at rest. Bit 0 applies the remote aim, cue stats, cue-ball position and view, but
		/// only for a counter newer than the last one. The view mode before the first such message
		/// is saved for the end of the turn. Bit 1 fires one shot per simulation using the received
		/// force, which computeAndApplyForce replays.
		/// </summary>
		public void postProcessMesBeforeShot(CMesBeforeShot mes) {
			if (!getSimEnded())
				return;
			if ((mes.validty & (1 << 0)) > 0 && mes.counter > prevCounterMesBeforeShot) {
				setRemotePlayerCueParams(mes.cue_power, mes.cue_spin, mes.cue_guideline);
				prevCounterMesBeforeShot = mes.counter;
				setAimSelectPointsXUserEntered(mes.aimX);
				setAimSelectPointsYUserEntered(mes.aimY);
				setUserEnteredPitchAngle(mes.pitch);
				Debug.Log("spy--> cue_ball_pos" + mes.cueBallPos);
				getBalls().setBallPosition(getBalls().getCueBallInd(), mes.cueBallPos);
				if (!topViewMPBeforeRomotePlayerTurnSet) {
					topViewMPBeforeRomotePlayerTurnSet = true;
					topViewMPBeforeRomotePlayerTurn = guiGetTopView();
				}
				if (mes.topViewEn != 0) {
					guiSetTopView(true, false);
					placeCueFromDir(mes.cueLookDir);
				} else {
					guiSetTopView(false, false);
					placeCamAndLookAlong(mes.camPos, mes.camDir);
					placeCueFromCam();
				}
				mesBeforeShotCount++;
			}
			if ((mes.validty & (1 << 1)) > 0 && mes.isShotMade != 0 && shotPerMessage) {
				guiSetPowerRatio(mes.force);
				lastNetForce = mes.netForce;
				lastForcePos = mes.forcePosition;
				Debug.Log("In: lastNetForce: " + lastNetForce + " lastForcePos: " + lastForcePos);
				guiShoot();
				mesBeforeShotCount = 0;
				shotPerMessage = false;
			}
		}
		
		/// <summary>
		/// AI turns draw new timing for the local-multiplayer animation. When the turn comes back
		/// to the local player, the saved view mode is restored and the camera re-centred.
		/// </summary>
		public void gamePlyOnChangeTurn() {
			if (!gamePly.isAiTurn()) {
				setSimSpeed(1f);
			} else {
				localMpShotTime = UnityEngine.Random.Range(5f, 12f);
				range1 = UnityEngine.Random.Range(0.25f, 0.5f);
				range2 = UnityEngine.Random.Range(0.51f, 0.6f);
				range3 = UnityEngine.Random.Range(0.7f, 0.85f);
				rotStepPercent = UnityEngine.Random.Range(30, 80);
				localMpCueRotationSpeed = UnityEngine.Random.Range(1f, 1.5f);
			}
			guiTurnChangeDetectSignal = true;
			if (gamePly.isTurnMpLocalPlayer()) {
				gamePly.selectAndSetOtherBallNo();
				if (topViewMPBeforeRomotePlayerTurnSet) {
					guiSetTopView(topViewMPBeforeRomotePlayerTurn, false);
					initCam(ballStore.getCueBallRigidBody().transform.position, getCamCueDir());
					topViewMPBeforeRomotePlayerTurnSet = false;
				}
			}
		}
		
		public bool getForceApplyReq() {
			return forceApplyReq;
		}
		
		public Component getGameCenterDataObject() {
			return GameCenterDataObject;
		}
		
		public void guiGamePlyInputEnable(bool en) {
			guiInputEnable = en;
		}
		
		public void setMPUserChatMessage(string text) {
			GameCtrlScript.SendMessage("MpChatTextFromOpponentReceived", text);
		}
		
		public void setMPMessage(string text) {
			GameCtrlScript.SendMessage("ShowMPText", text);
		}
		
		public void SetMPStateText(string text) {
			GameCtrlScript.SendMessage("ShowState", text);
		}
		
		public void notifyPlayerAchivementUpdate() {
			GameCtrlScript.SendMessage("NotiftAchievementUpdate");
		}
		
		public void notifyPlayerAchivementReport(int player) {
			GameCtrlScript.SendMessage("NotifyPlayerAchivementReport", player.ToString());
		}
		
		public void onNewErrorString(string str) {
			if (getGamePly().isTurnMpLocalPlayer())
				GameCenterDataObject.SendMessage("SendErrorString");
		}
		
		public void handleMPErrorString(string str) {
			GameCtrlScript.SendMessage("ShowMPErrorText", str);
		}
		
		public Component getGameCtrlScript() {
			return GameCtrlScript;
		}
		
		/// <summary>
		/// Returns GlobalInt as it stands after the synchronous SendMessage; the value changes only
		/// through setGlobalIntVar.
		/// </summary>
		public int getClubFee() {
			GameCtrlScript.SendMessage("GetClubFee");
			return GlobalInt;
		}
		
		public void setAcvhGlobalVar(float val) {
			achvGlobal = val;
		}
		
		public void setGlobalIntVar(int val) {
			GlobalInt = val;
		}
		
		/// <summary>
		/// Same pattern as getClubFee, using achvGlobal and setAcvhGlobalVar.
		/// </summary>
		public float getAcvhGlobalVar(int ind) {
			GameCtrlScript.SendMessage("GetAchvMultiplerSync", ind.ToString());
			return achvGlobal;
		}

		public float getShotPower() {
			return powerRatio;
		}
		
		public float getLastShotPower() {
			return powerRatioLast;
		}
		
		public void onLevelUpdate(int level ) {
			unlocks.setLevelUnlocked(level);
			Debug.Log ("Level Unlocked");
		}
		public void onPlayerUnlock(int no ) {
			unlocks.setPlayerUnlocked(no);
		}
		
		public void onClubUnlock(int no ) {
			unlocks.setClubUnlocked((E_CLUB_IND)no);
		}
		
		public CUnlocks  getUnlocks() {
			return unlocks;
		}
		
		public void returnToMainMenu() {
			this.getGameCtrlScript().SendMessage("ReturnToMainMenu");
		}
		
		public void mpRematchRequested() {
			this.getGameCtrlScript().SendMessage("MpRematchRequest");
		}
		public void opponetHasQuited() {
			this.getGameCtrlScript().SendMessage("ShowMPText", "Opponent Has Quited\nReturning to Main Menu...\n");
			
		}
		
		
		public void OnApplicationPause(bool pause) {
		}
		
		public void OnApplicationQuit() {
		}
		
		public void NotifyOppenentQuit() {
			Debug.Log ("NotifyOppenentQuit");
			getGameCtrlScript().SendMessage("NotifyOppenentQuit");
		}
		
		public void coinRevert() {
			getGameCtrlScript().SendMessage("CoinRevert");
		}
		
		
		public void redrawBallPanel() {
			getGameCtrlScript().SendMessage("redrawBallPanel");
		}
		
		public void onTargetBallSelected() {
			getGameCtrlScript().SendMessage("OnTargetBallSelected");	
		}
		
		/// <summary>
		/// Logs script text that recreates the active balls, one addBall line per ball with its
		/// index and position.
		/// </summary>
		public void toArcadeTable() {
			Debug.Log ("");
			string tmpStr = "table";
			Vector3 pos;
			string tmpStr1 = string.Empty;
			tmpStr1 = "table = " + tmpStr + ".createTable("+ballStore.ballCount+")"; 
			tmpStr1 = tmpStr1+"\n";
			for( int	 i=0; i<ballStore.ballCount;i++)
			{
				if (ballStore.isBallActive(i))
				{
					pos = ballStore.getBallPosition(i);
					tmpStr1 = tmpStr1+tmpStr+".addBall("+i+", Vector3("+pos.x+", " + pos.y+", " + pos.z +"))";
					tmpStr1 = tmpStr1+"\n";
				
				}
			}
			Debug.Log(tmpStr1);
		}
		
		public void hideGuidelineMenuButton() {
			
		}

		/// <summary>
		/// Aims the cue horizontally at the point under the pointer; outside top view, the camera
		/// then re-centres behind the cue.
		/// </summary>
		public void findTabLocationOnTheTable() {
		
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			Debug.Log (ray);
		
			if (Physics.Raycast(ray, out hit)) {
				Debug.Log ( hit.point + " hit name"+hit.collider.name);
				Vector3 dir = hit.point - ballStore.getCueBallRigidBody().position;
				dir.y = 0;
				dir.Normalize();
				placeCueFromDir(dir);
				
				if (!this.topViewEn)
					this.initCam(ballStore.getCueBallRigidBody().position, getCueDirection(cueStick.transform));
			}
			
		}
	
		/// <summary>
		/// Places the cue behind cur_ball_pos along cueDir, pitched by the current offset and
		/// shifted by the user-entered tip offsets.
		/// </summary>
		public void adjustCueForTab(Vector3 cueDir, Vector3 cur_ball_pos) {
			
			Transform tmp= null; 
			lastComputedParam.cueBalldir.y = 0;
			tmp = computeCueStickTransform(cueDir,  cur_ball_pos);
			cueStick.transform.position = tmp.position;
			cueStick.transform.rotation = tmp.rotation;
			cuePitch(cuePitchOffsetAngle);
			tmp = cueYawPitchOffet(getAimSelectPointsXUserEntered(), getAimSelectPointsYUserEntered());
			cueStick.transform.position = tmp.position;
			
		}
		
}
