using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The table's jobs, one each, from the start's menu to the result: typed commands give
/// the touches, taps and the physics engine's reports.</summary>
public class TableTests
{
	/// <summary>The career route to a match against Kate, the first opponent.</summary>
	static string[] Career(string gameType)
	{
		List<string> lines = new List<string>(RuleTests.FirstStart);
		lines.AddRange(new[] { "send Anchor OnClickSinglePlayer", "send Anchor " + gameType, "click PanelPlayerList/Grid/0",
			"send Anchor OnClickSinglePlayerMode @PanelSinglePlayerGameModes/Grid/classic", "send Anchor onClickStartGameSinglePlayer", "run 3s" });
		return lines.ToArray();
	}

	static ScGameLogicPoolGames Logic { get { return TestHost.Find<ScGameLogicPoolGames>("MainCamera"); } }
	static CGamePlay Play { get { return RuleTests.Play; } }
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
	static int Turn { get { return (int)Play.getPlayerTurn(); } }

	/// <summary>"tap X Y" on the object's place on the screen.</summary>
	static string Tap(string name)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(At(name));
		return "tap " + s.x + " " + s.y;
	}

	static void Shot(TestHost host, params string[] reports) { RuleTests.Shot(host, reports); }

	[Fact]
	public void TableIsSetForEachGame()
	{
		using (TestHost host = new TestHost())
		{
			host.Run(Career("onClickGameType8Ball"));
			Assert.Equal(">key_you", TestHost.Label("lbPlayer1"));
			Assert.Equal("Kate", TestHost.Label("lbPlayer2"));
			Assert.Equal("0", TestHost.Label("lbMatchScore2"));
			Assert.Equal(0, Turn);
			// Ball 1 on the foot spot, the cue ball half a ball behind the head string, the 8 in the middle of the third row.
			Assert.Equal(-At("0").x, At("1").x + 0.5f * 0.05715f, 4);
			Assert.Equal(At("1").z, At("8").z, 4);
			Assert.Equal(At("1").x + 2f * 0.05715f * Mathf.Cos(Mathf.PI / 6f), At("8").x, 3);
			TestHost.NoExceptions();
		}
		using (TestHost host = RuleTests.Practice("onClickGameType3Cushion"))
		{
			Assert.Equal(">You", TestHost.Label("lbPlayer1"));
			Assert.Equal("Kate", TestHost.Label("lbPlayer2"));
			// The breaker's white beside the yellow on the head string, the red on the foot spot.
			Assert.Equal(At("1").x, At("0").x);
			Assert.Equal(-At("1").x, At("2").x, 4);
			Assert.Equal(0, Logic.getBalls().getCueBallInd());
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void AimingTurnsTheCueAndColoursTheGhostBall()
	{
		using (TestHost host = RuleTests.Practice("onClickGameType10Ball"))
		{
			Renderer ghost = GameObject.Find("GuideBall").renderer;
			Assert.True(ghost.enabled);
			Assert.Equal(1, Logic.getLastHit().ballHitted);
			Assert.Equal(Color.white.g, ghost.material.color.g);
			// A tap on the 7 turns the cue to it: not the lowest ball, so the ghost ball is red.
			host.Run("roll 7 0 0.34", "run 2");
			host.Run(Tap("7"), "run 2");
			Assert.Equal(7, Logic.getLastHit().ballHitted);
			Assert.Equal(0.05715f, Vector3.Distance(At("GuideBall"), At("7")), 3);
			Assert.Equal(Color.red, new Color(ghost.material.color.r, ghost.material.color.g, ghost.material.color.b));
			// A drag across the table turns the cue with the camera.
			Vector3 dir = Logic.getCueDir();
			host.Run("drag 480 300 580 300", "run 2");
			Assert.True(Vector3.Angle(dir, Logic.getCueDir()) > 10f);
			host.Run(Tap("1"), "run 2");
			Assert.Equal(1, Logic.getLastHit().ballHitted);
			Assert.Equal(Color.white.g, ghost.material.color.g);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void PowerCueSpinAndElevationMakeTheShot()
	{
		using (TestHost host = RuleTests.Practice("onClickGameType10Ball"))
		{
			Rigidbody cueBall = GameObject.Find("0").rigidbody;
			// The power cue dragged a quarter, then three quarters of its slider.
			host.Run("drag 64 390 64 300", "run 0.6s");
			Assert.Equal(0.375f, Logic.getLastShotPower());
			float speed = cueBall.velocity.magnitude;
			host.Run("hit 0 1", "pot 1 0", "rest", "run 0.6s", "drag 64 390 64 210", "run 0.6s");
			Assert.Equal(2f * speed, cueBall.velocity.magnitude, 2);
			Assert.True(cueBall.angularVelocity.magnitude < 0.01f);
			// Spin: the cue tip moved off the centre on the spin pad.
			host.Run("hit 0 2", "pot 2 0", "rest", "run 0.6s", "click Controls/btnSpin", "drag 840 120 860 100", "run 2", "drag 64 390 64 210", "run 0.6s");
			Assert.True(cueBall.angularVelocity.magnitude > 100f);
			Assert.True(Logic.getLastShotPosition().y < cueBall.position.y);
			// Elevation: the cue raised on its slider gives the shot a downward part.
			host.Run("hit 0 3", "pot 3 0", "rest", "run 0.6s", "click Controls/btnSpin", "drag 720 60 720 190", "run 2", "drag 64 390 64 210", "run 0.6s");
			Assert.True(Logic.isRaisedCue());
			Assert.True(cueBall.velocity.y < 0f);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void EightBallIsWonOnTheCalledPocket()
	{
		using (TestHost host = new TestHost())
		{
			host.Run(Career("onClickGameType8Ball"));
			Shot(host, "hit 0 1", "pot 3 0");
			Shot(host, "hit 0 10", "pot 10 2");
			Shot(host, "hit 0 9", "pot 9 0", "pot 11 0", "pot 12 0", "pot 13 0", "pot 14 0", "pot 15 0");
			// The pocket is called in the top view: a tap on it, then OK.
			host.Run("run 2");
			Assert.True(Logic.guiGetTopView());
			host.Run(Tap("HoleCollider5"), "click Controls/btnOk");
			Assert.Equal(5, Play.getGameRule().nominatedHole);
			Shot(host, "hit 0 8", "pot 8 5");
			Assert.Equal("1", TestHost.Label("lbMatchScore1"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void UkEightBallIsWonOnTheBlack()
	{
		using (TestHost host = new TestHost())
		{
			host.Run(Career("onClickGameType8BallUK"));
			Shot(host, "hit 0 9", "pot 9 0");
			Assert.Equal(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP, Play.getPlayerTargetBallType(0));
			Assert.EndsWith("key_yellow", TestHost.Label("lbMPText"));
			Shot(host, "hit 0 10", "pot 10 0", "pot 11 0", "pot 12 0", "pot 13 0", "pot 14 0", "pot 15 0");
			// No pocket is called in this game: the 8 wins in any pocket.
			host.Run("run 2");
			Assert.False(Logic.guiGetTopView());
			Shot(host, "hit 0 8", "pot 8 3");
			Assert.Equal("1", TestHost.Label("lbMatchScore1"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void NineBallIsWonOnTheNine()
	{
		using (TestHost host = RuleTests.Practice("onClickGameType9Ball"))
		{
			Shot(host, "hit 0 1", "pot 2 0");
			Assert.Equal(0, Turn);
			Shot(host, "hit 0 1", "pot 9 4");
			Assert.Equal("1", TestHost.Label("lbMatchScore1"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void TenBallIsWonOnTheTen()
	{
		using (TestHost host = RuleTests.Practice("onClickGameType10Ball"))
		{
			Shot(host, "hit 0 1", "pot 2 0");
			Shot(host, "hit 0 1", "pot 10 0");
			Assert.Equal("1", TestHost.Label("lbMatchScore1"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void CaromGameEndsAtTheChosenPoints()
	{
		using (TestHost host = new TestHost())
		{
			host.Run(RuleTests.FirstStart);
			host.Run("send Anchor OnClickSinglePlayerPractice", "send Anchor onClickPlayerType2Player", "send Anchor onClickGameType1Cushion",
				"send Anchor OnClickTimeModeInf", "send Anchor onPointPerGameCaromSliderValueChanged 0.1", "send Anchor onClickStartGame", "run 3s");
			for (int point = 1; point <= 4; point++)
			{
				Shot(host, "hit 0 1", "rail 0 2", "hit 0 2");
				Assert.Equal(point.ToString(), TestHost.Label("lbGameScore1"));
			}
			Shot(host, "hit 0 1", "rail 0 2", "hit 0 2");
			Assert.Equal("1", TestHost.Label("lbMatchScore1"));
			Assert.Equal("0", TestHost.Label("lbGameScore1"));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void BallInHandMovesTheCueBall()
	{
		using (TestHost host = RuleTests.Practice("onClickGameType8Ball"))
		{
			// The breaker may place the cue ball in the break area.
			Assert.True(Showing("Controls/btnMove"));
			Shot(host, "hit 0 1");
			Assert.True(Play.isBallAtHand());
			// In the top view the move button's drags move the cue ball along the table.
			host.Run("click Controls/btnTopView", "click Controls/btnMove", "drag 480 300 490 300 5", "run 2");
			Vector3 moved = At("0");
			Assert.Equal(-0.6572f + 0.04f, moved.x, 3);
			// Into another ball, or off the table: refused.
			host.Run("roll 5 " + (moved.x + 0.06f) + " 0", "drag 480 300 490 300 5", "drag 480 300 480 0 1", "run 2");
			Assert.Equal(moved, At("0"));
			host.Run("drag 480 300 470 300 5", "run 2");
			Assert.Equal(moved.x - 0.04f, At("0").x, 3);
			host.Run("click Controls/btnMove", "run 2");
			Assert.False(Logic.guiGetMoveActive());
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void ComputerPlaysItsTurn()
	{
		using (TestHost host = new TestHost())
		{
			host.Run(Career("onClickGameType8Ball"));
			// A legal break with no pot, the 2 rolled clear of the rack: Kate's turn.
			Shot(host, "hit 0 1", "rail 1 0", "rail 3 1", "rail 4 3", "rail 5 4", "roll 2 0.3 0.3");
			Assert.Equal("Kate<", TestHost.Label("lbPlayer2"));
			host.Run("run 4s");
			CShootParams shot = Play.getPlayer(1).getShotParams();
			Assert.True(shot.directPotHit);
			Assert.Equal(2, shot.ballNo);
			Assert.True(Vector3.Angle(shot.cueBalldir, GameObject.Find("0").rigidbody.velocity) < 1f);
			// She pots it and plays on with the solids.
			host.Run("hit 0 2", "pot 2 2", "rest", "run 1s");
			Assert.Equal(1, Turn);
			Assert.Equal(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID, Play.getPlayerTargetBallType(1));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void ShotRatingGivesXp()
	{
		using (TestHost host = RuleTests.Practice("onClickGameType8Ball", "onClickPlayerType1Player"))
		{
			CPlayerUnit you = TestHost.Find<ScPlayerStore>("GameCenter").getObject().getPlayer(6);
			Shot(host, "hit 0 1", "pot 3 0");
			Assert.Equal("+3.8 key_xp\nkey_great_shot", TestHost.Label("PanelAllert/text"));
			Assert.Equal("3.8", TestHost.Label("lbPlayerCoins1"));
			Shot(host, "hit 0 10", "pot 10 2", "pot 11 2");
			Assert.Equal("+2.8 key_xp\nkey_nice_shot", TestHost.Label("PanelAllert/text"));
			// A combination: the first ball hit is not the first ball potted.
			Shot(host, "hit 0 12", "pot 9 1", "pot 13 2");
			Assert.Equal("+4.3 key_xp\nkey_fantastic_shot", TestHost.Label("PanelAllert/text"));
			Assert.Equal("10.8", TestHost.Label("lbPlayerCoins1"));
			// The same with follow spin and full power.
			host.Run("click Controls/btnSpin", "drag 840 120 840 200", "run 2", "drag 64 399 64 161", "run 0.6s", "hit 0 12", "pot 14 1", "pot 15 2", "rest", "run 0.6s");
			Assert.Equal("+5.4 key_xp\nkey_impossible_shot", TestHost.Label("PanelAllert/text"));
			Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { you.niceShotCount, you.greatShotCount, you.fantasticShotCount, you.impossibleShotCount });
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void ShotClockPassesTheTurn()
	{
		using (TestHost host = new TestHost())
		{
			// Practice with the menu's shot time of 7.5 seconds.
			host.Run(RuleTests.FirstStart);
			host.Run("send Anchor OnClickSinglePlayerPractice", "send Anchor onClickPlayerType2Player", "send Anchor onClickGameType8Ball", "send Anchor onClickStartGame", "run 1s");
			Assert.Equal(7.5f, Play.getShotDuration());
			host.Run("run 4s");
			Assert.Equal(0, Turn);
			Assert.InRange(TestHost.Find<UIFilledSprite>("PanelPlayerScores/ScorePlayer1/playerPics/timer").fillAmount, 0.2f, 0.5f);
			host.Run("run 3.5s");
			Assert.Equal(1, Turn);
			Assert.Equal("key_no_hit", TestHost.Label("lbError"));
			// The next player's clock runs in turn.
			host.Run("run 8s");
			Assert.Equal(0, Turn);
			TestHost.NoExceptions();
		}
	}

	static bool Showing(string panel) { return GameObject.Find(panel).activeInHierarchy; }

	[Fact]
	public void SetEndShowsCoinsXpAchievementsAndSaves()
	{
		string prefs = TestHost.NewPrefs();
		using (TestHost host = new TestHost(prefs))
		{
			host.Run(Career("onClickGameType8Ball"));
			Shot(host, "hit 0 1", "pot 8 2");
			Shot(host, "hit 0 1", "pot 8 2");
			Assert.True(Play.getSetFinished());
			// Coins first, to the winner's music; then the XP count, the achievements, the result.
			host.Run("run 1s");
			Assert.True(Showing("PanelGameResultCoin"));
			Assert.Equal("clipGameWon", GameObject.Find("Music").audio.clip.name);
			host.Run("run 3s");
			Assert.Equal("525.0", TestHost.Label("PanelGameResultCoin/totalCoinPlayer1"));
			host.Run("run 3s");
			Assert.True(Showing("PanelGameResult") && !Showing("PanelGameResultCoin"));
			host.Run("run 1s");
			Assert.Equal("219.5", TestHost.Label("PanelGameResult/XPPlayer1"));
			host.Run("run 1.2s");
			Assert.True(Showing("PanelGameResultAchv"));
			host.Run("run 2s");
			Assert.True(Showing("PanelGameResult/panelControls"));
			Assert.Equal("key_winner key_you", TestHost.Label("resultText"));
			// A rematch takes the club's fee again and starts a new set.
			host.Run("click PanelGameResult/panelControls/btnRematch", "run 2");
			Assert.Equal("key_rematch", TestHost.Label("lbPrompt"));
			host.Run("click PanelMessageBox/btnOk", "run 1s");
			Assert.False(Play.getSetFinished());
			Assert.Equal("0", TestHost.Label("lbMatchScore1"));
			Assert.Equal(500, TestHost.Find<ScPlayerStore>("GameCenter").getObject().getCoin(6));
			// Resigning in the computer's turn gives the set to the computer.
			Shot(host, "hit 0 1", "rail 1 0", "rail 2 2", "rail 3 3", "rail 4 5");
			Assert.Equal(1, Turn);
			host.Run("click Controls/btnMain", "click PanelOptions/btnResign", "run 2");
			Assert.Equal("key_resign", TestHost.Label("lbPrompt"));
			host.Run("click PanelMessageBox/btnOk", "run 1s");
			Assert.True(Play.getSetFinished());
			Assert.Equal(1, Play.getPlayerWon());
			host.Run("click PanelOptions/btnMainMenu", "run 2", "click PanelMessageBox/btnOk", "run 2s");
			Assert.Equal(0, Application.loadedLevel);
			TestHost.NoExceptions();
		}
		using (TestHost host = new TestHost(prefs))
		{
			Assert.Contains("lbLocalPlayerCoin: 500", host.Run("run 5", "send Anchor OnClickCloseNotifocation", "show"));
			CPlayerUnit you = TestHost.Find<ScPlayerStore>("GameCenter").getObject().getPlayer(6);
			Assert.Equal(219.5f, you.xp);
			Assert.Equal(1, you.winCount);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void UndoResetSpeedUpTopViewAndCamera()
	{
		using (TestHost host = RuleTests.Practice("onClickGameType8Ball", "onClickPlayerType1Player"))
		{
			Vector3 spot = At("0"), three = At("3");
			// Before the first shot the undo button is hidden and takes no tap.
			Assert.Contains("is hidden", host.Run("click Controls/btnUndo"));
			Assert.Equal(three, At("3"));
			// The speed-up button, shown while the balls roll, runs the game five times as fast.
			host.Run("drag 64 390 64 210", "run 0.6s");
			Assert.True(Showing("Controls/btnX5"));
			host.Run("click Controls/btnX5");
			Assert.Equal(5f, Time.timeScale);
			host.Run("hit 0 1", "pot 3 0", "roll 0 0.2 0.1", "rest", "run 0.6s");
			Assert.Equal(1f, Time.timeScale);
			// Undo puts the balls back as they were before the shot.
			host.Run("click Controls/btnUndo", "run 2");
			Assert.Equal(spot, At("0"));
			Assert.Equal(three, At("3"));
			Assert.True(GameObject.Find("3").collider.enabled);
			// Reset racks again after balls have moved.
			Shot(host, "hit 0 1", "pot 5 0", "roll 2 0.1 0.1", "roll 0 -0.2 0.3");
			host.Run("click Controls/btnReset", "run 2");
			Assert.Equal(spot, At("0"));
			Assert.Equal(three, At("3"));
			Assert.True(GameObject.Find("5").renderer.enabled);
			// A vertical drag tilts the camera about the cue ball; the top view looks straight down.
			float pitch = Camera.main.transform.forward.y;
			host.Run("drag 480 300 480 340", "run 2");
			Assert.True(Mathf.Abs(Camera.main.transform.forward.y - pitch) > 0.05f);
			host.Run("click Controls/btnTopView", "run 2");
			Assert.Equal(-1f, Camera.main.transform.forward.y, 3);
			host.Run("click Controls/btnTopView", "run 2");
			Assert.True(Camera.main.transform.forward.y > -0.9f);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void OptionsSetVolumesTableColourHintsAndPhysics()
	{
		using (TestHost host = RuleTests.Practice("onClickGameType10Ball"))
		{
			host.Run("click Controls/btnMain");
			Assert.True(Showing("PanelOptions"));
			// The volume sliders send their values.
			host.Run("send Camera/Anchor onSliderValueGameMusic 0.2");
			Assert.Equal(0.2f, GameObject.Find("Music").audio.volume);
			host.Run("send Camera/Anchor onSliderValueGameMusicFx 0.4");
			Assert.Equal(0.4f, GameObject.Find("MainCamera").audio.volume);
			host.Run("click PanelOptions/btnTableColorRed");
			Assert.Equal(0.30196078f, GameObject.Find("Plane").renderer.material.color.r);
			// The hint box hides the guide line and the ghost ball.
			Assert.True(GameObject.Find("GuideBall").renderer.enabled);
			host.Run("click PanelOptions/cbShowHint", "run 2");
			Assert.False(GameObject.Find("GuideBall").renderer.enabled);
			// The physics panel opens on the first tap and its force scale is used by the next shot.
			host.Run("click PanelOptions/btnPhysicsSettings");
			Assert.True(Showing("PanelPhysicsSettings"));
			Assert.Equal("1", TestHost.Find<UIInput>("PanelPhysicsSettings/force_scale/input").text);
			// A material picked from the list shows its values; a friction typed and submitted reaches it.
			Assert.Contains("static_friction/input: 0.6", host.Run("pick PhysicsItems Cushion", "show"));
			host.Run("type PanelPhysicsSettings/static_friction/input 0.3", "send Camera/Anchor OnSubmitStaticFriction");
			Assert.Equal(0.3f, GameObject.Find("Rail2").collider.material.staticFriction);
			host.Run("pick PhysicsItems Ball", "type PanelPhysicsSettings/static_friction/input 0.2", "send Camera/Anchor OnSubmitStaticFriction");
			Assert.Equal(0.2f, GameObject.Find("10").collider.material.staticFriction);
			host.Run("click PanelOptions/btnCloseOptions", "drag 64 390 64 300", "run 0.6s");
			float speed = GameObject.Find("0").rigidbody.velocity.magnitude;
			// The effects volume scales the cue's sound: (0.4 * power)^2.
			Assert.Equal(0.0225f, GameObject.Find("MainCamera").audio.volume, 4);
			host.Run("hit 0 1", "pot 1 0", "rest", "run 0.6s", "type PanelPhysicsSettings/force_scale/input 2", "send Camera/Anchor OnSubmitForceScale", "drag 64 390 64 300", "run 0.6s");
			Assert.Equal(2f * speed, GameObject.Find("0").rigidbody.velocity.magnitude, 2);
			TestHost.NoExceptions();
		}
	}
}
