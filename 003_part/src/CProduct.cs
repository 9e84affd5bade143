/*
 * Holds one store product's game id, store id, display price and purchase flags; Set fills the
 * fixed identity, while the price and earlier-purchase state are set separately.
 */
using UnityEngine;

public class CProduct
{
	public	E_PRODUCT_ID 	id;
	public string 	store_id;
	public	string			formatted_price;
	public	bool			purshaced_before;
	public	bool 			is_consumable;
	
	public CProduct()
	{
		store_id=string.Empty;
	}
	
	
	public void Set(E_PRODUCT_ID _id,string _store_id,bool _is_consumable)
	{
		id=_id;
		store_id=_store_id;
		is_consumable=_is_consumable;
	}
	
	public void SetFormattedPrice(string price)
	{
		formatted_price=price;
	}
	
	public void SetPurshacedBefore(bool before)
	{
		purshaced_before=before;
	}
}
