/*
 * Runs a shop list of basic looks. Init binds each list item to the basic look entry at the same
 * index. Buying goes through the nested Logic class, which records the purchase and raises a
 * static event. Item states are then rebuilt from the bought list and equipped slot 0.
 */
using UnityEngine;

public class basicLookList : lookList {
	protected Logic logic;
	
	void Awake(){
		if(logic == null){
			// Awake and Init both create Logic only when it is missing, so whichever runs first
			// builds it and the other keeps it.
			logic = new Logic(SceneObj, Singleton<MasterPopUpManager>.Instance.gLookChangePopUp);
		}
	}
	protected override void OnEnable ()
	{
		base.OnEnable ();
		// OnBuyEvent is static, so every enabled list refreshes on any purchase, and unsubscribing
		// in OnDisable keeps disabled lists from being called.
		Logic.OnBuyEvent += ItemStateUpdate;
	}
	
	protected override void OnDisable ()
	{
		base.OnDisable ();
		Logic.OnBuyEvent -= ItemStateUpdate;
	}
	
	public override void Init ()
	{
		sharePopup = Singleton<MasterPopUpManager>.Instance.gLookChangePopUp;
		
		for (int i = 0; i < items.Count; i++) {
			basicLookItem tmp = items[i] as basicLookItem;
			// Each item must be a basicLookItem and basicLookData needs at least items.Count
			// entries, or this line throws.
			tmp.SetItem(Singleton<ShopManager>.Instance.basicLookData[i]);
		}

		if(logic == null){
			logic = new Logic(SceneObj, Singleton<MasterPopUpManager>.Instance.gLookChangePopUp);
		}

		base.Init ();
	}

	public override void OnItemBuyBtnClick (EquipItemManager from)
	{
		base.OnItemBuyBtnClick (from);
		basicLookItem tmp = from as basicLookItem;
		// The index is captured before the confirm popup so that the callback equips this same
		// item after confirmation.
		int idx = items.IndexOf(tmp);
		
		logic.BuyItem(tmp.ItemInfo, delegate {
			EquipItem(idx, tmp.ItemInfo.item.ID);
		});
	}

	protected override void EquipItem(int itemIdx, string itemID)
	{
		base.EquipItem(itemIdx, itemID);

		Singleton<CharacterLookManager>.Instance.lookChangeByID(0, itemID, true);
		ItemStateUpdate();
	}

	public override void OnItemUnEquipBtnClick (EquipItemManager from)
	{
		base.OnItemUnEquipBtnClick (from);
		// Unequipping switches character 0 to this fixed look ID rather than clearing the look.
		Singleton<CharacterLookManager>.Instance.lookChangeByID(0, "110001", true);
		ItemStateUpdate();
	}
	
	protected override void ItemStateUpdate ()
	{
		base.ItemStateUpdate ();
		for (int i = 0; i < items.Count; i++) {
			string itemID = items[i].ItemInfo.ID;
			if(Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemID)){
				// A bought item counts as equipped only when its ID matches ItemEquipData[0].
				// Other bought items are UnEquipped, and items not bought are Sale.
				if(itemID == Singleton<DataTable>.Instance.ItemEquipData[0]){
					// equiped
					items[i].setItemState(EquipItemManager.ItemState.Equip);
				} else {
					// unequiped
					items[i].setItemState(EquipItemManager.ItemState.UnEquipped);
				}
			} else {
				// on Sale
				items[i].setItemState(EquipItemManager.ItemState.Sale);
			}
		}
	}

	protected override void setCloth (EquipItemManager from)
	{
		base.setCloth (from);
		previewObj.changeG1Look(from.ItemInfo.ID);
	}

	public class Logic {
		public BCScene _SceneObj;
		public lookchangesharepopup _sharePopup;

		public Logic(BCScene targetScene, lookchangesharepopup sharePopup){
			_SceneObj = targetScene;
			_sharePopup = sharePopup;
		}

		public static event EventDelegate.Callback OnBuyEvent;

		public void BuyItem(ShopManager.BasicLookMetaData itemData, EventDelegate.Callback OnBuy = null){
			Singleton<MasterPopUpManager>.Instance.openItembuycheckpopup(itemData.field.ID,
			                                                             new EventDelegate.Callback(delegate {
				buyProcess(itemData, OnBuy, false);
			}));
		}

		/// <summary>
		/// The caller's callback, which equips the item, runs before OnBuyEvent, so the lists
		/// refresh after the equip.
		/// </summary>
		public void buyProcess(ShopManager.BasicLookMetaData itemData, EventDelegate.Callback OnBuy = null, bool isWait = false){
			Singleton<DataTable>.Instance.ItemBuyList.addItem(itemData.field.ID);
			Singleton<ShopManager>.Instance.updateCharisma();
			if(OnBuy != null) OnBuy.Invoke();
			if(OnBuyEvent != null) OnBuyEvent.Invoke();
			openSharePopUp (0, itemData.item.ID, isWait);

			Singleton<AdjustManager>.Instance.SendAdjustItem(itemData.item.ID);
		}
		
		
		void openSharePopUp(int chIdx, string itemID, bool isWait = false){
			_sharePopup.setLookchangesharepopup (chIdx, itemID, null);
			// BuyItem always passes false, so purchases from it use AddLayer.
			if(isWait) _SceneObj.AddWaitLayer (_sharePopup);
			else 	   _SceneObj.AddLayer (_sharePopup);
		}
	}

}
