using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests
{
	[Fact]
	public void CoinPackIsCreditedOnlyWhenTheBillingServicePays()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt"));
		PlayerPrefs.Load();
		Engine.BeginLoad();
		GameObject gameCenter = new GameObject("GameCenter");
		gameCenter.tag = "TagGameCenter";
		ScPlayerStore playerStore = gameCenter.AddComponent<ScPlayerStore>();
		gameCenter.AddComponent<ScAchivement>();
		ScLiveUserPlayServices services = gameCenter.AddComponent<ScLiveUserPlayServices>();
		Engine.EndLoad();
		Engine.Frame();
		Assert.Empty(Engine.exceptions);
		CStoreKitBase store = services.GetStoreKit();
		int coins = playerStore.getObject().getCoin(6);

		Assert.True(store.BuyProduct(E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELA));
		Assert.Equal(E_PURSHACE_STAT.PURSHACE_STAT_FAIL, store.GetPurshaceStat());
		Assert.Equal(coins, playerStore.getObject().getCoin(6));
		store.SetPurshaceStat(E_PURSHACE_STAT.PURSHACE_STAT_IDLE);

		GooglePlayBilling.BillingService.PayNextPurchase();
		store.BuyProduct(E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELA);
		Assert.Equal(E_PURSHACE_STAT.PURSHACE_STAT_OK, store.GetPurshaceStat());
		Assert.Equal(E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELA, store.GetLastPurshacedItemID());
		Assert.Equal(coins + store.GetProductStore().COIN_LEVEL_A, playerStore.getObject().getCoin(6));
	}
}
