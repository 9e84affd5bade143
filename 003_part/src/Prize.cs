/*
 * Holds one prize's type, quantity and probability and shows it on child widgets. Init stores the
 * three values, then looks up the children named prize_icon, prize_title and prize_val to set the
 * icon sprite, a localized title and an "x" plus quantity label; CopyFrom sends another prize's
 * values through Init.
 */
using UnityEngine;

public class Prize : MonoBehaviour {

    E_PRIZE_TYPE  Type;       // Coins, SuperSpin ... etc.
	int           Quantity;   // e.g 100 coins
	int           Probablity;
	
    void Start() { }
	
    public int GetProbabilty()            { return Probablity; }
    public E_PRIZE_TYPE GetPrizeType()   { return Type; }
	public int GetQuantity()              { return Quantity; }
	
	public void CopyFrom(Prize prize)
	{
		// Goes through Init rather than copying fields, so this object's child widgets are
		// refreshed as well.
		Init(prize.GetPrizeType(), prize.GetQuantity(), prize.GetProbabilty());
	}
	
	public void Init(E_PRIZE_TYPE type, int quantity, int probabality)
	{
        
		Type       = type;
		Quantity   = quantity;
		Probablity = probabality;
       
		// Needs children named prize_icon and prize_title; if either is absent, FindChild returns
		// null and the .gameObject access throws.
		UISprite  sprite = gameObject.transform.FindChild("prize_icon").gameObject.GetComponent<UISprite>();
		UILabel   type_label = gameObject.transform.FindChild("prize_title").gameObject.GetComponent<UILabel>();
        // Types other than the four below keep this literal title and leave the sprite unchanged.
        type_label.text = "title";
		
		if (type == E_PRIZE_TYPE.COIN)
        {
            sprite.spriteName = "Coin128";
            type_label.text = ScGameMenu.GetKey("key_free_coins");
        }
		else if (type == E_PRIZE_TYPE.SUPER_SPIN)
        {
            sprite.spriteName = "cue_spin_icon";
            type_label.text = ScGameMenu.GetKey("key_free_super_spin");
        }
		else if (type == E_PRIZE_TYPE.SUPER_GUIDELINE)
        {
            sprite.spriteName = "cue_guideline_icon";
            type_label.text = ScGameMenu.GetKey("key_free_super_guideline");
        }
		else if (type == E_PRIZE_TYPE.SUPER_POWER)
        {
            sprite.spriteName = "cue-power-icon";
            type_label.text = ScGameMenu.GetKey("key_free_super_power");
        }
		
		UILabel val_label                   = gameObject.transform.FindChild("prize_val").gameObject.GetComponent<UILabel>();
        // For example, quantity 100 shows "x100".
        val_label.text = "x" + quantity.ToString();
    }
	
    public void PrintPrizeInfo()
	{

		Debug.Log("prize type: " + Type);
		Debug.Log("prize CoinPrize: " + Quantity);
		Debug.Log("prize Probablity: " + Probablity);
		
	}
    
}
