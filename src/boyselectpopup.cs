/// <summary>
/// Adds an enter button to the date-select lock popup. setBoyselectpopup stores the enter callback
/// and fills the inherited speech bubble, picture and message. enterBtnClick runs that callback if
/// one is set and plays the button sound.
/// </summary>
public class boyselectpopup : dateselectlockpopup
{
    EventDelegate.Callback _OnEnter;
    #region producer
    public void setBoyselectpopup(string charMent, string imgName, string ment, EventDelegate.Callback OnEnter)
    {
        _OnEnter = OnEnter;
        setDateselectlockpopup(charMent, imgName, ment);
    }
    #endregion
    #region user button event methods
    public void enterBtnClick()
    {
        if (_OnEnter != null)
        {
            _OnEnter();
        }
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }
    #endregion
}
