/*
 * A look-list item with extra tutorial equip and unequip buttons; each click hands this item to a
 * callback set by the list, then plays the button sound.
 */
using UnityEngine;

public class tutorialLookItem : basicLookItem {

    public ItemButtonManager TutorialBtn;
    public EquipItemManager.BtnEvent OnTutorialEquipClick;
    public EquipItemManager.BtnEvent OnTutorialUnEquipClick;

    public void TutorialEquipBtnClicked(){
        // The callbacks may be unset; the sound plays either way.
        if(OnTutorialEquipClick != null){
            OnTutorialEquipClick(this);
        }
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    public void TutorialUnEquipBtnClicked(){
        if(OnTutorialUnEquipClick != null){
            OnTutorialUnEquipClick(this);
        }
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    /// <summary>
    /// Sets only the tutorial button's state, not the item's main state.
    /// </summary>
    public void setTutorialItemState(EquipItemManager.ItemState state){
        TutorialBtn.setBtnState (state);
    }
}
