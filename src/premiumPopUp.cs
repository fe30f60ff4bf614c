using UnityEngine;
using SaveDataType;

/// <summary>
/// Premium pack sale popup. The pack is the list itemIDs (set in the prefab or scene); the room
/// offers it only while something of it is on sale and not yet bought, and the player has not ticked
/// "don't show again" (saved per popup object name).
/// </summary>
public class premiumPopUp : mLayer {
	public string[] itemIDs = new string[0];

	/// <summary>
	/// The tick shown on the "don't show again" box.
	/// </summary>
	public GameObject checkMark;

	string checkKey {
		get { return "premiumPopUpCheck_" + name; }
	}

	/// <summary>
	/// Every item of the pack is bought (true for an empty pack).
	/// </summary>
	public bool isAllSoldOut {
		get {
			foreach (string id in itemIDs) {
				if (!Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(id)) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// No item of the pack is in the shop catalogue.
	/// </summary>
	public bool isAllNotSale {
		get {
			foreach (string id in itemIDs) {
				if (Singleton<ShopManager>.Instance.getItemData(id) != null) {
					return false;
				}
			}
			return true;
		}
	}

	public bool isBoxChecked {
		get { return MD5Prefs.mHasKey(checkKey); }
	}

	public override void StartLayer() {
		checkMark.SetActive(isBoxChecked);
		base.StartLayer();
	}

	/// <summary>
	/// Ticks or clears "don't show again".
	/// </summary>
	public void checkBoxClick() {
		if (isBoxChecked) {
			MD5Prefs.mDeleteKey(checkKey);
		} else {
			MD5Prefs.mSetInt(checkKey, 1);
		}
		checkMark.SetActive(isBoxChecked);
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}
}
