/*
 * Confirm-or-cancel date selection popup. It sets the message and OK callback through
 * setOkCancelPopUp, which leaves the default button labels and no cancel callback, then shows the
 * character's stand image and an optional line.
 */
using UnityEngine;

public class dateselectnmpopup : OkCancelPopUp
{
    public UI2DSprite chImg;
    public UILabel ment;

    int bIdx;

    #region producer
    public void setDateselectnmpopup(int bIdx, string ment, string message, EventDelegate.Callback OnOkClick = null)
    {
        setOkCancelPopUp(message, OnOkClick);
        this.bIdx = bIdx;
        // Stand entry bIdx + 1 is used, so bIdx 0 reads entry 1; entry 6 loads by bare name and an
        // out-of-range index skips the image.
        int standIdx = bIdx + 1;
        if ((standIdx) >= 0 && (standIdx) < DataTable.chStandName.Length)
        {
            string standName = DataTable.chStandName[standIdx];

            string path = standIdx == 6 ? standName : "character/stand/" + standName;
            chImg.sprite2D = Resources.Load<Sprite>(path);
            chImg.MakePixelPerfect();
        }
        if (ment != string.Empty)
        {
            this.ment.text = ment;
        }
    }

    #endregion
}
