/*
 * Fills a purchase confirmation popup with one shop item's icon, name, price and detail, plus the
 * stat it grants, and then charges gold when the buy button is pressed. The public overload that
 * takes an item ID resolves the item type, copies the shared fields through the five-argument
 * overload, and chooses which stat widgets to show. The stored price and callback carry the state
 * from setup to buyBtnClick, so a setup overload must run before the button is used.
 */
using UnityEngine;

using mClass;

public class itembuycheckpopup : mLayer {
	public UISprite itemIcon;
	public UILabel itemName;
	public UILabel priceLabel;
    public UILabel detail;

    public UISprite chIcon;
    public GameObject heartObj;
    public GameObject charismaObj;
    public UILabel heartLabel;
    public UILabel charismaLabel;

    /// <summary>
    /// Kept so buyBtnClick charges the same amount the label shows.
    /// </summary>
    private int price;

    /// <summary>
    /// Invoked only on a completed purchase, just before the layer closes.
    /// </summary>
    private EventDelegate.Callback _OnClick;
   
    public void setItembuycheckpopup(string itemID, EventDelegate.Callback OnClick)
    {
        var itemData = Singleton<ShopManager>.Instance.getItemData(itemID);
        
        // Cast straight from the item data's number, so a value outside ITEMTYPE reaches the
        // default branch.
        ShopManager.ITEMTYPE itemType = (ShopManager.ITEMTYPE)itemData.itemType;

        switch (itemType)
        {
            // Basic looks grant charisma, so the heart and character icon are hidden.
            case ShopManager.ITEMTYPE.BasicLook:
                var bItemData = Singleton<ShopManager>.Instance.getBasicLookData(itemID);
                // int.Parse throws on a price string that is not plain integer text, before any
                // widget changes.
                setItembuycheckpopup(bItemData.field.IconImage, bItemData.item.name, int.Parse(bItemData.item.price), bItemData.item.detail, OnClick);
                heartObj.SetActive(false);
                chIcon.gameObject.SetActive(false);
                charismaObj.SetActive(true);
                charismaLabel.text = "+" + bItemData.field.charisma;
                break;
            // Date and present looks grant affection to one character, whose box sprite is chosen
            // by targetChIdx, e.g. index 3 gives "p06_c_box_3".
            case ShopManager.ITEMTYPE.DateLook:
                var dItemData = Singleton<ShopManager>.Instance.getDateLookData(itemID);
                setItembuycheckpopup(dItemData.field.IconImage, dItemData.item.name, int.Parse(dItemData.item.price), dItemData.item.detail, OnClick);
                heartObj.SetActive(true);
                chIcon.gameObject.SetActive(true);
                charismaObj.SetActive(false);
                chIcon.spriteName = "p06_c_box_" + dItemData.field.targetChIdx;
                heartLabel.text = "+" + dItemData.field.likePoint;
                break;
            case ShopManager.ITEMTYPE.PresentLook:
                var pItemData = Singleton<ShopManager>.Instance.getPresentLookData(itemID);
                setItembuycheckpopup(pItemData.field.IconImage, pItemData.item.name, int.Parse(pItemData.item.price), pItemData.item.detail, OnClick);
                heartObj.SetActive(true);
                chIcon.gameObject.SetActive(true);
                charismaObj.SetActive(false);
                chIcon.spriteName = "p06_c_box_" + pItemData.field.targetChIdx;
                heartLabel.text = "+" + pItemData.field.likePoint;
                break;
            default:
                // The popup keeps its earlier contents and callback in this case.
                Debug.LogError("[dev] setItemBuycheckpopup unsupported type.");
                break;
        }

    }


    /// <summary>
    /// These typed overloads only forward the shared fields and do not touch the stat widgets.
    /// </summary>
    void setItembuycheckpopup(ShopManager.BasicLookMetaData bItemData, EventDelegate.Callback OnClick)
    {
        setItembuycheckpopup(bItemData.field.IconImage, bItemData.item.name, int.Parse(bItemData.item.price), bItemData.item.detail, OnClick);
    }

    void setItembuycheckpopup(ShopManager.DateLookMetaData dItemData, EventDelegate.Callback OnClick)
    {
        setItembuycheckpopup(dItemData.field.IconImage, dItemData.item.name, int.Parse(dItemData.item.price), dItemData.item.detail, OnClick);
    }

    void setItembuycheckpopup(ShopManager.PresentLookMetaData pItemData, EventDelegate.Callback OnClick)
    {
        setItembuycheckpopup(pItemData.field.IconImage, pItemData.item.name, int.Parse(pItemData.item.price), pItemData.item.detail, OnClick);
    }

    public void setItembuycheckpopup(string iconName, string name,int price, string detail, EventDelegate.Callback OnClick)
	{
		itemIcon.spriteName = iconName;
		// Resizes the icon to the new sprite's native size, since icons may differ in size.
		itemIcon.MakePixelPerfect();
		itemName.text = name;
		this.price = price;
		priceLabel.text = price.ToString();
		this.detail.text = detail;
		_OnClick = OnClick;
	}

	public void buyBtnClick()
	{
		// buy is handed to loseGold as its callback, so the caller's callback and closing happen
		// only if loseGold invokes it; the sound plays either way.
		GoldManager.loseGold(price,buy,true);
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

	private void buy()
	{
		// A null callback still closes the popup.
		if(_OnClick != null)
			_OnClick();
		EndLayer();
    }
}
