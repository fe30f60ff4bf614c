/*
 * Shows a date look shop entry: SetItem keeps the metadata, passes its item to the base SetItem,
 * then sets the target-character and icon sprites.
 */
using UnityEngine;

public class dateLookItem : EquipItemManager {
	ShopManager.DateLookMetaData itemInfo;
	public ShopManager.DateLookMetaData ItemInfo { 
		get { return itemInfo; }
	}

	public void SetItem(ShopManager.DateLookMetaData item){
		itemInfo = item;
		SetItem(item.item);

		int chIdx = item.field.targetChIdx;
		targetCh.spriteName = "p06_c_box_" + chIdx;
		itemIcon.spriteName = item.field.IconImage;
	}

	public UISprite targetCh;
	public UISprite itemIcon;
}
