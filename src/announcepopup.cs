/// <summary>
/// Typewriter announcement popup that steps through an array of messages. setAnnouncepopup must
/// supply the array before StartLayer, which hooks the typing-finished callback, records the
/// label's default delay and shows the first message. Each touch skips the typing in progress or,
/// once typing has ended, advances. After the last message the optional end callback runs once and
/// the layer ends.
/// </summary>
public class announcepopup : mLayer
{
    public NAsoft_HTE.HTE_forInspector typingLabel;
    public string[] ments;

    bool isTyping = false;
    /// <summary>
    /// -1 means nothing shown yet; nextMent increments before indexing, so the first message is
    /// index 0.
    /// </summary>
    int step = -1;
    float defaultTypDelay = 0.05f;

    EventDelegate.Callback _OnEndLayer;
    int maxStep { get { return ments.Length - 1; } }

    public override void StartLayer()
    {
        typingLabel.OnEndTyping = OnEndTyping;
        defaultTypDelay = typingLabel.delay;
        base.StartLayer();
        nextMent();
    }

    #region producer
    public void setAnnouncepopup(string[] message, EventDelegate.Callback OnEndLayer = null)
    {
        ments = message;
        _OnEndLayer = OnEndLayer;
    }
    #endregion
    void setMent(string ment)
    {
        isTyping = true;
        typingLabel.Set_Delay(defaultTypDelay);
        typingLabel.gameObject.SetActive(false);
        typingLabel.originString = ment;

        typingLabel.gameObject.SetActive(true);
    }

    void OnEndTyping()
    {
        isTyping = false;
    }

    public void screenTouch()
    {
        if (isTyping)
        {
            typingLabel.skip();
        }
        else
        {
            nextMent();
        }
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_touch);
    }

    void nextMent()
    {
        step++;
        // With three messages maxStep is 2; the fourth advance makes step 3, which is clamped back
        // to 2 before EndSteps.
        if (step > maxStep)
        {
            step = maxStep;
            EndSteps();
        }
        else
        {
            setMent(ments[step]);
        }
    }

    void EndSteps()
    {
        // Resetting step to -1 lets the next StartLayer begin again at the first message.
        step = -1;
        isTyping = false;
        if (_OnEndLayer != null)
        {
            _OnEndLayer.Invoke();
            _OnEndLayer = null;
        }
        EndLayer();
    }

}
