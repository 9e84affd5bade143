/*
 * Drives much of the main menu's behaviour: the review prompt, club centering, player statistics,
 * ad scheduling and video coin rewards, match settings, the XP progress ring, language choice and
 * cue screens. Most handlers switch the visible panel through ActivatePanel and write text or
 * sprites into NGUI widgets found by hierarchy path, using the static SetLabel-style helpers.
 * Persistent player data is read and written through GameAchv.PlayerStore.getObject(). Ad requests
 * are not shown at once: click handlers set flags such as AdColonyShowEn, and HandleAdSyncShow
 * later starts at most one of them when no other ad is busy. The menu also has per-frame work, in
 * HandleProgress and HandleMPFindMatchSoundEffect, that runs only while its own flag or start time
 * is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class ScGameMenu : MonoBehaviour
{
	
	/// <summary>
	/// Handles the review alert's button text. Any text containing "OK", "ok" or "Ok" counts as
	/// accepting; other casings such as "oK" and every other button count as declining. Only a
	/// player who has not yet rated gets the review coin flag and timestamp, or a delayed prompt.
	/// </summary>
	private void EtcAlertButtonClicked( string text)
	{
		Debug.Log( "EtcAlertButtonClicked "+ text);
		if( text.Contains("OK") || text.Contains("ok") || text.Contains( "Ok") )
		{
			if( GameAchv.PlayerStore.getObject().getAppRated() == false)
			{
				add_review_coin = true;
				add_review_coin_time = Time.time;
				GameAchv.PlayerStore.getObject().setAppRated();
				Debug.Log( "EtcAlertButtonClicked OK Clicked ");
			}
		}
		else
		{
			if( GameAchv.PlayerStore.getObject().getAppRated() == false)
			{
				GameAchv.PlayerStore.getObject().delayAskReview();
				Debug.Log( "EtcAlertButtonClicked  Clicked but rate is delayed");
			}
		}
		
		// Cleared on both branches, so the menu stops waiting for the alert whatever was pressed.
		wait_for_review = false;
	}
	
	void HandleReviewCoin()
	{
		
	}
	
	/// <summary>
	/// Only one centering runs at a time: center_obj stays non-null until ClubCenterOnFinished
	/// clears it, so calls made meanwhile are ignored.
	/// </summary>
	void CenterOnClub( GameObject obj)
	{
		if( center_obj != null)
			return;
		UICenterOnChild cop = obj.GetComponent<UICenterOnChild>();
		// The callback must be set before the component is enabled so that the finish of this
		// centering clears center_obj.
		cop.onFinished = ClubCenterOnFinished;
		center_obj = obj;
		cop.enabled = true;
		lastCenterTime = Time.time;
	}
	
	void ClubCenterOnFinished()
	{
		// Disables the centering component again and records the panel's resting x position for
		// later use.
		UICenterOnChild cop = center_obj.GetComponent<UICenterOnChild>();
		cop.enabled = false;
		center_obj = null;
		last_club_panel_pos_x = panelClub.transform.localPosition.x;
	}
	
	void OnClickStatEx()
	{
		ActivatePanel( panelNoStatEx, true, false);
		ShowStatEx();
	}
	
	void BackToAchvMenu()
	{
		ActivatePanel( panelNoAchievment, true, false);
	}
	
	void BackToSettingMenu()
	{
		ActivatePanel( panelNoSettings, true, false);
	}
	
	/// <summary>
	/// Looks the object up by hierarchy path with GameObject.Find, which only finds active objects.
	/// It logs an error and changes nothing when either the object or its UILabel is missing.
	/// SetLabelInt, SetLabelFloat, SetSpriteColor, SetSprite and SetEnable follow the same pattern.
	/// </summary>
	public static void SetLabel( string name, string val)
	{
		GameObject _label;
		_label = GameObject.Find( name );
		if(_label != null)
		{
			UILabel dl1 = _label.GetComponent< UILabel >();
			if( dl1 != null )
			{
				dl1.text = val;
			}
			else
			{
				Debug.LogError( "GameObject Not Found " + name);
			}
		}
		else
		{
			Debug.LogError( "GameObject Not Found " + name);
		}
	}
	
	public static void SetLabelInt( string name, int val)
	{
		GameObject _label;
		_label = GameObject.Find( name );
		if(_label != null)
		{
			UILabel dl1 = _label.GetComponent< UILabel >();
			if( dl1 != null )
			{
				dl1.text = val.ToString();
			}
			else
			{
				Debug.LogError( "GameObject Not Found " + name);
			}
		}
		else
		{
			Debug.LogError( "GameObject Not Found " + name);
		}
	}
	
	/// <summary>
	/// Unlike the other setters this one is an instance method; the format string is passed
	/// straight to String.Format, e.g. "{0:0.00}" with 0.756 gives "0.76".
	/// </summary>
	public void SetLabelFloat( string name, string  format, float val)
	{
		GameObject _label;
		_label = GameObject.Find( name );
		if(_label != null)
		{
			UILabel dl1 = _label.GetComponent< UILabel >();
			if( dl1 != null )
			{
				dl1.text = String.Format( format, val);
			}
			else
			{
				Debug.LogError( "GameObject Not Found " + name);
			}
		}
		else
		{
			Debug.LogError( "GameObject Not Found " + name);
		}
	}
	
	public static void SetSpriteColor( string name, Color val)
	{
		GameObject _sprite;
		_sprite = GameObject.Find( name );
		if(_sprite != null)
		{
			UISprite dl1 = _sprite.GetComponent< UISprite >();
			if( dl1 != null )
			{
				dl1.color = val;
			}
			else
			{
				Debug.LogError( "GameObject Not Found " + name);
			}
		}
		else
		{
			Debug.LogError( "GameObject Not Found " + name);
		}
	}
	
	public static void SetSprite( string name, string val)
	{
		GameObject _sprite;
		_sprite = GameObject.Find( name );
		if(_sprite != null)
		{
			UISprite dl1 = _sprite.GetComponent< UISprite >();
			if( dl1 != null )
			{
				dl1.spriteName = val;
			}
			else
			{
				Debug.LogError( "GameObject Not Found " + val);
			}
		}
		else
		{
			Debug.LogError( "GameObject Not Found " + val);
		}
	}
	
	/// <summary>
	/// Uses NGUITools.SetActive rather than a component, so any object found by name can be shown
	/// or hidden.
	/// </summary>
	public static void SetEnable( string name, bool val)
	{
		GameObject _sprite;
		_sprite = GameObject.Find( name );
		if(_sprite != null)
		{
			NGUITools.SetActive( _sprite, val);
		}
		else
		{
			Debug.LogError( "GameObject Not Found " + name);
		}
	}
	
	/// <summary>
	/// Fills the statistics panel with the overall line first, then one row for each game type read
	/// from player.gameStat by its enum index, then the shot-quality counters.
	/// </summary>
	void ShowStatEx()
	{
		ResetTypeWriteEffect( "PanelStatEx/title");
		CPlayerUnit player = GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN);
		
		SetLabelInt( "StatLineOverAll/lbMatchCount", player.matchCount);
		SetLabelInt( "StatLineOverAll/lbWinCount", player.winCount);
		SetLabelInt( "StatLineOverAll/lbWinStreak", player.winStreak);
		SetLabelFloat( "StatLineOverAll/lbWinPercent", "{0:0.00}", player.winPercent);
		
		CGameStat stat = player.gameStat[ (int)E_GAME_TYPE.GAME_TYPE_8_BALL];
		UpdateGameTypeStats("StatLine8Ball", stat.gameCount, stat.winCount, stat.winStreak);
		stat = player.gameStat[ (int)E_GAME_TYPE.GAME_TYPE_8_BALL_UK];
		UpdateGameTypeStats("StatLine8BallUK", stat.gameCount, stat.winCount, stat.winStreak);
		stat = player.gameStat[ (int)E_GAME_TYPE.GAME_TYPE_9_BALL];
		UpdateGameTypeStats("StatLine9Ball", stat.gameCount, stat.winCount, stat.winStreak);
		stat = player.gameStat[ (int)E_GAME_TYPE.GAME_TYPE_10_BALL];
		UpdateGameTypeStats("StatLine10Ball", stat.gameCount, stat.winCount, stat.winStreak);
		stat = player.gameStat[ (int)E_GAME_TYPE.GAME_TYPE_0_CUSHION];
		UpdateGameTypeStats("StatLineCarom", stat.gameCount, stat.winCount, stat.winStreak);
		stat = player.gameStat[ (int)E_GAME_TYPE.GAME_TYPE_1_CUSHION];
		UpdateGameTypeStats("StatLine1Cushion", stat.gameCount, stat.winCount, stat.winStreak);
		stat = player.gameStat[ (int)E_GAME_TYPE.GAME_TYPE_3_CUSHION];
		UpdateGameTypeStats("StatLine3Cushion", stat.gameCount, stat.winCount, stat.winStreak);
		
		UpdateShotStats( "StatShot", player.niceShotCount, player.greatShotCount, player.fantasticShotCount, player.impossibleShotCount);
	}
	
	/// <summary>
	/// The win percent is shown as a ratio, not multiplied by 100: 3 wins in 4 matches gives
	/// "0.75". With zero matches it shows 0.00 instead of dividing by zero.
	/// </summary>
	void UpdateGameTypeStats( string panel, int match_played, int win_count, int win_streak)
	{
		SetLabelInt( panel + "/lbMatchCount", match_played);
		SetLabelInt( panel + "/lbWinCount", win_count);
		SetLabelInt( panel + "/lbWinStreak", win_streak);
		if( match_played == 0)
		{
			SetLabelFloat( panel + "/lbWinPercent", "{0:0.00}", 0);
		}
		else
		{
			SetLabelFloat( panel + "/lbWinPercent", "{0:0.00}", (float)win_count / (float)match_played);
		}
	}
	
	private void UpdateShotStats( string panel, int nice_shot, int great_shot, int fantastic_shot, int impossible_shot)
	{
		SetLabelInt( panel + "/lbNice", nice_shot);
		SetLabelInt( panel + "/lbGreat", great_shot);
		SetLabelInt( panel + "/lbFantastic", fantastic_shot);
		SetLabelInt( panel + "/lbImpossible", impossible_shot);
	}
	
	/// <summary>
	/// Tries AdMain first and falls back to AdAppLovin only when AdMain has nothing cached; when
	/// neither has an ad ready, nothing is shown.
	/// </summary>
	private void ShowAd()
	{
		if(AdMain.HasCashed())
		{
			AdMain.ShowInterstitial();
		}
		else if(AdAppLovin.HasCashed())
		{
			AdAppLovin.ShowInterstitial();
		}
		else
		{
		}
	}
	
	/// <summary>
	/// An interstitial is shown only while no other ad is marked as showing (AdShowEn false); the
	/// free-coins panel opens either way.
	/// </summary>
	void OnClickWinFreeCoins()
	{
		if( AdShowEn == false)
			ShowAd();
		
		ActivatePanel( panelNoFreeCoins, true);
		ResetTypeWriteEffect( "PanelFreeCoins/title");
	}
	
	void BackToStoreMenu()
	{
		ActivatePanel( panelNoBuy, true);
	}
	
	/// <summary>
	/// Shows or hides the free-video button and turns the shake effect on or off to match. When a
	/// video is available, the spin button's gift counter is also set to 1.
	/// </summary>
	void SetVideoAvailable( bool val)
	{
		if( val)
		{
			NGUITools.SetActive( free_video_game_object, true);
			SetLabel( "btnSpin/giftIndicator/giftCount", "1");
		}
		else
		{
			NGUITools.SetActive( free_video_game_object, false);
		}
		
		ShakeScript.SetEnable( val);
	}
	
	void OnPrizeVideoLoaded()
	{
		SetVideoAvailable( true);
	}
	
	/// <summary>
	/// The video is requested first and the button is then hidden, so the same video cannot be
	/// offered twice from the spin screen.
	/// </summary>
	void OnClickWatchFreeVideoFromSpin()
	{
		OnClickWatchFreeVideo();
		SetVideoAvailable( false);
	}
	
	/// <summary>
	/// Only sets a request flag; HandleAdSyncShow starts the video later once no other ad is busy.
	/// </summary>
	void OnClickWatchFreeVideo()
	{
		if( AdShowEn == false)
			AdColonyShowEn = true;
	}
	
	void OnClickMoreApps()
	{
		if( AdShowEn == false)
			AdChartBoostMoreAppsEn = true;
	}
	
	/// <summary>
	/// Acts as a small scheduler for ads. While AdShowEn is set, it waits until neither
	/// AdAppLovin's video nor AdMain's ad is still requested and then clears the flag. Otherwise it
	/// checks the pending requests in a fixed priority: interstitial, more-apps list, AdAppLovin
	/// interstitial, then video. A request starts only when the other providers report no request
	/// in progress. Each call starts at most one request, sets AdShowEn and AdTimeRef, and clears
	/// that request's flag.
	/// </summary>
	void HandleAdSyncShow()
	{
		
		if( AdShowEn )
		{
			if( (AdAppLovin.GetShowVideoAdRequested() == false) &&
				(AdMain.GetShowAdRequested() == false))
			{
				AdShowEn = false;
			}
		}
		else
		{
			if( AdChartBoostShowEn)
			{
				if( AdAppLovin.GetShowVideoAdRequested() == false
					&& AdMain.GetShowMoreAppsRequested() == false
					&& AdAppLovin.GetShowAdRequested() == false)
				{
					AdShowEn = true;
					AdTimeRef = Time.time;
					AdMain.ShowInterstitial();
					AdChartBoostShowEn = false;
				}
			}
			else if( AdChartBoostMoreAppsEn)
			{
				if( AdAppLovin.GetShowVideoAdRequested() == false
					&& AdMain.GetShowAdRequested() == false
					&& AdAppLovin.GetShowAdRequested() == false)
				{
					AdShowEn = true;
					AdTimeRef = Time.time;
					// When the list cannot be shown yet, an alert asks the player to retry; the
					// request flag is still cleared, so nothing retries on its own.
					bool ret = AdMain.ShowMoreApps(); 
					if( ret == false)
					{
						Etc.ShowAlertWithTitleMessageAndButton( "List of Top Free Apps are being loaded...\nPlease try again a few seconds later", string.Empty, " Close ");
					}
					AdChartBoostMoreAppsEn = false;
				}
			}
			// App Lovin
			else if( AdAppLovinShowEn)
			{
				if( AdAppLovin.GetShowVideoAdRequested() == false
					&& AdMain.GetShowAdRequested() == false
					&& AdMain.GetShowMoreAppsRequested() == false)
				{
					AdShowEn = true;
					AdTimeRef = Time.time;
					AdAppLovin.ShowInterstitial();
					AdAppLovinShowEn = false;
				}
			}
			// Colony
			else if( AdColonyShowEn)
			{
				if( AdMain.GetShowAdRequested() == false
					&& AdMain.GetShowMoreAppsRequested() == false
					&& AdAppLovin.GetShowAdRequested() == false)
				{
					AdShowEn = true;
					AdTimeRef = Time.time;
					// On Android the video comes from AdColonyObj, and on other platforms from
					// AdAppLovin.
					if( IsAndroid() )
					{
						AdColonyObj.ShowVideo();
					}
					else
						AdAppLovin.ShowVideo();
					AdColonyShowEn = false;
				}
			}
		}
	}
	
	public void ShowVideoCoinEarning()
	{
		int free_coins = GameAchv.PlayerStore.getObject().getCoinForVideoWatch();
		ShowMessage( true, GetKey( "key_coin_addition") + ":\n" + free_coins);
	}
	
	/// <summary>
	/// Coins are credited only when the video was actually shown. The reward is added to the
	/// current balance with a read-then-write through PlayerStore, and the menu's coin display and
	/// an earnings message are then refreshed.
	/// </summary>
	public void OnAdColonyVideoFinished( bool ad_shown)
	{
		if( ad_shown == true)
		{
			int free_coins = GameAchv.PlayerStore.getObject().getCoinForVideoWatch();
			GameAchv.PlayerStore.getObject().setCoin( (int)E_PLAYER_IND.PLAYER_IND_MAIN, free_coins + GameAchv.PlayerStore.getObject().getCoin( (int)E_PLAYER_IND.PLAYER_IND_MAIN));
			RefreshMainMenuCoin();
			ShowVideoCoinEarning();
		}
	}
	
	public void AdColonyVideoNotAvailable()
	{
		Etc.ShowAlertWithTitleMessageAndButton( GetKey( "key_video_not_available"), string.Empty, GetKey( "key_close"));
	}
	
	/// <summary>
	/// Only hides the remove-ads button; it never shows it again once hidden.
	/// </summary>
	void HandleAdRemoveButton()
	{
		if(GameAchv.PlayerStore.getObject().isAdRemoved())
		{
			NGUITools.SetActive(BuyRemoveAdButton, false);
		}
	}
	
	void OnClickCoinAtMainMenu()
	{
		OnClickWinFreeCoins();
		ShowHideFreeCoinForOrbitalRunDownload();
	}
	
	private void OnClickWatchTutorial()
	{
		Etc.ShowWebPage( "http://youtu.be/pg3sc1slQ9c", true );
	}
	
	public void OnClickTimeModeInf()
	{
		SetTimeMode( E_SHOT_DURATION.SHOT_DURATION_INFINITE);
	}
	
	public void OnClickTimeModeNormal()
	{
		SetTimeMode( E_SHOT_DURATION.SHOT_DURATION_NORMAL);
	}
	
	public void OnClickTimeModeShort()
	{
		SetTimeMode( E_SHOT_DURATION.SHOT_DURATION_SHORT);
	}
	
	public void OnClickTimeModeExtremelyShort()
	{
		SetTimeMode( E_SHOT_DURATION.SHOT_DURATION_EXTREMELY_SHORT);
	}
	
	/// <summary>
	/// Stores the chosen shot duration and redraws the single-player window, so the new limit shows
	/// at once.
	/// </summary>
	public void SetTimeMode( E_SHOT_DURATION dur)
	{
		gameShotDuration = dur;
		ShowSinglePlayerMatchWindow();
	}
	
	public void OnClickGuideLinesOn()
	{
		gameGuideLinesEn = true;
		OnGuideLineModeSelect();
	}
	
	public void OnClickGuideLinesOff()
	{
		gameGuideLinesEn = false;
		OnGuideLineModeSelect();
	}
	
	/// <summary>
	/// The points panel is shown only for carom game types, where a game is played to a point
	/// count.
	/// </summary>
	void ShowGameCountPanel()
	{
		ActivatePanel( panelNoGameCount, true);
		if( isCaromType() == false)
		{
			NGUITools.SetActive(panelPoint, false);
		}
		else
		{
			NGUITools.SetActive(panelPoint, true);
		}
		SetGameSliders();
	}
	
	void OnGuideLineModeSelect()
	{
		ShowSinglePlayerMatchWindow();
	}
	
	/// <summary>
	/// Opens the single-player panel and refreshes the game type, the club and the match parameter
	/// labels, in that order.
	/// </summary>
	void ShowSinglePlayerMatchWindow()
	{
		ActivatePanel( panelNoSinglePlayer, true);
		SetGameType( gameType);
		OnChooseClub();
		DisplayMatchParams();
	}
	
	void OnClickGameCount()
	{
		ShowSinglePlayerMatchWindow();
	}
	
	/// <summary>
	/// Builds the match summary. In AI mode it computes the prize from the mode and the club's
	/// entrance fee, and also writes the mode icon into the club store's SpriteName. Other modes
	/// show "---" as the prize. Carom types show points per game; other types show "-" for points.
	/// </summary>
	void DisplayMatchParams()
	{
		SetLabel( "btnClub/Label", GetKey( "key_club"));
		
		if( gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI)
		{
			int prize = GetSinglePlayerPrize( GetSinglePlayerMode(), GameAchv.GetClubStore().Clubs[ (int)clubInd].EntranceFee);
			SetLabel( "PanelMoney/labelPrize", prize.ToString());
			
			GameAchv.GetClubStore().Clubs[ (int)clubInd].SpriteName = GetSinglePlayerModeIcon( GetSinglePlayerMode());
			SetSprite( "btnClub/Background", GetSinglePlayerModeIcon( GetSinglePlayerMode()));
			SetLabel( "btnClub/Label", GetSinglePlayerModeString( GetSinglePlayerMode()));
		}
		else
		{
			SetLabel( "PanelMoney/labelPrize", "---");
		}
		
		string point_str;
		if( caromType)
		{
			point_str = gameCount.ToString( ) + " " + GetKey( "key_games") + ", " + pointPerGameCount.ToString( ) + " " + GetKey( "key_points");
			SetLabel( "PanelMoney/labelPointCount", pointPerGameCount.ToString( ) + " " + GetKey( "key_points"));
			SetLabel("PanelMoney/labelGameCount", gameCount.ToString( ) + " " + GetKey( "key_games"));
		}
		else
		{
			SetLabel("PanelMoney/labelPointCount", "-");
			SetLabel("PanelMoney/labelGameCount", gameCount.ToString( ) + " " + GetKey( "key_games"));
		}
		
		// A finite limit is formatted to one decimal, e.g. a 7.5 second timeout shows the
		// shot-time key, then "7.5", then the seconds key.
		string time_str;
		if( gameShotDuration == E_SHOT_DURATION.SHOT_DURATION_INFINITE)
		{
			time_str = GetKey( "key_no_time_limit");
		}
		else
		{
			float dur= CGamePlay.getTimeoutDurations( gameShotDuration);
			string str = String.Format( "{0:0.0}", dur);
			time_str = GetKey( "key_shot_time") + " " + str.ToString() + " " + GetKey( "key_seconds");
		}
		
		SetLabel( "PanelMoney/labelShootTime", time_str);
		
		if( gameGuideLinesEn )
		{
			time_str = GetKey( "key_guidelines_on");
		}
		else
		{
			time_str = GetKey( "key_guidelines_off");
		}
		SetLabel( "PanelMoney/labelGuideLine", time_str);
		
		SetGameType( gameType);
	}
	
	/// <summary>
	/// The time-mode panel opens only against the AI.
	/// </summary>
	void OnClickShotDurGuildeLineEn()
	{
		if( gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI)
		{
			ActivatePanel( panelNoTimeMode, true);
		}
	}
	
	void OnClickGamePointCount()
	{
		ActivatePanel( panelNoGameCount, true);
	}
	
	void SetVersion()
	{
		UILabel dl1 = GameObject.Find( "versionStr").GetComponent< UILabel >();
		dl1.text = "V " + GameAchv.PlayerStore.getObject().getVersion();
	}
	
	void OnClickGuiTutrial()
	{
		OnClickTakeTutorial( true);
	}
	
	/// <summary>
	/// Marks the tutorial as not done, resets the player type to the enum's default value and
	/// removes the shot time limit. With load_level it also sets up a fixed 8-ball match at
	/// CLUB_IND_LONDON with guidelines on and loads level 1. gameData is looked up again here, so
	/// this works even if the field was not set before.
	/// </summary>
	void OnClickTakeTutorial( bool load_level)
	{
		gameData = (ScGameData)GameObject.Find( "GameDataObject").GetComponent( "ScGameData");
		GameAchv.PlayerStore.getObject().setHasTutorial( false);
		gamePlayerType = default(E_GAME_PLAYER_TYPE);
		gameData.setGamePlayerType( default(E_GAME_PLAYER_TYPE));
		
		gameShotDuration = E_SHOT_DURATION.SHOT_DURATION_INFINITE;
		if( load_level)
		{
			gameData.setGameType( E_GAME_TYPE.GAME_TYPE_8_BALL);	
			gameData.dataClub = E_CLUB_IND.CLUB_IND_LONDON;
			gameData.setPlayerNames( new string[2]{"You", null});
			gameData.setShotDuration( E_SHOT_DURATION.SHOT_DURATION_INFINITE);
			gameData.setGuideLinesEn( true);
			LoadLevel( 1);
		}
	}
	
	void OnClickTakeTutorial()
	{
	}
	
	
	void FindProgressObjects()
	{
		progress_circle = GameObject.Find( "PanelProgress/Panel/progressCircle");
		progress_percent = GameObject.Find( "PanelProgress/Panel/labelProgressPercent");
		progress_title = GameObject.Find( "PanelProgress/labelPageTitle");
	}
	
	/// <summary>
	/// Animates the level-progress ring over one second from progress_st_time, so progress_st_time
	/// must be set when progress_show_en is turned on. tp is the percent of the current level
	/// already earned: with 50 of 200 level XP, tp is 25. At half a second the ring fill is 0.125
	/// and the label shows 12.5. Once a second has passed, the values reach their final size and
	/// the animation flag is cleared.
	/// </summary>
	void HandleProgress()
	{
		if( progress_show_en == false)
			return;
		
		int cur_level = GameAchv.PlayerStore.getObject().getPlayer( (int)E_PLAYER_IND.PLAYER_IND_MAIN).level;
		
		long cur_req_xp = (long)GameAchv.PlayerStore.getObject().getXpRequiredForNextLevel( cur_level);
		long  match_req_xp = (long)GameAchv.PlayerStore.getObject().getXpRequiredForNextLevelForPlayer( (int)E_PLAYER_IND.PLAYER_IND_MAIN);
		
		int cur_player_xp = (int)GameAchv.PlayerStore.getObject().getPlayerXp( (int)E_PLAYER_IND.PLAYER_IND_MAIN);
		
		// XP still needed to reach the next level, taken from the player's total XP.
		int req_xp = (int)match_req_xp - (int)cur_player_xp;
		
		int match_xp = GameAchv.PlayerStore.getObject().getNextLevel( (int)E_PLAYER_IND.PLAYER_IND_MAIN);
		
		// XP earned and XP needed, both counted from the start of the current level, give the ring
		// its scale.
		int level_player_xp = cur_player_xp - (int)cur_req_xp;
		int level_xp = (int)match_req_xp - (int)cur_req_xp;
		
		UILabel dl1 = progress_title.GetComponent< UILabel >();
		dl1.text = GetKey( "key_level") + " " + cur_level.ToString( ) + "(" + GameAchv.PlayerStore.getObject().getMaxLevel() + ")" + "\n" + GetKey( "key_progress");
		
		if( req_xp == 0) req_xp = 1;
		
		float tp = (float)level_player_xp / (float)level_xp * 100;
		
		int show_xp = 0;
		float show_percent = 0;
		
		bool completed = false;
		
		float prog = Time.time - progress_st_time;
		if( prog >= 1)
		{
			prog = 1;
			completed = true;
		}
		
		show_xp = (int)(prog * req_xp);
		show_percent = prog * tp;

		UIFilledSprite tp_spr = progress_circle.GetComponent< UIFilledSprite >();
        tp_spr.fillAmount = show_percent / 100;
		
		dl1 = progress_percent.GetComponent< UILabel >();
		dl1.text = "%\n" + String.Format( "{0:0.0}", tp * prog);
		
		if( completed )
		{
			progress_show_en = false;
		}
	}
	
	/// <summary>
	/// True once the main player's level has reached or passed the store's maximum level.
	/// </summary>
	bool IsAllLevelCompleted()
	{
		int cur_level = GameAchv.PlayerStore.getObject().getPlayer( (int)E_PLAYER_IND.PLAYER_IND_MAIN).level;
		if( cur_level >= GameAchv.PlayerStore.getObject().getMaxLevel())
		{
			return true;
		}
		return false;
	}
	
	void OnClickEntPlay()
	{
		GameAchv.PlayerStore.getObject().setHasTutorial( true);
		ActivatePanel( panelNoMainMenu, true);
	}
	
	void OnClickEntTutorial()
	{
		OnClickTakeTutorial( true);
	}
	
	void OnClickBackToEnterance()
	{
		ActivatePanel( panelNoEnterance, true);
	}
	
	E_MAIN_AD GetMainAd()
	{
		return( GameAchv.PlayerStore.getObject().getMainAd());
	}
	
	private void OnClickInfo()
	{	
		string[] buttons = new string[]{ GetKey( "key_close")};
		Etc.ShowAlertWithTitleMessageAndButtons( GetKey( "key_try_to_win"), GetKey( "key_try_to_win_desc"), buttons);
	}
	
	private void OnClickFreeGames()
	{
		ActivatePanel( panelNoFreeApps, true);
		freeAppAskPerSession = true;
	}
	
	/// <summary>
	/// Opens the free-apps panel automatically at most once per session, and only if the first free
	/// app was never clicked. The main player's match count must be a multiple of 5, including
	/// zero, and more than 3 seconds must have passed since load_time.
	/// </summary>
	private void HandleFreeApps()
	{
		if( freeAppAskPerSession == false
			&& GameAchv.PlayerStore.getObject().isFreeAppClicked( 0) == 0 
			&& GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).matchCount % 5 == 0
			&& Time.time - load_time > 3)
		{
			ActivatePanel( panelNoFreeApps, true);
			freeAppAskPerSession = true;
		}
	}
	
	private void OnClickOpenFreeApp1()
	{
		Etc.ShowWebPage( "https://itunes.apple.com/us/app/orbital-run-story-endless/id900897908?mt=8", false);
		Debug.Log( "OnClickOpenFreeApp1");
	}
	
	/// <summary>
	/// Starting sets the reference back by POINT_COUNT_SLIDER_SCALE seconds, which shortens the
	/// wait before the first clip when that value is positive.
	/// </summary>
	private void StartMPFindMatchSoundEffect( bool val)
	{
		mp_find_match_sound = val;
		if( val)
		{
			mp_find_match_sound_ref = Time.time - POINT_COUNT_SLIDER_SCALE;
		}
	}
	
	/// <summary>
	/// Repeats the find-match clip about once a second while the effect is on.
	/// </summary>
	private void HandleMPFindMatchSoundEffect()
	{
		if( mp_find_match_sound == false)
			return;
		if( Time.time - mp_find_match_sound_ref > 1)
		{
			GameMusic.playClip( E_CLIP_ID.MP_FIND_MATCH);
			mp_find_match_sound_ref = Time.time;
		}
	}
	
	private void HandleMPMatchFoundSound()
	{
		GameMusic.playClip( E_CLIP_ID.MP_MATCH_FOUND);
	}
	
	public void UpdateMainAdType( E_MAIN_AD type)
	{
		GameAchv.PlayerStore.getObject().setMainAd( type);
	}
	
	/// <summary>
	/// Grants a fixed 100 coins and records the download flag, then hides the offer button. The
	/// same 100 appears in the message text, so both must change together.
	/// </summary>
	void OnClickFreeDownloadOrbitalRun()
	{
		OnClickFacebook();
		
		GameAchv.PlayerStore.getObject().setCoin( (int)E_PLAYER_IND.PLAYER_IND_MAIN, 100 + GameAchv.PlayerStore.getObject().getCoin( (int)E_PLAYER_IND.PLAYER_IND_MAIN));
		RefreshMainMenuCoin();
		GameAchv.PlayerStore.getObject().setOrbitalRunDownloaded( (int)E_PLAYER_IND.PLAYER_IND_MAIN, 1);
		ShowHideFreeCoinForOrbitalRunDownload();
		
		ShowMessage( true, GetKey( "key_coin_addition") + ":\n" + "+100 " + GetKey( "key_coins"));
	}
	
	/// <summary>
	/// Does nothing when the offer button is not found (for example when inactive). Otherwise it
	/// hides the button once the download flag equals 1.
	/// </summary>
	void ShowHideFreeCoinForOrbitalRunDownload()
	{
		if( GameObject.Find( "freeDownloadOrbitalRun") == null)
			return;
		
		if( GameAchv.PlayerStore.getObject().getOrbitalRunDownloaded( (int)E_PLAYER_IND.PLAYER_IND_MAIN) == 1)
		{
			NGUITools.SetActive( GameObject.Find( "freeDownloadOrbitalRun"), false);
		}
	}
	
	/// <summary>
	/// Each label pairs a coin amount with the store's formatted price for the matching product.
	/// The amounts are fixed here and are not read from the product.
	/// </summary>
	void SetPrices()
	{
		SetLabel( "BuyLevelA/Label", "500 " + GetKey( "key_coins") + "\n" + GameStoreKit.GetFormattedPrice( E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELA));
		SetLabel( "BuyLevelB/Label", "2000 " + GetKey( "key_coins") + "\n" + GameStoreKit.GetFormattedPrice( E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELB));
		SetLabel( "BuyLevelC/Label", "5000 " + GetKey( "key_coins") + "\n" + GameStoreKit.GetFormattedPrice( E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELC));
		SetLabel( "BuyLevelD/Label", "10000 " + GetKey( "key_coins") + "\n" + GameStoreKit.GetFormattedPrice( E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELD));
		SetLabel( "BuyLevelE/Label", "20000 " + GetKey( "key_coins") + "\n" + GameStoreKit.GetFormattedPrice( E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELE));
		SetLabel( "BuyLevelF/Label", "50000 " + GetKey( "key_coins") + "\n" + GameStoreKit.GetFormattedPrice( E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELF));
	}

	void OnClickTurkeyFlag()
	{
		OnSelectLanguage( "turkish");
	}
	
	void OnClickUKFlag()
	{
		OnSelectLanguage( "english");
	}
	
	void OnClickSpainFlag()
	{
		OnSelectLanguage( "spanish");
	}
	
	void OnClickItalyFlag()
	{
		OnSelectLanguage( "italian");
	}
	
	void OnClickRussianFlag()
	{
		OnSelectLanguage( "russian");
	}
	
	void OnClickGermanyFlag()
	{
		OnSelectLanguage( "german");
	}
	
	void OnClickPortugalFlag()
	{
		OnSelectLanguage( "portuguese");
	}
	
	void OnClickFranceFlag()
	{
		OnSelectLanguage( "french");
	}
	
	/// <summary>
	/// Maps a stored language name to its flag sprite; unknown names fall back to "uk_flag". The
	/// names must match those written by OnSelectLanguage.
	/// </summary>
	string GetLangSpriteName( string lang)
	{
		if( lang.Equals( "english"))
			return( "uk_flag");
		else if( lang.Equals( "turkish"))
			return( "turkish_flag");
		else if( lang.Equals( "german"))
			return( "german_flag");
		else if( lang.Equals( "french"))
			return( "flag_french");
		else if( lang.Equals( "russian"))
			return( "russia_flag");
		else if( lang.Equals( "spanish"))
			return( "spain_flag");
		else if( lang.Equals( "italian"))
			return( "italy_flag");
		else if( lang.Equals( "portuguese"))
			return( "portugal_flag");
		return( "uk_flag");
	}
	
	/// <summary>
	/// LangFlag may be missing and is checked, but LangFlagSummary is used directly, so
	/// FindLangObject must have found it first.
	/// </summary>
	void SetLangFlag( string lang)
	{
		if( LangFlag != null)
		{
			UISlicedSprite spr = LangFlag.GetComponent<UISlicedSprite>();
			spr.spriteName = GetLangSpriteName( lang);
		}
		
		UISlicedSprite spr1 = LangFlagSummary.GetComponent<UISlicedSprite>();
		spr1.spriteName = GetLangSpriteName( lang);
	}
	
	void FindLangObject()
	{
		PanelEntraceLobby = GameObject.Find( "PanelEnterance/PanelEnt");
		LangFlag = GameObject.Find( "PanelEnterance/PanelEnt/Panel/lang_flag");
		
		LangFlagSummary = GameObject.Find( "lang_flag_summary");
	}
	
	string GetLang()
	{
		string str = PlayerPrefs.GetString("pool_club_language");
		return( str);
	}
	
	void LoadLang()
	{
		string lang = PlayerPrefs.GetString("pool_club_language");
		Localization.instance.currentLanguage = lang;
		Localization.instance.startingLanguage = lang;
		SetLangFlag( lang);
	}
	
	/// <summary>
	/// Returns true when no language has been saved yet (PlayerPrefs returns an empty string for a
	/// missing key) and opens the language panel. Otherwise it applies the saved language, shows
	/// the entrance panel and returns false.
	/// </summary>
	bool InitPanelEntranceObjects()
	{
		string str = PlayerPrefs.GetString("pool_club_language");
		
		if( str == string.Empty)
		{
			ActivatePanel( panelNoLanguage, true);
			return( true);
		}
		else
		{
			LoadLang();
			ShowPanelEntraceObjects( true, false);
		}
		return false;
	}
	
	void ShowPanelEntraceObjects( bool show_lobby, bool show_lang)
	{
		ActivatePanel( panelNoEnterance, show_lobby);
	}
	
	/// <summary>
	/// Saves the language, applies it as both the current and the starting language, and updates
	/// the flags. On the first entrance it goes on to the entrance panel and marks that entrance as
	/// done; later it returns to the previous panel.
	/// </summary>
	void OnSelectLanguage( string lang)
	{
		PlayerPrefs.SetString( "pool_club_language", lang);
		Localization.instance.currentLanguage = lang;
		Localization.instance.startingLanguage = lang;
		
		SetLangFlag( lang);
		
		if( GetFirstEnterance() )
		{
			ActivatePanel( panelNoEnterance, true);
			SetFirstEnterance();
		}
		else
		{
			Back();
		}
	}
	
	void OnClickLangFlag()
	{
		ActivatePanel( panelNoLanguage, true);
	}
	
	void OnClickLangFlagFromSummary()
	{
		ActivatePanel( panelNoEnterance, true);
		ShowPanelEntraceObjects( false, true);
	}
	
	/// <summary>
	/// Converts screen pixels to UI units: with activeHeight 640 on a 1280-pixel screen the factor
	/// is 0.5.
	/// </summary>
	float GetScreenSizeAdjustmentFactor()
	{
		GameObject ui_root = GameObject.Find( "UI Root (2D)");
		UIRoot root = ui_root.GetComponent<UIRoot>();
		float factor =(float)root.activeHeight / (float)Screen.height;
		
		return( factor);
		
	}
	
	/// <summary>
	/// Shrinks the how-to panel to 0.8 scale when the X sprite's height reaches 80% of the root's
	/// manual height. For example, 700 against 768 gives about 0.91, so the panel is scaled.
	/// </summary>
	void AdjustHowToSize()
	{
		iPhoneGeneration phoneGeneration = iPhoneSettings.generation;
		
		GameObject X_sliced = GameObject.Find( "PanelOnStart/PanelHowTo/SlicedSprite X");
		GameObject how_to_panel = GameObject.Find( "PanelOnStart/PanelHowTo");
		
		GameObject ui_root = GameObject.Find( "UI Root (2D)");
		UIRoot root = ui_root.GetComponent<UIRoot>();
		
		float x_longitude = X_sliced.transform.localScale.y / root.manualHeight;
		if( x_longitude >= 0.8f)
		{
			how_to_panel.transform.localScale = 0.8f* Vector3.one;
		}
	}
	
	void onSliderCuePowerValueChanged( float val)
	{
	}
	
	void onSliderCueSpinValueChanged( float val)
	{
	}
	
	void onSliderCueGuideLineValueChanged( float val)
	{
	}
	
	/// <summary>
	/// Saves the main player's data and returns to the previous panel.
	/// </summary>
	void OnClickSetCueParams()
	{
		GamePlayerStore.getObject().getPlayer( (int)E_PLAYER_IND.PLAYER_IND_MAIN).save();
		Back();
	}
	
	void OnClickEditCueOwned()
	{
		OnClickShowCues();
	}
	
	void OnClickEditGameCount()
	{
		ActivatePanel( panelNoGameCount, true);
	}
	
	void OnClickEditPointCount()
	{
		ActivatePanel( panelNoGameCount, true);
	}
	
	bool IsAIMode()
	{
		
		if( gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Shot time cannot be edited against the AI, so the handler returns without opening a panel in
	/// that mode.
	/// </summary>
	void OnClickEditShotTime()
	{
		if( IsAIMode())
		{
			return;
		}
		
		ActivatePanel( panelNoTimeMode, true);
	}
	
	void OnClickEditGuidelines()
	{
		if( IsAIMode())
		{
			return;
		}
		ActivatePanel( PanelGameGuideLinesModes, true);
	}
	
	void OnClickMsgBoxCancel()
	{
		QuestionBox.OnClickMsgBoxCancel();
	}
	
	void OnClickMsgBoxOk()
	{
		QuestionBox.OnClickMsgBoxOk();
	}
	
	public void ShowCueUpgrader()
	{
		OnClickAchv();
	}
	
	void OnClickCues()
	{
		OnClickShowCues();
	}
	
	/// <summary>
	/// Refills the cue list from the player store and scrolls the draggable list back to its start.
	/// </summary>
	void DisplayCues()
	{
		GameAchv.GetCuePresenter().Populate( GameAchv.PlayerStore, true);
		GameObject.Find( "PanelCueList").GetComponent<UIDraggablePanel>().ResetPosition();
	}
	
	void OnClickShowCues()
	{
		ActivatePanel( panelNoCue, true);
		DisplayCues();
	}
	
	/// <summary>
	/// Puts the local player's cue sprite on the single-player, multiplayer and main-menu cue
	/// widgets, so all three show the same cue.
	/// </summary>
	void UpdateCueOwned()
	{
		string name = GameAchv.PlayerStore.getObject().getLocalPlayerCue().getName();
		
		single_player_cue.GetComponent<UISprite>().spriteName = name;
		multi_player_cue.GetComponent<UISprite>().spriteName = name;
		main_menu_cue.GetComponent<UISprite>().spriteName = name;
	}
	
	/// <summary>
	/// Each OnClickBuyCueItem handler passes its own fixed index to the cue event handler, from 0
	/// up to 10.
	/// </summary>
	void OnClickBuyCueItem0()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 0);
	}

	void OnClickBuyCueItem1()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 1);
	}
	
	void OnClickBuyCueItem2()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 2);
	}
	
	void OnClickBuyCueItem3()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 3);
	}
	
	void OnClickBuyCueItem4()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 4);
	}
	
	void OnClickBuyCueItem5()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 5);
	}
	
	void OnClickBuyCueItem6()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 6);
	}
	
	void OnClickBuyCueItem7()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 7);
	}
	
	void OnClickBuyCueItem8()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 8);
	}
	
	void OnClickBuyCueItem9()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 9);
	}
	
	void OnClickBuyCueItem10()
	{
		GameAchv.GetCueEventHandler().ItemClicked( 10);
	}
}
