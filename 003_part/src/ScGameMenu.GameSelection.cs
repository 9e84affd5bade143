/*
 * Drives the game-selection part of the menu, where click handlers walk the player through panels
 * for player type, game type, club, opponent and mode, storing each choice in shared fields such
 * as gameType, gamePlayerType, clubInd and avatarsSelected. Every panel change goes through
 * ActivatePanel, which hides all panels, shows one and records where Back should return. Starting
 * a match copies the stored choices into the ScGameData component, picks a scene index and sets
 * LoadLevelOnClick. Update then loads that scene half a second later and, on other frames, runs
 * the per-frame handlers unless the notification panel is open.
 */
using UnityEngine;

public partial class ScGameMenu : MonoBehaviour {

	/// <summary>
	/// Shows panel no and hides every other one, or hides all panels when active is false. On
	/// activation it can also record the back-navigation source, refresh the summary panel and run
	/// hooks, and it always restarts the screen effect.
	/// </summary>
	void ActivatePanel(int no, bool active, bool modify_navigation) {
		bool handled = false;	
		// GetActivePanel() reads which panel is shown, so below it still returns the panel being
		// left.
		if(active == true) {
			activePanel = no;
		}
		
		// The source panel is recorded only when modify_navigation is set and CheckLoop returns
		// false, so returning to an earlier panel does not overwrite its own source with the panel
		// being left.
		if(active == true && modify_navigation) {
			if(CheckLoop(no,panels[GetActivePanel()]) == false) {
		      panels_source[no] = GetActivePanel();				
			} 
		}
		
		
		if((!handled)) {
		// All panels are hidden first so that at most one panel stays visible; the requested panel
		// is then set to the active flag.
		for(int i=0; i < panelCount; i++) {
		  NGUITools.SetActive(panels[i], false);		
		}	
		
		NGUITools.SetActive(panels[no], active);
		OnActivatePanel(no,active);
		}
		
		if(active == true) {
		  ShowHideSummaryPanel(no);  
		}
		
		ActivatePanelHooks(no,active);
		StartScreenEffect();
	}
	
	
	void OnActivatePanel(int panel_no, bool state) {
		if(state == false) {
			return;
		}
		
		// Every branch is empty, so activating any panel does nothing extra here.
		if(panel_no == panelNoChooseClub) {

		} else if(panel_no == panelNoSettings) {
		} else if(panel_no == panelNoStatEx) {
		} else if(panel_no == panelNoGameTypeUnlock) {
		} else if(panel_no == panelNoProgress) {
		}
	}
	
	
	/// <summary>
	/// Sets the NGUI root's manualHeight, which sets the reference height the UI scales to: 900 by
	/// default and on every non-iPhone platform, and 900, 850 or 800 on iPhone depending on how
	/// iPhoneSettings.generation compares with the listed values.
	/// </summary>
	void AdjustScreenSize() {
		GameObject obj = GameObject.Find("UI Root (2D)");
		UIRoot root = obj.GetComponent<UIRoot>();
		int height = 900;
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
		  if( (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen) || 
			  ((int)iPhoneSettings.generation == panelNoConfig) ||
			  ((int)iPhoneSettings.generation == panelNoChooseClub) ||
		      ((int)iPhoneSettings.generation == panelNoStatEx) ||
		      ((int)iPhoneSettings.generation == (int)iPhoneGeneration.iPadUnknown) ||
			  ((int)iPhoneSettings.generation == panelNoSettings) ||
			  ((int)iPhoneSettings.generation == (int)iPhoneGeneration.iPadUnknown) ) {
		    height = 900;	
		  } else {
			if((int)iPhoneSettings.generation == panelNoPlayerUnlock) {
			  height = 850;	
			} else {
			  height = 800;	
			}
		  }
		} else {
			
		}
		root.manualHeight = height;
	}
	
    /// <summary>
    /// For each of four tags, when more than one object carries it, destroys the object at index 1
    /// and keeps the one at index 0.
    /// </summary>
    void RemoveDublicates() {
		GameObject[] obj_array = GameObject.FindGameObjectsWithTag("TagGameCenter");
		if(obj_array.Length > 1) {
				Debug.Log("--------------> Dublicate GameCenter Found"); 
	  			Destroy(obj_array[1]);
		}
		
	  	obj_array = GameObject.FindGameObjectsWithTag("TagGameMusic");
		if(obj_array.Length > 1) {
				Debug.Log("--------------> Dublicate Game Music Found");
				Destroy(obj_array[1]);		
		}
		
		obj_array = GameObject.FindGameObjectsWithTag("TagGameMusicEffect");
		if(obj_array.Length > 1) {
				Debug.Log("--------------> Dublicate TagGameMusicEffect  Found"); 
			  	Destroy(obj_array[1]);		
		}
		
		obj_array = GameObject.FindGameObjectsWithTag("TagPlayStore");
		if(obj_array.Length > 1) {
				Debug.Log("--------------> Dublicate Play Store Found");
				Destroy(obj_array[1]);				
		}
	}
	
	/// <summary>
	/// Clears the video notifiers before Application.LoadLevel switches to the scene with this
	/// build index.
	/// </summary>
	void LoadLevel(int level) {
	    SetVideoNotifiers(null);	
		Application.LoadLevel(level);
    }
	

	/// <summary>
	/// Each frame this first checks for a pending scene load; the first frame after
	/// onClickStartGame sets LoadLevelOnClick stamps the time, and once more than 0.5 seconds have
	/// passed it releases events and loads LevelToBeLoaded.
	/// </summary>
	void Update () {
		if(LoadLevelOnClick == true) {
			if(LoadLevelInit == false) {
			  LoadLevelInit = true;
			  LoadLevelInitTime = Time.time;	
			}
			if(LoadLevelInit == true && (Time.time - LoadLevelInitTime) > 0.50f) {
				ReleaseEtcEvents();
			    LoadLevel(LevelToBeLoaded);
			}
		}
		
		// While the notification panel is visible, all handlers below are skipped for the frame,
		// so purchases, matchmaking, ads and progress stay paused behind it.
		if(NGUITools.GetActive(panels[panelNoNotification])) {
		  return;	
		}
		
		
	    HandleDelayedSinglePlayerGame();
        HandleFindMPGame();
		LoadProducts();
        HandleBuyProduct();
		HandleShowMessage();
		HandleFreeCoin();
		HandleScreenEffect();
        HandleAskForReview();
		HandleProgress();
		HandleAdSyncShow();
		HandleMPFindMatchSoundEffect();
		UpdateClubGridItemHeights();
		HandleCueAutoCorrect();
		PrizeGenerator.Update();
		// UpdateCount counts only frames that reached this point, so frames skipped for the
		// notification panel are not counted.
		UpdateCount++;

	}
	
	/// <summary>
	/// Shows the paid markers of panel no only when its parent panel is enabled and there is no pro
	/// licence; a disabled parent hides them all. Both loops walk indices 0 to panelNoConfig - 1 of
	/// paidSymbols[no] and skip null entries.
	/// </summary>
	void ActivatePaidSymbols(int no, bool parentPanelEn) {
		bool en = false;	
		if(parentPanelEn == true) {
		  en = IsProLicence() == false;	
		  for(int i=0; i < panelNoConfig; i++) {
		     if(paidSymbols[no][i] != null) {  
		        NGUITools.SetActive(paidSymbols[no][i],en);	
		     }
		  }	
		} else {
			for(int i=0; i < panelNoConfig; i++) {
			  if(paidSymbols[no][i] != null) {
			    NGUITools.SetActive(paidSymbols[no][i],false);	
			  }
			}
		}	
	}

	
	/// <summary>
	/// Maps a game type to its localized name through a chain of independent checks; a type that
	/// matches none returns "???".
	/// </summary>
	string GetGameTypeString(E_GAME_TYPE type) {
        string gameType = "???";
		if(type == E_GAME_TYPE.GAME_TYPE_9_BALL) {
			gameType = GetKey("key_9ball");
		} 
		
		if(type == E_GAME_TYPE.GAME_TYPE_10_BALL) {
			gameType = GetKey("key_10ball");
		}
			 
		if(type == E_GAME_TYPE.GAME_TYPE_8_BALL) {
			gameType = GetKey("key_8ball");
		}
		
		if(type == E_GAME_TYPE.GAME_TYPE_8_BALL_UK) {
			gameType = GetKey("key_8balluk");
		}
		
		if(type == E_GAME_TYPE.GAME_TYPE_0_CUSHION) {
			gameType = GetKey("key_carom");
		}	
		
		if(type == E_GAME_TYPE.GAME_TYPE_1_CUSHION) {
		   gameType = GetKey("key_1cushion");
		}
		
		if(type == E_GAME_TYPE.GAME_TYPE_3_CUSHION) {
		   gameType = GetKey("key_3cushion");
		}
        return 	gameType;
	}
	
	/// <summary>
	/// Only runs while the match panel or the game-center panel is visible, because GameObject.Find
	/// returns only active objects and the label and button below live there.
	/// </summary>
	void SetGameType(E_GAME_TYPE type) {
		if((NGUITools.GetActive(panels[panelNoMainMatchPlayClassic]) == false) && (NGUITools.GetActive(panels[panelNoGameCenter]) == false) ) {
			return;
		}
		
		UILabel lbType = GameObject.Find("LbGameType").GetComponent<UILabel>();  
        UISprite spriteType = GameObject.Find("btnGameType/Background").GetComponent<UISprite>();
		lbType.text = GetGameTypeString(type);
		
		if(type == E_GAME_TYPE.GAME_TYPE_9_BALL) {
			spriteType.spriteName = "9 Ball Game Icon";
		} 
		if(type == E_GAME_TYPE.GAME_TYPE_10_BALL) {
			spriteType.spriteName = "10 Ball Game Icon";
		}
		 
		if(type == E_GAME_TYPE.GAME_TYPE_8_BALL) {
			spriteType.spriteName = "8 Ball Game Icon";
		}
		if(type == E_GAME_TYPE.GAME_TYPE_8_BALL_UK) {
			spriteType.spriteName = "8 Ball Game IconUK";
		}
		if(type == E_GAME_TYPE.GAME_TYPE_0_CUSHION) {
			caromType = true;
		    spriteType.spriteName = "Carom Game Icon 2";
		}
		if(type == E_GAME_TYPE.GAME_TYPE_1_CUSHION) {
			caromType = true;
			spriteType.spriteName = "1 Cushion Game Icon v2";
		}
		if(type == E_GAME_TYPE.GAME_TYPE_3_CUSHION) {
			caromType = true;
			spriteType.spriteName = "3 Cushion Game Icon v2";
		}
		// panelPoint, which holds the point-per-game control, is shown while caromType is true,
		// and this method sets caromType only for the three carom types.
		if(caromType == true) {
		    NGUITools.SetActive(panelPoint,true);	
		} else {
		    NGUITools.SetActive(panelPoint,false);
		}
		SetGameSliders();
		// gameType is stored last, after the label, icon and sliders have been updated for the new
		// type.
		gameType = type;
	}

    /// <summary>
    /// Every branch is empty; the only effect is storing the player type.
    /// </summary>
    void SetPlayerType(E_GAME_PLAYER_TYPE type) {
		if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {

		}
		
		if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE) {

		}
		
		if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {

		}
		
		if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI) {

		}
		gamePlayerType = type;
	}
	
	void SetClubInd(E_CLUB_IND ind) {
		  	 clubInd = ind;
	}
	
	/// <summary>
	/// Stores the count and writes it to the LbCount label, which must be active for
	/// GameObject.Find to reach it.
	/// </summary>
	void SetGameCount(int count) {
		 gameCount = count;
		 UILabel lbCount = GameObject.Find("LbCount").GetComponent<UILabel>();
		 lbCount.text = ""+count;
 	}
	
	void setCaromPointPerGame(int val) {
		 pointPerGameCount = val;
		 UILabel lbPoints = GameObject.Find("LbPoints").GetComponent<UILabel>();
		 lbPoints.text = ""+val;		
	}
	
    bool GetFirstPlayerRandomize() {
		return firstPlayerRandomize.isChecked;
	}
	
	E_GAME_AI_SKILL GetSkill(int no) {
        return GamePlayerStore.getObject().getSkill(no);
	}
	
	string getPlayerNamesFromAvatarName(int avatorNo) {
		return GamePlayerStore.getObject().getAvatarName(avatorNo);
	}
	
	/// <summary>
	/// Copies the menu choices into the ScGameData component on GameDataObject so the match scene
	/// can read them. avatarsSelected must hold at least two entries, because both are read for
	/// names and AI skills.
	/// </summary>
	void updateGameData() {
		gameData = (ScGameData)GameObject.Find("GameDataObject").GetComponent("ScGameData");
	    gameData.setGamePlayerType(gamePlayerType);
		gameData.setGameType(gameType);
		gameData.setGameCount(gameCount);	
		gameData.setCaromPointPerGame(pointPerGameCount);
	    gameData.setShotDuration(gameShotDuration);
		gameData.setGuideLinesEn(gameGuideLinesEn);
		gameData.setFirstPlayerRadomize(true);
		gameData.setSelectedAvatars(avatarsSelected);
	    string[] playerNames = new string[2];
		E_GAME_AI_SKILL[] aiSkill  = new E_GAME_AI_SKILL[2];
		
		// Player names by mode: AI versus AI uses both avatar names, the real-to-AI and offline
		// modes use "You" plus the second avatar, single player sets only the first name and
		// leaves the second null, and online uses the local alias and the remote player's stored
		// name.
		if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI) {
			playerNames[0] = getPlayerNamesFromAvatarName(avatarsSelected[0]);
		    playerNames[1] = getPlayerNamesFromAvatarName(avatarsSelected[1]);
		}  else if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			playerNames[0] = "You";	
		    playerNames[1] = getPlayerNamesFromAvatarName(avatarsSelected[1]);
		} else if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
			playerNames[0] = "You";
		} else if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE) {
		  	playerNames[0] = "You";
		    playerNames[1] = getPlayerNamesFromAvatarName(avatarsSelected[1]);
		} else if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			playerNames[0] = GameCenter.GetPlayerAliasForID(GameCenter.GetLocalPlayerName());
			playerNames[1] = GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_REMOTE).playerName;	
		}
		
		Debug.Log("AvatarSelected" + avatarsSelected);
		// Skills are read for both selected avatars in every mode, including modes without an AI
		// opponent.
		aiSkill[0] = GetSkill(avatarsSelected[0]);
		aiSkill[1] = GetSkill(avatarsSelected[1]);	
		
		gameData.setGameAiSkill(aiSkill);
		gameData.setPlayerNames(playerNames);
		gameData.setLicence(E_LICENCE.LICENCE_PRO);
		gameData.setLocalMpGame(isLocalMpGame);
		gameData.dataClub = clubInd;
	}
	
	/// <summary>
	/// Only the virtual club needs a check; any other club returns true at once. For the virtual
	/// club the method opens the club chooser when GetMostValubleAccesableClub is not 6. When it is
	/// 6, single-player and AI-versus-AI games are moved to the London club and allowed;
	/// multiplayer opens store page 9 and other modes open store page 3, and both return false.
	/// </summary>
	bool CheckClubAvailabilty() {
		if(clubInd == E_CLUB_IND.CLUB_IND_VIRTUAL) {
		  if(GameAchv.GetMostValubleAccesableClub() != 6) {
	        ActivatePanel(panelNoChooseClub,true);
		    return false;
		  } else {
		    if(menuGameSelectionMode == E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_MULTI_PLAYER) {
			  ActivateStore(9,GetKey("key_dont_have_enough_coin_for_proceed"),true);			 
		    } else {
		      if((gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) ||
				  ( gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI)) {
				  clubInd = E_CLUB_IND.CLUB_IND_LONDON;
				  return true;
			  } else {
			     ActivateStore(3,GetKey("key_dont_have_enough_coin_for_proceed"),true);
			  }
		    }
		  }
		  return false;	
		}
		return true;
	}
	
	
	/// <summary>
	/// The entrance fee comes from the player at avatarsSelected[1], the second seat.
	/// </summary>
	int GetAiModeCoinPriceAmount() {
	    return GameAchv.PlayerStore.getObject().getPlayer(avatarsSelected[1]).getMatchEntranceFree();		
	}
	
	/// <summary>
	/// Offline two-player games need practice access and consume a practice coin before starting;
	/// without access the store opens and nothing starts. Real-to-AI games pay the opponent's
	/// entrance fee.
	/// </summary>
	void onClickStartGameSinglePlayer() {
		if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE) {
			if(GameAchv.IsPracticeModeAccessible() == false) {
			  ActivateStore(3,GetKey("key_dont_have_enough_coin_for_proceed"),true);
			  return;	
			}
		    GameAchv.ConsumePracticeModeCoin();		
		} else if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			// The career fee is charged for every club but the cyber one.
			if(clubInd != E_CLUB_IND.CLUB_IND_VIRTUAL) {
				GameAchv.ConsumeCarrerModeCoin(GetAiModeCoinPriceAmount());
			} else {
				
			}
		}
		// When FinalizeOppentSelect returns 1, the single-player start is delayed 2 seconds; any
		// other result starts with no delay.
		if(FinalizeOppentSelect() == 1) {
	    	StartDelayedSinglePlayerGame(2.0f);
		} else {
			StartDelayedSinglePlayerGame(0.0f);
		}
	}
	

	/// <summary>
	/// Starts a match in three steps: the club check may stop here and open another panel, the
	/// choices are copied into ScGameData, and then a scene index is chosen. Pool types load scene
	/// 1 and carom types scene 2; any other type keeps the default of 1.
	/// </summary>
	void onClickStartGame() {
		int level = 1;
		if(GameAchv.PlayerStore.getObject().getHasTutorial() == false) {
		}

		if(CheckClubAvailabilty() == false) {
		    return;	
		}
		
		updateGameData();
			
		if((E_GAME_TYPE.GAME_TYPE_9_BALL == gameType) ||
		   (E_GAME_TYPE.GAME_TYPE_10_BALL == gameType) ||
		   (E_GAME_TYPE.GAME_TYPE_8_BALL == gameType) ||
		   (E_GAME_TYPE.GAME_TYPE_8_BALL_UK == gameType)) {
			level = 1;
		}
		
		
		if((E_GAME_TYPE.GAME_TYPE_0_CUSHION == gameType) ||
		   (E_GAME_TYPE.GAME_TYPE_1_CUSHION == gameType) ||
		   (E_GAME_TYPE.GAME_TYPE_3_CUSHION == gameType)) {
			level = 2;
		}
				
		LevelToBeLoaded = level;
		
		// Hides the background and shows the loading panel, then sets LoadLevelOnClick so that
		// Update loads the scene about 0.5 seconds later.
		NGUITools.SetActive(GameObject.Find("Background"),false);
		ActivatePanel(panelNoLoading,true);
		LoadLevelOnClick = true;	
	}
	
	void ChangeGameTypeIcons()
	{
	}	
	
	
	/// <summary>
	/// The sprite animation is ended only when the match panel is visible. The menu parameters are
	/// then reset before the main menu is shown.
	/// </summary>
	void onClickBackToMenu() {
        if(NGUITools.GetActive(panels[panelNoMainMatchPlayClassic])) {
		  EndSpriteAnimation();	
		}
		SetGameInitParams();
	    ActivatePanel(panelNoMainMenu,true);
		ShowMainMenuLevelAndCoin(true);
		GameMusic.playClip(E_CLIP_ID.BACK_TO_MAIN_MENU);
	}
	
	/// <summary>
	/// Ends the multiplayer match search before the common return to the menu.
	/// </summary>
	void onClickBackToMenuFromMp() {
		EndMPMatchFind();
		onClickBackToMenu();
	}
	
	void SetFloatingTextEffectTitle(string text) {
        UILabel label = GameObject.Find("LbTitleSinglePlayer").GetComponent<UILabel>();
		label.text = text;
	}
	
	/// <summary>
	/// The multiplayer and practice modes both show the match panel; every other mode, career
	/// included, shows the game-center panel.
	/// </summary>
	void PanelShowWrtGameMode() {
		switch(menuGameSelectionMode) {
		    case E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_MULTI_PLAYER:
				  ActivatePanel(panelNoMainMatchPlayClassic,true);
				break;
		    case E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_SINGLE_PLAYER_PRACTICE:
				  ActivatePanel(panelNoMainMatchPlayClassic,true);
				break;	
		    default:
			      ActivatePanel(panelNoGameCenter,true);
		        break;
	    }
	}
	
	void onClickBackFromPanelGameTypeUnlockToAll() {
		Back();
		GameMusic.playClip(E_CLIP_ID.BACK_TO_MAIN_MENU);		
	}
	
	/// <summary>
	/// Returns to the panel stored in SourcePanelForPlayer rather than using the Back history.
	/// </summary>
	void onClickBackFromPlayerPanelToAll() {
       ActivatePanel(SourcePanelForPlayer,true);
       GameMusic.playClip(E_CLIP_ID.BACK_TO_MAIN_MENU);		
	}
	
	void SetMenuPlayerMode(E_MENU_GAME_SELECTION_MODE mode) {
		 menuGameSelectionMode = mode;
	}

    void OnClickProgressContinue() {
		onClickSelectClub();
	}
	
	void OnClickProgressUpgrade() {
	    ActivatePanel(panelNoAchievment,true);
	}



	/// <summary>
	/// Opens the progress panel, sets progress_show_en and records the time it was opened.
	/// </summary>
	void ShowProgress() {
		ActivatePanel(panelNoProgress,true);
		progress_show_en = true;
		progress_st_time = Time.time;
		GameMusic.playClip(E_CLIP_ID.PROGRESS);
	}	

	/// <summary>
	/// Career flow: sets career mode and real-to-AI players, starts from the London club and goes
	/// to the game-type panel.
	/// </summary>
	void OnClickSinglePlayer() {
		SetMenuPlayerMode(E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_SINGLE_PLAYER_CAREER);
		SetPlayerType(E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI);
		clubInd = E_CLUB_IND.CLUB_IND_LONDON;
		onSelectGameType();
	}
	
	/// <summary>
	/// The prize is a fixed multiple of the entrance fee: 2 for classic, 3 for adrenaline, 4 for
	/// blind and 5 for no-way. For example, a fee of 100 in blind mode pays 400. Any other mode
	/// pays 2 times the fee.
	/// </summary>
	int GetModePrize(int fee,E_SINGLE_PLAYER_GAME_MODE mode) {
		if(mode == E_SINGLE_PLAYER_GAME_MODE.CLASSIC) {
			return 2*fee;
		} else if(mode == E_SINGLE_PLAYER_GAME_MODE.ADRENALINE) {
			return 3*fee;
		} else if(mode == E_SINGLE_PLAYER_GAME_MODE.BLIND) {
			return 4*fee;
		} else if(mode == E_SINGLE_PLAYER_GAME_MODE.NOWAY) {
			return 5*fee;
		} 
		return 2*fee;
	}

	/// <summary>
	/// The panel is shown before the lookup because GameObject.Find only finds active objects. The
	/// fee is read from the club store at index clubInd, and each mode's prize is derived from it.
	/// </summary>
	void ShowSinglePlayerGameModes() {
		ActivatePanel(PanelNoSinglePlayerGameModes,true);
		ScPopulateGameModes scmode = GameObject.Find("PanelSinglePlayerGameModes").GetComponent<ScPopulateGameModes>();
		int fee = GameAchv.GetClubStore().Clubs[(int)clubInd].EntranceFee;
		// The sprite comes from player avatarsClicked[0] - 1, so avatarsClicked[0] must be at
		// least 1 here; 0 is the value resetAllAvatars writes.
		scmode.Populate(fee,GetModePrize(fee,E_SINGLE_PLAYER_GAME_MODE.CLASSIC),GetModePrize(fee,E_SINGLE_PLAYER_GAME_MODE.ADRENALINE),GetModePrize(fee,E_SINGLE_PLAYER_GAME_MODE.BLIND),GetModePrize(fee,E_SINGLE_PLAYER_GAME_MODE.NOWAY),GameAchv.PlayerStore.getObject().getPlayer(avatarsClicked[0]-1).playerSprite);
	}
	
	void SetSinglePlayerMode(E_SINGLE_PLAYER_GAME_MODE mode) {
		SinglePlayerMode = mode;
	}
	
	E_SINGLE_PLAYER_GAME_MODE GetSinglePlayerMode() {
		return SinglePlayerMode;
	}
	
	/// <summary>
	/// Picks a mode from the clicked object's name; any name not listed is ignored.
	/// </summary>
	void OnClickSinglePlayerMode(GameObject obj) {
		if(obj.name == "classic") {
			 HandleClassicGameMode();
		} else if(obj.name == "adrenaline") {
			 HandleAdrenalineGameMode();
		} else if(obj.name == "blind") {
			 HandleBlindGameMode();
		} else if(obj.name == "no_way") {
			 HandleNoWayGameMode();
		}
	}
	
	/// <summary>
	/// Each mode handler stores its mode and then runs this shared step, which leaves the avatar
	/// panel and shows the match parameters.
	/// </summary>
	void OnModeSelected() {
	     onClickAvatarBack();
		 DisplayMatchParams();
	}
	
	void HandleClassicGameMode() {
	    SetSinglePlayerMode(E_SINGLE_PLAYER_GAME_MODE.CLASSIC);
		OnModeSelected();
	}
	
	void HandleAdrenalineGameMode() {
	    SetSinglePlayerMode(E_SINGLE_PLAYER_GAME_MODE.ADRENALINE);
		OnModeSelected();
	}
	
	void HandleBlindGameMode() {
	    SetSinglePlayerMode(E_SINGLE_PLAYER_GAME_MODE.BLIND);
		OnModeSelected();
	}
	
	void HandleNoWayGameMode() {
	    SetSinglePlayerMode(E_SINGLE_PLAYER_GAME_MODE.NOWAY);
		OnModeSelected();
	}
	
	void onSelectGameType() {
		onClickSelectGameType();
	}
	
	/// <summary>
	/// Shows the opponent panel first, then fills it with the AI players and centers the most
	/// valuable opponent.
	/// </summary>
	void onSelectPlayers() {
	    ActivatePanel(panelNoPlayerAvatar,true);
		LoadAllAiPlayers();
		CenterMostValuableOpponent();
	}
	
	void ShowClubPanel() {
		ActivatePanel(panelNoChooseClub,true);
	}
	
	void OnClickSinglePlayerPractice() {
		SetMenuPlayerMode(E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_SINGLE_PLAYER_PRACTICE);
		SetPlayerType(E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER);
		ActivatePanel(panelNoMainMatchType,true);
	}
	
	/// <summary>
	/// Updates the club button icon for any club except the virtual one, which leaves the icon
	/// unchanged.
	/// </summary>
	void SetSelectedClubThumb() {
			if(clubInd != E_CLUB_IND.CLUB_IND_VIRTUAL) {
				UISprite clubIcon = GameObject.Find("btnClub/Background").GetComponent<UISprite>();
				clubIcon.spriteName = GameAchv.GetClubStore().GetSpriteName((int)clubInd);
			}	
	}
	
	void OnClickMakeClubSelection() {
        onClickSelectGameType();
	}
	
	/// <summary>
	/// Picks the next panel by mode; for non-virtual clubs in practice and other modes it also sets
	/// the club icon and avatar thumbnails. The icon is set after ActivatePanel so GameObject.Find
	/// can reach the button on the now-visible panel.
	/// </summary>
	void OnChooseClub() {
		if(clubInd != E_CLUB_IND.CLUB_IND_VIRTUAL) {
		  if(menuGameSelectionMode == E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_SINGLE_PLAYER_CAREER) {
		      ActivatePanel(panelNoMainMatchPlayClassic,true);  
		  } else if(menuGameSelectionMode == E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_SINGLE_PLAYER_PRACTICE) {
			  ActivatePanel(panelNoMainMatchPlayClassic,true);
			  UISprite clubIcon = GameObject.Find("btnClub/Background").GetComponent<UISprite>();
			  clubIcon.spriteName = GameAchv.GetClubStore().GetSpriteName((int)clubInd);
			  showSelectedAvatarThumbs();
			  DisplayMatchParams();
		  } else {
			  ActivatePanel(panelNoGameCenter,true);
		      UISprite clubIcon = GameObject.Find("btnClub/Background").GetComponent<UISprite>();
		      clubIcon.spriteName = GameAchv.GetClubStore().GetSpriteName((int)clubInd);
		      showSelectedAvatarThumbs();		
		  }
		} else {
		    if(menuGameSelectionMode == E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_SINGLE_PLAYER_CAREER) {
			     ActivatePanel(panelNoMainMatchPlayClassic,true);
		    } else if(menuGameSelectionMode == E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_SINGLE_PLAYER_PRACTICE) {
			     ActivatePanel(panelNoMainMatchPlayClassic,true);
		    } else {
			     ActivatePanel(panelNoGameCenter,true);
		    }
		}
	}
	
	/// <summary>
	/// Only logs and counts clicks.
	/// </summary>
	void OnClickSettings() {	
	    Debug.Log("I am Clicked Settings: " + clickCount);
		clickCount++;
	}
	
	void OnClickBuyBackButton() {
		ActivatePanel(panelBuySource,true);
	}
	
	void ResetTypeWriteEffect(string name) {
	}
	
	void onClickSelectGameMode() {
		ActivatePanel(PanelNoSinglePlayerGameModes,true);
	}
	
	/// <summary>
	/// After refreshing the clubs, centers and selects the most valuable accessible club, passing
	/// false, unless that value is 6. In that case only a single-player game centers and selects
	/// club 0, passing true; other modes select nothing.
	/// </summary>
	void onClickSelectClub() {
		ActivatePanel(panelNoChooseClub,true);
		OnUpdateClubs();
		int last_accesible_club = GameAchv.GetMostValubleAccesableClub();
		if(last_accesible_club != 6) {
		     CenterOnClub(clubs[last_accesible_club]);
		     SelectClub(last_accesible_club,false);
		} else if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
		     CenterOnClub(clubs[0]);
	         SelectClub(0,true);		
		}
		ResetTypeWriteEffect("PanelChooseClub/Panel/labelPageTitle");
	}
	
	void onClickSelectPlayerType() {
		ActivatePanel(panelNoMainMatchType,true);
	}
	
	
	void onClickSelectGameType() {
		ActivatePanel(panelNoMainGameType,true);
		ShowHideGameTypeObjects();
		ResetTypeWriteEffect("PanelGameTypes/labelPageTitle");
	}

	void OnClickHowTo() {
		ActivatePanel(panelNoHowTo,true);
	}
	
	/// <summary>
	/// The slider value is scaled by GAME_COUNT_SLIDER_SCALE, raised to at least 1, and truncated
	/// by the int cast, so a scaled 3.7 becomes 3 games.
	/// </summary>
	void onSliderValueChanged(float val) {
		Debug.Log("Slider Value Changed: "+val);
		val *= GAME_COUNT_SLIDER_SCALE;
		if(val <= 1) {
			val = 1;
			}
		  SetGameCount((int)val);			
	}
	
	/// <summary>
	/// Same scaling with POINT_COUNT_SLIDER_SCALE, but the floor is 5 points; a scaled 2.0 becomes
	/// 5 and a scaled 12.9 becomes 12.
	/// </summary>
	void onPointPerGameCaromSliderValueChanged(float val) {
		Debug.Log("Slider Value Changed: "+val);
		val *= POINT_COUNT_SLIDER_SCALE;
		if(val <= 5) {
			val = 5;
		}
		setCaromPointPerGame((int)val);			
	}

	
	void SetAvatarPanelTitle(string text) {
		UILabel label = avatarPanelLabel.GetComponent<UILabel>();
		label.text = text;
	}
	
	/// <summary>
	/// Both offline player-type buttons reset the club to London before moving on to the game-type
	/// panel.
	/// </summary>
	void onClickPlayerType1Player()  {
		SetPlayerType(E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER);
		clubInd = E_CLUB_IND.CLUB_IND_LONDON;
		ActivatePanel(panelNoMainGameType,true);
	}
	
	void onClickPlayerType2Player() {
		SetPlayerType(E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE);
		clubInd = E_CLUB_IND.CLUB_IND_LONDON;
		ActivatePanel(panelNoMainGameType,true);
	}
	
	/// <summary>
	/// The match panel is shown first, and then PanelShowWrtGameMode may switch to the game-center
	/// panel, depending on menuGameSelectionMode.
	/// </summary>
	void onClickPlayerTypeAivsAi() {
		ActivatePanel(panelNoMainMatchPlayClassic,true);
		SetPlayerType(E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI);
		PanelShowWrtGameMode();
		showSelectedAvatarThumbs();
	}
	
	bool IsGameTypeAvailable(int no) {
		return GameAchv.GetGameTypeStore().IsUnlocked(no);
	}
	
	void OnClickGameTypes() {
		ShowBuyGameTypePanel();
	}
	
	void OnClickUpgradeXpMultipliers() {
		OnClickAchv();
	}
	
	/// <summary>
	/// A locked game type opens the purchase panel. Otherwise career mode goes on to opponent
	/// selection and practice mode to the match window, and both only store the type. Other modes
	/// show the game-center panel before SetGameType, because SetGameType does nothing while that
	/// panel is hidden.
	/// </summary>
	void onClickGameType(E_GAME_TYPE type) {
		if(  IsGameTypeAvailable( (int)type) == false) {
            ShowBuyGameTypePanel();
		} else	if(menuGameSelectionMode == E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_SINGLE_PLAYER_CAREER) {
		  gameType = type;
		  onSelectPlayers();
		} else if(menuGameSelectionMode == E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_SINGLE_PLAYER_PRACTICE) {
		   gameType = type;
		   ShowSinglePlayerMatchWindow();
		} else {
		   ActivatePanel(panelNoGameCenter,true);
		   SetGameType(type);
		   OnChooseClub();
		}
	}
	
	
	/// <summary>
	/// True only for the three carom types, 0, 1 and 3 cushion; read from gameType, not from the
	/// caromType field.
	/// </summary>
	bool isCaromType() {
		if((gameType == E_GAME_TYPE.GAME_TYPE_1_CUSHION) || ( gameType == E_GAME_TYPE.GAME_TYPE_3_CUSHION) || (gameType == E_GAME_TYPE.GAME_TYPE_0_CUSHION))
		{
			return true;
		}
		return false;
	}
	
	
	void onClickGameType8Ball() {
		onClickGameType(E_GAME_TYPE.GAME_TYPE_8_BALL);
	}
	
	void onClickGameType8BallUK() {
		onClickGameType(E_GAME_TYPE.GAME_TYPE_8_BALL_UK);
	}
	
	void onClickGameType9Ball() {
		onClickGameType(E_GAME_TYPE.GAME_TYPE_9_BALL);
	}
	
	void onClickGameType10Ball() {
		onClickGameType(E_GAME_TYPE.GAME_TYPE_10_BALL);
	}
	
	void onClickGameType1Cushion() {
		onClickGameType(E_GAME_TYPE.GAME_TYPE_1_CUSHION);
	}
	
	void onClickGameType3Cushion() {
		onClickGameType(E_GAME_TYPE.GAME_TYPE_3_CUSHION);
	}
	
	void onClickGameTypeCarom() {
		onClickGameType(E_GAME_TYPE.GAME_TYPE_0_CUSHION);
	}
	
	
	/// <summary>
	/// In real-to-AI games the label is left as it is. Otherwise it is moved to the avatar's local
	/// position and shown.
	/// </summary>
	void setAvatarPlayerName(int no,GameObject label) {
		if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			return;
		}
		Vector3 tr = avatars[no].transform.localPosition;
		label.transform.localPosition = tr;
		NGUITools.SetActive(label,true);
	}
	
	/// <summary>
	/// An entry in avatarsClicked counts as selected when it is above 0. The loop returns true as
	/// soon as the count reaches the required number, so with one required seat the first selected
	/// entry is enough.
	/// </summary>
	bool CheckReqiredAvatarSelect() {
       int mustSelectCount = getMustSelectAvatarCount();
	   int selectCount = 0;
	   for(int i=0;i < avatarCount; i++) {
			if(avatarsClicked[i] > 0) {
				selectCount++;
			}
			if(selectCount >= mustSelectCount) {
				return true;
			}
	   }
	   return false;
	}
	
	/// <summary>
	/// Returns 1 seat for single player and 2 for every other type; the real-to-AI branch keeps 2.
	/// </summary>
	int getAvatarCount() {
		int count = 2;
		if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
			count = 1;
		} else if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
		}
		return count;
	}
	
	/// <summary>
	/// Single player, real-to-AI and offline two-player each need 1 selection; any other type, such
	/// as AI versus AI or online, needs 2.
	/// </summary>
	int getMustSelectAvatarCount() {
		int count = 2;
		if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
			count = 1;
		} else if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			count = 1;
		} else if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE) {
			count = 1;
		}
		return count;
	}
	
	/// <summary>
	/// Marks every avatar as not selected (0) and sets the selected index to -1.
	/// </summary>
	void resetAllAvatars() {
		for(int i=0; i < avatarCount; i++) {
		     avatarsClicked[i]  = 0;
		}
		playerAvartSelectInd = -1;
	}
	
	/// <summary>
	/// Returns a localized description for a few player indices; any other index returns an empty
	/// string.
	/// </summary>
	string GetLocalizedPlayerTalentString(int no) {
		string _t = string.Empty;
		switch(no) {
		case 0 : // Kate
			_t = GetKey("key_kate_info");
		break;
		case 3 :
				_t = GetKey("key_free_info");
			break;
			
		case 4 : // cindy
				_t = GetKey("key_cindy_info");
			break;
			
		case 1 : // will
				_t = GetKey("key_will_info");
			break;		
		case 10 : // maggie
				_t = GetKey("key_maggie_info");
			break;
		case 15 : // xaiver
				_t = GetKey("key_xaiver_info");
			break;	
		}			
		return _t;
	}

	/// <summary>
	/// Fills the unlock panel's title, portrait and price from player no, then stores no in
	/// player_wanted_unlock, which the unlock callbacks read later.
	/// </summary>
	void loadPlayerPurshaceParams(int no) {
	 CPlayerUnit player = GameAchv.PlayerStore.getObject().getPlayer(no);	
	 UILabel title = GameObject.Find("PanelPlayer/lbTitle").GetComponent<UILabel>();
	 title.text =  GetKey("key_unlock") + ", " + GamePlayerStore.getObject().getAvatarName(no);
	 UISprite sprite = GameObject.Find("PanelPlayer/sprite").GetComponent<UISprite>();
	 sprite.spriteName = GamePlayerStore.getObject().getAvatarSpriteName(no);
	 
	 title = GameObject.Find("btnBuy/lbBuy").GetComponent<UILabel>();
	 title.text = player.getUnlockPrice().ToString();

	 player_wanted_unlock = no;	
	}
	
	CPlayerUnit GetPlayer(int no) {
	  return GameAchv.PlayerStore.getObject().getPlayer(no);	
	}
	
	CPlayerUnit GetLocalPlayer() {
	  return GetPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN);	
	}
	
	int GetCoin() {
		return GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN);
	}
	
	void  PlayerUnlockCloseCallback() {
	   Back();
       LoadAllAiPlayers();	
	}
	
	/// <summary>
	/// Deducts the unlock price from the main player's coins and unlocks the player; for example,
	/// 500 coins and a price of 300 leave 200. Closing the message box later runs
	/// PlayerUnlockCloseCallback, which goes back and reloads the AI list.
	/// </summary>
	void OkCallbackPlayerUnlock() {
		int coin_to_deduct = GetPlayer(player_wanted_unlock).getUnlockPrice();
		GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN,GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN)-coin_to_deduct);
		GetPlayer(player_wanted_unlock).setUnlocked(true);
		GameMusic.playClip(E_CLIP_ID.PLAYER_UNLOCK);
		ShowMessage(true,GetKey("key_you_unlocked_player") + " :" + GetPlayer(player_wanted_unlock).getName());
		SetMessageBoxCloseDelegate(PlayerUnlockCloseCallback);
	}
	
	void CancelCallbackPlayerUnlock() {
	}
	
    /// <summary>
    /// The confirm dialog only appears when coins cover the price, which is the only check before
    /// OkCallbackPlayerUnlock subtracts it. Otherwise the dialog offers the store instead.
    /// </summary>
    void OnClikcPlayerUnlockWithCoin() {
		if(GetCoin() >= GetPlayer(player_wanted_unlock).getUnlockPrice()) {
    	   QuestionBox.AskQuestion(true,GetKey("key_buy_item_with_coin") + "\n" +  GetPlayer(player_wanted_unlock).getUnlockPrice().ToString(), GetKey("key_ok"),GetKey("key_cancel") ,OkCallbackPlayerUnlock,CancelCallbackPlayerUnlock,E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL);
		} else {
		   QuestionBox.AskQuestion(true,GetKey("key_dont_have_enough_coin_for_proceed"),GetKey("key_ok"),GetKey("key_cancel"),OkCallbackForCoinBuyForPlayer,CancelCallbackForCoinBuyForPlayer,E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL);
		}
	}
	
	
	
	/// <summary>
	/// A last_avatar_click of -1 means no pending click. Otherwise the avatar's eligibility check
	/// is marked as confirmed and the click is processed again.
	/// </summary>
	void OkCallbackForCueEligibltyContinue() {
		if(last_avatar_click == -1) {
			return;
		}
		avatar_eligibilty_contine[last_avatar_click] = 1;
		ProcessPlayerClick(last_avatar_click);	
	}
	
	void OkCallbackForCueEligibltyCues() {
		OnClickShowCues();
	}


	/// <summary>
	/// The unlock panel is shown before its fields are filled, because loadPlayerPurshaceParams
	/// finds its labels with GameObject.Find.
	/// </summary>
	void tryUnlockPlayer(int no) {
		ActivatePanel(panelNoPlayerUnlock,true);
		loadPlayerPurshaceParams(no);
	}
		
	void onClickPlayerBuyBack() {
		  Back();
		  ShowHidePlayerObjects();
		  InitSpriteAnimation();
	}
	
	void OkCallbackForCoinBuyForPlayer() {
       OnClickStore();		
	}
	
	void CancelCallbackForCoinBuyForPlayer() {
	}
	
	/// <summary>
	/// Compares the local cue's level with a level required by player no's skill. Skills below 3
	/// pass at once and leave cue_level unchanged.
	/// </summary>
	bool CheckCueEligibilty(int no,ref int cue_level) {
		CCue local_player_cue = GameAchv.PlayerStore.getObject().getLocalPlayerCue();
		int local_max_Level = 3*local_player_cue.getMaxLevel();
		int local_player_skill;
		
		int play_skill_max = 9; 
		   local_player_skill  = (int)GetPlayer(no).getSkill();

		if(local_player_skill < 3) {
			return true;
		}
		
		// The required level is interpolated from 1 to three times the cue's max level by skill /
		// 9, and Mathf.Lerp clamps the ratio. For example, max level 5 gives 15, and skill 6 gives
		// 1 + 14 × 0.667 ≈ 10.3, truncated to 10.
		int with_skill_cue_level = (int)Mathf.Lerp(1, local_max_Level,(float)local_player_skill/(float)(play_skill_max));
		 
		 cue_level = with_skill_cue_level;
		// Passes when the current cue level is at least the required level; the required level is
		// reported through cue_level either way.
		if(local_player_cue.getLevel() >= with_skill_cue_level) {
				return true;
		}
		return false;				  
	}
	
}
