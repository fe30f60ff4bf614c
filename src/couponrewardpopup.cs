/// <summary>
/// Reward popup that shows an item icon, a name and detail text wrapped in color markup, keeping
/// the current icon when the icon name is empty.
/// </summary>
public class couponrewardpopup : mLayer
{
    public UISprite itemIcon;
    public UILabel itemName;
    public UILabel detail;
    #region producer
    public void setCouponrewardpopup(string iconName, string name, string detail)
    {
        if (iconName != string.Empty)
        {
            itemIcon.spriteName = iconName;
            itemIcon.MakePixelPerfect();
        }

        itemName.text = name;
        this.detail.text = string.Format("[5F3212]{0}[-]", detail);

        // The coin sound plays only when the icon shown, new or kept, is gold_icon.
        if (itemIcon != null && itemIcon.spriteName == "gold_icon")
        {
            AudioController.Play("00 coin");
        }
    }
    #endregion
}
