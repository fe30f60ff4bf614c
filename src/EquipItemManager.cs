using UnityEngine;

/// <summary>
/// One item row of a look list: shows the item's name and price, its buttons for the state the
/// list gives it, and passes each button event to the list with this row.
/// </summary>
public class EquipItemManager : MonoBehaviour {

	public delegate void BtnEvent(EquipItemManager from);

	public enum ItemState {
		Sale,
		Equip,
		UnEquipped,
		NotSale
	}

	public BtnEvent OnBuyBtnClick;
	public BtnEvent OnEquipBtnClick;
	public BtnEvent OnUnEquipBtnClick;
	public BtnEvent OnPreviewClick;
	public BtnEvent OnPreviewPress;
	public BtnEvent OnPreviewRelease;

	public UILabel nameLabel;
	public UILabel priceLabel;
	public ItemButtonManager button;

	private ShopManager.ItemMetaData itemInfo;

	public ShopManager.ItemMetaData ItemInfo {
		get { return itemInfo; }
	}

	void Awake() {
		button.buyBtn.onClick.Add(new EventDelegate(BuyBtnClick));
		button.equipBtn.onClick.Add(new EventDelegate(EquipBtnClick));
		button.UnEquipBtn.onClick.Add(new EventDelegate(UnEquipBtnClick));
	}

	protected void SetItem(ShopManager.ItemMetaData item) {
		itemInfo = item;
		nameLabel.text = item.name;
		priceLabel.text = item.price;
	}

	public void setItemState(ItemState state) {
		button.setBtnState(state);
	}

	void Send(BtnEvent btnEvent) {
		if (btnEvent != null)
			btnEvent(this);
	}

	public void BuyBtnClick() {
		Send(OnBuyBtnClick);
	}

	public void EquipBtnClick() {
		Send(OnEquipBtnClick);
	}

	public void UnEquipBtnClick() {
		Send(OnUnEquipBtnClick);
	}

	/// <summary>
	/// NGUI press on the row: holding it previews the look, letting go ends the preview.
	/// </summary>
	public void OnPress(bool isPressed) {
		Send(isPressed ? OnPreviewPress : OnPreviewRelease);
	}
}
