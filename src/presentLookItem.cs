/*
 * List entry for a present look: SetItem keeps the PresentLookMetaData, passes its item to the
 * base SetItem, and shows its icon sprite.
 */
using UnityEngine;

public class presentLookItem : EquipItemManager {

    private ShopManager.PresentLookMetaData itemInfo;

    public UISprite itemIcon;

    public ShopManager.PresentLookMetaData ItemInfo
    {
        get
        {
            return itemInfo;
        }
    }

    public void SetItem(ShopManager.PresentLookMetaData item)
    {
        this.itemInfo = item;
        this.SetItem(item.item);
        itemIcon.spriteName = item.field.IconImage;
    }

}
