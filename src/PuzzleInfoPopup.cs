/// <summary>
/// Text-only info popup: setPuzzleInfoPopup fills the label and a screen touch ends the layer.
/// </summary>
public class PuzzleInfoPopup : mLayer
{
    public UILabel textLabel;

    #region producer
    public void setPuzzleInfoPopup(string text)
    {
        this.textLabel.text = text;
    }
    #endregion

    #region user button event methods
    public void touchScreen()
    {
        EndLayer();
    }
    #endregion
}
