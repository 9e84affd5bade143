/*
 * Renders a cue's upgrade panel. ShowCue builds the cue's localized name and level label, calls
 * UpdateCategory once each for power, spin and guide line, and sets the cue image sprite.
 * UpdateCategory finds child objects under the given path by name. It toggles the upgrade button,
 * cost label and checkmark according to whether the stat is full, and it colors the level pips.
 * The three upgrade button roots are looked up once in the constructor rather than on each call.
 */
using UnityEngine;
using LitJson;

public class ScCueUpgradeView
{
	GameObject cue_label;
	GameObject[] upgrade_assets;
	
	public ScCueUpgradeView()
	{
		// Index 0 is power, 1 is spin and 2 is guide line; ShowCue passes them in that order.
		upgrade_assets = new GameObject[3];
		
		upgrade_assets[0] = GameObject.Find( "CuePowerLevel/upgradeAssets" );
		upgrade_assets[1] = GameObject.Find( "CueSpinLevel/upgradeAssets" );
		upgrade_assets[2] = GameObject.Find( "CueGuideLineLevel/upgradeAssets" );
	}
	
	public void SetCueLabel( GameObject obj )
	{
		cue_label = obj;
	}
	
	void ShowCheckmark( GameObject obj, bool en )
	{
		if( obj == null )
			return;
			
		UISprite sprite = obj.GetComponent<UISprite>();
		
		if( en )
		{
			sprite.alpha = 1f * 255;
		}
		else
		{
			sprite.alpha = 0f * 255;
		}
	}
	
	void SetActive( GameObject obj, bool val )
	{
		NGUITools.SetActive( obj, val );
	}
	
	public void UpdateCategory(
			string name,
			string title,
			string more,
			int max_level,
			int cur_level,
			int cost,
			bool is_full,
			GameObject upgrade_asset )
	{
		GameObject lb_name = GameObject.Find( name + "/lbName" );
		ScPopulateCueList.SetLabel( lb_name, title );
		
		if( is_full == true )
		{
			// The asset toggled here comes from the constructor's lookup, not from name.
			SetActive( upgrade_asset, false ); 
		}
		else
		{
			SetActive( upgrade_asset, true );
		}
		
		GameObject lb_more = GameObject.Find( name + "/upgradeAssets/Button/upgradeTitle" );
		
		if( is_full == false )
		{
			ScPopulateCueList.SetLabel( lb_more, "+10% " + more );
		}
		else
		{
			ScPopulateCueList.SetLabel( lb_more, string.Empty );
		}
		
		GameObject lb_for_cost = GameObject.Find( name + "/upgradeAssets/upgradecost" );
		
		if( is_full == true )
		{
			SetActive( upgrade_asset, false );
			
			GameObject checkmark_ = GameObject.Find( name + "/checkmark" );
			ShowCheckmark( checkmark_, true );
		}
		else
		{
			SetActive( upgrade_asset, true );
		
			ScPopulateCueList.SetLabel( lb_for_cost, cost.ToString() );
			
			GameObject checkmark_ = GameObject.Find( name + "/checkmark" );
			
			if( checkmark_ != null )
			{
				ShowCheckmark( checkmark_, false );
			}
		}
	
		// Pips are named x1 to x<max_level>: with max 5 and level 2, x1 and x2 turn green, x3
		// turns yellow below, and x4 and x5 stay gray.
		for( int i=1; i <= max_level; i++ )
		{
			GameObject lb = GameObject.Find( name + "/level/x" + i.ToString() );
		
			if( i <= cur_level )
			{
				ScPopulateCueList.SetSpriteColor( lb, Color.green );
			}
			else
			{
				ScPopulateCueList.SetSpriteColor( lb, Color.gray );
			}
		}
		
		// Marks the next purchasable pip; this is skipped when the stat is full or already at the
		// maximum.
		if( is_full == false && cur_level < max_level )
		{
			GameObject lb = GameObject.Find( name + "/level/x" + (cur_level+1).ToString() );
			ScPopulateCueList.SetSpriteColor( lb, Color.yellow );
		}
	}
	
	public static string GetCueDescription( CCue cue )
	{
		string lvl = ", " + ScCueUpgradeController.GetKey("key_level") + " " + cue.getLevel().ToString();
		
		// Level 0 omits the level suffix; level 3 gives "Name  <Progress, Level 3>" with each part
		// localized.
		if( cue.getLevel() == 0 )
			lvl = string.Empty;
		
		string str_cur_level = ScCueUpgradeController.GetKey(cue.getCueProgressString(0)) + lvl;
		return ScCueUpgradeController.GetKey( cue.getLongName() ) + "  <" + str_cur_level + ">";
	}
	
	public void ShowCue( CCue cue, string path )
	{
		string lvl = ", " + ScCueUpgradeController.GetKey("key_level") + " " + cue.getLevel().ToString();
		
		if( cue.getLevel() == 0 )
			lvl = string.Empty;
		
		string str_cur_level = ScCueUpgradeController.GetKey(cue.getCueProgressString(0)) + lvl;
		
		SetCueLabelText( ScCueUpgradeController.GetKey(cue.getLongName()) + "  <" + str_cur_level + ">" );
		
		// Each category shows the cost of its stat plus one, the same amount the controller later
		// charges.
		UpdateCategory(
				path + "/CuePowerLevel",
				ScCueUpgradeController.GetKey("key_upgrade_power"),
				ScCueUpgradeController.GetKey("key_more_power"),
				cue.getMaxLevel(),
				cue.getPower(),
				cue.getUpgradeCost(cue.getPower()+1),
				!cue.getPowerUpgradable(),
				upgrade_assets[0] );
				
		UpdateCategory(
				path + "/CueSpinLevel",
				ScCueUpgradeController.GetKey("key_upgrade_spin"),
				ScCueUpgradeController.GetKey("key_more_spin"),
				cue.getMaxLevel(),
				cue.getSpin(),
				cue.getUpgradeCost(cue.getSpin()+1),
				!cue.getSpinUpgradable(),
				upgrade_assets[1] );
				
		UpdateCategory(
				path + "/CueGuideLineLevel",
				ScCueUpgradeController.GetKey("key_upgrade_guide_line"),
				ScCueUpgradeController.GetKey("key_more_guide_line"),
				cue.getMaxLevel(),
				cue.getGuideLine(),
				cue.getUpgradeCost(cue.getGuideLine()+1),
				!cue.getGuidelineUpgradable(),
				upgrade_assets[2] );
				
		// The preview sprite is chosen by the cue's short name, not its long name.
		GameObject imgCue = GameObject.Find( "PanelAchivements/Cue" );
		UISprite sprite = imgCue.GetComponent<UISprite>();
		sprite.spriteName = cue.getName() ;
	}
	
	public void SetCueLabelText( string str )
	{
		// Writes into the label object given by SetCueLabel.
		ScPopulateCueList.SetLabel( cue_label, str );
	}
}
