/// <summary>
/// Single-button notice popup: setOkPopUp sets the message, an optional callback and the button
/// text, then activates it. OKClick ends the layer, and Close runs the stored callback once before
/// clearing it.
/// </summary>
public class OkPopUpManager : mLayer
{
    public UILabel messageLabel;
    public UILabel btnLabel;

    private EventDelegate.Callback okDel;

    protected override void Close()
    {
        if (okDel != null)
        {
            okDel();
            okDel = null;
        }
        base.Close();
    }
    #region pruducer
    public void setOkPopUp(string mes, EventDelegate.Callback del = null, string btnText = "")
    {
        // An empty message keeps the label's current text.
        if (mes != string.Empty)
        {
            messageLabel.text = string.Format("[5F3212]{0}[-]", mes);
        }
        if (del != null)
        {
            okDel = del;
        }
        // An empty btnText shows the translated CONFIRM text.
        if (btnText != string.Empty)
        {
            btnLabel.text = btnText;
        }
        else
        {
            btnLabel.text = TransLanguageManager.Instance.getTranslateText("CONFIRM");
        }

        gameObject.SetActive(true);
    }
    #endregion



    #region user button event methods
    public void OKClick()
    {
        EndLayer();
    }
    #endregion
}
