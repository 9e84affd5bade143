/*
 * Keeps a table of in-app purchase products indexed by E_PRODUCT_ID, turns purchase outcomes into
 * localized message text, and credits coins for coin purchases. The constructor fills every slot
 * with an empty CProduct before anything else, so AddProduct, the lookups and
 * GetRegisteredProductIds can touch any slot without null checks. Store identifiers enter only
 * through AddProduct, and FindProduct and GetRegisteredProductIds then search the table by those
 * identifiers. Crediting goes through the ScAchivement component that the constructor finds.
 */
using UnityEngine;

public class CProductStore {
	public CProduct[] products;
	private ScAchivement GameAchv;
	
	/// <summary>
	/// Coin pack sizes. GetPurshaceObjective prints them and NotifyProductPurshaced adds them, so
	/// changing one value changes both the message and the credited amount.
	/// </summary>
	public int COIN_LEVEL_A = 500;
	public int COIN_LEVEL_B = 2000;
	public int COIN_LEVEL_C = 5000;
	public int COIN_LEVEL_D = 10000;
	public int COIN_LEVEL_E = 20000;
	public int COIN_LEVEL_F = 50000;	
	
	public CProductStore() {
		InitProducts();		
		// A GameObject named GameCenter must exist when this object is built. Otherwise
		// GameObject.Find returns null and the GetComponent call throws.
		GameAchv = (ScAchivement)GameObject.Find("GameCenter").GetComponent("ScAchivement");
	}
	
	public void AddProduct(E_PRODUCT_ID id, string store_id, bool is_consumable) {
		// The enum value is the array index, so every registered id must be below 20 or this
		// throws IndexOutOfRangeException. Registering the same id twice overwrites the slot.
		products[(int)id].Set(id, store_id, is_consumable);
	}
	
	private void InitProducts() {
		// There are twenty slots, one per possible E_PRODUCT_ID value. Each gets a placeholder
		// price string until its formatted_price is replaced.
		products = new CProduct[20];
		for(int i=0 ; i<products.Length ; i++) {
			products[i] = new CProduct();
			products[i].formatted_price = "$X.X";
		}			
	}
	
	public string GetProductIdentifier(E_PRODUCT_ID id) {
		// Reads the slot directly. For an id never passed to AddProduct, this returns whatever
		// store_id a fresh CProduct holds.
		return products[(int)id].store_id;
	}
	
	public CProduct FindProduct(string id)  {
		// Linear scan in slot order. The first slot whose store_id equals id wins, and null comes
		// back when nothing matches.
		for(int i=0 ; i<products.Length ; i++) {
			if(products[i].store_id == id) { return products[i]; }
		}
		return null;
	}
	
	public string[] GetRegisteredProductIds() {
		// Uses two passes. The first counts slots whose store_id differs from string.Empty, so the
		// result array has exactly that length. The second copies the identifiers in slot order,
		// so with only slots 2 and 7 registered, the result holds those two identifiers with slot
		// 2 first.
		int len = 0;
		for(int i=0 ; i<products.Length ; i++) {
			if(products[i].store_id != string.Empty) {
				len++;
			}
		}
		string[] out_id = new string[len];
		int ind=0;
		for(int i=0 ; i<products.Length ; i++) {
			if(products[i].store_id != string.Empty) {
				out_id[ind++] = products[i].store_id;
			}
		}
		return out_id;		
	}
	
	public string GetPurshaceObjective(E_PRODUCT_ID id, bool ok){		
		// Most cases build the positive or negative text, a colon, a newline, then the item. For
		// PRODUCT_ID_COIN_LEVELB with ok true, that is the positive text, a colon, a newline, then
		// "2000 " and the coins text. Player names are literal rather than localized, and an id
		// with no case returns the empty string.
		string s = string.Empty;
		string ok_str = Localization.instance.Get("key_purshace_positive");
		string ng_str = Localization.instance.Get("key_purshace_nagative");
		string part_ok = ok_str;
		string part_ng = ng_str;
		string part_coin = Localization.instance.Get("key_coins");
		string suc_str = ok_str;
		string fail_str = ng_str;
		string remove_ok = Localization.instance.Get("key_purshace_ad_remove");
		switch(id){
			//balls
			case E_PRODUCT_ID.PRODUCT_ID_10_BALL: {
				if(ok){
					s = ok_str + ":\n" + Localization.instance.Get("key_10ball");
				}else {
					s = ng_str +  ":\n" + Localization.instance.Get("key_10ball");
				}
				break;
			}
			case E_PRODUCT_ID.PRODUCT_ID_1_CUSHION: {
				if(ok){
					s = ok_str + ":\n" + Localization.instance.Get("key_1cushion");
				}else {
					s = ng_str +  ":\n" + Localization.instance.Get("key_1cushion");
				}
				break;
			}
			case E_PRODUCT_ID.PRODUCT_ID_3_CUSHION: {
				if(ok){
					s = ok_str + ":\n" + Localization.instance.Get("key_3cushion");
				}else {
					s = ng_str +  ":\n" + Localization.instance.Get("key_3cushion");
				}
				break;
			}
			case E_PRODUCT_ID.PRODUCT_ID_8_BALL: {
				if(ok){
					s = ok_str + ":\n" + Localization.instance.Get("key_8ball");
				}else {
					s = ng_str +  ":\n" + Localization.instance.Get("key_8ball");
				}
				break;
			}
			case E_PRODUCT_ID.PRODUCT_ID_9_BALL: {
				if(ok){
					s = ok_str + ":\n" + Localization.instance.Get("key_9ball");
				}else {
					s = ng_str +  ":\n" + Localization.instance.Get("key_9ball");
				}
				break;
			}
			/// coins
			case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELA: {
				if(ok) {
					s = part_ok + ":\n" + COIN_LEVEL_A.ToString() + " " + part_coin;
				}else {
					s = part_ng +  ":\n" + COIN_LEVEL_A.ToString() + " " + part_coin;
				}
				break;
			}			
			case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELB: {
				if(ok) {
					s = part_ok + ":\n" + COIN_LEVEL_B.ToString() + " " + part_coin;
				}else {
					s = part_ng +  ":\n" + COIN_LEVEL_B.ToString() + " " + part_coin;
				}
				break;
			}			
			case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELC: {
				if(ok) {
					s = part_ok + ":\n" + COIN_LEVEL_C.ToString() + " " + part_coin;
				}else {
					s = part_ng +  ":\n" + COIN_LEVEL_C.ToString() + " " + part_coin;
				}
				break;
			}		
			case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELD: {
				if(ok) {
					s = part_ok + ":\n" + COIN_LEVEL_D.ToString() + " " + part_coin;
				}else {
					s = part_ng +  ":\n" + COIN_LEVEL_D.ToString() + " " + part_coin;
				}
				break;
			}			
			case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELE: {
				if(ok) {
					s = part_ok + ":\n" + COIN_LEVEL_E.ToString() + " " + part_coin;
				}else {
					s = part_ng +  ":\n" + COIN_LEVEL_E.ToString() + " " + part_coin;
				}
				break;
			}			
			case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELF: {
				if(ok) {
					s = part_ok + ":\n" + COIN_LEVEL_F.ToString() + " " + part_coin;
				}else {
					s = part_ng +  ":\n" + COIN_LEVEL_F.ToString() + " " + part_coin;
				}
				break;
			}			
			//players
			case E_PRODUCT_ID.PRODUCT_ID_PLAYER_CINDY: {
				if(ok) {
					s = suc_str + ":\nCindy";
				}else{
					s = fail_str + ":\nCindy";					
				}
				break;
			}
			case E_PRODUCT_ID.PRODUCT_ID_PLAYER_FREE: {
				if(ok) {
					s = suc_str + ":\nFree";
				}else{
					s = fail_str + ":\nFree";					
				}
				break;
			}
			case E_PRODUCT_ID.PRODUCT_ID_PLAYER_MAGGIE: {
				if(ok) {
					s = suc_str + ":\nMaggie";
				}else{
					s = fail_str + ":\nMaggie";					
				}
				break;
			}
			case E_PRODUCT_ID.PRODUCT_ID_PLAYER_WILL: {
				if(ok) {
					s = suc_str + ":\nWill";
				}else{
					s = fail_str + ":\nWill";					
				}
				break;
			}
			case E_PRODUCT_ID.PRODUCT_ID_PLAYER_XAIVER: {
				if(ok) {
					s = suc_str + ":\nXaiver";
				}else{
					s = fail_str + ":\nXaiver";					
				}
				break;
			}
			
			//remove ad
			case E_PRODUCT_ID.PRODUCT_ID_REMOVE_AD: {
				// Unlike the other cases, a failure here gives only the negative text, with no
				// colon or item line.
				if(ok) {
					s = ok_str + "\n" + remove_ok;
				}else{
					s = ng_str;					
				}
				break;
			}
		}
		
		return s;
	}
	
	public void NotifyProductPurshaced(E_PRODUCT_ID id) {
		switch(id){
		// Ball and player purchases change nothing here. Only the coin and remove-ad cases write
		// to the player store.
		case E_PRODUCT_ID.PRODUCT_ID_10_BALL: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_1_CUSHION: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_3_CUSHION: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_8_BALL: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_9_BALL: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELA: {
			// Reads the main player's coin count and writes back that count plus the pack size, so
			// with 300 coins, pack A leaves 800.
			GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, COIN_LEVEL_A + GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN));
			break;
		}		
		case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELB: {
			GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, COIN_LEVEL_B + GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN));
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELC: {
			GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, COIN_LEVEL_C + GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN));
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELD: {
			GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, COIN_LEVEL_D + GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN));
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELE: {
			GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, COIN_LEVEL_E + GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN));
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELF: {
			GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, COIN_LEVEL_F + GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN));
			break;
		}
		//players
		case E_PRODUCT_ID.PRODUCT_ID_PLAYER_CINDY: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_PLAYER_FREE: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_PLAYER_MAGGIE: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_PLAYER_WILL: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_PLAYER_XAIVER: {
			break;
		}
		case E_PRODUCT_ID.PRODUCT_ID_REMOVE_AD: {
			GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, COIN_LEVEL_A + GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN));
			break;
		}
		}
	}
}
