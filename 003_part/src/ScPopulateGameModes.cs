/*
 * Fills four single-player game mode cards in the menu with localized text, colors, icons, the
 * shared entry fee and each mode's prize. Populate supplies the fixed data for each mode, and
 * SetItem writes it into the named child objects under each card's Player node through ScGameMenu
 * helpers.
 */
using UnityEngine;

public class ScPopulateGameModes : MonoBehaviour {

	void Start () {
		
	}
	
	/// <summary>
	/// All four cards share the same fee and player sprite, and only the prize differs per mode.
	/// Each description joins a guidelines key and a time-limit key with a line break.
	/// </summary>
	public void Populate(int fee,int prize_classic,int prize_adrenaline,int prize_blind,int prize_no_way,string player_sprite)
	{
		SetItem(	"PanelSinglePlayerGameModes/Grid/classic",
					ScGameMenu.GetKey("key_classic"), 
					Color.cyan, 
					(ScGameMenu.GetKey("key_guidelines_on") + "\n" + ScGameMenu.GetKey("key_no_time_limit")), 
					ScGameMenu.GetKey("key_classic_challange_desc"),
					ScGameMenu.GetKey("key_classic_prize_desc"), 
					1,
					"game_mode_classic",
					fee,
					prize_classic,
					player_sprite);
		
		SetItem(	"PanelSinglePlayerGameModes/Grid/adrenaline",
					ScGameMenu.GetKey("key_adrenaline"), 
					Color.green, 
					(ScGameMenu.GetKey("key_guidelines_on") + "\n" + ScGameMenu.GetKey("key_shot_time_7pt5_secs_no_new_line")), 
					ScGameMenu.GetKey("key_adrenaline_challange_desc"),
					ScGameMenu.GetKey("key_adrenaline_prize_desc"), 
					2,
					"game_mode_adrenaline",
					fee,
					prize_adrenaline,
					player_sprite);
		
		SetItem(	"PanelSinglePlayerGameModes/Grid/blind",
					ScGameMenu.GetKey("key_blind"), 
					Color.yellow, 
					(ScGameMenu.GetKey("key_guidelines_off") + "\n" + ScGameMenu.GetKey("key_no_time_limit")), 
					ScGameMenu.GetKey("key_blind_challange_desc"),
					ScGameMenu.GetKey("key_blind_prize_desc"), 
					3,
					"game_mode_blind",
					fee,
					prize_blind,
					player_sprite);
		
		SetItem(	"PanelSinglePlayerGameModes/Grid/no_way",
					ScGameMenu.GetKey("key_no_way"), 
					Color.red, 
					(ScGameMenu.GetKey("key_guidelines_off") + "\n" + ScGameMenu.GetKey("key_shot_time_7pt5_secs_no_new_line")), 
					ScGameMenu.GetKey("key_no_way_challange_desc"),
					ScGameMenu.GetKey("key_no_way_prize_desc"), 
					4,
					"game_mode_noway",
					fee,
					prize_no_way,
					player_sprite);
	}
	
	/// <summary>
	/// object_name is the card's path and every child path is appended to it, so each card must
	/// have Player with title, gamedesc, back, player_sprite, mode_icon and coin_summary children.
	/// </summary>
	void SetItem(	string object_name,
					string title,
					Color backg,
					string game_desc,
					string challange_desc,
					string prize_desc,
					int money_icon_count,
					string game_mode_icon,
					int fee,
					int prize,
					string sprite)
	{
		ScGameMenu.SetLabel	(object_name + "/Player/title",							title);
		ScGameMenu.SetLabel	(object_name + "/Player/gamedesc",						game_desc);
		ScGameMenu.SetLabel	(object_name + "/Player/coin_summary/mode_coin_challange", prize_desc);
		ScGameMenu.SetLabel	(object_name + "/Player/coin_summary/prize_amount",		prize.ToString());
		ScGameMenu.SetLabel	(object_name + "/Player/coin_summary/fee",				ScGameMenu.GetKey("key_fee") + ": " + fee.ToString());
		
		ScGameMenu.SetSpriteColor(object_name + "/Player/back",                                   		backg);
		ScGameMenu.SetSprite(	object_name + "/Player/player_sprite",                              	sprite);
		ScGameMenu.SetSprite(	object_name + "/Player/mode_icon",                                   	game_mode_icon);
		// Hides the prize icons above money_icon_count, up to icon 4. For example, a count of 2
		// disables prize_icon3 and prize_icon4, and a count of 4 disables none. This loop only
		// disables icons and never enables them again.
		for(int a=money_icon_count+1;a<=4;a++)
		{
			ScGameMenu.SetEnable(	object_name + "/Player/coin_summary/prize_icon" + a.ToString(),	false);
		}
	}
}
