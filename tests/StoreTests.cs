using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>The menu's store screen buys a coin pack through the billing service: unpaid, nothing
	/// is credited and the menu says so; paid by the test's own call, the coins are added.</summary>
	[Fact]
	public void CoinPackIsCreditedOnlyWhenTheBillingServicePays()
	{
		using (TestHost host = new TestHost())
		{
			host.Run("run 5", "send Anchor OnClickUKFlag", "send Anchor OnClickEntPlay", "send Anchor OnClickCloseNotifocation");
			Assert.Contains("BuyLevelA/Label: 500 key_coins / $0.99", host.Run("send Anchor OnClickStore", "send Anchor OnClickBuyCoins", "show"));

			host.Run("send Anchor onClickBuyCoinX0", "run 1");
			Assert.Equal("key_purshace_nagative:\n500 key_coins", TestHost.Label("PanelMessageBox/text"));
			Assert.Equal(500, PlayerPrefs.GetInt("LocalPlayer_coin"));

			GooglePlayBilling.BillingService.PayNextPurchase();
			host.Run("send Anchor onClickBuyCoinX0", "run 1");
			Assert.Equal("key_purshace_positive:\n500 key_coins", TestHost.Label("PanelMessageBox/text"));
			Assert.Equal(1000, PlayerPrefs.GetInt("LocalPlayer_coin"));
			Assert.Equal("1000", TestHost.Label("lbLocalPlayerCoin"));
			TestHost.NoExceptions();
		}
	}
}
