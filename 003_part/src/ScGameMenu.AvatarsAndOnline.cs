/*
 * Handles the game menu's avatar selection, the summary and upgrade panels, and online
 * matchmaking. Avatar clicks must pass unlock, coin and cue checks in onClickAvatar, are stored
 * one-based in avatarsClicked, and are copied into avatarsSelected by finalizeAvatarSelect when
 * the panel closes. showSelectedAvatarThumbs then fills the name and coin labels from
 * avatarsSelected according to gamePlayerType. OnFindMPGame resets the matchmaking fields and sets
 * mp_match_state to FIND_MATCH, and HandleFindMPGame advances that state one step per call. From
 * there it either exchanges Game Center aliases and player data and starts an online match, or,
 * once match_duration passes, starts a local game against an opponent with randomized stats.
 */
using UnityEngine;
using System;
using P31RestKit;

public partial class ScGameMenu : MonoBehaviour {
	
	/// <summary>
	/// Records one avatar pick and returns true only when it was accepted. The checks run in order:
	/// avatar unlocked, enough coins for that avatar's entrance fee, then cue eligibility. Each
	/// failing check shows a prompt and returns false without changing the selection.
	/// </summary>
	private bool onClickAvatar (int no)
	{
		if (GamePlayerStore.getObject ().IsPlayerUnlocked (no) == false) {
			tryUnlockPlayer (no);
			return false;
		}
		
		// The avatar's match entrance fee is compared with the total coin count, so an avatar the
		// player cannot afford is refused before any selection state changes.
		if (GameAchv.PlayerStore.getObject ().getPlayer (no).getMatchEntranceFree () > GameAchv.GetTotalCoin ()) {
			QuestionBox.AskQuestion(true, GetKey("key_dont_have_enough_coin_for_proceed"), GetKey("key_ok"),  GetKey("key_cancel"), OkCallbackForCoinBuyForPlayer, CancelCallbackForCoinBuyForPlayer, E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL);
			return false;
		}
		
		int cueInd = 1;
		last_avatar_click = no;
		// The cue prompt is skipped when avatar_eligibilty_contine[no] is 1. Otherwise the pass
		// resets the flag to 0, so the prompt appears again on the next click for that avatar.
		if (CheckCueEligibilty (no, ref cueInd) == false && avatar_eligibilty_contine [no] != 1) {
			String [] replKey = new string[2];
			String [] replacement = new string[2]; 
			// GetKey receives token and replacement pairs: "Kate" is paired with the avatar's name
			// and "3" with the cue index that CheckCueEligibilty wrote through ref.
			replKey[0] = "Kate";
			replKey[1] = "3";
			replacement[0] = GetPlayer(no).getName();
			replacement[1] = cueInd.ToString();
			QuestionBox.AskQuestion(true, GetKey("key_your_cue_is_ineligable", replKey, replacement), GetKey("key_continue"),  GetKey("key_cues"), OkCallbackForCueEligibltyContinue, OkCallbackForCueEligibltyCues, E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL);
			return false;
		} else {
			avatar_eligibilty_contine[no] = 0;
		}
		
		// The chosen avatar's fee becomes the current club's entrance fee, so a later pick
		// overwrites the fee set by an earlier one.
		GameAchv.GetClubStore().Clubs[(int)clubInd].EntranceFee = GameAchv.PlayerStore.getObject().getPlayer (no).getMatchEntranceFree ();
		
		int totalMust = getMustSelectAvatarCount ();
		
		// The slot index moves forward and is clamped to the last required slot. With totalMust 2
		// and the index already at 1, it becomes 2 and is clamped back to 1, so every further
		// click replaces the second pick.
		playerAvartSelectInd++;
		
		if (playerAvartSelectInd >= totalMust) {
			playerAvartSelectInd = totalMust - 1;
		}
		
		// Stored as no + 1, so the avatar at index 0 is stored as 1. finalizeAvatarSelect
		// subtracts 1 to get the avatar index back.
		avatarsClicked [playerAvartSelectInd] = no + 1;
		
		
		// Slot 0 shows the name on the first label, and any later slot shows it on the second.
		if (playerAvartSelectInd == 0) {
			setAvatarPlayerName (no, avatarPlayerLabels [0]);
		} else {
			setAvatarPlayerName (no, avatarPlayerLabels [1]);
		}
		
		Debug.Log ("avatarsClicked[no]: " + avatarsClicked [no]);
		
		return true;
	}
	
	///
	///  Handling the click on each Avatar
	///
	
	private void onClickCindyAvatar () {
		// These click wrappers ignore onClickAvatar's return value. A refused pick just leaves the
		// prompt it raised.
		onClickAvatar (avatarCindy);
	}
	
	private void onClickKateAvatar () {
		onClickAvatar (avatarKate);
	}
	
	private void onClickMaggieAvatar () {
		onClickAvatar (avatarMaggie);
	}
	
	private void onClickWillAvatar () {
		onClickAvatar (avatarWill);
	}
	
	private void onClickFreeAvatar () {
		
		onClickAvatar (avatarFree);
	}
	
	private void onClickXavierAvatar () {
		onClickAvatar (avatarXavier);
	}
	
	/// <summary>
	/// Converts the one-based picks into avatarsSelected. With two required avatars both slots are
	/// copied. With one required avatar the single pick goes into slot 1 and slot 0 is left as it
	/// was. Any other count changes nothing.
	/// </summary>
	private void finalizeAvatarSelect()
	{
		if (getMustSelectAvatarCount () == 2) {
			for (int i = 0; i < 2; i ++) {
				avatarsSelected [i] = avatarsClicked [i] - 1;
			}
		} else if (getMustSelectAvatarCount () == 1) {
			avatarsSelected [1] = avatarsClicked [0] - 1;
			Debug.Log ("avatarsSelected[1] = " + avatarsSelected [1]);
		}
	}
	
	/// <summary>
	/// Leaves the avatar panel only when CheckReqiredAvatarSelect passes. The picks are finalized
	/// before the thumbnails are drawn from avatarsSelected, and they are cleared only after that.
	/// </summary>
	private void onClickAvatarBack()
	{
		if (CheckReqiredAvatarSelect () == true) {
			ActivatePanel(panelNoSinglePlayer, true);
			finalizeAvatarSelect();
			showSelectedAvatarThumbs();
			resetAllAvatars();
		}
	}
	
	/// <summary>
	/// Only real-vs-AI, online two-player and AI-vs-AI let the player change avatars from the
	/// thumbnails. Single player, offline two-player and any other type return false.
	/// </summary>
	private bool isAvatarSelectCapableGameType()
	{
		switch (gamePlayerType) {
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI:
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE:
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI:
			return true;
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER	:
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE :
			return false;
		default :
			return false;
		}
	}
	
	/// <summary>
	/// Returns the localized panel title for each game type. Any type not listed gets an empty
	/// string.
	/// </summary>
	private string getPlayerSelectPanelTitle()
	{
		switch (gamePlayerType) {
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI:
			return GetKey ("key_choose_two_players");
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI:
			return GetKey ("key_player_list");
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE :
			return GetKey ("key_choose_your_and_friends");
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE :
			return GetKey ("key_choose_two_players");
		case E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER	:
			return GetKey ("key_choose_your_avatar");
		default:
			return string.Empty;
		}
	}
	
	private void onClickAvatarThump1 ()
	{
		if (isAvatarSelectCapableGameType ())
			ActivatePhotoMenu ();
	}
	
	/// <summary>
	/// Saves the panel that is active before switching, in SourcePanelForPlayer.
	/// </summary>
	private void ActivatePlayerMenu()
	{
		SourcePanelForPlayer = GetActivePanel ();
		ActivatePanel (panelNoPlayerAvatar, true);
		ShowHidePlayerObjects ();
	}
	
	private void onClickAvatarThump2 ()
	{
		if (isAvatarSelectCapableGameType ())
			ActivatePlayerMenu ();
		
	}
	
	private void OnClickBuyPlayer()
	{
		ActivatePlayerMenu ();
	}
	
	
	private void OnClickBuyCoins()
	{
		ActivatePanel (panelNoCoinBuy, true);
		SetPrices();
	}
	
	/// <summary>
	/// Uses the first UISprite found on parent or its children and sets its sprite name to the
	/// avatar's stored sprite name. It does nothing if no UISprite is found.
	/// </summary>
	public void LoadSprite(GameObject parent, int no){
		UISprite value = parent.GetComponentInChildren<UISprite>();
		
		if(value != null){
			string spriteName = GamePlayerStore.getObject().getAvatarSpriteName(no);
			value.spriteName = spriteName;
		}
	}
	/// <summary>
	/// Hides both thumbnails, then shows the first getAvatarCount of them with the sprites from
	/// avatarsSelected. For example, a count of 1 shows only thumbnail 0, which is drawn from
	/// avatarsSelected[0].
	/// </summary>
	private void showSelectedAvatarThumbs()
	{
		int totalMust = getAvatarCount ();
		NGUITools.SetActive(avatarsThumbs[0], false);
		NGUITools.SetActive(avatarsThumbs[1], false);
		
		for(int i = 0; i < totalMust ; i++) {
			NGUITools.SetActive (avatarsThumbs[i], true);
			LoadSprite(avatarsThumbs[i], avatarsSelected [i]);
		}
		
		UILabel lb1 = GameObject.Find ("LbName1").GetComponent<UILabel>();
		UILabel lb2 = GameObject.Find ("LbName2").GetComponent<UILabel>();
		
		UILabel lb3 = GameObject.Find ("LbScore1").GetComponent<UILabel>();
		UILabel lb4 = GameObject.Find ("LbScore2").GetComponent<UILabel>();
		
		// The second name label is always cleared first. Modes that have a second player write it
		// again below.
		lb2.text = string.Empty;
		
		// The second coin label is cleared for every mode except online. In online mode the remote
		// player's avatar and textures are reset instead.
		if (gamePlayerType != E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			lb4.text = string.Empty;
		}
		else {
			ResetRemotePlayerAvatarsAndTextures ();
		}
		
		Debug.Log ("Selectd Charaters[0]: " + avatarsSelected [0]) ;
		Debug.Log ("Selectd Charaters[1]: " + avatarsSelected [1]) ;
		
		
		// Single player fills only the local name and coins. The two-player, online and real-vs-AI
		// modes also name the opponent from avatarsSelected[1], and AI-vs-AI takes both names and
		// both coin counts from the selected avatars.
		if (gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
			lb1.text = GetKey ("key_you");
			lb3.text = string.Empty + GamePlayerStore.getObject ().getCoin ((int)E_PLAYER_IND.PLAYER_IND_MAIN);
			
		} else if (gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE) {
			lb1.text = GetKey ("key_you");
			lb2.text = GamePlayerStore.getObject ().getAvatarName (avatarsSelected [1]);
			lb3.text = string.Empty + GamePlayerStore.getObject ().getCoin ((int)E_PLAYER_IND.PLAYER_IND_MAIN);
			lb4.text = string.Empty + GamePlayerStore.getObject ().getCoin (avatarsSelected [1]);
		} else if (gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			lb1.text = GetKey ("key_you");
			lb2.text = GamePlayerStore.getObject ().getAvatarName (avatarsSelected [1]);
		} else if (gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			lb1.text = GetKey ("key_you");
			lb2.text = GamePlayerStore.getObject ().getAvatarName (avatarsSelected [1]);
			lb3.text = string.Empty + GamePlayerStore.getObject ().getCoin ((int)E_PLAYER_IND.PLAYER_IND_MAIN);
			lb4.text = string.Empty + GamePlayerStore.getObject ().getCoin (avatarsSelected [1]);
		} else if (gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI) {
			lb1.text = GamePlayerStore.getObject().getAvatarName(avatarsSelected[0]);
			lb2.text = GamePlayerStore.getObject().getAvatarName(avatarsSelected[1]);
			lb3.text = string.Empty + GamePlayerStore.getObject().getCoin(avatarsSelected[0]);
			lb4.text = string.Empty + GamePlayerStore.getObject().getCoin(avatarsSelected[1]);
		}
	}
	
	/// <summary>
	/// Returns false unconditionally.
	/// </summary>
	private bool IsProLicence()
	{
		return false;
	}
	
	private void OnClickStore()
	{
		// Ignores the click while the store panel is already active, so the store is not opened a
		// second time on top of itself.
		if (NGUITools.GetActive (panels [panelNoBuy]))
			return;
		
		ActivateStore (0, GetKey ("key_buy_coin"), false);
	}
	
	private void OnClickCredits()
	{
		ActivatePanel (panelNoCredits, true);
	}
	
	private string GetFirstLoginString()
	{
		if (IsAndroid ())
			return GetKey ("key_first_login_to_gamecenter_android");
		
		return  GetKey ("key_first_login_to_gamecenter");
	}
	private void OnClickGameCenter()
	{
		ResetClubToInitial();
		
		// Requires an authenticated Game Center player, except in the macOS and Windows editors
		// and the macOS player, where the check is skipped.
		if (GameCenter.IsPlayerAuthenticated () == false && Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXPlayer) {
			ShowMessage (true, GetFirstLoginString());
			return ;
		}
		
		// Switches to online two-player mode before club selection. Avatar slots 0 and 1 are set
		// to 6 and 7 for this mode.
		internetConn.SetEnabled(true);
		SetMenuPlayerMode(E_MENU_GAME_SELECTION_MODE.SELECTION_MODE_MULTI_PLAYER);	
		SetPlayerType(E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE);
		avatarsSelected [0] = 6;
		avatarsSelected [1] = 7;
		onClickSelectClub();
	}
	
	/// <summary>
	/// Looks up the upgrade panel objects by hierarchy path and passes the cue label to the cue
	/// view. ShowUpgradePanelContent uses these fields, so this lookup has to run first.
	/// </summary>
	public void FindUpgradeAssets()
	{
		UpgradeCueAssets = GameObject.Find ("PanelAchivements/PanelCueUpgrade");
		UpgradeXPMiltipAssets = GameObject.Find ("PanelAchivements/Panel");
		UpgradeCueSprite = GameObject.Find("PanelAchivements/Cue");
		UpgradeCueTitle = GameObject.Find("PanelAchivements/CueLabel");
		CueMCV.GetView ().SetCueLabel(UpgradeCueTitle);
	}
	
	/// <summary>
	/// Shows either the cue assets or the XP multiplier assets. The button for the shown tab gets
	/// the darker gray background (86/255) and the other button the lighter gray (156/255), and
	/// both labels stay white.
	/// </summary>
	public void ShowUpgradePanelContent(E_UPGRADE_PANEL_CONTENT content)
	{
		Color gray = new Color(86.0f/255.0f, 86.0f/255.0f, 86.0f/255.0f, 255.0f/255.0f);
		Color color = new Color(156.0f/255.0f, 156.0f/255.0f, 156.0f/255.0f, 255.0f/255.0f);
		
		if (content == E_UPGRADE_PANEL_CONTENT.CUE) {
			NGUITools.SetActive(UpgradeCueAssets, true);
			NGUITools.SetActive(UpgradeXPMiltipAssets, false);
			NGUITools.SetActive(UpgradeCueSprite, true);
			NGUITools.SetActive(UpgradeCueTitle, true);
			
			ScPopulateCueList.SetSpriteColor(GameObject.Find ("ButtonUpgradeCue/Background"), gray);
			ScPopulateCueList.SetLabelColor(GameObject.Find ("ButtonUpgradeCue/Label"), Color.white);
			
			ScPopulateCueList.SetSpriteColor(GameObject.Find ("ButtonUpgradeXPMultip/Background"), color);
			ScPopulateCueList.SetLabelColor(GameObject.Find ("ButtonUpgradeXPMultip/Label"), Color.white);
			
		} else if (content == E_UPGRADE_PANEL_CONTENT.XP_MULTILIERS) {
			NGUITools.SetActive(UpgradeCueAssets, false);
			NGUITools.SetActive(UpgradeXPMiltipAssets, true);
			NGUITools.SetActive(UpgradeCueSprite, false);
			NGUITools.SetActive(UpgradeCueTitle, false);
			
			ScPopulateCueList.SetSpriteColor(GameObject.Find ("ButtonUpgradeCue/Background"), color);
			ScPopulateCueList.SetLabelColor(GameObject.Find ("ButtonUpgradeCue/Label"), Color.white);
			
			ScPopulateCueList.SetSpriteColor(GameObject.Find ("ButtonUpgradeXPMultip/Background"), gray);
			ScPopulateCueList.SetLabelColor(GameObject.Find ("ButtonUpgradeXPMultip/Label"), Color.white);
		}
	}
	
	
	/// <summary>
	/// Refreshes every achievement item's status after switching to the XP multiplier tab.
	/// </summary>
	public void OnClickShowUpgradeXpView()
	{
		ShowUpgradePanelContent (E_UPGRADE_PANEL_CONTENT.XP_MULTILIERS);
		ShowAcvItemStatusAll();
	}
	
	public void OnClickShowUpgradeCueView()
	{
		ShowUpgradePanelContent (E_UPGRADE_PANEL_CONTENT.CUE);
	}
	
	/// <summary>
	/// Opens the achievements panel on the cue tab, after restarting the product-name typewriter
	/// effect.
	/// </summary>
	private void OnClickAchv()
	{
		ActivatePanel (panelNoAchievment, true);
		ResetTypeWriteEffect("PanelAchivements/lbProductName");
		ShowUpgradePanelContent (E_UPGRADE_PANEL_CONTENT.CUE);
		
	}
	/// <summary>
	/// These three overloads each find a UILabel by object name and set its text, from a float, an
	/// int or a string.
	/// </summary>
	private void FindAndChangeLabelText(string name, float val)
	{
		UILabel lb = GameObject.Find(name).GetComponent <UILabel >();
		lb.text = val.ToString();
	}
	private void FindAndChangeLabelText(string name, int val)
	{
		UILabel lb = GameObject.Find(name).GetComponent <UILabel >();
		lb.text = val.ToString();
	}
	private void FindAndChangeLabelText(string name, string str_val)
	{
		UILabel lb = GameObject.Find(name).GetComponent <UILabel >();
		lb.text = str_val;
	}
	
	private void ShowAchvData()
	{	
		// Fills the summary panel with the main player's coins, level, next level out of the
		// maximum, and XP so far and XP needed for the next level. XP values are truncated to
		// whole numbers.
		UILabel lb = GameObject.Find ("PanelSummary/lbCoin").GetComponent <UILabel >();
		lb.text = GameAchv.PlayerStore.getObject().getCoin ((int)E_PLAYER_IND.PLAYER_IND_MAIN).ToString();	
		
		
		lb = GameObject.Find ("PanelSummary/lbLevel").GetComponent <UILabel >();
		lb.text = GameAchv.PlayerStore.getObject().getLevel((int)E_PLAYER_IND.PLAYER_IND_MAIN).ToString();
		
		lb = GameObject.Find ("PanelSummary/lbLevelNext").GetComponent <UILabel >();
		lb.text = GetKey ("key_level") + " " + GameAchv.PlayerStore.getObject().getNextLevel((int)E_PLAYER_IND.PLAYER_IND_MAIN).ToString() + " /" + GameAchv.PlayerStore.getObject().getMaxLevel();
		
		lb = GameObject.Find ("PanelSummary/lbXp").GetComponent <UILabel >();
		lb.text = ((int)GameAchv.PlayerStore.getObject().getXpSoFar((int)E_PLAYER_IND.PLAYER_IND_MAIN)).ToString();
		
		
		lb = GameObject.Find ("PanelSummary/lbXpNext").GetComponent <UILabel >();
		lb.text = ((int)GameAchv.PlayerStore.getObject().getXpRequiredForNextLevelForPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN)).ToString();
		
		UIFilledSprite sprite = GameObject.Find ("PanelSummary/levelUpSlider").GetComponent <UIFilledSprite > ();
		float percent  = GameAchv.PlayerStore.getObject().getLevelCompletionPercent((int)E_PLAYER_IND.PLAYER_IND_MAIN);
		// getLevelCompletionPercent returns 0 to 100, and the fill amount is 0 to 1, so a value of
		// 45 gives 0.45.
		sprite.fillAmount = percent / 100.0f;
		Debug.Log ("sprite.fillAmount = percent / 100.0f : " +  percent);
		
		CPlayerUnit unit = GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN);
	}
	
	private void ShowLevelProgress()
	{
		UIFilledSprite sprite = GameObject.Find ("panelLevelProgress/progress").GetComponent <UIFilledSprite > ();
		float percent  = GameAchv.PlayerStore.getObject().getLevelCompletionPercent((int)E_PLAYER_IND.PLAYER_IND_MAIN);
		sprite.fillAmount = percent / 100.0f;
	}
	
	private void OnShowGameCenterWindow()
	{
		GameCenter.ShowAchievements();
	}
	
	private void OnClickConfig()
	{
		ActivatePanel (panelNoConfig, true);
	}
	
	/// <summary>
	/// Returns early when there is no music object. The slider value is assigned directly as the
	/// AudioSource volume.
	/// </summary>
	private void onSliderValueGameMusic(float val)
	{
		if (musicObj == null) {
			return;
		}
		
		AudioSource audio = (AudioSource) musicObj.GetComponent("AudioSource");
		// This would be for adjusting the volume, would be called by the function 
		// that watches the slider value.
		audio.volume = val;
	}
	
	/// <summary>
	/// Setting the state to idle means the next HandleFindMPGame call clears the status text and
	/// stops the search sound. The pending Game Center search is also cancelled.
	/// </summary>
	private void EndMPMatchFind()
	{
		
		mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE;
		GameCenter.CancelProgrammaticMatchFind();
	}
	
	/// <summary>
	/// Deletes the cached photo file when a path is stored and then clears the path. This keeps a
	/// photo from a previous opponent from showing in a new match.
	/// </summary>
	private void ResetPlayerPhotoForGameCenter(int no)
	{
		string fname = GameAchv.PlayerStore.getObject().getPhotoPath(no);
		
		if (fname != string.Empty) {
			DeleteFile (fname);
		}
		
		GameAchv.PlayerStore.getObject().getPlayer(no).setGameCenterPhoto(string.Empty);
	}
	/// <summary>
	/// Starts a search only when the club is available, no search is already running and the
	/// internet connection is up.
	/// </summary>
	private void OnFindMPGame()
	{
		if (CheckClubAvailabilty() == false) {
			return;
		}
		if (mp_match_state != E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE) {
			return;
		}
		
		if (internetConn.GetConnection() == false) {
			ShowMessage(true, GetKey("key_check_internet_connection"));
			return ;
		}		
		
		// findMPGameTime is the reference point for both the fallback delay and the overall
		// findMPGameTimeout. mpTimeoutCheck turns on the overall timeout, which HandleFindMPGame
		// checks after each step.
		findMPGameTime = Time.time;
		findAliasStarted = false;
		findMPGameResult = false;
		mpTimeoutCheck = true;
		mpMatchFoundFailed = false;
		// The fallback delay is uniform within match_wait_mean_duration plus or minus
		// match_wait_duration_std. With a mean of 20 and a spread of 5, it falls between 15 and 25
		// seconds.
		match_duration = match_wait_mean_duration + match_wait_duration_std * UnityEngine.Random.Range( -1.0f, 1.0f);
		
		GameObject.Find ("LbName2").GetComponent <UILabel > ().text = string.Empty;
		
		ResetPlayerPhotoForGameCenter ((int)E_PLAYER_IND.PLAYER_IND_REMOTE);
		ResetRemotePlayerAvatarsAndTextures();
		
		// The state is set before the Game Center request, so HandleFindMPGame starts polling for
		// a match on its next call.
		mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_FIND_MATCH;

		GameCenter.FindMatchWithGroup (GetMPGroup ());
		
		StartMPFindMatchSoundEffect (true);
	}
	
	/// <summary>
	/// Both callbacks only set mpMatchFoundFailed. HandleFindMPGame turns that flag into the
	/// timeout state on its next call.
	/// </summary>
	public void OnMPMatchMakerCancelled(){
		mpMatchFoundFailed = true;
	}
	
	public void OnMPMatchMakeFailed(){
		mpMatchFoundFailed = true;
	}
	
	/// <summary>
	/// Encodes the club as tens and the game type as units. For example, clubInd 2 and gameType 3
	/// give 3*10 + 3 = 33.
	/// </summary>
	private int GetMPGroup()
	{
		int groupClub = (int)clubInd + 1;
		int groupGame = (int)gameType;
		return (groupClub)*10 + groupGame;
	}
	
	/// <summary>
	/// Starts the real online match as a single game. The club entrance fee is charged only when
	/// the mode is online two-player.
	/// </summary>
	private void MPGameStart(){
		
		gameCount = 1;
		pointPerGameCount = panelNoConfig;
		if(gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			GameAchv.ConsumeCarrerModeCoin(GameAchv.GetClubStore().Clubs[(int)clubInd].EntranceFee);
		}
		
		onClickStartGame();
	}
	
	
	/// <summary>
	/// The argument is a localization key, not display text. An empty key clears the label.
	/// </summary>
	public void SetMpMatchStatText(string str)
	{
		if(str != string.Empty){
			MPStat.GetComponent <UILabel > ().text = GetKey(str);
		}
		else{
			MPStat.GetComponent <UILabel > ().text = string.Empty;
		}
	}
	
	/// <summary>
	/// Always shows the local player's level and coins. The remote values show "..." when reset is
	/// true or while the other player's info has not arrived.
	/// </summary>
	public void SetMPPlayerText(bool reset)
	{
		CPlayerUnit unit = GameAchv.PlayerStore.getObject ().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN);
		
		MPLocalPlayerLevel.GetComponent <UILabel > ().text = unit.level.ToString();
		MPLocalPlayerCoin.GetComponent <UILabel > ().text = unit.coin.ToString();
		
		unit = GameAchv.PlayerStore.getObject ().getPlayer((int)E_PLAYER_IND.PLAYER_IND_REMOTE);
		
		if (reset == false) {
			if (GameCenterData.GetHasOtherPlayerInfo (IsAndroid ())) {
				MPRemotePlayerLevel.GetComponent <UILabel > ().text = unit.level.ToString();
				MPRemotePlayerCoin.GetComponent <UILabel > ().text = unit.coin.ToString();
			} else {
				MPRemotePlayerLevel.GetComponent <UILabel > ().text = "...";
				MPRemotePlayerCoin.GetComponent <UILabel > ().text = "...";
			}
		} else {
			MPRemotePlayerLevel.GetComponent <UILabel > ().text = "...";
			MPRemotePlayerCoin.GetComponent <UILabel > ().text = "...";
		}
	}
	
	public static bool IsAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}
	
	/// <summary>
	/// Runs one step of the matchmaking state machine. A failure reported by Game Center overrides
	/// the current state, and the overall timeout is checked after the switch, so it applies in
	/// every state while mpTimeoutCheck is true.
	/// </summary>
	private void HandleFindMPGame()
	{
		int mp_state = (int)mp_match_state;
		
		if (mp_match_state != E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE) {
			Debug.Log ("mp_match_state " + mp_match_state);
		}
		
		if(mpMatchFoundFailed) {
			mpTimeoutCheck = false;
			mp_match_state = E_MP_MATCH_MAKE_STATE.MATCH_FIND_TIMEOUT;
		} 
		
		CPlayerUnit unit = null;
		
		switch (mp_match_state){
		case E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE:
		{
			SetMpMatchStatText(string.Empty);
			StartMPFindMatchSoundEffect(false);
			return;
		}
		case E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_FIND_MATCH:
		{
			if (internetConn.GetConnection() == false) {
				mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE;
				ShowMessage(true, GetKey("key_check_internet_connection"));
				ResetRemotePlayerAvatarsAndTextures ();
			} else if(GameCenter.IsMatchFound()) {
				mpTimeoutCheck = false;
				
				String [] playerIDs = new string[2];
				playerIDs[0] = GameCenter.GetLocalPlayerName();
				playerIDs[1] = GameCenter.GetOpponentName();
				GameCenter.GetPlayerAlias(playerIDs, true, true);
				findAliasStarted = true;
				GameCenter.SetPlayerDataLoaded(false);
				mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_GET_PLAYER_GAME_CENTER_INFO;
				player_data_wait_ref_time = Time.time;
				GameCenterData.SetClubFee(GameAchv.GetClubStore().Clubs[ (int)clubInd].EntranceFee);
				StartMPFindMatchSoundEffect(false);
				HandleMPMatchFoundSound();
			}
			else if (Time.time - findMPGameTime > match_duration) {
				mp_match_state = E_MP_MATCH_MAKE_STATE.MATCH_START_PRE_WAIT_LOCAL_MP;
				match_start_wait_ref_time = Time.time;
				MPStat.GetComponent <UILabel > ().text = GetKey("key_match_found");
				randomizeRemotePlayerParams ();
				StartMPFindMatchSoundEffect(false);
				HandleMPMatchFoundSound();
			}
			else {
				// While the search continues, the avatar cycles and the status text is updated.
				changeLocalMpAvatar();
				changeMPStatText();
			}
			break;
		}
		case E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_GET_PLAYER_GAME_CENTER_INFO:
		{
			String [] playerIDs = new string[2];
			playerIDs[0] = GameCenter.GetLocalPlayerName();
			playerIDs[1] = GameCenter.GetOpponentName();
			
			// Once aliases load for both IDs, the main and remote player units get their alias and
			// network ID, and the name labels are filled if they exist. Otherwise the state
			// returns to idle after player_data_wait_duration.
			if(GameCenter.IsPlayerDataLoadedFor(playerIDs)) {
				findMPGameResult = true;
				String name = GameCenter.GetPlayerAliasForID(playerIDs[0]);
				UILabel lb = GameObject.Find ("LbName1").GetComponent <UILabel > ();
				unit = GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN);
				unit.playerName = name;
				unit.networkID = playerIDs[0];
				if (lb != null) {
					lb.text = name;
				}
				
				name = GameCenter.GetPlayerAliasForID(playerIDs[1]);
				lb = GameObject.Find ("LbName2").GetComponent <UILabel > ();
				unit = GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_REMOTE);
				unit.playerName = name;
				unit.networkID = playerIDs[1];
				
				if (lb != null) {
					lb.text = name;
				}
				
				mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_GET_REMOTE_PLAYER_GAME_PLAY_INFO_REQUEST;
			}
			else if (Time.time - player_data_wait_ref_time > player_data_wait_duration) {
				Debug.Log ("MP Player Info Not Received");
				SetMpMatchStatText("key_finding_match_failed");
				mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE;
				ResetRemotePlayerAvatarsAndTextures();
			}				
			break;
		}
		case E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_GET_REMOTE_PLAYER_GAME_PLAY_INFO_REQUEST:
		{
			// On Android the received flags are cleared before sending, so data from an earlier
			// exchange is not taken as the new opponent's info. The request sends the local alias
			// and photo path.
			if (IsAndroid()) {
				GameCenterData.SetRemotePlayerDisplayNameReceived(false);
				GameCenterData.SetRemotePlayerProfilePathReceived(false);
			}
			GameCenterData.RequestOtherPlayerInfo(IsAndroid(), GameCenter.GetPlayerAliasForID (GameCenter.GetLocalPlayerName ()), GameCenter.GetLocalPlayerPhotoPath ());				
			get_remote_player_time = Time.time;				
			mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_GET_REMOTE_PLAYER_GAME_PLAY_INFO_RETRIVE_CHECK;
			break;
		}
		case E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_GET_REMOTE_PLAYER_GAME_PLAY_INFO_RETRIVE_CHECK:
		{
			// When the opponent's info arrives, the remote labels are filled and a 5-second
			// pre-start wait begins. On Android the remote name and profile image also come from
			// this exchange, and the image is loaded into remote.jpg.
			if (GameCenterData.GetHasOtherPlayerInfo(IsAndroid())) {
				
				unit = GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_REMOTE);
				
				SetMPPlayerText (false);
				
				mp_match_state = E_MP_MATCH_MAKE_STATE.MATCH_START_PRE_WAIT;
				match_start_wait_ref_time = Time.time;
				SetMpMatchStatText("key_match_about_to_start");
				
				if (IsAndroid ()) {
					unit = GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_REMOTE);
					unit.playerName = GameCenterData.GetRemotePlayerDisplayName ();
					UILabel lb = GameObject.Find ("LbName2").GetComponent <UILabel > ();
					if (lb != null) {
						lb.text = unit.playerName;
					}
					string fromPath = GameCenterData.GetRemotePlayerProfilePath ();
					
					LoadImageFromURL (Application.persistentDataPath + "/remote.jpg", fromPath, false);
				}
			}
			else {
				// The request is given 15 seconds from get_remote_player_time. Until then it is
				// resent every tenth update, based on UpdateCount.
				if (Time.time - get_remote_player_time > 15.0f) {
					Debug.Log ("MP Player Info Not Received");
					mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE;
					ResetRemotePlayerAvatarsAndTextures();
					SetMpMatchStatText("key_finding_match_failed");
				}
				else {
					if ((UpdateCount % 10) == 0) {
						GameCenterData.RequestOtherPlayerInfo (IsAndroid(), GameCenter.GetPlayerAliasForID (GameCenter.GetLocalPlayerName ()), GameCenter.GetLocalPlayerPhotoPath ());
					}
				}
			}				
			break;
		}
		case E_MP_MATCH_MAKE_STATE.MATCH_START_PRE_WAIT:
		{
			if (Time.time - match_start_wait_ref_time > 5.0f) {
				mp_match_state = E_MP_MATCH_MAKE_STATE.MATCH_START;
			}
			break;
		}
		// findMPGameTime is set to -1, then the online game starts and the matchmaking state is
		// cleared.
		case E_MP_MATCH_MAKE_STATE.MATCH_START:
		{
			findMPGameTime = -1.0f;
			findMPGameResult = true;
			MPGameStart();
			mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE;
			ResetRemotePlayerAvatarsAndTextures();
			break;
		}
		case E_MP_MATCH_MAKE_STATE.MATCH_FIND_TIMEOUT:
		{
			Debug.Log ("MP Game Timeout");
			mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE;
			ResetRemotePlayerAvatarsAndTextures();
			SetMpMatchStatText("key_mp_match_timeout_try_lower_rank_clubs");
			SetMPPlayerText(true);
			break;		
		}
		// Starts the local fallback game, which uses the avatar that was showing when the cycle
		// stopped.
		case E_MP_MATCH_MAKE_STATE.MATCH_MP_LOCAL_FOUND:
		{
			startMpLocalGame();
			mp_match_state = E_MP_MATCH_MAKE_STATE.MP_MATCH_MAKE_STATE_IDLE;
			ResetRemotePlayerAvatarsAndTextures();
			break;
		}
		case E_MP_MATCH_MAKE_STATE.MATCH_START_PRE_WAIT_LOCAL_MP:
		{
			if (Time.time - match_start_wait_ref_time > 2.5f) {
				mp_match_state = E_MP_MATCH_MAKE_STATE.MATCH_MP_LOCAL_FOUND;
			}
			break;
		}
		}
		
		if (mpTimeoutCheck && (Time.time - findMPGameTime > findMPGameTimeout)) {
			mp_match_state = E_MP_MATCH_MAKE_STATE.MATCH_FIND_TIMEOUT;
		}	
	}
	
	/// <summary>
	/// Builds plausible stats for the local fallback opponent. rand is 0–99, so skill is rand/11,
	/// in 0–9. For rand 45, skill 4 gives a level in 24–27 and a win percent in 28–39, because int
	/// Random.Range excludes its upper bound. Played games are level*10 plus 0–99, and coins are
	/// played*500*win%/100. For example, 290 played at 30% gives 43500.
	/// </summary>
	public void randomizeRemotePlayerParams ()
	{
		int rand = UnityEngine.Random.Range (0, 100);
		E_GAME_AI_SKILL skill = E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR;
		int coin = 500;
		float xp = 500;
		int level = 5;
		float win_percent = POINT_COUNT_SLIDER_SCALE;
		
		skill = (E_GAME_AI_SKILL)(rand / 11);
		
		
		level = UnityEngine.Random.Range ((int)skill * 6, (int)skill * 7);
		win_percent = UnityEngine.Random.Range ((int)skill * 7, (int)skill * 10);
		xp = GameAchv.PlayerStore.getObject().getXpRequiredForNextLevel(level);
		
		GameAchv.PlayerStore.getObject().setSkill((int)E_PLAYER_IND.PLAYER_IND_REMOTE, skill);
		GameAchv.PlayerStore.getObject().setLevel((int)E_PLAYER_IND.PLAYER_IND_REMOTE, level);
		GameAchv.PlayerStore.getObject().setXp((int)E_PLAYER_IND.PLAYER_IND_REMOTE, xp);
		
		int played =  level*10+UnityEngine.Random.Range (0, 100);
		GameAchv.PlayerStore.getObject().setGamePlayed((int)E_PLAYER_IND.PLAYER_IND_REMOTE, played);
		GameAchv.PlayerStore.getObject().setPotCount((int)E_PLAYER_IND.PLAYER_IND_REMOTE, level*100+UnityEngine.Random.Range (0, 100));
		GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_REMOTE, (int)((float) (played*500) * win_percent / 100.0f));
		
		GameAchv.PlayerStore.getObject().setWinStreak((int)E_PLAYER_IND.PLAYER_IND_REMOTE, UnityEngine.Random.Range (-1, 10));
		GameAchv.PlayerStore.getObject().setWinPercent ((int)E_PLAYER_IND.PLAYER_IND_REMOTE, win_percent);
		
		MPRemotePlayerLevel.GetComponent <UILabel > ().text = level.ToString();
		MPRemotePlayerCoin.GetComponent <UILabel >().text = coin.ToString();
		string name = "id" + UnityEngine.Random.Range (500, 1000000).ToString();
		GameObject.Find ("LbName2").GetComponent <UILabel > ().text = name;
		GameAchv.PlayerStore.getObject().setPlayerName((int)E_PLAYER_IND.PLAYER_IND_REMOTE, name);
	}
	
	/// <summary>
	/// Switches to real-vs-AI with the local shot duration, charges the club entrance fee and marks
	/// the game as local MP. The remote player gets the sprite avatar1–avatar6 matching
	/// mp_avatar_sprite_ind.
	/// </summary>
	private void startMpLocalGame()
	{
		gamePlayerType = E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI;
		GameAchv.ConsumeCarrerModeCoin(GameAchv.GetClubStore().Clubs[ (int)clubInd].EntranceFee);
		gameShotDuration = E_SHOT_DURATION.SHOT_DURATION_LOCAL_MP;
		
		gameCount = 1;
		isLocalMpGame = true;
		
		GameAchv.PlayerStore.getObject().setAvatarSpriteName((int)E_PLAYER_IND.PLAYER_IND_REMOTE, "avatar" + (mp_avatar_sprite_ind + 1));
		
		onClickStartGame();
	}
	
	/// <summary>
	/// Advances the avatar every fifth frame while the widget is active, cycling through avatar1 to
	/// avatar6. MarkAsChanged makes NGUI redraw the new sprite.
	/// </summary>
	private void changeLocalMpAvatar()
	{
		if ((Time.frameCount % 5) == 0 && NGUITools.GetActive(mpAvatar.gameObject)) {
			mp_avatar_sprite_ind ++;
			mp_avatar_sprite_ind %= 6;
			
			mpAvatar.spriteName = "avatar" + (mp_avatar_sprite_ind + 1);
			
			mpAvatar.GetComponent<UIWidget>().MarkAsChanged();
		}
	}
}
