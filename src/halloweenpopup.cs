/// <summary>
/// Popup whose only setup call puts the given text in its message label.
/// </summary>
public class halloweenpopup : mLayer
{
    public UILabel message;
    #region producer
    public void setHalloweenpopup(string text)
    {
        this.message.text = text;
    }
    #endregion
}
