using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Main screen jobs (issue 4): daily gold, settings, gold charge popup, coupons, gold.
public class MainScreenTests : IDisposable
{
	static readonly DateTime Day1 = new DateTime(2025, 3, 1, 12, 0, 0);

	public MainScreenTests()
	{
		Harness.Server.FixedNow = Day1;
	}

	public void Dispose()
	{
		Harness.Server.FixedNow = null;
	}

	// Boots (or restarts on the same prefs) and goes to main; the daily reward popup is closed when closeReward.
	static Host Main(bool keepPrefs = false, bool closeReward = true, Action<Host> configure = null)
	{
		var host = Harness.Boot(configure, keepPrefs);
		Harness.Run("tap TouchScreen");
		Harness.Run("tap companyLogoEnd");
		Harness.Run("wait 5");
		if (closeReward && Top(host) == "goldrewardpopup(Clone)")
			Harness.Run("tap EndLayer");
		return host;
	}

	static string Top(Host host)
	{
		var l = host.Layers();
		return l.Count == 0 ? null : l[l.Count - 1].name;
	}

	static string Text(string key)
	{
		return TransLanguageManager.Instance.getTranslateText(key);
	}

	static string Toast()
	{
		return UnityEngine.Object.FindObjectsOfType<halloweenpopup>().Last(p => p.name == "toastpopup(Clone)").GetComponentInChildren<UILabel>().text;
	}

	// J3: 300 gold and the reward popup once per calendar day of the server's time; the daily boxes cleared.
	[Fact]
	public void DailyGoldOncePerServerDay()
	{
		var host = Main(closeReward: false);
		Assert.Equal(300, host.Gold());
		Assert.Equal("goldrewardpopup(Clone)", Top(host));
		Assert.Equal(Day1.Date, DateTime.Parse(DataTable.Instance.DailyGoldTime.data).Date);
		host = Main(true, false);
		Assert.Equal(300, host.Gold());
		Assert.Null(Top(host));
		DataTable.Instance.DailyCheckBoxs[0] = true;
		Harness.Server.FixedNow = Day1.AddDays(1);
		Assert.Equal(600, Main(true).Gold());
		Assert.False(DataTable.Instance.DailyCheckBoxs[0]);
	}

	// The day test: a later calendar day (also across a year end) pays, a later hour of the same day does not,
	// nor does a failed time fetch.
	[Theory]
	[InlineData("2024-12-31 23:00", "2025-01-01 00:30", false, 300)]
	[InlineData("2025-03-01 00:10", "2025-03-01 23:50", false, 0)]
	[InlineData("", "2025-03-01 12:00", true, 0)]
	public void DailyGoldDayRule(string saved, string now, bool offline, int gold)
	{
		Harness.Server.FixedNow = DateTime.Parse(now);
		var host = Harness.Boot(h => Player.Offline = offline);
		DataTable.Instance.DailyGoldTime.data = saved;
		Harness.Run("tap TouchScreen");
		Harness.Run("tap companyLogoEnd");
		Harness.Run("wait 5");
		Assert.Equal(gold, host.Gold());
	}

	// J5: the settings popup opens and closes, from main and from the top bar of the other screens.
	[Fact]
	public void SettingsOpensAndCloses()
	{
		var host = Main();
		foreach (var screen in new[] { "wait 0", "tap albumClick" }) {
			Harness.Run(screen);
			Harness.Run("tap settingClick");
			Assert.Equal("settingpopup(Clone)", Top(host));
			Harness.Run("tap EndLayer");
			Harness.Run("wait 1");
			Assert.Null(Top(host));
		}
	}

	// J6: main opens the free gold page; the gold packs' page buys through billing, paid only by the test.
	[Fact]
	public void GoldChargePopupPagesAndPurchase()
	{
		var host = Main();
		Harness.Run("tap eventClick");
		var popup = UnityEngine.Object.FindObjectOfType<goldchargepopup>();
		Assert.True(popup.videoLabel.gameObject.activeInHierarchy);
		Assert.False(popup.IAPGoldBtn[0].gameObject.activeInHierarchy);
		Harness.Run("tap toggle[0].set_value true");
		Assert.False(popup.videoLabel.gameObject.activeInHierarchy);
		Assert.Contains("not paid", Harness.Run("click IAPGoldBtn[0]"));
		Assert.Equal(300, host.Gold());
		var old = Console.Out;
		var log = new System.IO.StringWriter();
		Console.SetOut(log);
		try {
			BecomeInappManager.Instance.TestOnly_CompletePurchase("phantom_global_5", 5500);
		} finally {
			Console.SetOut(old);
		}
		Assert.Equal(50300, host.Gold());
		Assert.Contains("[Adjust] event p5g0ld revenue 5500 KRW", log.ToString());
	}

	// Videos: 300 gold each and the count shown, five a day, counted again from 0 on a new day.
	[Fact]
	public void VideoGoldFiveADay()
	{
		var host = Main();
		Harness.Run("tap eventClick");
		for (int i = 0; i < 5; i++)
			Harness.Run("tap videoChargeClick");
		Assert.Equal(1800, host.Gold());
		Assert.Equal("Videos watched today: 5/5", UnityEngine.Object.FindObjectOfType<goldchargepopup>().videoLabel.text);
		Harness.Run("tap videoChargeClick");
		Assert.Equal(1800, host.Gold());
		Assert.Equal(Text("GOLD_CHARGE_VIDEO_EMPTY"), Toast());
		Harness.Server.FixedNow = Day1.AddDays(1);
		Main(true);
		Harness.Run("tap eventClick");
		Assert.Equal("Videos watched today: 0/5", UnityEngine.Object.FindObjectOfType<goldchargepopup>().videoLabel.text);
	}

	// SNS buttons: 300 gold once each, the completed button (the toast on the return from an outside link), kept.
	[Theory]
	[InlineData(0)]
	[InlineData(3)]
	public void SnsGoldOnce(int i)
	{
		var host = Main();
		Harness.Run("tap eventClick");
		Harness.Run("tap toggle[2].set_value true");
		Harness.Run("click SNSShareBtn[" + i + "]");
		Assert.Equal(600, host.Gold());
		Assert.Equal("+300 " + Text("GOLD"), Toast());
		Harness.Run("wait 3");
		Harness.Run("tap EndLayer");
		Harness.Run("tap eventClick");
		Harness.Run("tap toggle[2].set_value true");
		var popup = UnityEngine.Object.FindObjectOfType<goldchargepopup>();
		Assert.True(popup.completeBtn[i].activeInHierarchy);
		Assert.Contains("hidden", Harness.Run("click SNSShareBtn[" + i + "]"));
		Assert.Equal(600, host.Gold());
	}

	// Closing: the offerwall is offered only when nothing was done (its YES is on cancel).
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CloseOffersOfferwall(bool didSomething)
	{
		var host = Main();
		Harness.Run("tap eventClick");
		if (didSomething)
			Harness.Run("tap videoChargeClick");
		Harness.Run("tap EndLayer");
		Assert.Equal(didSomething ? null : "OkCancelPopUp(Clone)", Top(host));
		if (!didSomething)
			Assert.Contains("Tapjoy offerwall shown", Harness.Run("tap Cancel"));
	}

	// J7: the code, normalised, is checked with the server for this user: gold with the reward popup.
	[Fact]
	public void CouponGoldReward()
	{
		var host = Main();
		Harness.Run("tap couponClick");
		Assert.Equal("CouponPopUp(Clone)", Top(host));
		Harness.Run("tap okBtnClicked ab-cd12-34efgh");
		Harness.Run("wait 1");
		Assert.Equal(1300, host.Gold());
		Assert.Equal("goldrewardpopup(Clone)", Top(host));
	}

	// Each server error code shows its toast (AC the text of CUA), any other code the generic one with the code;
	// a code that is not 12 characters without dashes goes as typed.
	[Theory]
	[InlineData("", "stop-pedc-oupn", "N")]
	[InlineData("", "NEWY-EAR2-100G", "NCT")]
	[InlineData("", "XMAS-2015-GOLD", "CEA")]
	[InlineData("", "TEST-ERUS-ERS1", "NCTU")]
	[InlineData("", "ab-cd12-34efgh56", "IC")]
	[InlineData("ABCD-1234-EFGH", "abcd1234efgh", "CUBU")]
	[InlineData("LAUN-CHGO-LD50", "LAUN-CHGO-LD30", "CUA")]
	[InlineData("-", "ONLY-ONEU-SER1", "CUA")]
	[InlineData("", "MAIN-TENA-NCE1", null)]
	public void CouponErrorToasts(string before, string code, string key)
	{
		var host = Main();
		if (before == "-")
			Harness.Server.Answer("/CouponCheck?uid=another&code=" + code);
		else if (before != "")
			Singleton<CouponManager>.Instance.CouponCheck(before);
		Player.Frame();
		Harness.Run("tap couponClick");
		Harness.Run("tap okBtnClicked " + code);
		Assert.Equal(key == null ? Text("DEFAULT_ERROR") + ".(MT)" : Text(key), Toast());
		Assert.Equal(300, host.Gold());
	}

	// The pre-order costume: bought and worn with 3000 gold, or 3000 gold and its price when owned.
	[Theory]
	[InlineData(false, 3300)]
	[InlineData(true, 6300)]
	public void CouponPreorderCostume(bool owned, int gold)
	{
		var host = Main();
		if (owned)
			DataTable.Instance.ItemBuyList.addItem("110002");
		Harness.Run("tap couponClick");
		Harness.Run("tap okBtnClicked PREORDERGIFT");
		Harness.Run("wait 1");
		Assert.Equal(gold, host.Gold());
		Assert.True(DataTable.Instance.ItemBuyList.ContainsItem("110002"));
		Assert.Equal(owned ? "110001" : "110002", DataTable.Instance.ItemEquipData[0]);
		Assert.Equal(owned ? "couponrewardpopup(Clone)" : "gLookChangePopUp", Top(host));
	}

	// Offline, or with no user id (and the server's answer to that, NEU), the coupon is refused with a toast.
	[Fact]
	public void CouponOfflineAndNoUserId()
	{
		Main();
		Player.Offline = true;
		Harness.Run("tap couponClick");
		Harness.Run("tap okBtnClicked ABCD-1234-EFGH");
		Assert.Equal(Text("COUPON_NETWORK_ERROR"), Toast());
		var host = Main(configure: h => Player.Offline = true);
		Player.Offline = false;
		Harness.Run("tap couponClick");
		Harness.Run("tap okBtnClicked ABCD-1234-EFGH");
		Assert.Equal(Text("COUPON_ERROR_1"), Toast());
		Singleton<CouponManager>.Instance.CouponCheck("ABCD-1234-EFGH");
		Player.Frame();
		Assert.Equal(Text("NEU"), Toast());
		Assert.Equal(0, host.Gold());
	}

	// J23: gold gained and spent is saved and shown in the top bar; with too little gold nothing is bought and
	// the gold packs are offered.
	[Fact]
	public void GoldSavedShownAndTooLittleDoesNotBuy()
	{
		var host = Main();
		bool bought = false;
		MasterPopUpManager.Instance.openItembuycheckpopup("110003", () => bought = true);
		Harness.Run("tap buyBtnClick");
		Assert.False(bought);
		Assert.Equal(Text("NOT_ENOUGH_GOLD"), Toast());
		Assert.True(UnityEngine.Object.FindObjectOfType<goldchargepopup>().IAPGoldBtn[0].gameObject.activeInHierarchy);
		GoldManager.gainGold(10000);
		Assert.Equal("10300", MasterPopUpManager.Instance.goldLabel.text);
		MasterPopUpManager.Instance.openItembuycheckpopup("110003", () => bought = true);
		Harness.Run("tap buyBtnClick");
		Assert.True(bought);
		Assert.Equal("9300", MasterPopUpManager.Instance.goldLabel.text);
		Assert.Equal(9300, Main(true).Gold());
	}
}
