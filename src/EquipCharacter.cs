using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A character that wears looks. When it first wakes it puts on the saved look of its chIdx,
/// unless it is a preview copy or already dressed; a copy of a Resources/character/prefab/ prefab
/// takes its chIdx from the prefab name (DataTable.chPrefabName).
/// </summary>
public class EquipCharacter : MonoBehaviour {

	/// <summary>
	/// Every character that has woken and is not destroyed, shown or hidden.
	/// </summary>
	public static List<EquipCharacter> live = new List<EquipCharacter>();

	public int chIdx;
	public bool isPreview;
	public GameObject eyelid;
	public UISprite cloth;

	private string lookID;

	void Awake() {
		live.Add(this);
		int idx = System.Array.IndexOf(DataTable.chPrefabName, name.Replace("(Clone)", ""));
		if (idx >= 0)
			chIdx = idx;
		// Characters after the boys (D1) have no look slot.
		if (lookID == null && !isPreview && chIdx < (int)Chidx.D1)
			EquipLook(Singleton<DataTable>.Instance.ItemEquipData[chIdx]);
	}

	void OnDestroy() {
		live.Remove(this);
	}

	/// <summary>
	/// Puts on the look itemID; empty shows no outfit.
	/// </summary>
	public void EquipLook(string itemID) {
		lookID = itemID;
		cloth.spriteName = itemID;
		cloth.gameObject.SetActive(!string.IsNullOrEmpty(itemID));
	}
}
