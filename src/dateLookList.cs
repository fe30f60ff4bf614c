/*
 * A shop list of date looks. Init binds each dateLookItem to the ShopManager date-look data by
 * position, and buying goes through the nested Logic class: a confirm popup, then recording the
 * purchase and like points, the callbacks and a share popup. After a buy, equip or unequip,
 * ItemStateUpdate works out each item's state from the DataTable buy list and equip slot 0.
 * Logic.OnBuyEvent is static, so each enabled list subscribes in OnEnable and unsubscribes in
 * OnDisable. A purchase made through any Logic instance then refreshes every enabled list.
 */
using System.Linq;
using UnityEngine;

public class dateLookList: lookList
{
    private Logic logic;
	/// <summary>
	/// Awake and Init both create Logic only when it is missing, so the list works whichever runs
	/// first and an existing instance is kept.
	/// </summary>
	private void Awake(){
		if (logic == null) {
			logic = new Logic (SceneObj, Singleton<MasterPopUpManager>.Instance.gLookChangePopUp);
		}
	}
    protected override void OnEnable()
    {
        base.OnEnable();
        // The event is static, so purchases made by other Logic instances also refresh this list
        // while it is enabled; the matching removal in OnDisable stops a disabled list from being
        // called.
        Logic.OnBuyEvent += ItemStateUpdate;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        Logic.OnBuyEvent -= ItemStateUpdate;

    }

    public override void Init()
    {
        sharePopup = Singleton<MasterPopUpManager>.Instance.gLookChangePopUp;
        // Items are paired with dateLookData by index, so dateLookData must hold at least
        // items.Count entries in the same order. The cast assumes every entry of items is a
        // dateLookItem.
        for(int i = 0; i < items.Count; i++)
        {
            var item = items[i] as dateLookItem;
            item.SetItem(Singleton<ShopManager>.Instance.dateLookData[i]);
        }
		if (logic == null) {
			logic = new Logic (SceneObj, Singleton<MasterPopUpManager>.Instance.gLookChangePopUp);
		}
        // base.Init wires the item callbacks and runs ItemStateUpdate, so it comes after the items
        // have been given their data.
        base.Init();
    }

    public override void OnItemBuyBtnClick(EquipItemManager from)
    {
        base.OnItemBuyBtnClick(from);
        var item = from as dateLookItem;
        // The index is captured now so the equip that follows the purchase targets this item's
        // position.
        var idx = items.IndexOf(item);

        // The equip runs only from the success callback, after the player confirms in the
        // buy-check popup; buyProcess invokes it before raising OnBuyEvent.
        logic.BuyItem(item.ItemInfo, delegate {
            EquipItem(idx,item.ItemInfo.item.ID);
        });
    }

    protected override void EquipItem(int itemIdx, string itemID)
    {
        base.EquipItem(itemIdx, itemID);
        // Changes look slot 0 on the character; ItemStateUpdate then reads ItemEquipData[0] to
        // decide which item shows as equipped.
        Singleton<CharacterLookManager>.Instance.lookChangeByID(0, itemID, true);

        ItemStateUpdate();
    }

    public override void OnItemUnEquipBtnClick(EquipItemManager from)
    {
        base.OnItemUnEquipBtnClick(from);
        var item = from as dateLookItem;
        var idx = items.IndexOf(item);
        // Unequipping writes a fixed ID into slot 0 rather than clearing the slot.
        Singleton<CharacterLookManager>.Instance.lookChangeByID(0,"110001", true);

        ItemStateUpdate();
    }

    protected override void ItemStateUpdate()
    {
        base.ItemStateUpdate();

        // Items not in ItemBuyList become Sale. Owned items become Equip when their ID equals
        // ItemEquipData[0], otherwise UnEquipped. For example, with two owned items where one
        // matches slot 0, one shows Equip and the other UnEquipped.
        for (int i = 0; i < items.Count; i++)
        {
			string id = (string)items [i].ItemInfo.ID;
			if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(id))
            {
				if (id == Singleton<DataTable>.Instance.ItemEquipData [0]) {
					items[i].setItemState (EquipItemManager.ItemState.Equip);
				} else {
					items[i].setItemState (EquipItemManager.ItemState.UnEquipped);
				}
            }
            else
            {
                items[i].setItemState(EquipItemManager.ItemState.Sale);
            }
        }
    }

    protected override void setCloth(EquipItemManager from)
    {
        base.setCloth(from);

        // Preview applies the item ID to the preview object only, leaving the character's saved
        // look unchanged.
        previewObj.changeG1Look(from.ItemInfo.ID);
    }

    /// <summary>
    /// Holds the scene and the share popup used for layering, and does the purchase bookkeeping;
    /// BuyItems works from plain IDs, so it needs no list.
    /// </summary>
    public class Logic
    {
		public  BCScene _SceneObj;
		public lookchangesharepopup _sharePopup;
		public static event EventDelegate.Callback OnBuyEvent = null;
        public Logic(BCScene targetScene , lookchangesharepopup sharePopup)
        {
			_SceneObj = targetScene;
			_sharePopup = sharePopup;
        }

        public void BuyItem(ShopManager.DateLookMetaData itemData , EventDelegate.Callback OnBuy = null)
        {
			// Nothing is recorded until the buy-check popup runs this callback; if the popup never
			// calls it, the purchase does not happen.
			Singleton<MasterPopUpManager>.Instance.openItembuycheckpopup(itemData.field.ID , delegate
			{
				buyProcess(itemData,OnBuy);

			});
        }

		/// <summary>
		/// Order: add to the buy list, add like points, caller callback, OnBuyEvent, share popup,
		/// analytics. addPoint gets targetChIdx minus one, so a targetChIdx of 1 adds to index 0.
		/// </summary>
		public void buyProcess(ShopManager.DateLookMetaData itemData, EventDelegate.Callback OnBuy = null, bool isWait = false)
		{
			Singleton<DataTable>.Instance.ItemBuyList.addItem(itemData.field.ID);
			Singleton<DataTable>.Instance.BoyLikeScores.addPoint(itemData.field.targetChIdx - 1 , (int)itemData.field.likePoint);


			if (OnBuy != null)
			{
				OnBuy();
			}

			if (OnBuyEvent != null)
			{
				OnBuyEvent();

			}
			// isWait chooses AddWaitLayer over AddLayer for the share popup.
			openSharePopUp(0, itemData.item.ID , isWait);
			Singleton<AdjustManager>.Instance.SendAdjustItem (itemData.item.ID);
		}

        /// <summary>
        /// Bulk purchase with no confirm popup: each ID is recorded and reported separately, then
        /// the callbacks run once and the share popups are chained.
        /// </summary>
        public void BuyItems(string[] itemIDs,EventDelegate.Callback OnBuy = null)
        {
            for(int i = 0; i  < itemIDs.Length; i++)
            {
                var itemData = Singleton<ShopManager>.Instance.getDateLookData(itemIDs[i]);
                Singleton<DataTable>.Instance.ItemBuyList.addItem(itemData.item.ID);
                Singleton<DataTable>.Instance.BoyLikeScores.addPoint(itemData.field.targetChIdx - 1, (int)itemData.field.likePoint);
				Singleton<AdjustManager>.Instance.SendAdjustItem (itemData.item.ID);
            }
            if (OnBuy != null)
            {
                OnBuy();
            }

            if (OnBuyEvent != null)
            {
                OnBuyEvent();

            }

            // Shows one waiting share popup per purchased ID, in array order.
            openSharePopUpList(0, itemIDs);

        }

        private void openSharePopUp(int chIdx, string itemID, bool isWait = false)
        {
            _sharePopup.setLookchangesharepopup(chIdx, itemID);

			if (isWait) {
				_SceneObj.AddWaitLayer(_sharePopup);
			} else {
				_SceneObj.AddLayer(_sharePopup);
			}
        }

        private void openSharePopUpList(int chIdx, string[] itemIDs)
        {
            int UILayRef;

            
            UILayRef = _sharePopup.groupId;

            openWaitSharePopUp(chIdx, itemIDs);

        }

        /// <summary>
        /// Recursive chain: the callback handed to setLookchangesharepopup shows the next index.
        /// For two IDs: show 0, then 1, then idx 2 reaches EndProcess. An empty array goes straight
        /// to EndProcess. The character's look is changed before each popup, so it ends on the last
        /// ID.
        /// </summary>
        private void openWaitSharePopUp(int chIdx, string[] itemIDs, EventDelegate.Callback EndProcess = null,int idx =0)
        {
            if (idx < itemIDs.Length)
            {
                Singleton<CharacterLookManager>.Instance.lookChangeByID(chIdx, itemIDs[idx],true);
                _sharePopup.setLookchangesharepopup(chIdx, itemIDs[idx], delegate
                {
                    openWaitSharePopUp(chIdx, itemIDs, EndProcess , idx + 1);
                });

				_SceneObj.AddWaitLayer(_sharePopup);
            }
            else
            {
                if(EndProcess != null)
                {
                    EndProcess();
                }
                return;
            }
        }
    }
}
