/*
 * Drives the cue upgrade screen. Each OnClick*Upgrade method records the next level's title and
 * number, then either reports the stat as maxed or asks for confirmation through AskPurshace.
 * AskPurshace stores the cost and shows either a coin-purchase prompt or a confirmation that calls
 * the matching Finalize method. Finalize rechecks upgradability, deducts the stored cost from the
 * main player's coins, raises the stat by one and calls OnUpdate to save the cue and redraw it
 * through the view.
 */
using UnityEngine;
using LitJson;

public class ScCueUpgradeController
{
	ScCueUpgradeView view;
	
	CCue cue;
	string path;
	ScPlayerStore player_store;
	ScQuestionBox question_box;
	
	int upgrade_cost;
	
	StoreActivator store_activator;
	
	ScGameMenu menu_script;
	
	string next_upgrade_cue_title;
	int cue_next_level;
	
	public ScCueUpgradeController(
			ScGameMenu menu,
			CCue cue_in,
			string path_in,
			ScPlayerStore player_store_in,
			ScQuestionBox question_box_obj,
			StoreActivator store_act_obj )
	{
		menu_script = menu;
	
		view = new ScCueUpgradeView();
		
		cue = cue_in;
		path = path_in;
		player_store = player_store_in;
		question_box = question_box_obj;
		store_activator = store_act_obj;
	}
	
	public void SetCue( CCue cue_in )
	{
		cue = cue_in;
	}
	
	public void Show()
	{
		view.ShowCue( cue, path );
	}
	
	void OnUpdate()
	{
		// Persists the changed cue, then redraws all three categories from it.
		cue.save();
		
		view.ShowCue( cue, path );
	}
	
	void OkCallback()
	{
		CCue cue_inv = player_store.getObject().getLocalPlayerCue();
		
		// Uses the upgrade_cost stored by the latest AskPurshace call, so a Finalize must follow
		// the prompt that set it.
		player_store.getObject().setCoin( (int)E_PLAYER_IND.PLAYER_IND_MAIN,
				player_store.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN) - upgrade_cost );
				
		menu_script.RefreshMainMenuCoin();
	}
	
	void CancelCallback()
	{
	}
	
	void OkCallbackForCoinBuy()
	{
		store_activator();
	}
	
	void CancelCallbackForCoinBuy()
	{
	}
	
	public static string GetKey( string key )
	{
		return Localization.instance.Get( key );
	}
	
	public void AskPurshace( int cost, MessageBoxDelegate ok_callback )
	{
		upgrade_cost = cost;
	
		// Only a strictly larger cost blocks the upgrade: 250 coins afford a 250-coin upgrade,
		// while a cost of 300 opens the prompt whose OK runs store_activator.
		if( cost > player_store.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN) )
		{
			question_box.AskQuestion( true,
					GetKey("key_dont_have_enough_coin_for_proceed"),
					GetKey("key_ok"),
					GetKey("key_cancel"),
					OkCallbackForCoinBuy,
					CancelCallbackForCoinBuy,
					E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL );
		}
		else
		{
			string msg = GetKey("key_upgrade_to") + ":\n";
			// next_upgrade_cue_title and cue_next_level must already be set by the OnClick method
			// that called here.
			msg += GetKey(next_upgrade_cue_title) + ", " + GetKey("key_level");
			msg += " " + cue_next_level.ToString() + "\n" + GetKey("key_buy_item_with_coin");
			msg += "\n" + upgrade_cost.ToString() + " " + GetKey("key_coins");
			
			question_box.AskQuestion( true,
					msg,
					GetKey("key_ok"),
					GetKey("key_cancel"),
					ok_callback,
					CancelCallback,
					E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL );
		}
	}
	
	public void OnClickPowerUpgrade()
	{
		// Progress string index 1 and getLevel()+1 describe the level after the upgrade, which the
		// confirmation text shows.
		next_upgrade_cue_title = cue.getCueProgressString( 1 );
		cue_next_level = cue.getLevel() + 1;
		
		if( cue.getPowerUpgradable() == true )
		{
			// Charges the cost of the next power step, getPower()+1, which is the same value the
			// view displays.
			AskPurshace( cue.getUpgradeCost( cue.getPower() + 1 ),
					OnClickPowerUpgradeFinalize );
		}
		else
		{
			menu_script.ShowMessage( true, GetKey("key_already_upgraded") );
		}
	}
	
	public void OnClickSpinUpgrade()
	{
		next_upgrade_cue_title = cue.getCueProgressString( 1 );
		cue_next_level = cue.getLevel() + 1;

		if( cue.getSpinUpgradable() == true )
		{
			AskPurshace( cue.getUpgradeCost( cue.getSpin() + 1 ),
					OnClickSpinUpgradeFinalize );
		}
		else
		{
			menu_script.ShowMessage( true, GetKey("key_already_upgraded") );
		}
	}
	
	public void OnClickGuideLineUpgrade()
	{
		next_upgrade_cue_title = cue.getCueProgressString( 1 );
		cue_next_level = cue.getLevel() + 1;

		if( cue.getGuidelineUpgradable() == true )
		{
			AskPurshace( cue.getUpgradeCost( cue.getGuideLine() + 1 ),
					OnClickGuideLineUpgradeFinalize );
		}
		else
		{
			menu_script.ShowMessage( true, GetKey("key_already_upgraded") );
		}
	}
	
	/// <summary>
	/// Like spin and guide line, this path checks upgradability again before charging.
	/// </summary>
	public void OnClickPowerUpgradeFinalize()
	{
		if( cue.getPowerUpgradable() == false )
			return;
		
		OkCallback();
		
		// Coins are taken before the stat rises; setPowerUpgradable then runs on the new value,
		// before OnUpdate saves and redraws.
		cue.setPower( cue.getPower() + 1 );
		cue.setPowerUpgradable();
		
		OnUpdate();
	}
	
	public void OnClickSpinUpgradeFinalize()
	{
		if( cue.getSpinUpgradable() == true )
		{
			OkCallback();

			cue.setSpin( cue.getSpin() + 1 );
			cue.setSpinUpgradable();
			
			OnUpdate();
		}
	}
	
	public void OnClickGuideLineUpgradeFinalize()
	{
		if( cue.getGuidelineUpgradable() == true )
		{
			OkCallback();
		
			cue.setGuideLine( cue.getGuideLine() + 1 );
			cue.setGuidelineUpgradable();
			
			OnUpdate();
		}
	}
	
	public ScCueUpgradeView GetView()
	{
		return view;
	}
}
