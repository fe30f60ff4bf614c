/// <summary>
/// Locked-selection popup that sets its picture sprite, resized pixel-perfect, and its message; an
/// empty image name or message leaves that part unchanged.
/// </summary>
public class boyselectlockpopup : mLayer
{
    public UISprite picture;
    public UILabel message;
    #region producer
    public void setBoyselectlockpopup(string imgName, string ment)
    {
        if (imgName != string.Empty)
        {
            picture.spriteName = imgName;
            picture.MakePixelPerfect();
        }

        if (ment != string.Empty)
        {
            message.text = ment;
        }
    }
    #endregion
}
