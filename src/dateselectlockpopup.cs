/// <summary>
/// Adds a character speech bubble to the lock popup, setting the picture and message through
/// setBoyselectlockpopup first.
/// </summary>
public class dateselectlockpopup : boyselectlockpopup
{
    public UILabel mentbubble;
    #region producer
    public void setDateselectlockpopup(string charMent, string imgName, string ment)
    {
        setBoyselectlockpopup(imgName, ment);
        mentbubble.text = charMent;
    }
    #endregion

}
