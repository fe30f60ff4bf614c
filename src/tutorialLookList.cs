/*
 * A look list for the tutorial that tracks the equipped item ID itself, so items not yet bought
 * can be tried on. Init wires the tutorial callbacks into every item and reads the currently
 * equipped ID before the base setup runs. Each equip or unequip path updates nowEquipItemID first,
 * then ItemStateUpdate redraws every item's buttons from that ID and the buy list.
 */
using UnityEngine;

public class tutorialLookList : basicLookList
{
	public string nowEquipItemID;
	public Charisma charismaObj;

	public override void Init ()
	{
		for (int i = 0; i < items.Count; i++)
		{
			// Every item must be a tutorialLookItem; any other type makes t null and the next line
			// throws.
			tutorialLookItem t = items[i] as tutorialLookItem;
			t.OnTutorialEquipClick = OnTutorialEquipClick;
			t.OnTutorialUnEquipClick = OnTutorialUnEquipClick;

		}
		// Slot 0 of ItemEquipData gives the starting ID, read before base.Init runs.
		nowEquipItemID = Singleton<DataTable>.Instance.ItemEquipData [0];

		base.Init ();
	}

	public void OnTutorialEquipClick (EquipItemManager from)
	{
		int fromIndex = items.IndexOf (from);

        // Changes the look in slot 0 to the clicked item, whether bought or not.
        Singleton<CharacterLookManager>.Instance.lookChangeByID (0, from.ItemInfo.ID, false);
		nowEquipItemID = from.ItemInfo.ID;		

		ItemStateUpdate ();

		tutorialLookItem item  = from as tutorialLookItem;
		// The preview adds the item's charisma to the shop total, e.g. total 120 plus item 15
		// shows 135.
		charismaObj.setCharisma (Singleton<ShopManager>.Instance.getTotalCharisma() + item.ItemInfo.field.charisma);   

		// Switching the particle off then on makes it play again from the start.
		if (particle != null)
		{
			particle.SetActive (false);
			particle.SetActive (true);
			AudioController.Play("03 look");
		}

        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	public void OnTutorialUnEquipClick (EquipItemManager from)
	{
        // The same fixed ID is set in OnItemUnEquipBtnClick, so both unequip paths leave the same
        // item worn.
        Singleton<CharacterLookManager>.Instance.lookChangeByID(0, "110001", true);
		nowEquipItemID = "110001";

		ItemStateUpdate ();
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}



	/// <summary>
	/// Keeps nowEquipItemID in step with the base class's equip so ItemStateUpdate marks the right
	/// item.
	/// </summary>
	protected override void EquipItem (int itemIdx, string itemID)
	{
		nowEquipItemID = itemID;
		base.EquipItem (itemIdx, itemID);
	}

	public override void OnItemUnEquipBtnClick (EquipItemManager from)
	{
		nowEquipItemID = "110001";
		base.OnItemUnEquipBtnClick (from);
	}


	/// <summary>
	/// Bought items get Equip or UnEquipped on their main button; items not bought show Sale there,
	/// while their tutorial button shows Equip or UnEquipped. With nowEquipItemID "A", an unbought
	/// "A" shows Sale with tutorial Equip.
	/// </summary>
	protected override void ItemStateUpdate ()
	{

		for (int i = 0; i < items.Count; i++)
		{
			string itemID = items [i].ItemInfo.ID;
            if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemID))
			{
				if (itemID == nowEquipItemID)
				{
					items [i].setItemState (EquipItemManager.ItemState.Equip);
				} 
				else
				{
					items [i].setItemState (EquipItemManager.ItemState.UnEquipped);
				}
			} 
			else
			{
				items [i].setItemState (EquipItemManager.ItemState.Sale);

                tutorialLookItem t = items[i] as tutorialLookItem;

				if (itemID == nowEquipItemID)
				{
                    t.setTutorialItemState (EquipItemManager.ItemState.Equip);
                }
				else
				{
                    t.setTutorialItemState (EquipItemManager.ItemState.UnEquipped);
				}
			}
		}

		// Charisma is refreshed after every item's state has been set.
		Singleton<ShopManager>.Instance.updateCharisma();
	}
}
