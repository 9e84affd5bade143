// Online play's part of the menu: the match search's status label, inside the panel that shows it,
// so that show lists it.
using UnityEngine;

public static partial class Levels
{
	static void Online()
	{
		Make("PanelGameCenter/Panel/LbStat", typeof(UILabel));
	}
}
