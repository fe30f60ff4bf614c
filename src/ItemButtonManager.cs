using UnityEngine;

/// <summary>
/// The button set of an item: buy while on sale, equip when owned but not worn, the worn (unequip
/// or enter) button when worn, and the lock mark when not for sale.
/// </summary>
public class ItemButtonManager : MonoBehaviour {
	public UIButton buyBtn;
	public UIButton equipBtn;
	public UIButton UnEquipBtn;
	public GameObject lockMark;

	public void setBtnState(EquipItemManager.ItemState state) {
		buyBtn.gameObject.SetActive(state == EquipItemManager.ItemState.Sale);
		equipBtn.gameObject.SetActive(state == EquipItemManager.ItemState.UnEquipped);
		UnEquipBtn.gameObject.SetActive(state == EquipItemManager.ItemState.Equip);
		lockMark.SetActive(state == EquipItemManager.ItemState.NotSale);
	}
}
