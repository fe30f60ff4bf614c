/*
 * One shop row selling an answer item. setItem fills the labels and sets the button state, and a
 * buy tap spends gold through GoldManager with Buy as the callback that records ownership.
 */
using UnityEngine;

public class answerItem : MonoBehaviour {

	ShopManager.AnswerMetaData	itemData;

	public UILabel		nameLabel;
	public UILabel 		priceLabel;
	public UISprite 	iconSprite;
	public ItemButtonManager button;
	public UIButton 	buyBtn;

	public void setItem(ShopManager.AnswerMetaData metaData){
		itemData = metaData;

		nameLabel.text 	= itemData.item.name;
		priceLabel.text = itemData.item.price.ToString ();
		// targetChIdx is zero-based, so index 0 shows sprite popup_c_picture1.
		iconSprite.spriteName = "popup_c_picture" + (itemData.field.targetChIdx+1);

		// A lock outranks ownership: a locked character's item shows NotSale even after it is
		// bought.
		if (Singleton<DataTable>.Instance.IsCharacterLock [itemData.field.targetChIdx]) {
			button.setBtnState(EquipItemManager.ItemState.NotSale);
		} else if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem (itemData.field.ID)) {
			button.setBtnState(EquipItemManager.ItemState.Equip);
		} else {
			button.setBtnState(EquipItemManager.ItemState.Sale);
		}
		// Added once however often the row is set up again, so one tap buys once.
		EventDelegate.Add (buyBtn.onClick, buyBtnClick);
	}

	public void buyBtnClick(){
		int price = int.Parse(itemData.item.price);
		GoldManager.loseGold (price, Buy, true);
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	void Buy(){
		// Ownership is keyed by field.ID, while Adjust is sent item.ID.
		Singleton<DataTable>.Instance.ItemBuyList.addItem (itemData.field.ID);
		button.setBtnState(EquipItemManager.ItemState.Equip);
		Singleton<AdjustManager>.Instance.SendAdjustItem (itemData.item.ID);
	}
}
