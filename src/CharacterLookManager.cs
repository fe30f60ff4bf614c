using UnityEngine;

/// <summary>
/// Dresses a character (chIdx: 0 heroine, 1..5 boys) in a look and keeps the saved equip data.
/// </summary>
public class CharacterLookManager : Singleton<CharacterLookManager> {

	/// <summary>
	/// Saves itemID as chIdx's worn look unless save is false (a preview), then dresses every
	/// character of chIdx that is not a preview copy. An empty itemID takes the look off.
	/// </summary>
	public void lookChangeByID(int chIdx, string itemID, bool save = true) {
		if (save)
			Singleton<DataTable>.Instance.ItemEquipData[chIdx] = itemID;

		EquipCharacter.live.RemoveAll(ch => ch == null);
		foreach (EquipCharacter ch in EquipCharacter.live) {
			if (ch.chIdx == chIdx && !ch.isPreview)
				ch.EquipLook(itemID);
		}
	}
}
