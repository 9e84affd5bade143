// Level 0, the menu: the objects that carry the game's MonoBehaviours, and the panels and lists
// that the menu finds by name, nested as the menu shows them.
using UnityEngine;

public static partial class Levels
{
	static void Menu()
	{
		Make("GameCenter", "TagGameCenter", typeof(ScAchivement), typeof(ScLiveUserPlayServices), typeof(ScGameCenterDataObject),
			typeof(ScPlayerStore), typeof(ScAdChartBoost), typeof(ScAdColony), typeof(ScAdAppLovin), typeof(ScUnityAds),
			typeof(ScTimeService), typeof(ScInternetConnCheck));
		Make("GameDataObject", typeof(ScGameData));
		Make("Music", "TagGameMusic", typeof(AudioSource), typeof(ScMusic));
		Make("MainCamera", "MainCamera", typeof(Camera));
		ScSpinController spin = Make("SpinController", typeof(UIScrollBar), typeof(ScSpinController)).GetComponent<ScSpinController>();
		spin.ScrollView = Make("SpinController/ScrollView");
		spin.Grid = Make("SpinController/ScrollView/Grid", typeof(UIGrid));
		Make("btnSpin", typeof(ScShake));
		Make("spinButton", typeof(ScTransform));
		Make("collectButton", typeof(ScTransform));
		Make("PanelSummary", typeof(ScPanelPopupEffect));
		// Lists and labels that the menu finds by name, inside the panels that show them.
		Make("PanelSinglePlayerClubs/PanelSinglePlayerGameModes", typeof(ScPopulateGameModes));
		foreach (string path in new[] { "Panel1/PanelItems", "Panel1/lbLocalPlayerCoin", "Panel1/lbLocalPlayerLevel", "PanelCue/PanelCueList",
			"PanelChooseClub/PanelGameTypeClubs", "PanelSpin/PanelPrizeItems" })
			Make(path);
		// The opponents' list: a slot for each computer player, wired by the menu.
		for (int i = 0; i < 20; i++) Make("PanelSelectPlayers/PanelPlayerList/Grid/slot" + i, typeof(UIButtonMessage));
		Make("Anchor", typeof(ScGameMenu));
	}
}
