using UnityEngine;

/// <summary>
/// Persistent root of the game: boots it (server time fetch, first scene) and pays what the ad and
/// billing plug-ins report: a paid gold pack and a finished reward video.
/// </summary>
public class baseManager : MonoBehaviour {

	/// <summary>
	/// Store page of the game, put in share posts and opened for the review prompt.
	/// </summary>
	public const string Shared_URL = "https://store.example/apps/studio_game";

	const int videoRewardGold = 300;

	static readonly string[] IAPProducts = { "phantom_global_3", "phantom_global_5", "phantom_global_10" };
	static readonly int[] IAPGold = { 30000, 50000, 100000 };

	public static void ActiveBanner(bool active) {
		Singleton<baseObj>.Instance.bannerObj.SetActive(active);
	}

	void OnEnable() {
		BecomeInappManager.InappPurchaseSucceeded += OnPurchased;
		BecomeVideoAds.BecomeVideoAdsFinished += OnVideoFinished;
	}

	void OnDisable() {
		BecomeInappManager.InappPurchaseSucceeded -= OnPurchased;
		BecomeVideoAds.BecomeVideoAdsFinished -= OnVideoFinished;
	}

	void Start() {
		Singleton<TimeManager>.Instance.startGetServerTime();
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.permission.ToString());
	}

	/// <summary>
	/// Grants the gold of the pack bought in the gold charge popup and reports the sale.
	/// </summary>
	void OnPurchased(BecomeInappManager.Product product) {
		int idx = System.Array.IndexOf(IAPProducts, product.product_id);
		if (idx >= 0) {
			GoldManager.gainGold(IAPGold[idx], true);
		}
		Singleton<AdjustManager>.Instance.SendAdjustIAP(product);
	}

	/// <summary>
	/// Subscribed before any gold charge popup, so the count is raised before the popup's label shows
	/// it. The time kept lets the popup reset the count on a new day.
	/// </summary>
	void OnVideoFinished() {
		GoldManager.gainGold(videoRewardGold, true);
		Singleton<DataTable>.Instance.VideoCount.data++;
		Singleton<DataTable>.Instance.VideoTime.data = Singleton<TimeManager>.Instance.Now.ToString();
	}
}
