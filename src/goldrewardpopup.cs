/// <summary>
/// Coupon reward popup with an extra tag label, which is set before the inherited icon, name and
/// detail.
/// </summary>
public class goldrewardpopup : couponrewardpopup
{
    public UILabel tagLabel;
    #region producer
    public void setGoldrewardpopup(string tag, string iconName, string itemName, string ment)
    {
        tagLabel.text = tag;
        setCouponrewardpopup(iconName, itemName, ment);
    }
    #endregion
}
