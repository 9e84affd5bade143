/*
 * Hides a fixed set of cue-store and owned-cue widgets, found by scene name, when Show is passed
 * false; passing true changes nothing.
 */
using UnityEngine;

class CDisplayWidgets
{
	public CDisplayWidgets()
	{
	}
	
	static public void Show(bool en)
	{
		GameObject tmp;
		
		// Only the hide path exists. Any name that GameObject.Find does not return, such as an
		// object that is already inactive, is skipped by the null checks.
		if (en == false)
		{
			tmp = GameObject.Find("PanelStore/Panel/buyCues");
			if (tmp != null)
			{
				NGUITools.SetActive(tmp, false);
			}
			
			tmp = GameObject.Find("btnSwitchCue");
			if (tmp != null)
			{
				NGUITools.SetActive(tmp, false);
			}
			
			tmp = GameObject.Find("cue_owned_single_player");
			if (tmp != null)
			{
				NGUITools.SetActive(tmp, false);
			}
			
			tmp = GameObject.Find("cue_owned_multi_player");
			if (tmp != null)
			{
				NGUITools.SetActive(tmp, false);
			}
			
			//btnEditCueOwnedSinglePlayer
			tmp = GameObject.Find("btnEditCueOwnedSinglePlayer");
			if (tmp != null)
			{
				NGUITools.SetActive(tmp, false);
			}
			
						//btnEditCueOwnedMultiPlayer
			tmp = GameObject.Find("btnEditCueOwnedMultiPlayer");
			if (tmp != null)
			{
				NGUITools.SetActive(tmp, false);
			}
			
		}
	}
}
