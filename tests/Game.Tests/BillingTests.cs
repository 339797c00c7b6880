using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Buying crystals through AccountManager and the billing stand-in, which answers unpaid.</summary>
[Collection("server")]
public class BillingTests
{
	[Fact]
	public void UnpaidPurchaseEndsInTheFailurePathAndFreesTheShop()
	{
		var run = new GameRun();
		OwnClassTests.NewUser();
		AccountManager am = AccountManager.instance;
		am.Initialize(true);
		run.Do("wait 1");
		GoogleIAB.TestAnswersPaid = false;

		am.Buy(0);
		run.Do("wait 0.5");
		Assert.True(run.Logged("GoogleIAB: not paid"));
		Assert.True(run.Logged("cStore_e_s_purchaseFailedEvent"));
		Assert.False(run.Logged("purchase Complete Awaiting Verification"));

		am.Buy(0);
		run.Do("wait 0.5");
		Assert.Equal(2, Debug.History.Count(l => l == "GoogleIAB.purchaseProduct(crystal_001)"));
	}
}
