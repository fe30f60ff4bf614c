/*
 * Date result popup built on the single-button notice: it passes the message and OK callback to
 * setOkPopUp, then shows the character's stand image, optional line, title and gained like points.
 * The second overload unpacks a DateResult record into the first.
 */
using UnityEngine;

public class dateresultpopup : OkPopUpManager
{
    public UILabel titleLabel;
    public UILabel likePointLabel;
    public UI2DSprite chImg;
    public UILabel ment;
    int _bIdx;

    #region producer
    public void setDateresultpopup(int bIdx, string ment, string message, string title, int likePoint, EventDelegate.Callback OnOkClick = null)
    {
        setOkPopUp(message, OnOkClick);
        _bIdx = bIdx;
        // Stand names are offset by one from the character index, so bIdx 0 uses chStandName[1];
        // an index outside the table skips the image.
        int standIdx = bIdx + 1;
        if ((standIdx) >= 0 && (standIdx) < DataTable.chStandName.Length)
        {
            string standName = DataTable.chStandName[standIdx];

            // Entry 6 is loaded by its bare name, every other entry from under character/stand/.
            string path = standIdx == 6 ? standName : "character/stand/" + standName;
            chImg.sprite2D = Resources.Load<Sprite>(path);
            chImg.MakePixelPerfect();
        }
        if (ment != string.Empty)
        {
            this.ment.text = ment;
        }
        titleLabel.text = title;
        // A likePoint of 15 becomes the text "+ 15".
        likePointLabel.text = string.Concat("+ ", likePoint);
    }
    public void setDateresultpopup(mClass.DateResult metaData, EventDelegate.Callback OnOkClick = null)
    {
        setDateresultpopup(metaData.bIdx, metaData.ment, metaData.message, metaData.title, metaData.likePoint, OnOkClick);
    }
    #endregion
}
