// Levels 1 and 2, the pool and the carom table: the table, cushions, pockets and balls with
// their colliders and scripts, the cues, and the widgets that the table's scripts look up.
using UnityEngine;

public static partial class Levels
{
	static void Table(bool carom)
	{
		float length = carom ? 46f : 44f, width = carom ? 23f : 22f;
		PhysicMaterial cloth = new PhysicMaterial("Cloth"), cushion = new PhysicMaterial("Cushion"), ballMaterial = new PhysicMaterial("Ball");
		Make("MainCamera", "MainCamera", typeof(Camera), typeof(AudioSource), typeof(ScGameLogicPoolGames)).transform.position = new Vector3(0f, 30f, -20f);
		// The scoreboard's ball icons, each with its fill effect.
		for (int i = 1; i <= 15; i++)
		{
			if (i <= 8) Make("PanelSolid/panelBall" + i + "/ball", typeof(UIFilledSprite), typeof(ScFillEffect));
			if (i >= 8) Make("PanelStrip/panelBall" + i + "/ball", typeof(UIFilledSprite), typeof(ScFillEffect));
			if (i <= 10) Make("Panel9And10Ball/panelBall" + i + "/ball", typeof(UIFilledSprite), typeof(ScFillEffect));
		}
		foreach (string label in new[] { "lbPlayer1", "lbPlayer2", "lbGameScore1", "lbGameScore2", "lbMatchScore1", "lbMatchScore2", "lbPlayerCoins1", "lbPlayerCoins2", "lbPerformanceString", "lbError", "lbStateText" })
			Make("PanelPlayerScores/" + label, typeof(UILabel));
		Make("Anchor", typeof(ScGameCtrl));
		GameObject table = Box(Make("Table", typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer)), new Vector3(0f, -0.5f, 0f), new Vector3(length + 4f, 1f, width + 4f));
		table.rigidbody.isKinematic = true;
		table.collider.material = cloth;
		Box(Make("TableCollider", typeof(MeshRenderer)), new Vector3(0f, -0.5f, 0f), new Vector3(length + 4f, 1f, width + 4f));
		Box(Make("TableMoveRegion", typeof(BoxCollider)), new Vector3(0f, 0.5f, 0f), new Vector3(length, 1f, width));
		Make("GameObjectTransform");
		Make("LineRenderer1", typeof(LineRenderer));
		Make("LineRenderer2", typeof(LineRenderer));
		Make("GuideBall", typeof(MeshRenderer));
		Make("NominatedBallHalo", typeof(MeshRenderer));
		Make("ShadowTemplate", typeof(MeshRenderer));
		// Ball 0 starts on the head spot, where the game respots the cue ball; the rack places the others.
		for (int i = 0; i < 16; i++)
		{
			GameObject ball = Make(i.ToString(), typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(ScBallCollider));
			ball.transform.position = i == 0 ? new Vector3(-length / 4f, 0.5f, 0f) : new Vector3(length / 4f, 0.5f, -width / 2f + 1.2f * i);
			ball.collider.material = ballMaterial;
		}
		// The cues' meshes, named as the cue store names them, 25 units long.
		CCueStore cues = new CCueStore();
		cues.init();
		foreach (CCue cue in cues.getCues())
			Box(Make(cue.getName(), typeof(MeshRenderer)), Vector3.zero, new Vector3(25f, 0.25f, 0.25f));
		// Cushions: carom's four sides are BantCollider0..3; pool's six, between the pockets, are
		// Rail0..5, with BantCollider0..5 beside them, which the game switches off.
		float l = length / 2f + 0.5f, w = width / 2f + 0.5f, half = length / 2f - 1f;
		Vector3[] at = carom ? new[] { new Vector3(0f, 0.5f, w), new Vector3(l, 0.5f, 0f), new Vector3(0f, 0.5f, -w), new Vector3(-l, 0.5f, 0f) }
			: new[] { new Vector3(-length / 4f, 0.5f, w), new Vector3(length / 4f, 0.5f, w), new Vector3(l, 0.5f, 0f), new Vector3(length / 4f, 0.5f, -w), new Vector3(-length / 4f, 0.5f, -w), new Vector3(-l, 0.5f, 0f) };
		for (int i = 0; i < at.Length; i++)
		{
			Vector3 size = at[i].z != 0f ? new Vector3(carom ? length : half, 1f, 1f) : new Vector3(1f, 1f, width - 2f);
			Box(Make((carom ? "BantCollider" : "Rail") + i, typeof(BoxCollider), typeof(MeshRenderer), typeof(ScRailCollider)), at[i], size).collider.material = cushion;
			if (!carom) Box(Make("BantCollider" + i, typeof(BoxCollider), typeof(MeshRenderer)), at[i], size);
		}
		if (carom) return;
		for (int i = 0; i < 6; i++)
		{
			// Pockets: the four corners and the middle of the long sides, below the bed.
			Vector3 hole = new Vector3((i % 3 - 1) * l, -1f, (i < 3 ? 1 : -1) * w);
			Box(Make("HoleCollider" + i, typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(ScHoleCollider)), hole, Vector3.one).rigidbody.isKinematic = true;
			Box(Make("AimPoint" + i, typeof(MeshRenderer)), new Vector3(hole.x, 0.5f, hole.z), Vector3.one);
		}
	}
}
