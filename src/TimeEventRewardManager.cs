/*
 * Pays out server time-event rewards. Awake loads a reward table from XML into a dictionary keyed
 * by Idx. While the component is enabled, it listens to TimeEventManager.OnHasEvent and looks up
 * the table row for each reward in an event, then grants either gold or a shop item. An item the
 * player already owns is turned into gold at its shop price. A new item goes through RewardItem,
 * which shows a popup or runs the matching look purchase flow.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeEventRewardManager : MonoBehaviour {

	string commonPath { get { return TransLanguageManager.dataPath + "xml/data/main/"; } }
	public enum RewardType {
		gold,
		item
	}
	public class RewardTable
	{
		public int Idx = 0;
		public int itemType = 0;
		public string ItemID = string.Empty;
	}

	/// <summary>
	/// Filled once in Awake; Dictionary.Add throws if two rows share an Idx.
	/// </summary>
	Dictionary<int, RewardTable> rewardTable = new Dictionary<int, RewardTable>();

	void Awake(){
		List<RewardTable> tabelList = XmlParser.Read<RewardTable>(commonPath + "reward_table",false, false);
		for(int i=0; i < tabelList.Count; i ++){
			rewardTable.Add(tabelList[i].Idx, tabelList[i]);
		}
	}
	
	/// <summary>
	/// Pairs with OnDisable, so enabling the component again does not stack a second handler.
	/// </summary>
	void OnEnable(){
		Singleton<TimeEventManager>.Instance.OnHasEvent += TimeEventReward;
	}

	void OnDisable(){
		Singleton<TimeEventManager>.Instance.OnHasEvent -= TimeEventReward;
	}

	void TimeEventReward(DataServerEvent eventData){
		DataServerEvent.Reward[] rewards = eventData.compList;
		for(int i=0; i < rewards.Length; i ++){
			int rewardIdx = rewards[i].compIdx;
			// A reward is skipped without notice if its compIdx is not in the table, or if its
			// row's itemType is not a RewardType value (0 gold, 1 item).
			if(rewardTable.ContainsKey(rewardIdx)){
				RewardTable table = rewardTable[rewardIdx];
				if(System.Enum.IsDefined(typeof(RewardType), table.itemType)){
					RewardType type = (RewardType)table.itemType;
					switch(type){
					case RewardType.gold:
						GoldManager.gainGold(rewards[i].compCnt, false);
						Singleton<MasterPopUpManager>.Instance.openGoldrewardpopup("EVENT", "gold_icon",
						                                                string.Format ("{0} {1}", rewards [i].compCnt, TransLanguageManager.Instance.getTranslateText("GOLD")), rewards[i].compDesc, true);
						break;
					case RewardType.item:
						ShopManager.ItemMetaData itemdata = Singleton<ShopManager>.Instance.getItemData(table.ItemID);
						if(itemdata != null){
							// An item that is already owned is paid out as gold instead, so a
							// price string of "500" adds 500 gold. int.Parse throws if price is
							// not a plain integer.
							if(Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemdata.ID)){
								int price = int.Parse(itemdata.price);
								GoldManager.gainGold(price, false);
								Singleton<MasterPopUpManager>.Instance.openGoldrewardpopup("EVENT", "gold_icon",
								                                                string.Format ("{0} {1}", price, TransLanguageManager.Instance.getTranslateText("GOLD")), rewards[i].compDesc, true);
							}else{
								Singleton<DataTable>.Instance.ItemBuyList.addItem(itemdata.ID);
								RewardItem(rewards[i], itemdata);
							}
						}else{
							Debug.LogError("TimeEventRewardManager TimeEventReward item error. ItemID : "+table.ItemID);
						}
						break;
					default:
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Gives an item that was not owned. Answer and PayChoice items only show a confirm popup with
	/// the event text. Look items run their list's buyProcess with a callback that puts the look on
	/// and shows the reward popup. Basic and date looks go on character 0, and present looks go on
	/// the item's targetChIdx. PremiumPackage adds nothing beyond the buy-list entry.
	/// </summary>
	void RewardItem(DataServerEvent.Reward reward, ShopManager.ItemMetaData item){
		Singleton<DataTable>.Instance.ItemBuyList.addItem (item.ID);
		ShopManager.ITEMTYPE type = (ShopManager.ITEMTYPE)item.itemType;
		switch(type){
		case ShopManager.ITEMTYPE.Answer:
		case ShopManager.ITEMTYPE.PayChoice:
			string confirm = TransLanguageManager.Instance.getTranslateText("CONFIRM");
			Singleton<MasterPopUpManager>.Instance.openOkpopup(reward.compDesc, null, confirm, true);
			break;
		case ShopManager.ITEMTYPE.BasicLook:
			basicLookList.Logic bLogic = new basicLookList.Logic(Singleton<MasterPopUpManager>.Instance.nowScene, Singleton<MasterPopUpManager>.Instance.gLookChangePopUp);
			ShopManager.BasicLookMetaData bItem = Singleton<ShopManager>.Instance.getBasicLookData(item.ID);
			bLogic.buyProcess(bItem, ()=>{
			                  Singleton<CharacterLookManager>.Instance.lookChangeByID(0, item.ID, true);
			                  Singleton<MasterPopUpManager>.Instance.openGoldrewardpopup("EVENT", bItem.field.IconImage,
				                                                                bItem.item.name, reward.compDesc, true);}, true);
			break;
		case ShopManager.ITEMTYPE.DateLook:
			dateLookList.Logic dLogic = new dateLookList.Logic(Singleton<MasterPopUpManager>.Instance.nowScene, Singleton<MasterPopUpManager>.Instance.gLookChangePopUp);
			ShopManager.DateLookMetaData dItem = Singleton<ShopManager>.Instance.getDateLookData(item.ID);
			dLogic.buyProcess(dItem, ()=>{
				Singleton<CharacterLookManager>.Instance.lookChangeByID(0, item.ID, true);
				Singleton<MasterPopUpManager>.Instance.openGoldrewardpopup("EVENT", dItem.field.IconImage,
				                                          dItem.item.name, reward.compDesc, true);}, true);
			break;
		case ShopManager.ITEMTYPE.PresentLook:
			presentLookList.Logic pLogic = new presentLookList.Logic(Singleton<MasterPopUpManager>.Instance.nowScene, Singleton<MasterPopUpManager>.Instance.bLookChangePopUp);
			ShopManager.PresentLookMetaData pItem = Singleton<ShopManager>.Instance.getPresentLookData(item.ID);
			pLogic.buyProcess(pItem, ()=>{
				Singleton<CharacterLookManager>.Instance.lookChangeByID(pItem.field.targetChIdx, item.ID, true);
				Singleton<MasterPopUpManager>.Instance.openGoldrewardpopup("EVENT", pItem.field.IconImage,
				                                               pItem.item.name, reward.compDesc, true);}, true);
			break;
		case ShopManager.ITEMTYPE.PremiumPackage:
			break;
		}
	}
}
