/// <summary>
/// Shows a two-button confirm popup. setOkCancelPopUp fills the message and button labels, stores
/// the optional callbacks, hooks both buttons and activates the popup. A click copies the matching
/// callback into OnClose and ends the layer, and Close then runs that callback once and clears it.
/// </summary>
public class OkCancelPopUp : mLayer
{
    public UILabel message;

    public UIButton okBtn;
    public UIButton cancelBtn;

    public UILabel okBtnLabel;
    public UILabel cancelBtnLabel;

    public void setOkCancelPopUp(string mes, EventDelegate.Callback okDel, string okText = "", string cancelText = "", EventDelegate.Callback cancelDel = null)
    {
        if (mes != string.Empty)
        {
            // The message is wrapped in color markup; an empty message keeps the label's current
            // text.
            message.text = string.Format("[5F3212]{0}[-]", mes);
        }

        // An empty okText falls back to the translated CONFIRM text; the cancel label is optional
        // and gets CANCEL the same way.
        okBtnLabel.text = okText != string.Empty ? okText : TransLanguageManager.Instance.getTranslateText("CONFIRM");
        if (cancelBtnLabel != null)
        {
            cancelBtnLabel.text = cancelText != string.Empty ? cancelText : TransLanguageManager.Instance.getTranslateText("CANCEL");
        }

        if (okDel != null)
        {
            OnOk = okDel;
        }
        okBtn.onClick.Add(new EventDelegate(Ok));

        if (cancelDel != null)
        {
            OnCancel = cancelDel;
        }
        cancelBtn.onClick.Add(new EventDelegate(Cancel));

        gameObject.SetActive(true);
    }

    private EventDelegate.Callback OnCancel;
    private EventDelegate.Callback OnOk;
    private EventDelegate.Callback OnClose;

    protected override void Close()
    {
        if (OnClose != null)
        {
            OnClose();
            OnClose = null;
        }
        // Both buttons are cleared, so setting this popup up again adds each handler once.
        okBtn.onClick.Clear();
        cancelBtn.onClick.Clear();
        base.Close();
    }

    /// <summary>
    /// Ok does not run the callback itself: it only arms OnClose, which Close invokes and then
    /// clears.
    /// </summary>
    public void Ok()
    {
        if (OnOk != null)
        {
            OnClose = OnOk;
        }

        EndLayer();
    }

    public void Cancel()
    {
        if (OnCancel != null)
        {
            OnClose = OnCancel;
        }

        EndLayer();
    }


}
