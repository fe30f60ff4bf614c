/*
 * Special date selection popup tied to a purchasable look item. setDateselectsppopup sets up the
 * inherited enter popup and fills in a warning naming the item, along with its icon, name and
 * price. It then loads the target character's stand image and shows either the OK or the buy
 * button, depending on whether the item is already bought. Buying goes through dateLookList's
 * logic together with the stored share popup.
 */
using UnityEngine;

public class dateselectsppopup : boyselectpopup
{
    public UISprite itemicon;
    public UILabel itemName;
    public UILabel price;
    public UILabel warningLabel;
    public UI2DSprite standSprite;

    public GameObject okBtn;
    public GameObject buyBtn;
    lookchangesharepopup _sharepopup;

    ShopManager.DateLookMetaData _dateItem;

    #region producer
    public void setDateselectsppopup(ShopManager.DateLookMetaData dateItem, lookchangesharepopup sharepopup, string charMent, string imgName, string ment, EventDelegate.Callback OnEnter)
    {
        setBoyselectpopup(charMent, imgName, ment, OnEnter);

        {
            string ment1 = TransLanguageManager.Instance.getTranslateText("DATE_SELECT_POPUP_WARNING");
            // The translated warning template gets the item name in its first slot.
            warningLabel.text = string.Format(ment1, dateItem.item.name);
        }

        this._dateItem = dateItem;
        itemicon.spriteName = this._dateItem.field.IconImage;
        itemName.text = this._dateItem.item.name;
        price.text = this._dateItem.item.price.ToString();

        loadStandImg(this._dateItem.field.targetChIdx);

        // An item already in the buy list shows okBtn, any other item shows buyBtn.
        setBuyBtn(DataTable.Instance.ItemBuyList.ContainsItem(this._dateItem.item.ID));
        _sharepopup = sharepopup;
    }
    #endregion

    private void setBuyBtn(bool isBuy)
    {
        okBtn.SetActive(isBuy);
        buyBtn.SetActive(!isBuy);
    }

    /// <summary>
    /// chIdx indexes chStandName directly with no offset, so it must be a valid index into that
    /// table; 6 loads by bare name.
    /// </summary>
    private void loadStandImg(int chIdx)
    {
        if (chIdx == 6)
        {
            standSprite.sprite2D = Resources.Load<Sprite>(DataTable.chStandName[6]);
        }
        else
        {
            standSprite.sprite2D = Resources.Load<Sprite>("character/stand/" + DataTable.chStandName[chIdx]);
        }
        standSprite.MakePixelPerfect();
    }

    #region user button event methods
    public void buyBtnClick()
    {
        dateLookList.Logic dllogic = new dateLookList.Logic(BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>(), _sharepopup);
        // BuyItem receives buy as its callback, and the popup's own state changes only inside that
        // callback.
        dllogic.BuyItem(_dateItem, buy);

        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    private void buy()
    {
        // Applies the bought item's look, then swaps the buy button for the OK button.
        CharacterLookManager.Instance.lookChangeByID(0, _dateItem.item.ID);
        setBuyBtn(true);
    }
    #endregion
}
