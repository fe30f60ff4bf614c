/*
 * Lists present look items for purchase and equipping, and changes the target character's look
 * when one is equipped or unequipped. Buying goes through the nested Logic: a confirmation popup,
 * then buyProcess records the item, raises the static OnBuyItem event and opens the share popup.
 * While this list is enabled, it handles that event by equipping the bought item with isShare set.
 * That flag suppresses its own look-change popup, since the share popup is already open.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class presentLookList : lookList
{
	public lookchangesharepopup lookChangePopup;
	public Transform prevObj;
	private Logic logic;
	/// <summary>
	/// One-shot flag that stops equip or unequip from opening the look-change popup; it is cleared
	/// when consumed.
	/// </summary>
	private bool isShare = false;

	private void Awake ()
	{
		if (logic == null)
			logic = new Logic (SceneObj, Singleton<MasterPopUpManager>.Instance.bLookChangePopUp);
	}

	private void OnEnable()
	{
		Logic.OnBuyItem += OnItemBuy;
	}

	private void OnDisable()
	{
		Logic.OnBuyItem -= OnItemBuy;
	}
	
	public override void Init ()
	{
		for (int i = 0; i < items.Count; i++) {
			presentLookItem obj = items [i] as presentLookItem;
			// Items are paired with presentLookData by position, so both lists must share order
			// and presentLookData must be at least as long.
			obj.SetItem(Singleton<ShopManager>.Instance.presentLookData[i]);
		}

		// Builds Logic here only when Awake has not, using this list's own share popup.
		if (logic == null)
			logic = new Logic (SceneObj, sharePopup);

		base.Init ();
	}
	
	protected override void ItemStateUpdate ()
	{
		base.ItemStateUpdate ();
		
		for (int i = 0; i < items.Count; i++) {
			presentLookItem obj = items[i] as presentLookItem;
			
			string itemID = obj.ItemInfo.field.ID;
			
			if(Singleton<DataTable>.Instance.ItemBuyList.ContainsItem (itemID)) {
				// Bought items show Equip when they are the equipped item for their target
				// character, otherwise UnEquipped; unbought items show Sale.
				if(itemID == Singleton<DataTable>.Instance.ItemEquipData [obj.ItemInfo.field.targetChIdx]){
					items[i].setItemState(EquipItemManager.ItemState.Equip);
				}
				else {
					items[i].setItemState(EquipItemManager.ItemState.UnEquipped);
				}
			}
			else {
				items[i].setItemState(EquipItemManager.ItemState.Sale);
			}
		}
	}
	
	
	public override void OnItemBuyBtnClick (EquipItemManager from)
	{
		base.OnItemBuyBtnClick (from);
		
		presentLookItem obj = from as presentLookItem;
		
		logic.BuyItem (obj.ItemInfo);	
	}

	void OnItemBuy(string itemID)
	{
		isShare = true;
		int idx = -1;
		
		for (int i = 0; i < items.Count; i++)
		{
			// When IDs repeat, the last match wins.
			if(items[i].ItemInfo.ID == itemID)
				idx = i;
		}
		
		// A purchase from another screen may name an item not in this list; equipping then stops
		// after logging, and the flag is dropped so the next manual change still shows its popup.
		if(idx < 0)
		{
			Debug.LogError("[lego] presentLookList OnItemBuy Can't find item. itemID : " + itemID);
			isShare = false;
			return;
		}
		
		EquipItem(idx, itemID);
	}
	
	protected override void EquipItem(int itemIdx, string itemID)
	{
		base.EquipItem (itemIdx, itemID);

		presentLookItem obj = items [itemIdx] as presentLookItem;
		
		Singleton<CharacterLookManager>.Instance.lookChangeByID(obj.ItemInfo.field.targetChIdx, itemID);
		
		items [itemIdx].setItemState (EquipItemManager.ItemState.Equip);

		if (!isShare) {
			popLookChange(obj.ItemInfo.field.targetChIdx, itemID);
		} else {
			isShare = false;
		}
	}
	
	public override void OnItemUnEquipBtnClick (EquipItemManager from)
	{
		base.OnItemUnEquipBtnClick (from);
		
		presentLookItem obj = from as presentLookItem;
		
		int index = items.IndexOf (obj);
		
		// An empty ID clears the target character's look.
		Singleton<CharacterLookManager>.Instance.lookChangeByID(obj.ItemInfo.field.targetChIdx, string.Empty);
		
		items [index].setItemState (EquipItemManager.ItemState.UnEquipped);

		if (!isShare) {
			popLookChange(obj.ItemInfo.field.targetChIdx, string.Empty);
		} else {
			isShare = false;
		}
	}
	
	protected override void setCloth(EquipItemManager from)
	{
		base.setCloth (from);
		
		// Resets the preview's rotation before loading the selected look.
		prevObj.localRotation = Quaternion.identity;
		
		presentLookItem obj = from as presentLookItem;
		
		previewObj.loadCharacter(obj.ItemInfo.field.targetChIdx, from.ItemInfo.ID);
	}
	
	void popLookChange(int chIdx, string itemID)
	{
		lookChangePopup.setLookchangesharepopup(chIdx, itemID);
		SceneObj.AddLayer(lookChangePopup);
	}

	public class Logic {
		public delegate void itemBuyDel(string itemID);

		private static event itemBuyDel buy;
		public static event itemBuyDel OnBuyItem { 
			add{
				itemBuyDel tmp;
				
				do{
					// Lock-free add: retries until no other thread has replaced the delegate
					// between the read and the swap.
					tmp = buy;
				} while(System.Threading.Interlocked.CompareExchange <itemBuyDel>(ref buy, (itemBuyDel)System.Delegate.Combine(tmp, value), tmp) != tmp);
			}
			
			remove{
				itemBuyDel tmp;
				
				do{
					tmp = buy;
				} while(System.Threading.Interlocked.CompareExchange <itemBuyDel>(ref buy, (itemBuyDel)System.Delegate.Remove(tmp, value), tmp) != tmp);
			}
		}

		public BCScene _SceneObj;
		public lookchangesharepopup _sharePopup;

		public Logic(BCScene targetScene, lookchangesharepopup sharePopup)
		{
			_SceneObj = targetScene;
			_sharePopup = sharePopup;
		}

		public void BuyItem(ShopManager.PresentLookMetaData itemData, EventDelegate.Callback OnBuy = null)
		{
			// The purchase runs only from the confirmation callback.
			Singleton<MasterPopUpManager>.Instance.openItembuycheckpopup(itemData.field.ID, delegate {
				buyProcess(itemData, OnBuy);
			});
		}
		
		public void buyProcess(ShopManager.PresentLookMetaData itemData, EventDelegate.Callback OnBuy = null, bool isWait = false)
		{
			// Records the purchase before OnBuy and the event listeners run.
			Singleton<DataTable>.Instance.ItemBuyList.addItem(itemData.field.ID);
			
			if(OnBuy != null)
				OnBuy();
			
			// Lists subscribed through OnBuyItem receive the item ID here.
			if(buy != null)
				buy(itemData.item.ID);
			
			openSharePopUp(itemData.field.targetChIdx, itemData.item.ID, isWait);

			//Adjust Tracking
			Singleton<AdjustManager>.Instance.SendAdjustItem(itemData.item.ID);
		}

		void openSharePopUp(int chIdx, string itemID, bool isWait = false)
		{
			_sharePopup.setLookchangesharepopup(chIdx, itemID);

			// When isWait is set, the popup goes through AddWaitLayer instead of AddLayer.
			if(isWait)
				_SceneObj.AddWaitLayer(_sharePopup);
			else
				_SceneObj.AddLayer(_sharePopup);
		}
	}
}
