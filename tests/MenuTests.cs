/*
 * Drives the game's menus from the start through a test host. Each test opens a host on a
 * preferences store and sends it text commands: run frames or seconds, send a handler to Anchor,
 * click a path, raise a callback, or show the visible tree. It then checks labels, saved
 * preferences, coins and the loaded level. The shared helpers build a player past the first start,
 * or a saved profile with chosen values, and start the game again on it. The prefs string is the
 * state carried between hosts, so several tests close one host and open another on the same store
 * to check what was kept.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The menu's jobs, run from the start with the commands its buttons send.</summary>
public class MenuTests
{
	/// <summary>A new player at the main panel: language and entrance passed, the notice closed.</summary>
	static TestHost NewPlayer(string prefs = null)
	{
		// The five frames before the clicks let the language panel come up, as the first test
		// checks after the same five frames.
		TestHost host = new TestHost(prefs);
		// The commands follow the order of a first start: language, entrance play, then closing
		// the notice. The last two seconds of frames run before the host is returned.
		host.Run("run 5", "send Anchor OnClickUKFlag", "send Anchor OnClickEntPlay", "send Anchor OnClickCloseNotifocation", "run 2s");
		return host;
	}

	/// <summary>The profile of a player who has passed the first start, with the saved values given.</summary>
	static string Profile(params (string key, object value)[] values)
	{
		string prefs = TestHost.NewPrefs();
		// A whole first start runs and is closed, so the values written next go onto a profile
		// that has passed the language and entrance panels.
		NewPlayer(prefs).Dispose();
		// Each value is written by its runtime type: an int or a float through its own setter,
		// anything else as its string. So a caller must pass the type the game reads, for example
		// 300f rather than 300 for the xp keys.
		foreach (var v in values)
			if (v.value is int) PlayerPrefs.SetInt(v.key, (int)v.value);
			else if (v.value is float) PlayerPrefs.SetFloat(v.key, (float)v.value);
			else PlayerPrefs.SetString(v.key, v.value.ToString());
		PlayerPrefs.Save();
		return prefs;
	}

	/// <summary>A later start on the profile, at the main panel; the daytime server answers the given time.</summary>
	static TestHost Start(string prefs, DateTime? utc = null)
	{
		TestHost host = new TestHost(prefs);
		// The clock is replaced after the host is built but before any frame runs, so every answer
		// of the daytime server in this run is the given moment. Without a time, the clock is not
		// touched.
		if (utc.HasValue) Levels.daytime.clock = () => utc.Value;
		host.Run("run 5");
		// Whether a later start shows the notice depends on the profile, so the close is sent only
		// when the panel is active.
		if (Active("PanelNotification")) host.Run("send Anchor OnClickCloseNotifocation");
		host.Run("run 2s");
		return host;
	}

	/// <summary>Runs frames until the condition holds: the time service answers on its own thread.</summary>
	static void RunUntil(TestHost host, Func<bool> done)
	{
		// Polls the condition. Each round fails the test after ten seconds of wall time, with the
		// shown tree in the message. Otherwise it runs one frame and sleeps 5 ms so that the other
		// thread can answer.
		for (Stopwatch watch = Stopwatch.StartNew(); !done(); System.Threading.Thread.Sleep(5))
		{
			Assert.True(watch.ElapsedMilliseconds < 10000, "timed out: " + host.Run("show"));
			host.Run("run 1");
		}
	}

	static bool Active(string path) { return GameObject.Find(path).activeInHierarchy; }
	/// <summary>
	/// Coins are read from the saved preferences rather than from a label, so checks see what the
	/// game stored.
	/// </summary>
	static int Coins() { return PlayerPrefs.GetInt("LocalPlayer_coin"); }
	static string Message() { return TestHost.Label("PanelMessageBox/text"); }
	static string Prompt() { return TestHost.Label("PanelQuestionBoxWithCallback/lbPrompt"); }
	static ScGameData GameData() { return TestHost.Find<ScGameData>("GameDataObject"); }

	[Fact]
	public void FirstStartOffersEntranceAndLaterStartsKeepTheLanguage()
	{
		// One prefs string serves two hosts: the first chooses Turkish at the first start, the
		// second checks that it was kept.
		string prefs = TestHost.NewPrefs();
		using (TestHost host = new TestHost(prefs))
		{
			Assert.Contains("[PanelLanguage]", host.Run("run 5", "show"));
			string entrance = host.Run("send Anchor OnClickTurkeyFlag", "show");
			Assert.Contains("[PanelEnterance]", entrance);
			Assert.DoesNotContain("[PanelLanguage]", entrance);
			// The flag click alone saves the language, before the entrance is passed.
			Assert.Equal("turkish", PlayerPrefs.GetString("pool_club_language"));
			host.Run("send Anchor OnClickEntPlay", "send Anchor OnClickCloseNotifocation");
			Assert.Contains("[Panel1]", host.Run("show"));
			Assert.True(TestHost.Find<ScPlayerStore>("GameCenter").getObject().getHasTutorial());
		}
		using (TestHost host = new TestHost(prefs))
		{
			// On a later start the entrance is not shown again, and the summary shows the starting
			// 500 coins and level 1.
			string menu = host.Run("run 5", "send Anchor OnClickCloseNotifocation", "show");
			Assert.DoesNotContain("[PanelEnterance]", menu);
			Assert.Contains("lbLocalPlayerCoin: 500", menu);
			Assert.Contains("lbLocalPlayerLevel: 1", menu);
			Assert.Equal("turkish", Localization.instance.currentLanguage);
			Assert.Equal("turkish_flag", TestHost.Find<UISlicedSprite>("lang_flag_summary").spriteName);

			// The summary's flag reopens the language panel. Choosing another language goes back
			// to the main panel and overwrites the saved language.
			Assert.Contains("[PanelLanguage]", host.Run("send Anchor OnClickLangFlag", "show"));
			Assert.Contains("[Panel1]", host.Run("send Anchor OnClickSpainFlag", "show"));
			Assert.Equal("spanish", PlayerPrefs.GetString("pool_club_language"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void CareerMatchRefusesLockedAndDearChoicesAndTakesTheFee()
	{
		// Level 7 with 90 coins: choosing the Moscow club is refused for coins and the store panel
		// opens.
		string prefs = Profile(("LocalPlayer_level", 7), ("LocalPlayer_coin", 90));
		using (TestHost host = Start(prefs))
		{
			Assert.Contains("[PanelStore]", host.Run("send Anchor OnClickSinglePlayer", "send Anchor onClickSelectClub", "send Anchor OnClickClubMoscow", "show"));
			Assert.Equal("key_dont_have_enough_coin_for_proceed", Message());
		}
		// The same profile is saved with 120 coins. The final count of 70 shows a match fee of 120
		// - 50 = 70.
		PlayerPrefs.SetInt("LocalPlayer_coin", 120);
		PlayerPrefs.Save();
		using (TestHost host = Start(prefs))
		{
			host.Run("send Anchor OnClickSinglePlayer", "send Anchor onClickSelectClub", "run 2");
			// Green on the club's type label is checked as the mark of a club the player can now
			// enter.
			Assert.Equal(Color.green, TestHost.Find<UILabel>("Item3Moscow/lbType").color);
			Assert.Contains("[PanelGameTypes]", host.Run("send Anchor OnClickClubMoscow", "show"));
			host.Run("send Anchor onClickGameType3Cushion");
			// Slot 10 is locked, so clicking it shows an unlock title with that player's name.
			Assert.Contains("lbTitle: key_unlock, Maggie", host.Run("click PanelPlayerList/Grid/10", "show"));
			// After backing out, slot 4 is refused with the not-enough-coins prompt at 120 coins.
			// The cancel below then leaves that prompt and picks slot 1 instead.
			host.Run("send Anchor onClickPlayerBuyBack", "click PanelPlayerList/Grid/4");
			Assert.Equal("key_dont_have_enough_coin_for_proceed", Prompt());
			host.Run("send Anchor OnClickMsgBoxCancel", "click PanelPlayerList/Grid/1",
				"send Anchor OnClickSinglePlayerMode @PanelSinglePlayerGameModes/Grid/classic", "send Anchor onClickStartGameSinglePlayer", "run 3s");
			// This match loads level 2. The practice carom match below loads 2 as well, while
			// 8-ball UK practice and AI against AI load 1.
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(70, Coins());
			Assert.Equal(E_GAME_TYPE.GAME_TYPE_3_CUSHION, GameData().getGameType());
			Assert.Equal(E_CLUB_IND.CLUB_IND_MOSCOW, GameData().getClubInd());
			// The local player's name comes first, then the opponent picked from slot 1.
			Assert.Equal(new[] { "You", "Will" }, GameData().getPlayerNames());
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void PracticeAndLocalMatchesReachTheTableWithTheirSettings()
	{
		string prefs = Profile();
		using (TestHost host = Start(prefs))
		{
			// Sliders take a fraction: 0.3 on the game-count slider gives the 3 games that the
			// label and the game data show.
			host.Run("send Anchor OnClickSinglePlayerPractice", "send Anchor onClickPlayerType1Player", "send Anchor onClickGameType8BallUK",
				"send Anchor OnClickEditGameCount", "send Anchor onSliderValueChanged 0.3", "send Anchor OnClickGameCount",
				"send Anchor OnClickEditShotTime", "send Anchor OnClickTimeModeExtremelyShort", "send Anchor OnClickEditGuidelines", "send Anchor OnClickGuideLinesOff");
			Assert.Equal("3 key_games", TestHost.Label("PanelMoney/labelGameCount"));
			host.Run("send Anchor onClickStartGameSinglePlayer", "run 3s");
			Assert.Equal(1, Application.loadedLevel);
			CGamePlay play = TestHost.Find<ScGameLogicPoolGames>("MainCamera").getGamePly();
			Assert.Equal(E_GAME_TYPE.GAME_TYPE_8_BALL_UK, play.getGameType());
			Assert.Equal(E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER, play.getGamePlayerType());
			// The expected shot time is taken from the game's own table for the extremely short
			// setting, not from a fixed number.
			Assert.Equal(CGamePlay.getTimeoutDurations(E_SHOT_DURATION.SHOT_DURATION_EXTREMELY_SHORT), play.getShotDuration());
			Assert.Equal(3, GameData().getGameCount());
			Assert.False(GameData().getGuideLinesEn());
		}
		using (TestHost host = Start(prefs))
		{
			// 0.6 on the carom point slider gives 30 points per game. This two-player offline
			// match leaves 490 of the 500 coins, a fee of 10.
			host.Run("send Anchor OnClickSinglePlayerPractice", "send Anchor onClickPlayerType2Player", "send Anchor onClickGameTypeCarom",
				"send Anchor OnClickEditPointCount", "send Anchor onPointPerGameCaromSliderValueChanged 0.6", "send Anchor OnClickGameCount",
				"send Anchor onClickStartGameSinglePlayer", "run 3s");
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(490, Coins());
			Assert.Equal(E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE, GameData().getGamePlayerType());
			Assert.Equal(30, GameData().getCaromPointPerGame());
		}
		using (TestHost host = Start(prefs))
		{
			// The avatar handler is sent twice, each time followed by a pick from the list: slot 1
			// and then slot 3. The names come back in that order.
			host.Run("send Anchor OnClickSinglePlayerPractice", "send Anchor onClickPlayerTypeAivsAi",
				"send Anchor onClickAvatarThump2", "click PanelPlayerList/Grid/1", "send Anchor onClickAvatarThump2", "click PanelPlayerList/Grid/3",
				"send Anchor OnClickSinglePlayerMode @PanelSinglePlayerGameModes/Grid/classic", "send Anchor onClickStartGameSinglePlayer", "run 3s");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI, GameData().getGamePlayerType());
			Assert.Equal(new[] { "Will", "Free" }, GameData().getPlayerNames());
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void TutorialFromTheEntranceIsRecordedWhenSkippedAndTheMenuComesBack()
	{
		using (TestHost host = new TestHost())
		{
			// Choosing the tutorial at the entrance loads level 1 with the intro text. The
			// tutorial flag is still false at that point.
			host.Run("run 5", "send Anchor OnClickUKFlag", "send Anchor OnClickEntTutorial", "run 2s");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Contains("key_tutorial_intro", host.Run("show"));
			Assert.False(TestHost.Find<ScPlayerStore>("GameCenter").getObject().getHasTutorial());

			// Skipping needs the confirmation OK. It returns to level 0 and records the tutorial
			// as done.
			host.Run("send Anchor OnClickSkipTutorial", "send Anchor OnClickMsgBoxOk", "run 2s");
			Assert.Equal(0, Application.loadedLevel);
			Assert.True(TestHost.Find<ScPlayerStore>("GameCenter").getObject().getHasTutorial());
			Assert.Contains("[Panel1]", host.Run("send Anchor OnClickCloseNotifocation", "show"));

			// The menu's tutorial button loads it again even though it has been recorded.
			host.Run("send Anchor OnClickGuiTutrial", "run 2s");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Contains("key_tutorial_intro", host.Run("show"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void OpponentIsUnlockedWithCoinsOnlyWhenThePlayerHasThem()
	{
		using (TestHost host = NewPlayer())
		{
			// Opponent 5 costs 750, more than the new player's 500 coins.
			host.Run("send Anchor OnClickSinglePlayer", "send Anchor onClickGameType8Ball", "click PanelPlayerList/Grid/5");
			Assert.Equal("750", TestHost.Label("btnBuy/lbBuy"));
			host.Run("send Anchor OnClikcPlayerUnlockWithCoin");
			Assert.Equal("key_dont_have_enough_coin_for_proceed", Prompt());

			// The prompt's OK opens the store, where the test pays for 2000 coins.
			Assert.Contains("[PanelStore]", host.Run("send Anchor OnClickMsgBoxOk", "show"));
			// The next purchase is made to succeed. The first coin pack adds 2000, so 500 + 2000 =
			// 2500.
			GooglePlayBilling.BillingService.PayNextPurchase();
			host.Run("send Anchor onClickBuyCoinX1", "send Anchor OnClickBuyBackButton", "run 2");
			Assert.Equal(2500, Coins());

			host.Run("send Anchor OnClickSinglePlayer", "send Anchor onClickGameType8Ball", "click PanelPlayerList/Grid/5", "send Anchor OnClikcPlayerUnlockWithCoin");
			// The prompt's lines are joined with " / " so it can be compared as one line.
			Assert.Equal("key_buy_item_with_coin / 750", Prompt().Replace("\n", " / "));
			host.Run("send Anchor OnClickMsgBoxOk");
			Assert.Equal("key_you_unlocked_player :Blue", Message());
			// 2500 - 750 = 1750 after the unlock is confirmed.
			Assert.Equal(1750, Coins());
			Assert.True(TestHost.Find<ScPlayerStore>("GameCenter").getObject().IsPlayerUnlocked(5));
			string list = host.Run("send Anchor OnClickCloseMessageBox", "show");
			Assert.Contains("[PanelSelectPlayers]", list);
			// The shown list no longer has the unlock marker under slot 5.
			Assert.DoesNotContain("Grid/5/unlockinfo", list);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void CueShopEquipsOwnedCuesAndSellsForCoins()
	{
		using (TestHost host = NewPlayer())
		{
			// Cue 1 costs 250, so 500 - 250 = 250 is left. Buying it also makes it the cue in use,
			// and its button turns to upgrade.
			host.Run("send Anchor OnClickCues", "send Anchor OnClickBuyCueItem1");
			Assert.Equal("key_buy_item_with_coin / 250", Prompt().Replace("\n", " / "));
			host.Run("send Anchor OnClickMsgBoxOk");
			Assert.Equal(250, Coins());
			Assert.Equal("rainbow", PlayerPrefs.GetString("LocalPlayer_cueUsing"));
			Assert.Equal("key_upgrade", TestHost.Label("PanelCueList/Grid/item1/statusButton/label"));

			// Item 0 needs no payment here. Selecting it switches the cue in use back, and cue 1's
			// button now reads use.
			host.Run("send Anchor OnClickBuyCueItem0");
			Assert.Equal("classic", PlayerPrefs.GetString("LocalPlayer_cueUsing"));
			Assert.Equal("key_use", TestHost.Label("PanelCueList/Grid/item1/statusButton/label"));

			// Cue 2 is refused at 250 coins. The OK on the refusal opens the store and the coin
			// count stays the same.
			host.Run("send Anchor OnClickBuyCueItem2");
			Assert.Equal("key_dont_have_enough_coin_for_proceed", Prompt());
			host.Run("send Anchor OnClickMsgBoxOk");
			Assert.Equal(250, Coins());
			Assert.True(Active("PanelStore"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void CueUpgradeRaisesEachStatForCoinsAndResets()
	{
		using (TestHost host = NewPlayer())
		{
			// Each of the three upgrades is confirmed with OK. Together they take 300 of the 500
			// coins and leave every stat at level 2. The label's level 6 equals 2 + 2 + 2.
			host.Run("send Anchor OnClickAchv", "send Anchor OnClickCuePowerUpgrade");
			Assert.StartsWith("key_upgrade_to:", Prompt());
			host.Run("send Anchor OnClickMsgBoxOk", "send Anchor OnClickCueSpinUpgrade", "send Anchor OnClickMsgBoxOk",
				"send Anchor OnClickCueGuideLineUpgrade", "send Anchor OnClickMsgBoxOk");
			Assert.Equal(200, Coins());
			Assert.Equal(new[] { 2, 2, 2 }, new[] { PlayerPrefs.GetInt("classicpower_level"), PlayerPrefs.GetInt("classicspin_level"), PlayerPrefs.GetInt("classicguideline_level") });
			Assert.Equal("key_cue_classic  <key_cue_level_semi_pro, key_level 6>", TestHost.Label("PanelAchivements/CueLabel"));

			// The reset puts all three levels back to 0 and the label back to beginner.
			host.Run("send Anchor OnClickResetCue");
			Assert.Equal(0, PlayerPrefs.GetInt("classicpower_level") + PlayerPrefs.GetInt("classicspin_level") + PlayerPrefs.GetInt("classicguideline_level"));
			Assert.Equal("key_cue_classic  <key_cue_level_beginner>", TestHost.Label("PanelAchivements/CueLabel"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void XpMultiplierDoublesForCoinsUpToEightAndIsSaved()
	{
		using (TestHost host = NewPlayer())
		{
			host.Run("send Anchor OnClickAchv", "send Anchor OnClickShowUpgradeXpView");
			// Each step doubles the multiplier: 2x costs 100, then 4x costs 400. 100 + 400 spends
			// all 500 coins, so the saved multiplier is 4 with the 8x step at 1500 still to buy.
			Assert.Equal("2x XP: 100 key_coins", TestHost.Label("ItemPot/lbLevel"));
			host.Run("send Anchor OnClickAchPot");
			Assert.Equal("4x XP: 400 key_coins", TestHost.Label("ItemPot/lbLevel"));
			host.Run("send Anchor OnClickAchPot");
			Assert.Equal("8x XP: 1500 key_coins", TestHost.Label("ItemPot/lbLevel"));
			Assert.Equal(0, Coins());
			Assert.Equal(4, PlayerPrefs.GetInt("XpInd6_Multiplier"));

			// Refused: the store opens; the test pays for coins there and goes back.
			Assert.Contains("[PanelStore]", host.Run("send Anchor OnClickAchPot", "show"));
			Assert.Equal("key_dont_have_enough_coin_for_update", Message());
			GooglePlayBilling.BillingService.PayNextPurchase();
			// The route goes to the coin page, buys the pack, leaves the store page and then the
			// store, which lands back on achievements.
			host.Run("send Anchor OnClickBuyCoins", "send Anchor onClickBuyCoinX1", "send Anchor onClickStoreBack", "send Anchor OnClickBuyBackButton");
			Assert.True(Active("PanelAchivements"));
			// With 2000 coins the 8x step costs 1500, leaving 500. The item then reads completed.
			host.Run("send Anchor OnClickAchPot");
			Assert.Equal("key_completed", TestHost.Label("ItemPot/lbLevel"));
			Assert.Equal(500, Coins());
			Assert.Equal(8, PlayerPrefs.GetInt("XpInd6_Multiplier"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void StatisticsAndLevelProgressShowTheProfile()
	{
		// The xp keys are given as floats so they are written with the float setter. 3 wins in 4
		// 8-ball games gives the 0.75 shown.
		string prefs = Profile(("LocalPlayer_winCount", 3), ("LocalPlayergameType0_gameCount", 4), ("LocalPlayergameType0_winCount", 3),
			("LocalPlayer_niceShotCount", 5), ("LocalPlayer_xp", 300f), ("LocalPlayer_xpSoFar", 300f));
		using (TestHost host = Start(prefs))
		{
			string stats = host.Run("send Anchor OnClickStatEx", "show");
			Assert.Contains("StatLineOverAll/lbWinCount: 3", stats);
			Assert.Contains("StatLine8Ball/lbMatchCount: 4", stats);
			Assert.Contains("StatLine8Ball/lbWinPercent: 0.75", stats);
			Assert.Contains("StatShot/lbNice: 5", stats);
			// Progress is read after two seconds of frames.
			string progress = host.Run("send Anchor ShowProgress", "run 2s", "show");
			Assert.Contains("labelPageTitle: key_level 1(75) / key_progress", progress);
			Assert.Contains("labelProgressPercent: % / 50.0", progress);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void PrizeWheelSpinsOncePerDayByTheDaytimeServer()
	{
		// A fixed UTC moment is given to the daytime clock, so the once-a-day rule gives the same
		// result on every run.
		DateTime day = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
		string prefs = Profile(("LocalPlayer_matchCount", 1));
		using (TestHost host = Start(prefs, day))
		{
			// The spin panel appears only after the time service answers on its own thread, so the
			// test polls.
			RunUntil(host, () => Active("PanelSpin"));
			host.Run("send Anchor OnClickSpin", "run 8s");
			// Eight seconds after the spin, the collect button is at local y -192.
			Assert.Equal(-192f, GameObject.Find("collectButton").transform.localPosition.y);
			host.Run("send Anchor OnClicCollectPrize", "run 1s");
			// The prize is one of a fixed set, so only membership is checked, on the coins above
			// the starting 500.
			Assert.Contains(Coins() - 500, new[] { 75, 100, 150, 250, 500, 750, 1000, 2000, 5000, 10000, 20000 });
			// The spin time is saved as the local-time ticks of the server's moment, not of the
			// machine clock.
			Assert.Equal(day.ToLocalTime().Ticks.ToString(), PlayerPrefs.GetString("last_spin_time"));
			// Right after a spin, the wait shown is just under 24 hours.
			Assert.StartsWith("23:59:", TestHost.Label("btnSpin/timeToNextSpin"));
		}
		using (TestHost host = Start(prefs, day.AddHours(1)))
		{
			// "---" is the label before the time arrives. One hour later the wait is 22:59 and the
			// spin panel stays closed.
			RunUntil(host, () => TestHost.Label("btnSpin/timeToNextSpin") != "---");
			Assert.StartsWith("22:59:", TestHost.Label("btnSpin/timeToNextSpin"));
			Assert.False(Active("PanelSpin"));
		}
		using (TestHost host = Start(prefs, day.AddDays(1)))
		{
			// A day after the saved spin, the panel opens again.
			RunUntil(host, () => Active("PanelSpin"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void FreeCoinsComeFromTheVideoTheOfferAndTheTimer()
	{
		using (TestHost host = NewPlayer())
		{
			// 4 s after the first start of this version, the update award comes: 100 coins.
			host.Run("run 4s");
			Assert.Equal(600, Coins());
			// The free-coins panel is opened from the main menu's coin button.
			Assert.Contains("[PanelFreeCoins]", host.Run("send Anchor OnClickCoinAtMainMenu", "show"));
			// The video reward callback is raised with 25 coins: 600 + 25 = 625, and the message
			// shows the amount.
			host.Run("send Anchor OnClickWatchFreeVideo", "run 2", "raise AdColony.RaiseV4VCResult true coins 25");
			Assert.Equal(625, Coins());
			Assert.Equal("key_coin_addition:\n25", Message());
			// The free-download offer pays 100 (625 + 100 = 725) and records the download in the
			// preferences.
			host.Run("send Anchor OnClickFreeDownloadOrbitalRun");
			Assert.Equal(725, Coins());
			Assert.Equal(1, PlayerPrefs.GetInt("LocalPlayer_orbitalRunDownloaded"));
		}
		// Coins ran out 20 minutes ago: the main panel counts down the rest of the half hour.
		DateTime day = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
		(string, object) spun = ("last_spin_time", day.ToLocalTime().Ticks.ToString()), played = ("LocalPlayer_matchCount", 1), coins = ("LocalPlayer_coin", 10);
		// The saved spin time equals the server's moment, and 10 coins are saved with a run-out
		// time 20 minutes before now, written as local DateTime text.
		using (TestHost host = Start(Profile(spun, played, coins, ("LocalPlayer_coinRunOutTime", DateTime.Now.AddMinutes(-20).ToString())), day))
		{
			RunUntil(host, () => Active("PanelFreeCoin"));
			// 30 minutes minus 20 leaves 10:00, or a few seconds less as the run goes on.
			Assert.Matches("^(10:00|09:5[0-9])$", TestHost.Label("PanelFreeCoin/labelTime"));
		}
		// Here the run-out was 31 minutes ago, past the half hour, so the timer award raises the
		// 10 coins to 50.
		using (TestHost host = Start(Profile(spun, played, coins, ("LocalPlayer_coinRunOutTime", DateTime.Now.AddMinutes(-31).ToString())), day))
		{
			RunUntil(host, () => Coins() == 50);
			Assert.Equal("key_timer_run_award", Message());
			Assert.Equal(999999, PlayerPrefs.GetInt("LocalPlayerfreeCoinSessionCount"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void StoreCreditsNothingUnpaidRestoresAndGoesBack()
	{
		using (TestHost host = NewPlayer())
		{
			// No purchase is paid, so buying ad removal shows the failure message and its button
			// stays active.
			host.Run("send Anchor OnClickStore", "send Anchor onClickBuyRemoveAd", "run 1");
			Assert.Equal("key_purshace_nagative", Message());
			Assert.True(Active("BuyRemoveAd"));
			// The restore reports its message and the back button returns to the main panel.
			host.Run("send Anchor onClickRestorePreviousPurshace");
			Assert.Equal("key_prev_purshace_restore", Message());
			Assert.Contains("[Panel1]", host.Run("send Anchor OnClickBuyBackButton", "show"));

			// Buying opponent 5 with money, unpaid, names the player in the failure, leaves it
			// locked and keeps 500 coins.
			host.Run("send Anchor OnClickSinglePlayer", "send Anchor onClickGameType8Ball", "click PanelPlayerList/Grid/5", "send Anchor onClickBuyPlayer", "run 1");
			Assert.Equal("key_purshace_nagative:\nXaiver", Message());
			Assert.False(TestHost.Find<ScPlayerStore>("GameCenter").getObject().IsPlayerUnlocked(5));
			Assert.Equal(500, Coins());
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void AlbumPhotoBecomesTheProfilePhoto()
	{
		// A unique name in the temp folder, so runs do not collide.
		string photo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
		// A PNG signature and header of a 3 by 2 picture.
		File.WriteAllBytes(photo, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 3, 0, 0, 0, 2, 8, 6, 0, 0, 0 });
		string prefs = TestHost.NewPrefs();
		using (TestHost host = NewPlayer(prefs))
		{
			Assert.Contains("[PanelSettings]", host.Run("send Anchor OnClickUserPhoto", "show"));
			// The album chooser's success callback is raised with the file's path, as if the
			// player picked it.
			host.Run("send Anchor OnClickChooseCustomPhoto", "raise Prime31.EtceteraAndroidManager.RaiseAlbumChooserSucceeded " + photo);
			// Both the profile texture and the first thumbnail take the header's size, 3 by 2.
			Assert.Equal(3, TestHost.Find<UITexture>("TextureProfile").mainTexture.width);
			Assert.Equal(2, TestHost.Find<UITexture>("textPreviewThumb1").mainTexture.height);
			// The path and the use-photo flag are saved, so the next start can show the photo
			// again.
			Assert.Equal(photo, PlayerPrefs.GetString("LocalPlayer_userPhotoPath"));
			Assert.Equal(1, PlayerPrefs.GetInt("LocalPlayer_useUserPhoto"));
		}
		using (TestHost host = Start(prefs))
		{
			// On a later start the saved path gives the same 3-pixel-wide photo.
			Assert.Equal(3, TestHost.Find<UITexture>("TextureProfile").mainTexture.width);
			// A file that is not a picture loads nothing: the photo shown stays.
			string text = Path.ChangeExtension(photo, ".jpg");
			// Text begins with neither the PNG nor the JPEG signature, so the loader refuses it.
			File.WriteAllText(text, "not a picture");
			host.Run("send Anchor OnClickUserPhoto", "send Anchor OnClickChooseCustomPhoto", "raise Prime31.EtceteraAndroidManager.RaiseAlbumChooserSucceeded " + text);
			Assert.Equal(3, TestHost.Find<UITexture>("TextureProfile").mainTexture.width);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void SettingsHowToCreditsRatingAndInterstitialAds()
	{
		using (TestHost host = NewPlayer())
		{
			Assert.Contains("[Panel10]", host.Run("send Anchor OnClickConfig", "show"));
			// The music slider's fraction becomes the volume of the Music audio source unchanged.
			host.Run("send Anchor onSliderValueGameMusic 0.25");
			Assert.Equal(0.25f, TestHost.Find<AudioSource>("Music").volume);
			Assert.Contains("[Panel6]", host.Run("send Anchor OnClickHowTo", "show"));
			Assert.Contains("[Panel8]", host.Run("send Anchor OnClickCredits", "show"));

			// Raising the alert's OK answer after the rate button marks the app as rated.
			host.Run("send Anchor OnClickRatePoolClub", "raise Prime31.EtceteraAndroidManager.RaiseAlertButtonClicked OK");
			Assert.Equal(1, PlayerPrefs.GetInt("LocalPlayer_isAppRated"));

			ScAdChartBoost chartboost = TestHost.Find<ScAdChartBoost>("GameCenter");
			// An interstitial is reported cached first. The free-coins click then requests it to
			// be shown, and closing it clears the request.
			host.Run("raise ChartboostSDK.Chartboost.RaiseDidCacheInterstitial Default", "send Anchor OnClickWinFreeCoins");
			Assert.True(chartboost.GetShowAdRequested());
			host.Run("raise ChartboostSDK.Chartboost.RaiseDidCloseInterstitial Default");
			Assert.False(chartboost.GetShowAdRequested());
			TestHost.NoExceptions();
		}
	}
}
