using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop catalogue, read once from the shop_item table: every item by ID, the look lists in
/// slot order, and the charisma of the owned basic looks.
/// </summary>
public class ShopManager : Singleton<ShopManager> {

	/// <summary>
	/// The ints are the itemType values of the catalogue.
	/// </summary>
	public enum ITEMTYPE {
		BasicLook,
		DateLook,
		PresentLook,
		Answer,
		PayChoice,
		PremiumPackage
	}

	public class ItemMetaData {
		public string ID;
		public string name;
		public string price;
		public string detail;
		public int itemType;
	}

	/// <summary>
	/// One catalogue row: the common item part plus the look part (icon, charisma for basic looks,
	/// target chIdx and like points for date and present looks, target bIdx for answers).
	/// </summary>
	public class ItemRow : ItemMetaData {
		public string IconImage;
		public int charisma;
		public int targetChIdx;
		public int likePoint;
	}

	/// <summary>
	/// A look as the lists see it: item and field are the two parts of the same row, so
	/// item.ID == field.ID.
	/// </summary>
	public class LookMetaData {
		public ItemMetaData item;
		public ItemRow field;
	}

	public class BasicLookMetaData : LookMetaData { }
	public class DateLookMetaData : LookMetaData { }
	public class PresentLookMetaData : LookMetaData { }
	public class AnswerMetaData : LookMetaData { }

	Dictionary<string, ItemRow> items;
	Dictionary<string, LookMetaData> looks;
	List<BasicLookMetaData> basicLooks;
	List<DateLookMetaData> dateLooks;
	List<PresentLookMetaData> presentLooks;
	List<AnswerMetaData> answers;

	public List<BasicLookMetaData> basicLookData { get { Load(); return basicLooks; } }
	public List<DateLookMetaData> dateLookData { get { Load(); return dateLooks; } }
	public List<PresentLookMetaData> presentLookData { get { Load(); return presentLooks; } }
	public List<AnswerMetaData> answerData { get { Load(); return answers; } }

	void Load() {
		if (items != null)
			return;
		items = new Dictionary<string, ItemRow>();
		looks = new Dictionary<string, LookMetaData>();
		basicLooks = new List<BasicLookMetaData>();
		dateLooks = new List<DateLookMetaData>();
		presentLooks = new List<PresentLookMetaData>();
		answers = new List<AnswerMetaData>();

		foreach (ItemRow row in XmlParser.Read<ItemRow>(TransLanguageManager.dataPath + "xml/data/shop/shop_item", false, false)) {
			items.Add(row.ID, row);
			switch ((ITEMTYPE)row.itemType) {
			case ITEMTYPE.BasicLook:
				basicLooks.Add(AddLook<BasicLookMetaData>(row));
				break;
			case ITEMTYPE.PremiumPackage:
				// Worn like a basic look, but not one of the basic list's slots.
				AddLook<BasicLookMetaData>(row);
				break;
			case ITEMTYPE.DateLook:
				dateLooks.Add(AddLook<DateLookMetaData>(row));
				break;
			case ITEMTYPE.PresentLook:
				presentLooks.Add(AddLook<PresentLookMetaData>(row));
				break;
			case ITEMTYPE.Answer:
				answers.Add(AddLook<AnswerMetaData>(row));
				break;
			}
		}
	}

	T AddLook<T>(ItemRow row) where T : LookMetaData, new() {
		T data = new T { item = row, field = row };
		looks.Add(row.ID, data);
		return data;
	}

	LookMetaData getLook(string id) {
		Load();
		LookMetaData data;
		return id != null && looks.TryGetValue(id, out data) ? data : null;
	}

	/// <summary>
	/// Null for an unknown ID.
	/// </summary>
	public ItemMetaData getItemData(string id) {
		Load();
		ItemRow row;
		return id != null && items.TryGetValue(id, out row) ? row : null;
	}

	/// <summary>
	/// Basic looks and premium packages; null otherwise.
	/// </summary>
	public BasicLookMetaData getBasicLookData(string id) {
		return getLook(id) as BasicLookMetaData;
	}

	public DateLookMetaData getDateLookData(string id) {
		return getLook(id) as DateLookMetaData;
	}

	public PresentLookMetaData getPresentLookData(string id) {
		return getLook(id) as PresentLookMetaData;
	}

	/// <summary>
	/// The summed charisma of every owned basic look and premium package.
	/// </summary>
	public int getTotalCharisma() {
		Load();
		int total = 0;
		foreach (LookMetaData data in looks.Values) {
			if (data is BasicLookMetaData && Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(data.field.ID))
				total += data.field.charisma;
		}
		return total;
	}

	/// <summary>
	/// Shows the current total on every active charisma display.
	/// </summary>
	public void updateCharisma() {
		int total = getTotalCharisma();
		foreach (Charisma display in FindObjectsOfType<Charisma>())
			display.setCharisma(total);
	}
}
