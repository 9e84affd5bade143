/*
 * Handles the main menu's club, opponent, achievement, game-type and store screens. Click handlers
 * find scene objects by hierarchy path with GameObject.Find, query the GameAchv, GamePlayerStore
 * and GameStoreKit stores, and write labels, sprite colors and active flags back. FindClubObjects
 * and FindAchvObjects cache objects into the clubs and achievements arrays, and most club and
 * achievement helpers index those arrays, so both finders must run first. Opponent centering is
 * serialized through grid_centered_script, which CenterDesiredObject sets and OnCenterFinished
 * clears. Purchases start in BuyProduct, and HandleBuyProduct polls their result from
 * GameStoreKit's purchase status and resets it to idle.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class ScGameMenu : MonoBehaviour
{
	/// <summary>
	/// Returns the localized text for key from the Localization singleton.
	/// </summary>
	public static string GetKey(string key)
	{
		return Localization.instance.Get(key);
	}
	
	/// <summary>
	/// Localizes key, then replaces each replacable[i] with replacable_val[i] in order, so an
	/// earlier replacement can feed a later one. replacable_val must be at least as long as
	/// replacable. For a text "Win {0} of {1}" with the pairs ({0},3) and ({1},5), the result is
	/// "Win 3 of 5". An empty replacable returns the plain localized text.
	/// </summary>
	public static string GetKey(string key, string[] replacable, string[] replacable_val)
	{
		string new_str = GetKey(key);
		for (int i = 0;i<replacable.Length;i++) {
			new_str = new_str.Replace(replacable[i] , replacable_val[i]);
		}
		return new_str;
	}
	
	/// <summary>
	/// Rewrites the finding-match label only on frames where Time.frameCount is a multiple of
	/// panelNoGameCount, so that value must be nonzero. Each rewrite appends mp_stat_text_ind+1
	/// dots, and the index then cycles through 0..4, so the label shows one to five dots. For
	/// example, index 2 gives three dots and the next rewrite gives four.
	/// </summary>
	void changeMPStatText()
	{		
		string status = GetKey("key_finding_match");	
		string dot_str = string.Empty;
		if (Time.frameCount % panelNoGameCount == 0 ) {
			for (int a = 0 ; a <= mp_stat_text_ind ;a++){
				dot_str += ".";	
			}
			
			MPStat.GetComponent<UILabel>().text = status + dot_str;
			mp_stat_text_ind ++;
			mp_stat_text_ind %= 5;
		}
	}
	
	
	/// <summary>
	/// Each club button passes a fixed index into clubs, here 1, the slot FindClubObjects fills
	/// with Item3Moscow. It proceeds to the selection step only when SelectClub accepts the club.
	/// </summary>
	void OnClickClubMoscow()
	{
		Debug.Log("OnClickClubMoscow Clicked");		
		if (SelectClub(1, true)){
			OnClickMakeClubSelection();
		}
	}
	
	
	/// <summary>
	/// Index 4 is the slot FindClubObjects fills with Item1Ist.
	/// </summary>
	void OnClickClubIst()
	{
		Debug.Log("OnClickClubIst Clicked");		
		if (SelectClub(4 , true)){
			OnClickMakeClubSelection();
		}
	}
	
	
	
	
	void OnClickClubRome()
	{
		Debug.Log("OnClickClubRome Clicked");		
		if (SelectClub(5, true)){
			OnClickMakeClubSelection();
		}		
	}
	
	
	void OnClickClubSprite()
	{
		Debug.Log("OnClickClubSprite Clicked");		
		if (SelectClub(3, true)){
			OnClickMakeClubSelection();
		}
	}
	
	
	/// <summary>
	/// Index 0 is the slot FindClubObjects fills with Item0London.
	/// </summary>
	void OnClickClubLondon()
	{
		Debug.Log("OnClickClubLondon Clicked");		
		if (SelectClub(0 , true)){
			OnClickMakeClubSelection();
		}
	}
	
	
	void OnClickClubNY()
	{
		Debug.Log("OnClickClubNY Clicked");
		if (SelectClub(2 , true)){
			OnClickMakeClubSelection();
		}
	}
	
	/// <summary>
	/// Resets scrollWheelFactor to 1 before scrolling, so the step does not depend on whatever
	/// factor the panel had. Positive amounts scroll one way and negative amounts the other, as the
	/// paired Right/Left handlers show.
	/// </summary>
	void ScrollPanel(UIDraggablePanel panel , float amout)
	{
		panel.scrollWheelFactor = 1.0f;
		panel.Scroll (amout);
	}
	
	void OnClickScrollRight()
	{
		ScrollPanel(DragablePanelMainMenuItems, 1.25f);
	}
	
	
	void OnClickScrollLeft()
	{
		ScrollPanel(DragablePanelMainMenuItems, -1.25f);	
	}
	
	
	/// <summary>
	/// The clubs panel moves 1.5 per click, against 1.25 for the main menu items.
	/// </summary>
	void OnClickScrollRightClubs()
	{
		ScrollPanel(DragablePanelClubs, 1.50f);	
	}
	
	
	void OnClickScrollLeftClubs()
	{
		ScrollPanel(DragablePanelClubs, -1.50f);	
	}
	
	
	
	/// <summary>
	/// Caches the two draggable panels the scroll buttons use. It must run before any scroll
	/// handler, since ScrollPanel dereferences the panel.
	/// </summary>
	void FindDragablePanels()
	{
		DragablePanelClubs = GameObject.Find("PanelGameTypeClubs").GetComponent<UIDraggablePanel>();
		DragablePanelMainMenuItems = GameObject.Find ("PanelItems").GetComponent<UIDraggablePanel>();
	}
	
	
	
	/// <summary>
	/// Sets each list panel's clip width, the z of clipRange, from the screen width times
	/// GetScreenSizeAdjustmentFactor. clipRange is a struct, so each modified copy is written back
	/// to its panel. For example, a factor of 1 on a 1000-pixel screen gives 800 for the first
	/// three panels.
	/// </summary>
	void AdjustMainMenuPanelCliping()
	{
		UIPanel p = GameObject.Find ("PanelItems").GetComponent<UIPanel>();
		Vector4 v = p.clipRange;
		
		v.z = GetScreenSizeAdjustmentFactor() * Screen.width / 1.25f;
		p.clipRange =  v;
		
		p = GameObject.Find ("PanelSinglePlayerGameModes").GetComponent<UIPanel>();
		v = p.clipRange;
		
		v.z = GetScreenSizeAdjustmentFactor() * Screen.width / 1.25f;
		p.clipRange =  v;
		
		p = GameObject.Find ("PanelPlayerList").GetComponent<UIPanel>();
		v = p.clipRange;
		
		v.z = GetScreenSizeAdjustmentFactor() * Screen.width / 1.25f;
		p.clipRange =  v;
		
		
		
		
		p = GameObject.Find ("PanelPrizeItems").GetComponent<UIPanel>();		
		v = p.clipRange;		
		v.z = GetScreenSizeAdjustmentFactor() * Screen.width / 1f;
		
		
		
		
	}
	
	
	/// <summary>
	/// Removes the download button from the main menu grid on Android only. The button is detached
	/// before Destroy because Unity destroys objects at the end of the frame, and Reposition would
	/// otherwise still lay it out.
	/// </summary>
	void HandleMainMenuItemDependency()
	{
		if (IsAndroid()){			
			UIGrid grid = GameObject.Find("PanelItems/Grid").GetComponent<UIGrid>();
			
			// delete  orbital icon
			GameObject btn = GameObject.Find("BtnDownloadOrbitalRun");
			btn.transform.parent = null;
			GameObject.Destroy(btn);
			grid.Reposition();
		}
	}
	
	/// <summary>
	/// Caches the club items into clubs, sized by the club store's count, placing each scene item
	/// at a fixed club index; the count must be at least 6 for these assignments. OnUpdateClubs
	/// reads the array, so it runs after the fill. The clip width is half the adjusted screen
	/// width, for example 500 on a 1000-pixel screen at factor 1.
	/// </summary>
	void FindClubObjects()
	{
		
		
		panelClub = GameObject.Find ("PanelGameTypeClubs");
		clubs = new GameObject[GameAchv.GetClubStore().GetClubCount()];
		
		clubs[4] = GameObject.Find ("Item1Ist");// IST
		clubs[0] = GameObject.Find ("Item0London");
		clubs[1]= GameObject.Find ("Item3Moscow");
		clubs[2] = GameObject.Find ("Item4NY");
		clubs[5] = GameObject.Find ("Item6Rome");
		clubs[3] = GameObject.Find ("Item5Seul");
		OnUpdateClubs();
		
		// set clipping
		UIPanel p = panelClub.GetComponent<UIPanel>();
		Vector4 v = p.clipRange;
		v.z = GetScreenSizeAdjustmentFactor()* Screen.width  / 2.00f;
		p.clipRange =  v;
	}
	
	/// <summary>
	/// Moves current_index one club to the right, clamps it at the last club and centers that item.
	/// With 6 clubs, index 5 stays at 5.
	/// </summary>
	void ButtonRight()
	{
		current_index ++;
		if (current_index == clubs.Length) {
			current_index --;	
		}
		
		CenterOnClub(clubs[current_index]);
	}
	
	/// <summary>
	/// Moves current_index one club to the left and clamps it at 0. The modulo leaves any in-range
	/// index unchanged.
	/// </summary>
	void ButtonLeft()
	{
		current_index --;
		if (current_index < 0) {
			current_index = 0;
		}
		
		current_index %= clubs.Length;
		CenterOnClub(clubs[current_index]);
	}
	
	
	void UpdateClubGridItemHeights()
	{
	}
	
	/// <summary>
	/// Hides each game type's lock overlay when the type is unlocked, and otherwise sets the
	/// overlay text to the localized unlock prompt. Types with no overlay at the name-built path
	/// are skipped.
	/// </summary>
	void ShowHideGameTypeObjects()
	{
		
		ScGameTypeStore game_type_store = GameAchv.GetGameTypeStore();
		
		for (int i = 0; i <game_type_store.GetCount() ; i++ ) {
			
			string panel_name = "PanelGameTypes/Panel/PanelLockItem" + game_type_store.GetName(i);
			GameObject tmp = GameObject.Find (panel_name);
			if (tmp!= null) {
				if (game_type_store.IsUnlocked(i)) {
					tmp.SetActive(false);
				}else {
					
					UILabel lble = GameObject.Find (panel_name + "/Text").GetComponent<UILabel>();
					lble.text = GetKey ("key_unlock_game_type");
				}
			}
		}
	}
	
	
	/// <summary>
	/// Maps an avatar index to the store's formatted price for that avatar's product.
	/// AVATAR_IND_RPG uses PRODUCT_ID_PLAYER_FREE and AVATAR_IND_PRADA uses
	/// PRODUCT_ID_PLAYER_XAIVER. Any index without a case keeps the placeholder "$X.X".
	/// </summary>
	string GetPlayerFormattedPrice(int no )
	{
		string formated_price = "$X.X";
		
		switch((E_AVATAR_IND)no) {
		case E_AVATAR_IND.AVATAR_IND_CINDY:
			formated_price = GameStoreKit.GetFormattedPrice ( E_PRODUCT_ID.PRODUCT_ID_PLAYER_CINDY);	
			break;
		case E_AVATAR_IND.AVATAR_IND_MAGGIE:
			formated_price = GameStoreKit.GetFormattedPrice ( E_PRODUCT_ID.PRODUCT_ID_PLAYER_MAGGIE);	
			break;
		case E_AVATAR_IND.AVATAR_IND_WILL:
			formated_price = GameStoreKit.GetFormattedPrice ( E_PRODUCT_ID.PRODUCT_ID_PLAYER_WILL);	
			break;
		case E_AVATAR_IND.AVATAR_IND_RPG:
			formated_price = GameStoreKit.GetFormattedPrice ( E_PRODUCT_ID.PRODUCT_ID_PLAYER_FREE);	
			break;
		case E_AVATAR_IND.AVATAR_IND_PRADA:
			formated_price = GameStoreKit.GetFormattedPrice ( E_PRODUCT_ID.PRODUCT_ID_PLAYER_XAIVER);				
			break;
		}
		return formated_price ;
	}
	
	void ShowHidePlayerObjects()
	{
		
		
	}
	
	/// <summary>
	/// Opens the single-player game modes only when onClickAvatar reports the avatar as playable.
	/// </summary>
	void ProcessPlayerClick(int no)
	{
		bool is_playable = onClickAvatar(no);			
		if (is_playable){			
			ShowSinglePlayerGameModes();
			
		}
	}
	
	/// <summary>
	/// LoadAllAiPlayers renames player list items to their store index, so the clicked object's
	/// name parses back to that index. A name that is not an integer makes int.Parse throw.
	/// </summary>
	void OnPlayerClick(GameObject obj)
	{		
		
		Debug.Log("i am clicked"  + obj.name);
		ProcessPlayerClick(int.Parse(obj.name));
		
	}
	
	// Single player
	string GetSinglePlayerModeIcon(E_SINGLE_PLAYER_GAME_MODE mode)
	{
		// Returns the mode's sprite name, falling back to the classic icon for any other value.
		if (mode == E_SINGLE_PLAYER_GAME_MODE.CLASSIC) {
			return "game_mode_classic";
		} else if (mode == E_SINGLE_PLAYER_GAME_MODE.ADRENALINE) {
			return "game_mode_adrenaline";
		} else if (mode == E_SINGLE_PLAYER_GAME_MODE.BLIND) {
			return "game_mode_blind";
		} else if (mode == E_SINGLE_PLAYER_GAME_MODE.NOWAY) {
			return "game_mode_noway";
		}
		return "game_mode_classic";
		
	}
	
	
	string GetSinglePlayerModeString(E_SINGLE_PLAYER_GAME_MODE mode)
	{
		// Returns the localized mode name. A mode outside the four listed returns the literal
		// icon-style string, not a localized one.
		if (mode == E_SINGLE_PLAYER_GAME_MODE.CLASSIC) {
			return GetKey ("key_classic");
		} else if (mode == E_SINGLE_PLAYER_GAME_MODE.ADRENALINE) {
			return GetKey ("key_adrenaline");
		} else if (mode == E_SINGLE_PLAYER_GAME_MODE.BLIND) {
			return GetKey ("key_blind");
		} else if (mode == E_SINGLE_PLAYER_GAME_MODE.NOWAY) {
			return GetKey ("key_no_way");
		}
		return "game_mode_classic";
	}
	
	/// <summary>
	/// Besides computing the prize, this sets the shared gameGuideLinesEn and gameShotDuration
	/// fields from the mode. Guidelines are on for CLASSIC and ADRENALINE, and shots are short for
	/// ADRENALINE and NOWAY. An unlisted mode leaves both fields unchanged. The prize is twice the
	/// fee plus the bonus from getChallengeModeCoin, so a fee of 100 with a bonus of 40 gives 240.
	/// </summary>
	int GetSinglePlayerPrize (E_SINGLE_PLAYER_GAME_MODE mode, int player_fee)
	{
		int additional_prize =0;
		if (mode == E_SINGLE_PLAYER_GAME_MODE.CLASSIC) {
			gameGuideLinesEn = true;
			gameShotDuration = E_SHOT_DURATION.SHOT_DURATION_NORMAL;
			
		} else if (mode == E_SINGLE_PLAYER_GAME_MODE.ADRENALINE) {
			gameGuideLinesEn = true;
			gameShotDuration = E_SHOT_DURATION.SHOT_DURATION_SHORT;
			
		} else if (mode == E_SINGLE_PLAYER_GAME_MODE.BLIND) {
			gameGuideLinesEn = false;
			gameShotDuration = E_SHOT_DURATION.SHOT_DURATION_NORMAL;
			
		} else if (mode == E_SINGLE_PLAYER_GAME_MODE.NOWAY) {
			gameGuideLinesEn = false;
			gameShotDuration = E_SHOT_DURATION.SHOT_DURATION_SHORT;
			
		}
		
		additional_prize = CGamePlay.getChallengeModeCoin(player_fee ,gameGuideLinesEn , gameShotDuration);
		return 2 * player_fee + additional_prize ;
	}
	
	
	void TestCenterOnChild()
	{
		// Goes through the same busy check in CenterDesiredObject as any other centering request.
		CenterDesiredObject("PanelPlayerList/Grid/16");
	}
	
	
	/// <summary>
	/// Centers the opponent with the highest entry fee the player can afford. When none qualifies
	/// (index -1), it asks instead whether to buy coins, and the buy-coin callbacks handle the
	/// answer.
	/// </summary>
	void CenterMostValuableOpponent()
	{
		int index = FindMostValuablePlayerIndex();
		if (index >= 0) {
			CenterDesiredObject("PanelPlayerList/Grid/" + index.ToString());	
		}else {	
			QuestionBox.AskQuestion(true, GetKey ("key_dont_have_enough_coin_for_proceed"), GetKey ("key_ok"), GetKey ("key_cancel"),
				OkCallbackForCoinBuyForPlayer,CancelCallbackForCoinBuyForPlayer, E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL);		
		}
		
	}
	
	void CenterDesiredObject ( string name)
	{			
		
		// Allows only one centering at a time; while grid_centered_script is set, further requests
		// are ignored. The item's UICenterOnChild is stored, given OnCenterFinished as its
		// completion callback, and enabled, which starts the move.
		if (grid_centered_script != null) // wait for previous action to complete.
			return;
		
		UICenterOnChild script = GameObject.Find(name).GetComponent<UICenterOnChild>();
		script.onFinished = OnCenterFinished;	
		grid_centered_script = script;			
		script.enabled = true;
	}
	
	/// <summary>
	/// Builds the neutral background color for unselected opponent items, with alpha 132/255.
	/// </summary>
	Color GetSpriteResetedColor()
	{
		Color tmp_color = Color.green;
		
		tmp_color.r = (0x27 / 255.0f) ;
		tmp_color.g = (0x27 / 255.0f) ;
		tmp_color.b = (0x27 / 255.0f) ;
		tmp_color.a= (132 /255.0f);
		return tmp_color;
	}
	
	/// <summary>
	/// Resets each AI player item, found by its store index used as the item name, to the neutral
	/// color. Non-AI entries are skipped, since LoadAllAiPlayers gives only AI players an item.
	/// </summary>
	void ResetAiPlayerListColors()
	{		
		for (int i = 0 ; i< GamePlayerStore.getObject().getCount(); i ++) {
			
			if (!GamePlayerStore.getObject().isAiPlayer(i)) {
				continue;
			}
			
			SetSpriteColor("PanelPlayerList/Grid/" + i.ToString() + "/back", GetSpriteResetedColor());	
			
		}		
	}
	
	/// <summary>
	/// Completion callback for the centering started in CenterDesiredObject. It returns at once if
	/// nothing is pending. Otherwise it tints the centered item's background green at the neutral
	/// alpha and calls Recenter. It then disables the script, unhooks the callback and clears
	/// grid_centered_script, so the next request is accepted.
	/// </summary>
	void OnCenterFinished()
	{		
		
		if (grid_centered_script == null)
			return;
		
		// indicate active player
		string obj_name = grid_centered_script.transform.name;
		
		
		// for test mode indicate choise		
		Color tmp_color = Color.green;
		tmp_color.g = 0.35f;
		tmp_color.a= (132 /255.0f);
		SetSpriteColor(obj_name+"/back", tmp_color);
		
		// recenter
		grid_centered_script.Recenter();
		
		// reset for next call
		
		grid_centered_script.enabled = false;	
		
		grid_centered_script.onFinished = null;
		grid_centered_script = null;
	}
	
	/// <summary>
	/// Returns the index of the unlocked AI player with the highest match entry fee not above the
	/// main player's coins, or -1 if none qualifies. Only a strictly larger fee replaces the
	/// current pick, so ties keep the first one found. For example, with 300 coins and fees of 100,
	/// 250 and 400, the player with 250 is chosen.
	/// </summary>
	int FindMostValuablePlayerIndex()
	{
		CPlayerUnit mv_player = null;
		CPlayerUnit player;
		int mv_player_index = -1;
		
		// query coin amount
		
		player = GamePlayerStore.getObject().getPlayer( (int)E_PLAYER_IND.PLAYER_IND_MAIN);	
		
		int coin = player.coin ;
		
		
		for (int i = 0 ; i< GamePlayerStore.getObject().getCount(); i ++) {
			
			if (!GamePlayerStore.getObject().isAiPlayer(i)) {
				continue;
			}
			// content
			player = GamePlayerStore.getObject().getPlayer(i);			
			
			if (!player.getUnlocked())
				continue;
			
			if (coin >= player.getMatchEntranceFree() ){
				if (mv_player == null) {
					mv_player = player;	
					mv_player_index = i;
				} else {			
					if (player.getMatchEntranceFree() > mv_player.getMatchEntranceFree()){
						mv_player_index = i;
						mv_player = player;
					}
				}
			}
		}
		
		return mv_player_index;
	}
	
	
	/// <summary>
	/// Fills the player list grid's direct children, in hierarchy order, with AI players: the nth
	/// AI player in store order goes to the nth child. The grid therefore needs at least as many
	/// children as there are AI players. Each item also gets a disabled UICenterOnChild for
	/// CenterDesiredObject to enable.
	/// </summary>
	void LoadAllAiPlayers()
	{
		Transform tmp;
		
		GameObject PanelGrid = GameObject.Find ("PanelPlayerList/Grid");
		CPlayerUnit player;
		
		Transform[] grid_objects = PanelGrid.GetComponentsInChildren<Transform>();
		ArrayList all_player_objects = new ArrayList();
		foreach (Transform o in grid_objects) {
			// GetComponentsInChildren returns the grid itself and all its descendants, so only
			// direct children are kept.
			if (o.parent == PanelGrid.transform ) {
				all_player_objects.Add(o);
			}
		}
		GameObject objAncor = GameObject.Find("Anchor");
		
		int panelindex = 0;
		for (int i = 0 ; i< GamePlayerStore.getObject().getCount(); i ++) {
			
			if (!GamePlayerStore.getObject().isAiPlayer(i)) {
				continue;
			}
			
			player = GamePlayerStore.getObject().getPlayer(i);
			
			GameObject o = ((Transform)all_player_objects[panelindex]).gameObject;
			UIButtonMessage button = o.GetComponent<UIButtonMessage>();			
			
			// Wiring and renaming happen only while the item has no click function, so repeated
			// calls keep names stable. The store-index name is what OnPlayerClick and the
			// name-based lookups rely on.
			if (button.functionName == string.Empty) {
				button.functionName = "OnPlayerClick";
				button.target = objAncor;
				o.name = (i).ToString();
				
			}
			
			// add Gridcentering script
			if (o.GetComponent <UICenterOnChild>() == null) {
				o.AddComponent<UICenterOnChild>();
				UICenterOnChild script = o.GetComponent<UICenterOnChild>();
				script.enabled = false;
			}
			
			// sprite			
			tmp = ((Transform)all_player_objects[panelindex]).FindChild("spritePlayer");
			
			UISprite sprite =  tmp.gameObject.GetComponent<UISprite>();
			sprite.spriteName = player.playerSprite;
			
			// r g b a
			if (!player.getUnlocked()) {
				Color tmp_color = sprite.color;
				tmp_color.a = 0.47058824f;
				sprite.color =tmp_color;
				
				
			} else {
				Color tmp_color = sprite.color;
				tmp_color.a = 0xff / 0xff;
				sprite.color =tmp_color;
			}
			
			
			string n = ((Transform)all_player_objects[panelindex]).name;
			// The unlock level and price are written only for locked players, and the unlockinfo
			// group is shown only for them.
			if (!player.getUnlocked()){
				
				// level
				SetLabel( n + "/unlockinfo" + "/unlock_level", GetKey("key_level") + " " +  player.getUnlockLevel().ToString()); 
				SetLabel( n + "/unlockinfo" + "/unlock_fee", player.getUnlockPrice().ToString()); 			
				
			}
			SetEnable ( ((Transform)all_player_objects[panelindex]).name + "/unlockinfo" , !player.getUnlocked());
			
			// title
			tmp = ((Transform)all_player_objects[panelindex]).FindChild("title");
			
			tmp.gameObject.GetComponent<UILabel>().text = player.playerName;
			
			// level bar 
			Transform levelpanel;
			Transform levelbarsprite;
			
			levelpanel = ((Transform)all_player_objects[panelindex]).FindChild ("level");
			
			// level text
			levelbarsprite= levelpanel.FindChild ("levelText");
			levelbarsprite.gameObject.GetComponent<UILabel>().text = player.getPlayerStrenth().ToString();
			
			// progress bar
			levelbarsprite = levelpanel.FindChild("levelbar");
			// The level bar's fill fraction is the player strength divided by
			// GAME_COUNT_SLIDER_SCALE.
			levelbarsprite.gameObject.GetComponent<UIFilledSprite>().fillAmount = (player.getPlayerStrenth()/GAME_COUNT_SLIDER_SCALE) ;
			
			// player fee
			tmp = ((Transform)all_player_objects[panelindex]).FindChild ("player_fee");
			
			tmp.gameObject.GetComponent<UILabel>().text =player.getMatchEntranceFree().ToString();
			
			// store object price
			tmp = ((Transform)all_player_objects[panelindex]).FindChild ("cost");
			// The displayed cost is twice the entry fee, the same base GetSinglePlayerPrize uses
			// before adding its bonus.
			tmp.gameObject.GetComponent<UILabel>().text = (2 * player.getMatchEntranceFree()).ToString();
			
			
			tmp = ((Transform)all_player_objects[panelindex]).FindChild ("rank");
			tmp.gameObject.GetComponent<UILabel>().text = GetKey(player.getSkillText());	
			panelindex ++;
		}		
		
		
		// Runs after all items are filled, so every AI item starts with the neutral background.
		ResetAiPlayerListColors();
	}	
	
	
	void InitPlayerObjects()
	{
		
		LoadAllAiPlayers();
		
	}
	
	// Manages available clubs 
	void MakeClubDisplayAsSelected( int ind)
	{
		// clear pref 
		string n ;
		
		{
			
			UILabel lb;
			// Clears every club's type label first, so at most one club carries the selection
			// styling. The count comes from the club store and must not exceed clubs.Length.
			int count  = GameAchv.GetClubStore().GetClubCount();;
			for ( int i = 0; i <count ;i ++) {
				
				n = clubs[i].name + "/lbType";
				lb = GameObject.Find(n).GetComponent<UILabel>();
				lb.text = string.Empty;
			}
			
		}
		
		
		// set preference club
		n =  clubs[ind].name + "/lbType";
		// The selected club's label is also left empty but colored green.
		UILabel label = GameObject.Find(n).GetComponent<UILabel>();
		label.text =string.Empty;
		label.color = Color.green;
		
		
	}
	
	/// <summary>
	/// Selects club ind if it is unlocked and either accessible or the game is two-player online:
	/// it marks the club, stores it through SetClubInd, centers it and returns true. A locked club
	/// returns false. An unlocked but inaccessible club in other modes opens the store and returns
	/// false when ask_purshace is set. Otherwise it falls through to return true without selecting
	/// anything.
	/// </summary>
	bool SelectClub(int ind, bool ask_purshace)
	{
		if (GameAchv.GetClubStore().IsClubUnlocked(ind)){			
			
			if (GameAchv.IsClubAccessable(ind)){
				MakeClubDisplayAsSelected(ind);
				SetClubInd((E_CLUB_IND)ind);
				CenterOnClub(clubs[ind]);
				return true;
			}else {				
				
				if (gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE){
					MakeClubDisplayAsSelected(ind);
					SetClubInd((E_CLUB_IND)ind);
					CenterOnClub(clubs[ind]);
					
					return true;
				}
				
				
				// Propose purchase
				if (ask_purshace){					
					
					// Records panelNoChooseClub as the panel the store was opened from.
					ActivateStore (panelNoChooseClub, GetKey ("key_dont_have_enough_coin_for_proceed"), true);					
					return false;
					
				}
				
			}
		}else {
			
			return false;
		}
		
		return true;
	}
	
	
	
	// called when appears 
	void OnUpdateClubs()
	{		
		// Refreshes every club item from the club store's state. A background TweenColor, when
		// present, is set to ping-pong, and SetClubState applies text, color and unlock visuals.
		// clubButtonOriginalScale is overwritten on each pass, so it ends with the scale of the
		// last button found.
		int count = GameAchv.GetClubStore().GetClubCount ();
		bool unlocked = false;
		string str="";
		Color text_color = new Color();
		
		TweenColor tc;
		for (int i  = 0 ; i < count ; i++ ){
			
			GameAchv.GetClubStore().GetClubState(i, ref unlocked, ref str, ref text_color );
			
			GameObject o = GameObject.Find(clubs[i].name + "/Image Button/Background");
			tc = o.GetComponent <TweenColor>();
			
			o = GameObject.Find(clubs[i].name + "/Image Button");
			if (o != null){				
				clubButtonOriginalScale = o.transform.localScale;
				
			}
			if (tc != null){
				tc.style = UITweener.Style.PingPong;		
			}
			
			// initial		
			SetClubState(i, unlocked, str, text_color);
		}
	}
	/// <summary>
	/// Writes the status text and color to the club's title label and moves the label to z = -1.
	/// For unlocked clubs, it stops the background color tween and hides the lock object if one
	/// exists. Nothing is changed for locked clubs, so this method never makes a club look locked
	/// again.
	/// </summary>
	void SetClubState(int ind , bool unlocked, string stat_str, Color text_color)
	{	
		
		string n = clubs[ind].name;
		UILabel lb_title = GameObject.Find(n + "/Image Button/Label").GetComponent <UILabel>();;
		Component cm;
		
		
		lb_title.text = stat_str;
		lb_title.color = text_color;
		Vector3 postmp = lb_title.transform.localPosition;
		postmp.z = -1.0f;
		lb_title.transform.localPosition = postmp;
		
		
		if (unlocked){			
			GameObject o = 	GameObject.Find(n + "/Image Button/Background");			
			cm =	o.GetComponent<TweenColor>();			
			if (cm != null){
				o.GetComponent<TweenColor>().enabled = false ;
			}
			
			o = GameObject.Find (n + "/lock");
			if (o)
				NGUITools.SetActive ( o , false );			
			
		}
	}
	
	void FindAchvObjects()
	{
		// Caches the achievement items at the fixed indices the OnClickAch handlers pass. The
		// array is sized by panelNoConfig, which must be at least 10 for these assignments, and
		// any slot left empty is logged as an error.
		achievementsCount = panelNoConfig;
		achievements = new GameObject[achievementsCount];
		
		achievements[6] = GameObject.Find ("ItemPot");
		achievements[2] = GameObject.Find ("ItemDraw");
		achievements[1] = GameObject.Find ("ItemFollow");
		achievements[3] = GameObject.Find ("ItemMasse");
		achievements[4] = GameObject.Find ("ItemJump");
		achievements[7] = GameObject.Find ("ItemCombined");
		achievements[0] = GameObject.Find ("ItemCut");
		achievements[5] = GameObject.Find ("ItemRail");
		achievements[8] = GameObject.Find ("ItemSpeed");
		achievements[9] = GameObject.Find ("ItemQuick");
		
		for (int i = 0; i < achievementsCount; i ++){
			if (achievements[i] == null){
				Debug.LogError ( "null achevement " + i);
			}
		}
	}
	
	UILabel FindAchText(int ind)
	{
		
		string n = achievements[ind].name;
		UILabel lb = GameObject.Find(n +"/lbLevel").GetComponent<UILabel>();
		return lb;
	}
	
	UISprite FindAchLevel ( int ind , int level)
	{
		// Picks the multiplier sprite named x followed by 2 to the power level+1, so level 0 gives
		// x2 and level 2 gives x8.
		int multiplier = 1 << (level + 1);
		string n = achievements[ind].name;
		UISprite sprite =  GameObject.Find(n +"/level/x"+ multiplier ).GetComponent<UISprite>();
		return sprite;
	}
	
	
	UILabel FindLevelObjcectofAch(int ind)
	{
		
		string n = achievements[ind].name;
		UILabel lb = GameObject.Find(n +"/lbLevel").GetComponent<UILabel>();
		return lb;
	}
	
	void SetAchText( int ind , string text)
	{
		UILabel lb = FindLevelObjcectofAch(ind);
		lb.text = text;
	}
	
	
	
	void SetAchLevel( int ind, int level , bool en )
	{
		// Negative levels return before the lookup, so -1 does nothing. Enabled levels turn green
		// and others red.
		if (level < 0)
			return;
		UISprite sp = FindAchLevel(ind , level);
		if (en ){
			sp.color = Color.green;	
		}else {
			sp.color = Color.red;		
		}
	}
	
	
	void ShowAcvItemStatusAll()
	{
		
		// Refreshes every achievement item from index 0 to panelNoConfig-1.
		for (int i = 0; i < panelNoConfig ; i++) {
			
			ShowAchvItemStatus(i);
			
		}
	}
	void ShowAchvItemStatus(int ind ){
		// acvlevel text
		SetAchText(ind , GameAchv.GetAchvText(ind));
		
		
		// show levels multipliers
		
		for (int i = 0; i <= GameAchv.GetLastAcquiredMultiplierInd(ind) ; i ++) {
			SetAchLevel(ind,  i ,true );	
		}
	}
	
	
	void OnUpdateAchivementData( int ind )
	{
		// Ignores clicks in the first 1.5 seconds after load_time. Otherwise it asks GameAchv to
		// spend coins on the upgrade. On success it updates the item's text and newest level,
		// plays a sound and refreshes the main menu coins. On failure it opens the store with
		// panelNoAchievment as the source.
		if (Time.time-  load_time  < 1.5f)
			return ;
		
		int new_level = 0;
		bool ret = GameAchv.ConsumeCoinForAchvUpdate(ind , ref new_level);
		if (ret) {
			
			SetAchText(ind, GameAchv.GetAchvText(ind));			
			SetAchLevel(ind ,  GameAchv.GetLastAcquiredMultiplierInd(ind) , true);
			GameMusic.playClip(E_CLIP_ID.ACHIVEMENT_UPDATE);
			
			RefreshMainMenuCoin();
			
		} else {
			ActivateStore ( panelNoAchievment , GetKey( "key_dont_have_enough_coin_for_update"), true);
			GameMusic.playClip(E_CLIP_ID.ERROR);
		}
		
	}
	
	
	void OnClickAchCombined()
	{
		
		// Each OnClickAch handler passes the index its item received in FindAchvObjects, here 7
		// for ItemCombined.
		OnUpdateAchivementData(7);
	}
	
	
	void OnClickAchCut(){
		
		OnUpdateAchivementData(0);
	}
	
	
	void OnClickAchDraw()
	{
		OnUpdateAchivementData(2);
	}
	
	
	void OnClickAchFollow()
	{
		
		OnUpdateAchivementData(1);
	}
	
	void OnClickAchJump()
	{
		OnUpdateAchivementData(4);
	}
	
	void OnClickAchMasse()
	{
		
		OnUpdateAchivementData(3);
	}
	
	
	void OnClickAchPot(){
		
		OnUpdateAchivementData(6);
	}
	
	void OnClickAchQuick()
	{
		OnUpdateAchivementData(9);
	}
	
	void OnClickAchRail()
	{
		
		OnUpdateAchivementData(5);
	}
	
	void OnClickAchSpeed()
	{
		
		OnUpdateAchivementData(8);
	}
	
	/// <summary>
	/// Hides the overlay named str when game type no is available. Otherwise it shows the overlay
	/// with the localized unlock text and formatted_price on a second line. A missing overlay is
	/// skipped.
	/// </summary>
	void EnableGameTypeBuyIcon ( int no , string str , string formatted_price  )
	{
		
		GameObject panel = GameObject.Find ("PanelGameTypeUnlock/Panel/" + str);
		
		if (panel == null)
			return ;
		
		if (IsGameTypeAvailable(no)){
			panel.SetActive (false);
		}else {
			panel.SetActive (true);
			UILabel lb = GameObject.Find ("PanelGameTypeUnlock/Panel/" + str + "/Text").GetComponent<UILabel>();
			lb.text = GetKey ("key_unlock_only")+"\n" +  formatted_price;			
		}
	}
	
	void ShowBuyGameTypePanel()
	{
		
		
		// Opens the unlock panel and refreshes each game type's overlay. Types passed an empty
		// price show the unlock text with nothing after the line break.
		ActivatePanel ( panelNoGameTypeUnlock , true);
		EnableGameTypeBuyIcon (5 , "PanelLockItem0Cushion" , string.Empty );
		EnableGameTypeBuyIcon (4, "PanelLockItem1Cushion" , GameStoreKit.GetFormattedPrice (E_PRODUCT_ID.PRODUCT_ID_1_CUSHION));
		EnableGameTypeBuyIcon (3, "PanelLockItem3Cushion" ,GameStoreKit.GetFormattedPrice (E_PRODUCT_ID.PRODUCT_ID_3_CUSHION) );
		
		EnableGameTypeBuyIcon (1, "PanelLockItem9Ball" , GameStoreKit.GetFormattedPrice (E_PRODUCT_ID.PRODUCT_ID_9_BALL));
		EnableGameTypeBuyIcon (0, "PanelLockItem8Ball" , string.Empty);
		EnableGameTypeBuyIcon (6, "PanelLockItem8BallUK" , string.Empty);
		EnableGameTypeBuyIcon (2, "PanelLockItem10Ball" ,GameStoreKit.GetFormattedPrice (E_PRODUCT_ID.PRODUCT_ID_10_BALL));
		
		
		
	}
	
	void ClickUnlockGameType(int no )
	{
		// In the macOS editor, the type is unlocked directly and the game type panel is shown.
		// After that, on any platform, a purchase starts only if the type is still unavailable.
		if (Application.platform == RuntimePlatform.OSXEditor){
			GameAchv.GetGameTypeStore().SetUnlocked(no);
			ActivatePanel(panelNoGameType, true);
		}
		if (!IsGameTypeAvailable ( no )) {
			BuyGameType(no);
		}
	}
	
	void onClickGameTypeUnlock1Cushion ()
	{
		ClickUnlockGameType((int)E_GAME_TYPE.GAME_TYPE_1_CUSHION);
	}
	void onClickGameTypeUnlock3Cushion ()
	{
		ClickUnlockGameType((int)E_GAME_TYPE.GAME_TYPE_3_CUSHION);
	}
	void onClickGameTypeUnlockCarom ()
	{
		ClickUnlockGameType((int)E_GAME_TYPE.GAME_TYPE_0_CUSHION);
	}
	
	void onClickGameTypeUnlock9Ball ()
	{
		ClickUnlockGameType((int)E_GAME_TYPE.GAME_TYPE_9_BALL);
	}
	
	void onClickGameTypeUnlock8Ball ()
	{
		ClickUnlockGameType((int)E_GAME_TYPE.GAME_TYPE_8_BALL);
	}
	void onClickGameTypeUnlock8BallUK ()
	{
		ClickUnlockGameType((int)E_GAME_TYPE.GAME_TYPE_8_BALL_UK);
	}
	void onClickGameTypeUnlock10Ball ()
	{
		ClickUnlockGameType((int)E_GAME_TYPE.GAME_TYPE_10_BALL);
	}
	
	void selectMostValuableClub()
	{
		// Takes the most valuable accessible club from GameAchv and updates the selected-club
		// thumbnail unless it is the virtual club.
		clubInd = (E_CLUB_IND) GameAchv.GetMostValubleAccesableClub();
		
		// E_CLUB_IND.CLUB_IND_VIRTUAL is excluded from the thumbnail update.
		if (clubInd != E_CLUB_IND.CLUB_IND_VIRTUAL ) 
			SetSelectedClubThumb();	
	}
	
	
	void onClickStoreBack()
	{
		Back();
		GameMusic.playClip(E_CLIP_ID.BACK_TO_MAIN_MENU);
	}
	
	void ActivateStore( int panel_no_source ,string text, bool show_mes )
	{
		
		// Opens the buy panel, refreshes the remove-ad button text with its current price, and
		// stores panel_no_source in panelBuySource. The message is shown only when show_mes is
		// true.
		ActivatePanel ( panelNoBuy, true);
		SetLabel ( "BuyRemoveAd/Label",GetKey ("key_buy_remove_ad")+ "\n" +  GameStoreKit.GetFormattedPrice(E_PRODUCT_ID.PRODUCT_ID_REMOVE_AD)  ); 
		panelBuySource = panel_no_source;
		if ( show_mes)
			ShowMessage(true, text);
	}
	
	void LoadProducts()
	{
		// Requests product data when it has not been retrieved yet or loadAtStartup is set, but at
		// most once per 5 seconds counted from ProductQueryTime. Each request clears
		// loadAtStartup, and a call after the interval retries if products are still missing.
		if (!GameStoreKit.IsProductsRetrived() || loadAtStartup ){
			if (Time.time - ProductQueryTime > 5.0) {			
				GameStoreKit.GetProductData();				
				ProductQueryTime = Time.time;					
				loadAtStartup = false;
			}
		}
		
	}
	
	void onClickRestorePreviousPurshace()
	{
		GameStoreKit.RestorePreviousProducts();
		ShowMessage(true, GetKey("key_prev_purshace_restore"));
	}
	
	bool BuyProduct( E_PRODUCT_ID id)
	{
		// prevent to consume up  many flags 
		if (GameStoreKit.GetPurshaceStat()  == E_PURSHACE_STAT.PURSHACE_STAT_IDLE){			
			ShowMessage(true, GetKey("key_order_in_progress"));
			return GameStoreKit.BuyProduct(id);			
		}
		else {
			ShowMessage(true, GetKey("key_order_in_prev_purshace_not_completed"));
		}
		
		return true;
	}
	
	
	public void SetPreviousProductPurshace(E_PRODUCT_ID id)
	{
		Debug.Log("SetPreviousProductPurshace(E_PRODUCT_ID id) " +id);
		// Reports a restored earlier purchase through the same notification as a new one.
		NotifyProductPurshacedWithId(id);
	}
	
	void HandleBuyProduct()
	{
		// Polls the purchase status. OK and FAIL are reset to idle before their notification and
		// sound, and CANCELED is only reset. Each result is therefore handled once, and BuyProduct
		// can start the next purchase.
		E_PURSHACE_STAT pstat = GameStoreKit.GetPurshaceStat();
		if (pstat == E_PURSHACE_STAT.PURSHACE_STAT_IDLE)
			return ;
		
		if (pstat ==  E_PURSHACE_STAT.PURSHACE_STAT_OK) {
			
			
			GameStoreKit.SetPurshaceStat(E_PURSHACE_STAT.PURSHACE_STAT_IDLE);	
			
			NotifyProductPurshaced(GameStoreKit.GetLastPurshacedItemID() , true);
			
			GameMusic.playClip(E_CLIP_ID.COIN_PURSHACED);
			
		} else if(pstat == E_PURSHACE_STAT.PURSHACE_STAT_FAIL) {
			
			GameStoreKit.SetPurshaceStat(E_PURSHACE_STAT.PURSHACE_STAT_IDLE);
			NotifyProductPurshaceFailed (GameStoreKit.GetLastPurshacedItemID());
			GameMusic.playClip(E_CLIP_ID.ERROR);
			
		} else if(pstat == E_PURSHACE_STAT.PURSHACE_STAT_CANCELED) {
			GameStoreKit.SetPurshaceStat(E_PURSHACE_STAT.PURSHACE_STAT_IDLE);
		}
		
	}
}
