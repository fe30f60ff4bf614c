// Stands in for the Become ad and billing plug-ins (BecomeAdPlugin, BecomeVideoAds, BecomeOfferwallAds,
// BecomeInappManager). Ads load, show (printed) and report back through the events; billing answers every
// purchase unpaid, and only a test's call of TestOnly_CompletePurchase makes one succeed.
using System;
using System.Collections;
using UnityEngine;

public class BecomeAdPlugin : SA.Common.Pattern.Singleton<BecomeAdPlugin>
{
	public const string DOMAIN_7DAY = "7day";
	public static event Action<bool> InitAdComplete;
	public bool isInitSuccess { get; private set; }

	public bool isUseBecomeAd() { return true; }

	public void requestPermission() { Console.WriteLine("[Ad] permission granted"); }

	// Set-up finishes on the next frame, like the plug-in's answer from the ad server.
	public void initAd(string domain, SystemLanguage lang)
	{
		Console.WriteLine("[Ad] Become init " + domain + " " + lang);
		StartCoroutine(InitDone());
	}

	IEnumerator InitDone()
	{
		yield return null;
		isInitSuccess = true;
		if (InitAdComplete != null) InitAdComplete(true);
	}

	public void showBannerMain(bool isClosedADFront, bool isActiveADMid) { Console.WriteLine("[Ad] main banner shown"); }

	public void showBannerInGame(bool isClosedADFront, bool isActiveADMid) { Console.WriteLine("[Ad] in-game banner shown"); }
}

public class BecomeVideoAds : SA.Common.Pattern.Singleton<BecomeVideoAds>
{
	public static event Action BecomeVideoAdsFinished;

	// The video is watched to the end at once.
	public void ShowVideo()
	{
		Console.WriteLine("[Ad] video shown to the end");
		if (BecomeVideoAdsFinished != null) BecomeVideoAdsFinished();
	}
}

public class BecomeOfferwallAds : SA.Common.Pattern.Singleton<BecomeOfferwallAds>
{
	public void ShowOfferwallTapjoy() { Console.WriteLine("[Ad] Tapjoy offerwall shown"); }
}

public class BecomeInappManager : SA.Common.Pattern.Singleton<BecomeInappManager>
{
	public class Product
	{
		public string product_id;
		public int product_cost;
	}

	public static event Action<Product> InappPurchaseSucceeded;
	public static event Action<string> InappPurchaseFailed;

	// No payment can be made here: every request is answered unpaid.
	public void InappPurchase(string productId)
	{
		Console.WriteLine("[Billing] " + productId + ": not paid");
		if (InappPurchaseFailed != null) InappPurchaseFailed(productId);
	}

	// For tests only (nothing in the game may call it): answers a purchase as paid.
	public void TestOnly_CompletePurchase(string productId, int cost = 0)
	{
		Console.WriteLine("[Billing] " + productId + ": paid " + cost);
		if (InappPurchaseSucceeded != null) InappPurchaseSucceeded(new Product { product_id = productId, product_cost = cost });
	}
}
