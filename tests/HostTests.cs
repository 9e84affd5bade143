/*
 * Drives the game through TestHost's text commands, from a first start to an 8-ball game and back
 * to the menu. Two hosts share one prefs store, so the second start skips the language panel that
 * the first one answered.
 */
using UnityEngine;
using Xunit;

public class HostTests
{
	/// <summary>The career route to an 8-ball game against the computer, typed as commands.</summary>
	public static readonly string[] ToEightBallAgainstKate = {
		"send Anchor OnClickSinglePlayer",
		"send Anchor onClickGameType8Ball",
		"click PanelPlayerList/Grid/0",
		"send Anchor OnClickSinglePlayerMode @PanelSinglePlayerGameModes/Grid/classic",
		"send Anchor onClickStartGameSinglePlayer",
		"run 3s",
	};

	[Fact]
	public void MenuToEightBallShotTurnAndBackToMenu()
	{
		string prefs = TestHost.NewPrefs();
		using (TestHost host = new TestHost(prefs))
		{
			Assert.Contains("[PanelLanguage]", host.Run("run 5", "show"));
			host.Run("send Anchor OnClickUKFlag", "send Anchor OnClickEntPlay");
		}
		using (TestHost host = new TestHost(prefs))
		{
			Assert.Contains("[PanelNotification]", host.Run("run 5", "show"));
			string menu = host.Run("send Anchor OnClickCloseNotifocation", "show");
			Assert.Contains("[Panel1]", menu);
			Assert.Contains("lbLocalPlayerCoin: 500", menu);
			host.Run(ToEightBallAgainstKate);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(">key_you", TestHost.Label("lbPlayer1"));

			// After the cue moves and the listed hit, rail and rest events, the turn passes to the
			// computer: the '<' marker now sits on lbPlayer2.
			host.Run("send Anchor MoveCue 150", "send Anchor MoveCueEnd 150", "run 1s", "hit 0 1", "rail 1 0", "rail 2 2", "rail 3 3", "rail 4 5", "rest", "run 2s");
			Assert.Equal("Kate<", TestHost.Label("lbPlayer2"));
			Assert.Equal(string.Empty, TestHost.Label("lbError"));

			// Leaving the match takes the message-box confirmation before level 0 loads.
			host.Run("send Anchor OnClickMainMenu", "send Anchor OnClickMsgBoxOk", "run 2s");
			Assert.Equal(0, Application.loadedLevel);
			TestHost.NoExceptions();
		}
	}
}
