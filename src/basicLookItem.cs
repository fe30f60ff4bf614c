/*
 * Shop row for a basic look. It keeps the full metadata, passes the shared item part to the base
 * row, and shows the charisma bonus and icon.
 */
using UnityEngine;

public class basicLookItem : EquipItemManager {
	
	private ShopManager.BasicLookMetaData				itemInfo;
	public 	UILabel 				charismaLabel;
	public 	UISprite 				Icon;

	public ShopManager.BasicLookMetaData ItemInfo{
		get{ return itemInfo; }
	}

	public void SetItem(ShopManager.BasicLookMetaData item){
		itemInfo = item;
		base.SetItem (item.item);
		string charisma = string.Format ("{0}+{1}", TransLanguageManager.Instance.getTranslateText ("CHARISMA"), item.field.charisma.ToString ());
		charismaLabel.text = charisma;
		Icon.spriteName = item.field.IconImage;
	}
}
