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
		Make("Background");
		Make("Panel1/btnSpin", typeof(ScShake));
		Make("Panel1/btnSpin/giftIndicator");
		Make("Panel1/btnSpin/timeToNextSpin", typeof(UILabel));
		Make("spinButton", typeof(ScTransform));
		Make("collectButton", typeof(ScTransform));
		Make("PanelSummary", typeof(ScPanelPopupEffect));
		// Lists and labels that the menu finds by name, inside the panels that show them.
		Make("PanelSinglePlayerClubs/PanelSinglePlayerGameModes", typeof(ScPopulateGameModes));
		foreach (string path in new[] { "Panel1/PanelItems", "Panel1/lbLocalPlayerCoin", "Panel1/lbLocalPlayerLevel", "PanelCue/PanelCueList",
			"PanelChooseClub/PanelGameTypeClubs", "PanelSpin/PanelPrizeItems" })
			Make(path);
		// The match window, the settings panels, the upgrade, statistics and store panels with the
		// labels and widgets the menu finds by name, so that show lists them under their panel.
		foreach (string path in new[] { "Panel1/TextureProfile", "PanelAll/Panel/LbName1", "PanelAll/Panel/LbName2", "PanelAll/Panel/LbScore1",
			"PanelAll/Panel/LbScore2", "PanelAll/Panel/LbGameType", "PanelAll/Panel/btnClub", "PanelAll/Panel/btnGameType",
			"PanelGameCount/Panel/LbCount", "PanelGameCount/Panel/PanelPoint/LbPoints", "PanelGameCount/Panel/SliderGameCount",
			"PanelGameCount/Panel/PanelPoint/SliderPointCount", "PanelPlayerUnlock/PanelPlayer", "PanelPlayerUnlock/btnBuy",
			"PanelAchivements/PanelCueUpgrade/CuePowerLevel", "PanelAchivements/PanelCueUpgrade/CueSpinLevel",
			"PanelAchivements/PanelCueUpgrade/CueGuideLineLevel", "PanelAchivements/CueLabel", "PanelSettings/textPreviewThumb1",
			"PanelStore/BuyRemoveAd", "PanelSummary/lang_flag_summary", "PanelSummary/panelLevelProgress" })
			Make(path);
		Make("PanelAll/Panel/PanelCharacterThumb2/spriteThumb", typeof(UIFilledSprite));
		foreach (string item in new[] { "ItemCut", "ItemFollow", "ItemDraw", "ItemMasse", "ItemJump", "ItemRail", "ItemPot", "ItemCombined", "ItemSpeed", "ItemQuick" })
			Make("PanelAchivements/Panel/" + item);
		foreach (string line in new[] { "StatLineOverAll", "StatLine8Ball", "StatLine8BallUK", "StatLine9Ball", "StatLine10Ball", "StatLineCarom", "StatLine1Cushion", "StatLine3Cushion", "StatShot" })
			Make("PanelStatEx/" + line);
		foreach (string level in new[] { "A", "B", "C", "D", "E", "F" }) Make("PanelStoreBuyCoins/BuyLevel" + level);
		foreach (string club in new[] { "Item0London", "Item3Moscow", "Item4NY", "Item5Seul", "Item1Ist", "Item6Rome" })
			Make("PanelChooseClub/PanelGameTypeClubs/" + club);
		// The opponents' list: a slot for each computer player, wired by the menu, and the marks
		// that show which player is first and second.
		for (int i = 1; i <= 2; i++)
		{
			GameObject mark = Make("PanelSelectPlayers/PanelPlayerList/lbPlayerNo" + i, typeof(UILabel));
			mark.GetComponent<UILabel>().text = i.ToString();
			mark.SetActive(false);
		}
		for (int i = 0; i < 20; i++) Make("PanelSelectPlayers/PanelPlayerList/Grid/slot" + i, typeof(UIButtonMessage));
		Online();
		Make("Anchor", typeof(ScGameMenu));
	}
}
