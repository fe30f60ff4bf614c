/*
 * Album illustration viewer that passes the image and a touch callback to its Illust child,
 * toggles its button row on each screen touch, and lets the read button replay the story tied to
 * the illustration. The album type and character index stored by setAlbumillustpopup decide which
 * story logic readBtnClick starts.
 */
using UnityEngine;

public class albumillustpopup : mLayer
{
    public GameObject btns;
    public GameObject readBtn;
    public albumManager.AlbumType storyType = albumManager.AlbumType.SpecialDate;
    public Illust illust;
    public int boyIdx;
    string illustName = string.Empty;

    #region producer
    public void setAlbumillustpopup(string resName, albumManager.AlbumType type, int bIdx, GameObject[] deActives = null)
    {
        illustName = resName;
        storyType = type;
        boyIdx = bIdx;
        // OnScreenTouch is handed to Illust as its touch callback, and deActives is set after the
        // image.
        illust.setIllustPopUp(resName, OnScreenTouch, Illust.ResType.illust);
        illust.deActives = deActives;
    }
    #endregion

    #region user button event methods
    public void readBtnClick()
    {
        // SpecialDate opens the special date story and Ending opens the ending story for boyIdx,
        // both with isAlbum set; any other type only logs an error, and the button sound still
        // plays.
        switch (storyType)
        {
            case albumManager.AlbumType.SpecialDate:
                datemapManager.Logic dmLogic = new datemapManager.Logic();
                dmLogic.isAlbum = true;
                dmLogic.goDateStory(datemapManager.DateType.Special, boyIdx);
                break;
            case albumManager.AlbumType.Ending:
                boyselectManager.Logic bsLogic = new boyselectManager.Logic();
                bsLogic.isAlbum = true;
                bsLogic.goEndingStory(boyIdx);
                break;
            default:
                Debug.LogError("[dev] albumillustpopup readBtnClick storyType error. type : " + storyType.ToString());
                break;
        }
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }
    #endregion
    private void OnScreenTouch()
    {
        // Flipping activeSelf makes each touch alternately hide and show the buttons.
        bool isActive = btns.activeSelf;
        btns.SetActive(!isActive);
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_touch);
    }
}
