/*
 * Declares IFStore as abstract members: lifecycle hooks, retrieving and restoring products, buying
 * by E_PRODUCT_ID, getting and setting purchase status, and formatting prices. A subclass supplies
 * every body.
 */
using UnityEngine;

public abstract class CStoreKitBase : IFStore
{
	public abstract void OnAwake();
	public abstract void OnStart();
	public abstract void OnEnable();
	public abstract void OnDisable();

	public abstract void SetGameCtrlScript( MonoBehaviour script );

	public abstract bool IsProductsRetrived();
	public abstract void GetProductData();
	public abstract void RestorePreviousProducts();
	public abstract E_PURSHACE_STAT GetPurshaceStat();

	public abstract bool BuyProduct( E_PRODUCT_ID id );
	public abstract E_PRODUCT_ID GetLastPurshacedItemID();
	public abstract CProductStore GetProductStore();
	public abstract void SetPurshaceStat( E_PURSHACE_STAT stat );
	public abstract string GetFormattedPrice( E_PRODUCT_ID id );
}
