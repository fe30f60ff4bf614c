/*
 * Drives a pick-one-of-five festival popup in which each slot is a character costume that can be
 * locked, bought or entered. setHalloweenselectpopup must run first: Init wires every slot's
 * buttons and sets its state, and it creates the Logic object that entering needs. Purchases go
 * through presentLookList.Logic, and the result comes back through its static OnBuyItem event,
 * which is subscribed only while this layer is enabled. Entering a slot records the choice in
 * DataTable and pushes the story scene. Giving up clears the same DataTable state without any
 * reward.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using mClass;

public class halloweenselectpopup : mLayer {
    public lookchangesharepopup sharePopup;

    public List<ItemButtonManager> items;
    public UILabel[] priceLabels;
    public UILabel[] names;
    public UISprite[] pictures;
    public GameObject[] locks;

    /// <summary>
    /// Indexed like the slots but sized to the whole presentLookData list; only purchasable slots
    /// are filled, so OnItemBuy can map a bought ID back to a slot.
    /// </summary>
    private ShopManager.PresentLookMetaData[] itemInfos;

    private Logic logic;

    private void OnEnable()
    {
        presentLookList.Logic.OnBuyItem += OnItemBuy;
    }

    private void OnDisable()
    {
        presentLookList.Logic.OnBuyItem -= OnItemBuy;
    }


    public void setHalloweenselectpopup(lookchangesharepopup sharePop) {
        sharePopup = sharePop;
        Init();
    }

    private void Init()
    { 
        logic = new Logic();
        method methodObj = new method();
        // The loop below indexes items, names, pictures, priceLabels, locks and presentLookData by
        // the same i, so those lists must line up and have at least items.Count entries.
        itemInfos = new ShopManager.PresentLookMetaData[Singleton<ShopManager>.Instance.presentLookData.Count];

        for (var i = 0; i < items.Count; i++)
        {
            // Slot keys are 1-based, so i = 0 reads "CHARACTER_NAME_1" and sprite
            // "popup_c_picture1".
            var count = i + 1;
            
            names[i].text = TransLanguageManager.Instance.getTranslateText("CHARACTER_NAME_"+count.ToString());
            pictures[i].spriteName = "popup_c_picture" + count;
            var buyBtn = items[i].buyBtn.GetComponent<UIButton>();
            // Handlers are bound by method name with the slot's ItemButtonManager as argument, so
            // renaming buyBtnClick or enterBtnClick breaks the binding silently.
            methodObj.setBtnEvent(buyBtn, this, "buyBtnClick", items[i], typeof(ItemButtonManager));

            var enterBtn = items[i].UnEquipBtn.GetComponent<UIButton>();
            methodObj.setBtnEvent(enterBtn, this, "enterBtnClick", items[i], typeof(ItemButtonManager));

            // A character lock wins over everything, including slot 4.
            if (Singleton<DataTable>.Instance.IsCharacterLock[i])
            {
                items[i].setBtnState(EquipItemManager.ItemState.NotSale);
                locks[i].SetActive(true);
            }
            else if (i == 4)
            {
                items[i].setBtnState(EquipItemManager.ItemState.Equip);
                locks[i].SetActive(false);
            }
            else
            {
                var item = Singleton<ShopManager>.Instance.presentLookData[i];
                
                itemInfos[i] = item;

                priceLabels[i].text = item.item.price.ToString();
                
                // Ownership is checked with field.ID, while OnItemBuy matches on item.ID.
                var bought = Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(item.field.ID); //이미 구매했는지
                
                if (bought)
                {
                    items[i].setBtnState(EquipItemManager.ItemState.Equip);
                    locks[i].SetActive(false);
                }
                else
                {
                    items[i].setBtnState(EquipItemManager.ItemState.Sale);
                    locks[i].SetActive(true);
                }
            }
        }
    }

    public void buyBtnClick(ItemButtonManager from)
    {
        // The slot index comes from the button's position in items and is then used directly into
        // presentLookData.
        int idx = items.IndexOf(from);

        ShopManager.PresentLookMetaData item = Singleton<ShopManager>.Instance.presentLookData[idx];

        // A fresh purchase helper is built on every click; this popup learns the outcome only
        // through OnItemBuy, not from the return of BuyItem.
        presentLookList.Logic logic = new presentLookList.Logic(BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>(), sharePopup);
        logic.BuyItem(item, null);
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    /// <summary>
    /// Because the event is static, it can report IDs that belong to no slot here; those reach the
    /// error branch.
    /// </summary>
    private void OnItemBuy(string itemID)
    {
        int buyedItemIdx = -1;

        for (int i = 0; i < itemInfos.Length; i++)
        {
            // Entries never filled in Init (slot 4, locked characters) are null and skipped.
            if (itemInfos[i] != null && itemInfos[i].item.ID == itemID)
            {
                // There is no break, so if two slots share an ID the last one wins.
                buyedItemIdx = i;
            }
        }

        if (buyedItemIdx < 0)
        {
            Debug.LogError("[dev] presentLookList OnItemBuy Can't find item. itemID : " + itemID);
            return;
        }

        items[buyedItemIdx].setBtnState(EquipItemManager.ItemState.Equip);
        locks[buyedItemIdx].SetActive(false);
    }

    public void enterBtnClick(ItemButtonManager from)
    {
        var idx = items.IndexOf(from);

        enter(idx);
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    void enter(int idx)
    {
        Debug.Log("enter : "+idx);

        // Writes the chosen slot into DataTable before the story starts, and the end-of-dialogue
        // handler deletes it again.
        Singleton<DataTable>.Instance.FlowState.data = 2;
        Singleton<DataTable>.Instance.StorySelect.data = idx; //뭘 선택했는지 알아야 스토리를 진행하지

        logic.goHalloweenStory(idx);

    }

    public void giveUpBtnClick()
    {
        Debug.Log("giveUp");

        Singleton<MasterPopUpManager>.Instance.openOkCancelPopUp(
            "\n탐정님, \n축제에 가지 않으실건가요?\n\n호감도와 특별한 스토리를 \n받을 수 없는데 괜찮아요?",
            giveUp, 
            "응...", 
            "참가할래");

        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    void giveUp()
    {
        // The state changes and the scene refresh run inside the fade callback, so they happen
        // behind the fade and not at click time.
        Singleton<baseObj>.Instance.fadeInOut(() =>
        {
            Singleton<DataTable>.Instance.IsFestivalDone.data = true; //갔다옴 끝
            Singleton<DataTable>.Instance.FlowState.delete(); //의미가 다름
            Singleton<DataTable>.Instance.StorySelect.delete();
            // SendMessage calls the current scene's Init so it rebuilds from the now-finished
            // festival state.
            BCSceneManager.Instance.CurrentScene().scene.SendMessage("Init");
            EndLayer();
        });
    }

    public class Logic{

        private List<DateResult> festivalResultData;

        public Logic()
        {
            // festival_result is indexed by slot number later, so its entries must be in slot
            // order: entry 2 serves slot 2.
            festivalResultData = XmlParser.Read<DateResult>(commonDataPath + "festival_result");
        }

        string commonDataPath
        {
            get
            {
                return TransLanguageManager.dataPath + "xml/data/festival/";
            }
        }

        public void goHalloweenStory(int idx)
        {
            if (idx != 4)
            {
                var item = Singleton<ShopManager>.Instance.presentLookData[idx];
                
                Singleton<CharacterLookManager>.Instance.lookChangeByID(item.field.targetChIdx, item.field.ID, true);
            }
            //변장한 코디로 스토리 보고
            
            DialogueManager.category = DialogueManager.FolderCategory.festival;
            // The file name is 1-based: idx 2 loads "festival3".
            DialogueManager.StoryXml = string.Format("festival{0}", idx + 1);

            //end일때 할일
            DialogueManager.OnEndDialogue += () => { 
                Singleton<DataTable>.Instance.IsFestivalDone.data = true; //갔다옴 끝
                Singleton<DataTable>.Instance.FlowState.delete(); //의미가 다름

                Singleton<DataTable>.Instance.StorySelect.delete();

                Singleton<DataTable>.Instance.BoyLikeScores.addPoint(idx, festivalResultData[idx].likePoint);
                
                Singleton<MasterPopUpManager>.Instance.openDateresultpopup(festivalResultData[idx]); //그 직후 결과창
            };
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.story.ToString());
        }
    }
}
