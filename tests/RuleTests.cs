using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules' branches, played on the table that the start builds: two players on one
/// phone, shots made with the power cue and judged from the physics engine's reports.</summary>
public class RuleTests
{
	public static readonly string[] FirstStart = { "run 5", "send Anchor OnClickUKFlag", "send Anchor OnClickEntPlay", "run 5", "send Anchor OnClickCloseNotifocation" };

	/// <summary>Two players (or the given player type) on one phone, a practice match of the game
	/// type with no shot clock and 10 games to win.</summary>
	public static TestHost Practice(string gameType, string playerType = "onClickPlayerType2Player")
	{
		TestHost host = new TestHost();
		host.Run(FirstStart);
		host.Run("send Anchor OnClickSinglePlayerPractice", "send Anchor " + playerType, "send Anchor " + gameType, "send Anchor OnClickTimeModeInf",
			"send Anchor onSliderValueChanged 1", "send Anchor onClickStartGame", "run 3s");
		return host;
	}

	/// <summary>A shot: the power cue dragged down, then what the physics engine reports, then rest.</summary>
	public static void Shot(TestHost host, params string[] reports)
	{
		List<string> lines = new List<string> { "drag 64 390 64 210", "run 0.6s" };
		lines.AddRange(reports);
		lines.Add("rest");
		lines.Add("run 0.6s");
		host.Run(lines.ToArray());
	}

	public static CGamePlay Play { get { return TestHost.Find<ScGameLogicPoolGames>("MainCamera").getGamePly(); } }
	static string Error { get { return TestHost.Label("lbError"); } }
	static int Turn { get { return (int)Play.getPlayerTurn(); } }
	static string Score { get { return Play.getPlayerMatchScore(0) + ":" + Play.getPlayerMatchScore(1); } }
	static readonly string[] PotAllStripes = { "hit 0 9", "pot 9 0", "pot 11 0", "pot 12 0", "pot 13 0", "pot 14 0", "pot 15 0" };

	/// <summary>Calls the pocket for the 8: a tap on the pocket in the top view, then OK.</summary>
	static void Nominate(TestHost host, int hole)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(GameObject.Find("HoleCollider" + hole).transform.position);
		host.Run("run 2", "tap " + s.x + " " + s.y, "click Controls/btnOk");
	}

	[Fact]
	public void EightBallGroupsAndFirstContact()
	{
		using (TestHost host = Practice("onClickGameType8Ball"))
		{
			Shot(host, "hit 0 1", "pot 3 0");
			Assert.Equal(0, Turn);
			Assert.Equal(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE, Play.getPlayerTargetBallType(0));
			Shot(host, "hit 0 10", "pot 10 2");
			Assert.Equal(new[] { E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP, E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID }, new[] { Play.getPlayerTargetBallType(0), Play.getPlayerTargetBallType(1) });
			Assert.EndsWith("key_strip", TestHost.Label("lbMPText"));
			Shot(host, "hit 0 2", "pot 2 1");
			Assert.Equal("key_invalid_hit", Error);
			Assert.Equal(1, Turn);
			Assert.True(Play.isBallAtHand());
			Shot(host, "hit 0 8");
			Assert.Equal("key_invalid_hit", Error);
			Assert.Equal(0, Turn);
			// A stripes player with stripes left may not hit the 8 first either.
			Shot(host, "hit 0 8", "rail 8 2");
			Assert.Equal("key_invalid_hit", Error);
			Assert.Equal(1, Turn);
			// The 8 first while one solid is left, which then drops: the group was not empty before the shot.
			Shot(host, "hit 0 4", "pot 4 0", "pot 5 0", "pot 6 0", "pot 7 0");
			Assert.Equal(1, Turn);
			Shot(host, "hit 0 8", "pot 1 3");
			Assert.Equal("key_invalid_hit", Error);
			Assert.Equal(0, Turn);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void EightBallFouls()
	{
		using (TestHost host = Practice("onClickGameType8Ball"))
		{
			Vector3 headSpot = GameObject.Find("0").transform.position;
			Shot(host, "hit 0 1", "rail 1 0", "rail 2 2");
			Assert.Equal("key_invalid_break_shot__not_enough_rail_hit", Error);
			Assert.Equal(1, Turn);
			Shot(host);
			Assert.Equal("key_no_hit", Error);
			Assert.Equal(0, Turn);
			Shot(host, "hit 0 5", "pot 0 4");
			Assert.Equal("key_cue_ball_scratch", Error);
			Assert.Equal(1, Turn);
			Assert.Equal(headSpot, GameObject.Find("0").transform.position);
			Shot(host, "hit 0 5", "rail 5 1");
			Assert.Equal(string.Empty, Error);
			Assert.Equal(0, Turn);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void EightBallEndsOnTheEight()
	{
		using (TestHost host = Practice("onClickGameType8Ball"))
		{
			// The 8 on the break wins, and the winner breaks again.
			Shot(host, "hit 0 1", "pot 8 2");
			Assert.Equal("1:0", Score);
			Assert.Equal(0, Turn);
			// The 8 before the group is cleared loses.
			Shot(host, "hit 0 1", "pot 3 0");
			Shot(host, "hit 0 10", "pot 10 2");
			Shot(host, "hit 0 9", "pot 8 1");
			Assert.Equal("1:1", Score);
			// The 8 in another pocket than the called one loses; player 2 breaks after the loss.
			Assert.Equal(1, Turn);
			Shot(host, "hit 0 1", "pot 3 0");
			Shot(host, "hit 0 10", "pot 10 2");
			Shot(host, PotAllStripes);
			Assert.True(TestHost.Find<ScGameLogicPoolGames>("MainCamera").getNominatedHoleEn());
			Nominate(host, 5);
			Shot(host, "hit 0 8", "pot 8 0");
			Assert.Equal("2:1", Score);
			// The cue ball dropping with the 8 loses.
			Shot(host, "hit 0 1", "pot 3 0");
			Shot(host, "hit 0 10", "pot 10 2");
			Shot(host, PotAllStripes);
			Nominate(host, 2);
			Shot(host, "hit 0 8", "pot 8 2", "pot 0 1");
			Assert.Equal("2:2", Score);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void EightBallUkRules()
	{
		using (TestHost host = Practice("onClickGameType8BallUK"))
		{
			// The break's pot gives the groups at once: reds to the breaker.
			Shot(host, "hit 0 1", "pot 3 0");
			Assert.Equal(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID, Play.getPlayerTargetBallType(0));
			Assert.EndsWith("key_red", TestHost.Label("lbMPText"));
			Shot(host, "hit 0 10", "pot 10 2");
			Assert.Equal("key_no_valid_hit", Error);
			Assert.Equal(1, Turn);
			Shot(host, "hit 0 11", "pot 0 2");
			Assert.Equal("key_table_scratch", Error);
			Assert.Equal(0, Turn);
			// The 8 before the group is cleared loses.
			Shot(host, "hit 0 1", "pot 8 1");
			Assert.Equal("0:1", Score);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void NineBallLowestFirstPushOutAndRespot()
	{
		using (TestHost host = Practice("onClickGameType9Ball"))
		{
			Vector3 footSpot = GameObject.Find("1").transform.position;
			Shot(host, "hit 0 1", "pot 2 0");
			Assert.Equal(0, Turn);
			Assert.True(GameObject.Find("cbPush").activeSelf);
			// A push-out: any first contact, then the opponent is asked and accepts.
			host.Run("click cbPush");
			Shot(host, "hit 0 5");
			Assert.Equal(string.Empty, Error);
			Assert.Equal(1, Turn);
			Assert.Equal("key_accept_push_out", TestHost.Label("lbPrompt"));
			host.Run("send Anchor OnClickMsgBoxOk", "run 2");
			Assert.Equal(1, Turn);
			Assert.False(Play.getPushOutAckAllowed());
			Shot(host, "hit 0 3", "rail 3 1");
			Assert.Equal("key_invalid_hit_first", Error);
			Assert.Equal(0, Turn);
			Shot(host, "hit 0 1");
			Assert.Equal("key_no_rail_hit", Error);
			// The 9 potted on a foul comes back on the long string behind the foot spot.
			Shot(host, "hit 0 4", "pot 9 2");
			Assert.Equal("key_9_ball_scratch_9_ball_respotted", Error);
			Vector3 nine = GameObject.Find("9").transform.position;
			Assert.True(TestHost.Find<ScGameLogicPoolGames>("MainCamera").getBalls().isBallActive(9));
			Assert.True(nine.x >= footSpot.x && nine.z == footSpot.z, nine.ToString());
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void NineBallThreeFoulsInARowLose()
	{
		using (TestHost host = Practice("onClickGameType9Ball"))
		{
			// Player 2 fouls three times in a row (player 1's legal shots between them).
			Shot(host, "hit 0 1", "pot 2 0");
			Shot(host, "hit 0 1", "rail 1 0");
			Shot(host);
			Shot(host, "hit 0 1", "rail 1 0");
			Shot(host, "pot 0 3");
			Shot(host, "hit 0 1", "rail 1 0");
			Assert.Equal("0:0", Score);
			Shot(host, "hit 0 3", "rail 3 0");
			Assert.Equal("1:0", Score);
			// The rule's own message for the third foul.
			CGameRule9Ball rule = new CGameRule9Ball();
			CPlayer player = new CPlayer();
			player.init("You", E_PLAYER.PLAYER_REAL);
			for (int i = 0; i < 3; i++) rule.evalShootResult(new UnityScript.Lang.Array(), player, E_PLAYER_NO.PLAYER_NO_FIRST);
			Assert.Equal("key_too_many_successive_faults", rule.faulString);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void TenBallPushOutRefusedAndRespot()
	{
		using (TestHost host = Practice("onClickGameType10Ball"))
		{
			Shot(host, "hit 0 1", "rail 1 0", "rail 2 1");
			Assert.Equal("key_invalid_break_shot__not_enough_rail_hit", Error);
			Assert.Equal(1, Turn);
			// Player 2 pushes out; player 1 refuses, so player 2 must play from there.
			host.Run("click cbPush");
			Shot(host, "hit 0 6");
			Assert.Equal(0, Turn);
			Assert.Equal("key_accept_push_out", TestHost.Label("lbPrompt"));
			host.Run("send Anchor OnClickMsgBoxCancel", "run 2");
			Assert.Equal(1, Turn);
			Shot(host);
			Assert.Equal("key_no_valid_hit", Error);
			Shot(host, "hit 0 2", "pot 10 3");
			Assert.Equal("key_10_ball_scratch_10_ball_respotted", Error);
			Assert.True(TestHost.Find<ScGameLogicPoolGames>("MainCamera").getBalls().isBallActive(10));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void ThreeCushionPoints()
	{
		using (TestHost host = Practice("onClickGameType3Cushion"))
		{
			Vector3 spot = GameObject.Find("2").transform.position;
			// Both balls after only two cushions: no point, the turn passes, and player 2 plays ball 1.
			Shot(host, "hit 0 1", "rail 0 0", "rail 0 1", "hit 0 2");
			Assert.Equal(1, Turn);
			Assert.Equal(1, TestHost.Find<ScGameLogicPoolGames>("MainCamera").getBalls().getCueBallInd());
			// Three cushions before the second ball: a point, and the shooter plays on.
			Shot(host, "hit 1 0", "rail 1 0", "rail 1 1", "rail 1 2", "hit 1 2");
			Assert.Equal(1, Play.getPlayerGameScore(1));
			Assert.Equal(1, Turn);
			// Cushions after the second ball do not count.
			Shot(host, "hit 1 0", "rail 1 0", "hit 1 2", "rail 1 1", "rail 1 2");
			Assert.Equal(1, Play.getPlayerGameScore(1));
			Assert.Equal(0, Turn);
			// A ball off the table is a foul, and it comes back to its spot.
			Shot(host, "hit 0 1", "roll 2 0 3");
			Assert.Equal("key_table_scratch", Error);
			Assert.Equal(spot, GameObject.Find("2").transform.position);
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void ComputerMissesByItsSkill()
	{
		using (TestHost host = Practice("onClickGameType8Ball"))
		{
			// A computer match of two opponents of the given skill, their shot played badly.
			System.Func<E_GAME_AI_SKILL, CGamePlay> match = skill => {
				CGamePlay play = new CGamePlay();
				play.init(E_GAME_TYPE.GAME_TYPE_8_BALL, E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI, 1, new[] { skill, skill }, 5, false, new[] { "Kate", "Will" }, new[] { 0, 1 }, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, false);
				play.getPlayer(0).shotProfile = E_SHOT_PERFORMANCE_PROFILE.SHOT_PERFORMANCE_PROFILE_LOW;
				return play;
			};
			Assert.InRange(Vector3.Angle(Vector3.right, match(E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR).processAiSkill(Vector3.right)), 6.2f, 12.5f);
			Assert.InRange(Vector3.Angle(Vector3.right, match(E_GAME_AI_SKILL.GAME_AI_SKILL_PRO).processAiSkill(Vector3.right)), 3.1f, 6.25f);
			Assert.Equal(0f, Vector3.Angle(Vector3.right, match(E_GAME_AI_SKILL.GAME_AI_SKILL_MAGNIFICIENT).processAiSkillCarom(Vector3.right)));
			TestHost.NoExceptions();
		}
	}

	[Fact]
	public void ComputerShotsInTenBallAndCarom()
	{
		string[] career = { "send Anchor OnClickSinglePlayer", "click PanelPlayerList/Grid/0", "send Anchor OnClickSinglePlayerMode @PanelSinglePlayerGameModes/Grid/classic",
			"send Anchor onClickStartGameSinglePlayer", "run 3s" };
		using (TestHost host = new TestHost())
		{
			host.Run(FirstStart);
			host.Run("send Anchor OnClickSinglePlayer", "send Anchor onClickGameType10Ball");
			host.Run(career);
			// Kate refuses a push-out when she has no pot.
			Shot(host, "hit 0 1", "pot 2 0");
			host.Run("click cbPush");
			Shot(host, "hit 0 5");
			host.Run("run 2s");
			Assert.Equal("key_pushout_rejeceted", TestHost.Label("PanelAllert/text"));
			Assert.Equal(0, Turn);
			// With the lowest ball clear she pots it.
			Shot(host, "hit 0 1", "rail 1 0", "roll 1 0.3 0.3");
			host.Run("run 4s");
			Assert.True(Play.getPlayer(1).getShotParams().directPotHit);
			Assert.Equal(1, Play.getPlayer(1).getShotParams().ballNo);
			TestHost.NoExceptions();
		}
		using (TestHost host = new TestHost())
		{
			host.Run(FirstStart);
			host.Run("send Anchor OnClickSinglePlayer", "send Anchor onClickGameType3Cushion");
			host.Run(career);
			// Kate plays the yellow along a traced path of three cushions to both balls.
			Shot(host, "hit 0 2", "rail 0 1");
			host.Run("run 4s");
			CShootParams shot = Play.getPlayer(1).getShotParams();
			Assert.True(shot.lineTrace.cushionCount >= 3);
			Assert.True(Vector3.Angle(shot.cueBalldir, GameObject.Find("1").rigidbody.velocity) < 1f);
			TestHost.NoExceptions();
		}
	}
}
