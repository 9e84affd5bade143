// Levels 1 and 2, the pool and the carom table: the table, cushions, pockets and balls with
// their colliders and scripts, the cues, and the widgets that the table's scripts look up.
using UnityEngine;

public static partial class Levels
{
	static void Table(bool carom)
	{
		// Sizes in metres, written in ball diameters d: a pool ball is 57.15 mm, a carom ball 61.5 mm,
		// and the bed 44 by 22 balls (pool) or 46 by 23 (carom), its top at y = 0.
		float d = carom ? 0.0615f : 0.05715f, length = carom ? 46f : 44f, width = carom ? 23f : 22f;
		System.Func<float, float, float, Vector3> at = (x, y, z) => new Vector3(x, y, z) * d;
		PhysicMaterial cloth = new PhysicMaterial("Cloth"), cushion = new PhysicMaterial("Cushion"), ballMaterial = new PhysicMaterial("Ball");
		Make("MainCamera", "MainCamera", typeof(Camera), typeof(AudioSource), typeof(ScGameLogicPoolGames)).transform.position = at(0f, 30f, -20f);
		// The scoreboard's ball icons, each with its fill effect.
		for (int i = 1; i <= 15; i++)
		{
			if (i <= 8) Make("PanelSolid/panelBall" + i + "/ball", typeof(UIFilledSprite), typeof(ScFillEffect));
			if (i >= 8) Make("PanelStrip/panelBall" + i + "/ball", typeof(UIFilledSprite), typeof(ScFillEffect));
			if (i <= 10) Make("Panel9And10Ball/panelBall" + i + "/ball", typeof(UIFilledSprite), typeof(ScFillEffect));
		}
		foreach (string label in new[] { "lbPlayer1", "lbPlayer2", "lbGameScore1", "lbGameScore2", "lbMatchScore1", "lbMatchScore2", "lbPlayerCoins1", "lbPlayerCoins2", "lbPerformanceString", "lbError", "lbStateText", "lbMPText" })
			Make("PanelPlayerScores/" + label, typeof(UILabel));
		// The table's controller on the UI camera's anchor, where the scripts look for Camera/Anchor.
		Make("Camera", typeof(Camera)).camera.orthographic = true;
		Make("Camera/Anchor", typeof(ScGameCtrl));
		TableWidgets();
		GameObject table = Box(Make("Table", typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer)), at(0f, -0.5f, 0f), at(length + 4f, 1f, width + 4f));
		table.rigidbody.isKinematic = true;
		table.collider.material = cloth;
		Box(Make("TableCollider", typeof(MeshRenderer)), at(0f, -0.5f, 0f), at(length + 4f, 1f, width + 4f));
		Box(Make("Plane", typeof(MeshRenderer)), Vector3.zero, at(length, 0f, width));
		Box(Make("TableMoveRegion", typeof(BoxCollider)), at(0f, 0.5f, 0f), at(length, 1f, width));
		Make("GameObjectTransform");
		Make("LineRenderer1", typeof(LineRenderer));
		Make("LineRenderer2", typeof(LineRenderer));
		Make("GuideBall", typeof(MeshRenderer));
		Make("NominatedBallHalo", typeof(MeshRenderer));
		Make("ShadowTemplate", typeof(MeshRenderer));
		// Ball 0 starts half a ball behind the head string, inside the break area that leaves the
		// string out; the rack places the others.
		for (int i = 0; i < 16; i++)
		{
			GameObject ball = Box(Make(i.ToString(), typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(ScBallCollider)),
				i == 0 ? at(-length / 4f - 0.5f, 0.5f, 0f) : at(length / 4f, 0.5f, -width / 2f + 1.2f * i), at(1f, 1f, 1f));
			ball.collider.material = ballMaterial;
		}
		// The cues' meshes, named as the cue store names them, 25 balls long.
		CCueStore cues = new CCueStore();
		cues.init();
		foreach (CCue cue in cues.getCues())
			Box(Make(cue.getName(), typeof(MeshRenderer)), Vector3.zero, at(25f, 0.25f, 0.25f));
		// Cushions, a ball thick with their inner faces on the bed's edges: carom's four sides are
		// BantCollider0..3; pool's six, between the pockets, are Rail0..5 (top left, top right,
		// right, bottom right, bottom left, left), with BantCollider0..5 beside them, which the game
		// switches off. A pool corner pocket's mouth spans 1.5 balls of each side, a middle one 2.2.
		float l = length / 2f + 0.5f, w = width / 2f + 0.5f, corner = 1.5f, middle = 1.1f;
		float longRail = length / 2f - corner - middle, longAt = (length / 2f - corner + middle) / 2f;
		Vector3[] rails = carom ? new[] { at(0f, 0.5f, w), at(l, 0.5f, 0f), at(0f, 0.5f, -w), at(-l, 0.5f, 0f) }
			: new[] { at(-longAt, 0.5f, w), at(longAt, 0.5f, w), at(l, 0.5f, 0f), at(longAt, 0.5f, -w), at(-longAt, 0.5f, -w), at(-l, 0.5f, 0f) };
		for (int i = 0; i < rails.Length; i++)
		{
			Vector3 size = rails[i].z != 0f ? at(carom ? length + 2f : longRail, 1f, 1f) : at(1f, 1f, carom ? width + 2f : width - 2f * corner);
			Box(Make((carom ? "BantCollider" : "Rail") + i, typeof(BoxCollider), typeof(MeshRenderer), typeof(ScRailCollider)), rails[i], size).collider.material = cushion;
			if (!carom) Box(Make("BantCollider" + i, typeof(BoxCollider), typeof(MeshRenderer)), rails[i], size);
		}
		if (carom) return;
		for (int i = 0; i < 6; i++)
		{
			// Pockets: the four corners and the middle of the long sides, below the bed, with the
			// point the computer aims at in the middle of each pocket's mouth.
			float sx = i % 3 - 1, sz = i < 3 ? 1f : -1f, x = sx * length / 2f, z = sz * width / 2f;
			Box(Make("HoleCollider" + i, typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(ScHoleCollider)), at(x + sx * 0.6f, -1f, z + sz * 0.6f), at(1f, 1f, 1f)).rigidbody.isKinematic = true;
			Box(Make("AimPoint" + i, typeof(MeshRenderer)), at(x - sx * corner / 2f, 0.5f, sx == 0f ? z : z - sz * corner / 2f), at(1f, 1f, 1f));
		}
	}

	/// <summary>A button whose tap sends its function to the table's controller, as NGUI's button message does.</summary>
	static GameObject Button(string path, string function)
	{
		GameObject go = Make(path, typeof(UISprite), typeof(UIButton), typeof(UIButtonMessage));
		UIButtonMessage message = go.GetComponent<UIButtonMessage>();
		message.target = GameObject.Find("Anchor");
		message.functionName = function;
		return go;
	}

	/// <summary>A check box: a tap toggles it, then tells the table's controller.</summary>
	static void Checkbox(string path, string function, bool isChecked)
	{
		GameObject go = Make(path, typeof(UISprite), typeof(UICheckbox), typeof(UIButtonMessage));
		go.GetComponent<UICheckbox>().isChecked = isChecked;
		go.GetComponent<UIButtonMessage>().target = GameObject.Find("Anchor");
		go.GetComponent<UIButtonMessage>().functionName = function;
	}

	/// <summary>A widget at a place and size in the UI's units (800 to the screen's height, 0 at its centre).</summary>
	static GameObject Widget(string path, System.Type type, float x, float y, float width, float height)
	{
		GameObject go = Make(path, type);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.transform.localScale = new Vector3(width, height, 1f);
		return go;
	}

	/// <summary>The table's screen: the power cue, the spin and elevation pads, the buttons at the
	/// screen's edges, the message box, and the result panels with their effects.</summary>
	static void TableWidgets()
	{
		Make("UI Root (2D)", typeof(UIRoot));
		// The power cue at the left edge: dragging it down from its rest sets the power.
		Make("PanelPowerCue").transform.localPosition = new Vector3(-520f, -50f, 0f);
		Widget("PanelPowerCue/powerSliderBackground", typeof(UISprite), 0f, 0f, 60f, 300f);
		Widget("PanelPowerCue/powerCue", typeof(UISprite), 0f, 0f, 20f, 280f);
		Make("Slider", typeof(UISlider));
		// The spin pad and the cue elevation slider at the bottom right.
		Make("PanelSpin").transform.localPosition = new Vector3(450f, -250f, 0f);
		Widget("PanelSpin/spriteSpin", typeof(UISprite), 0f, 0f, 200f, 200f);
		Make("PanelSliderPitchBackground").transform.localPosition = new Vector3(300f, -250f, 0f);
		Widget("PanelSliderPitchBackground/SliderPitchBackground", typeof(UISprite), 0f, 0f, 60f, 200f);
		foreach (string[] b in new[] { new[] { "btnUndo", "OnClickUndo" }, new[] { "btnReset", "OnClickReset" }, new[] { "btnX5", "OnClickSpeedup" },
			new[] { "btnMove", "OnClickMove" }, new[] { "btnSpin", "OnClickSpin" }, new[] { "btnTopView", "OnClickTopView" }, new[] { "btnOk", "OnClickOk" },
			new[] { "btnShootSprite", "OnClickShoot" }, new[] { "btnMain", "OnClickMenu" } })
			Button("Controls/" + b[0], b[1]);
		// Check boxes: the 9-ball push-out box, and in the options the hint box.
		Checkbox("cbPush", "OnPushClicked", false);
		Checkbox("PanelOptions/cbShowHint", "OnClickCbHint", true);
		foreach (string b in new[] { "OnClickMainMenu", "OnClickResign", "OnClickCloseOptions", "OnClickTableColorBlue", "OnClickTableColorRed", "OnClickTableColorGreen", "OnClickPhysicsSettings" })
			Button("PanelOptions/" + b.Replace("OnClick", "btn"), b);
		// The physics panel's list of materials: a pick tells the table's controller.
		UIPopupList materials = Make("PanelPhysicsSettings/PhysicsItems", typeof(UIPopupList)).GetComponent<UIPopupList>();
		materials.eventReceiver = GameObject.Find("Anchor");
		materials.functionName = "OnSelectionPhysicsMateraialChange";
		// The message box's question and its two buttons.
		Make("PanelMessageBox/lbPrompt", typeof(UILabel));
		Button("PanelMessageBox/btnOk", "OnClickMsgBoxOk");
		Button("PanelMessageBox/btnCancel", "OnClickMsgBoxCancel");
		Make("PanelMessageBox/btnOk/lbMsgBoxOk", typeof(UILabel));
		Make("PanelMessageBox/btnCancel/lbMsgBoxCancel", typeof(UILabel));
		Make("PanelAllert/text", typeof(UILabel));
		// The result panels: the coin count with its money flow, the match result with the XP count
		// that runs up the player's XP, and the XP stats.
		foreach (string label in new[] { "player1Name", "player2Name", "levelPlayer1", "levelPlayer2", "totalCoinPlayer1", "totalCoinPlayer2",
			"totalCoinIncPlayer1", "XPPlayer1", "XPPlayer2", "resultText", "PanelStat/lbStatTextXpGamePlay", "PanelStat/lbStarValGamePly",
			"PanelStat/lbStatTextXpClub", "PanelStat/lbStatValClub", "PanelStat/lbStatTextXpOpponent", "PanelStat/lbStatValOpponent" })
			Make("PanelGameResult/" + label, typeof(UILabel));
		ScTextEffectInc xpCount = GameObject.Find("PanelGameResult/PanelStat").AddComponent<ScTextEffectInc>();
		xpCount.lbTargetVal = GameObject.Find("PanelGameResult/XPPlayer1").GetComponent<UILabel>();
		foreach (string b in new[] { "OnRematchClickOfGameResult", "OnMainMenuClickOfGameResult", "OnShowStatClickOfGameResult" })
			Button("PanelGameResult/panelControls/" + b.Replace("On", "btn").Replace("ClickOfGameResult", ""), b);
		Make("PanelGameResultCoin", typeof(ScTextEffectInc));
		foreach (string label in new[] { "player1Name", "player2Name", "totalCoinPlayer1", "PanelStat/lbStatTextClub", "PanelStat/lbStarValClub",
			"PanelStat/lbStatTextGamePlay", "PanelStat/lbStatValGamePlay" })
			Make("PanelGameResultCoin/" + label, typeof(UILabel));
		ScFlowEffect flow = Make("PanelGameResultCoin/PanelMoney", typeof(ScFlowEffect)).GetComponent<ScFlowEffect>();
		flow.sprites = new GameObject[4];
		for (int i = 0; i < flow.sprites.Length; i++) flow.sprites[i] = Make("PanelGameResultCoin/PanelMoney/coin" + i, typeof(UISprite));
		foreach (string panel in new[] { "Combo", "Cut", "Draw", "Follow", "Speed", "Jump", "Masse", "Pot", "Quick", "Rail" })
		{
			foreach (string label in new[] { "stat", "Curxp", "CurMultip" }) Make("PanelGameResultAchv/PanelAch" + panel + "/" + label, typeof(UILabel));
			Make("PanelGameResultAchv/PanelAch" + panel + "/Progress Bar", typeof(UISlider));
		}
		foreach (string label in new[] { "playerName", "PanelAchTotal/stat", "PanelAchTotal/statOverAll" })
			Make("PanelGameResultAchv/" + label, typeof(UILabel));
		foreach (string panel in new[] { "PanelUnlockLevel", "PanelUnlockClub", "PanelUnlockPlayer" })
		{
			Make(panel + "/lbItemName", typeof(UILabel));
			GameObject.Find(panel).SetActive(false);
		}
	}
}
