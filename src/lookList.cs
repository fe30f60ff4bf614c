/*
 * Base class for a scrollable list of equippable look items. Init wires each item's buy, equip,
 * unequip and preview callbacks to virtual handlers, refreshes the item states and marks the list
 * initialized. Subclasses supply EquipItem, ItemStateUpdate and setCloth, whose base versions do
 * nothing. Preview is press-and-hold: press dresses the preview and plays previewOn, and release,
 * or disabling the list mid-press, closes it. OnEnable resets the scroll, refreshes states once
 * initialized and calls OnActive.
 */
using UnityEngine;
using System.Collections.Generic;

public class lookList : MonoBehaviour {

    public BCScene SceneObj;
    public lookchangesharepopup sharePopup;

    public previewManager previewObj;
    public GameObject previewDeActive;
    public Animator charAnim;
    public GameObject particle;

    public List<EquipItemManager> items;

    public UIScrollView scrollview;

    /// <summary>
    /// Called on every enable, including enables that happen before Init.
    /// </summary>
    public EventDelegate.Callback OnActive;

    /// <summary>
    /// Tracks an ongoing preview hold so OnDisable can close the preview if the list is hidden
    /// mid-press.
    /// </summary>
    bool isPress;
    bool isInit;


    protected virtual void OnEnable()
    {
        if(scrollview!=null)
			scrollview.ResetPosition ();
        // States are refreshed only after Init, since before that the items have no callbacks or
        // data.
        if (isInit)
        {
            ItemStateUpdate();
        }

        if(OnActive != null)
        {
            OnActive();
        }
    }

    protected virtual void OnDisable()
    {

        if (isPress)
        {
            isPress = false;
            ClosePreview();
        }
    }

    public virtual void Init()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].OnBuyBtnClick = OnItemBuyBtnClick;
            items[i].OnEquipBtnClick = OnItemEquipBtnClick;
            items[i].OnUnEquipBtnClick = OnItemUnEquipBtnClick;

            items[i].OnPreviewClick = OnItemPreviewClick;
            items[i].OnPreviewPress = OnItemPreviewPress;
            items[i].OnPreviewRelease = OnItemPreviewRelease;
        }

        ItemStateUpdate();

        isInit = true;
    }

    public virtual void OnItemBuyBtnClick(EquipItemManager from)
    {
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    public virtual void OnItemEquipBtnClick(EquipItemManager from)
    {
        // IndexOf returns -1 when the sender is not in items.
        var idx = items.IndexOf(from);
        EquipItem(idx ,from.ItemInfo.ID);
		// Turning the particle off and on again restarts it; the sound is played only when a
		// particle is assigned.
		if (particle != null) {
			particle.SetActive (false);
			particle.SetActive (true);
			AudioController.Play("03 look");
		}
    }

    protected virtual void EquipItem(int itemIdx, string itemID)
    {
        
    }

    public virtual void OnItemUnEquipBtnClick(EquipItemManager from)
    {
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    protected virtual void ItemStateUpdate()
    {

    }

    public virtual void OnItemPreviewClick(EquipItemManager from)
    {
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    public void OnItemPreviewPress(EquipItemManager from)
    {
        isPress = true;
        Debug.Log(previewObj.obj.gameObject.activeInHierarchy);
        // The preview is started only when the preview object is inactive; the button sound plays
        // either way.
        if (!previewObj.obj.gameObject.activeInHierarchy)
        {
            var item = from as EquipItemManager;

            setCloth(from);

            // ClosePreview acts only while the animator is in this state.
            charAnim.PlayInFixedTime("previewOn");
            if (previewDeActive != null)
            {
                previewDeActive.SetActive(false);
            }
        }
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    protected virtual void setCloth(EquipItemManager from)
    {

    }

    public void OnItemPreviewRelease(EquipItemManager from)
    {
        isPress = false;
        var item = from as EquipItemManager;
        ClosePreview();
    }

    private void ClosePreview()
    {

        // Acts only while the animator is in previewOn. While previewOn has not played through
        // (normalizedTime below 1), the Off trigger is set; otherwise previewOff plays directly. In
        // both cases previewDeActive comes back.
        var tInfo = charAnim.GetCurrentAnimatorStateInfo(0);

        if (tInfo.IsName("previewOn"))
        {
            var info = charAnim.GetCurrentAnimatorStateInfo(0);
            if (1f > info.normalizedTime)
            {
                charAnim.SetTrigger("Off");
            }
            else
            {
                charAnim.Play("previewOff");
            }
            if (previewDeActive != null)
            {
                previewDeActive.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the share popup as a normal layer, with no wait.
    /// </summary>
    protected void openSharePopUp(int chIdx, string itemID)
    {
        sharePopup.setLookchangesharepopup(chIdx, itemID);
        SceneObj.AddLayer(sharePopup);
    }
}
