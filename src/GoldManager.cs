using SaveDataType;

/// <summary>
/// The player's gold: saved through MD5Prefs on every change, and the top bar is refreshed after
/// it.
/// </summary>
public class GoldManager
{
	private const string goldKey = "GOLD";

	/// <summary>
	/// Read from storage each time, so a data clear shows at once.
	/// </summary>
	public static int Gold {
		get { return MD5Prefs.mHasKey (goldKey) ? MD5Prefs.mGetInt (goldKey) : 0; }
		private set {
			MD5Prefs.mSetInt (goldKey, value);
			Singleton<MasterPopUpManager>.Instance.updateGold ();
		}
	}

	/// <summary>
	/// The callers' flag changes nothing: the gold is saved and shown either way.
	/// </summary>
	public static void gainGold (int amount, bool flag = false)
	{
		Gold += amount;
	}

	/// <summary>
	/// Only with enough gold is the price taken and onSuccess run. Otherwise, with isNotice, the
	/// player is told and offered the gold charge popup.
	/// </summary>
	public static void loseGold (int price, EventDelegate.Callback onSuccess, bool isNotice)
	{
		if (Gold < price) {
			if (isNotice) {
				Singleton<MasterPopUpManager>.Instance.openToastpopup (TransLanguageManager.Instance.getTranslateText ("NOT_ENOUGH_GOLD"));
				Singleton<MasterPopUpManager>.Instance.openGoldchargepopup (0);
			}
			return;
		}

		Gold -= price;

		if (onSuccess != null)
			onSuccess ();
	}
}
