/*
 * Reports analytics events to Adjust by mapping game IDs to Adjust event tokens. On Awake, Init
 * loads three XML tables (in-app products, items and stories) into dictionaries keyed by their
 * IDs. The Send methods then look an ID up, build an AdjustEvent from the stored code and track
 * it. An ID missing from its table is dropped without any event, while SendCode skips the lookup
 * and sends the token as given. Only Init fills the tables, so Awake must have run before any Send
 * method that uses a table.
 */
using UnityEngine;
using System.Collections.Generic;
using com.adjust.sdk;

public class AdjustManager : Singleton<AdjustManager>
{
    private const string adjustIAPdataPath = "xml/data/adjust_data/adjust_IAP";
    private Dictionary<string, adjustIAP> adjustIAPTable;

    private const string adjustItemdataPath = "xml/data/adjust_data/adjust_item";
    private Dictionary<string, adjustItem> adjustItemTable;

    private const string adjustStorydataPath = "xml/data/adjust_data/adjust_story";
    private Dictionary<string, adjustStory> adjustStoryTable;

    /// <summary>
    /// Each table is built only while its field is null, so a repeated call leaves it as it is.
    /// Dictionary.Add throws on a duplicate key, so every productID, ItemID and StoryID must be
    /// unique within its file.
    /// </summary>
    private void Init()
    {
        if (adjustIAPTable == null)
        {
            adjustIAPTable = new Dictionary<string, adjustIAP>();
            List<adjustIAP> tmpList = XmlParser.Read<adjustIAP>(adjustIAPdataPath, false, false);

            for (int i = 0; i < tmpList.Count; i++)
            {
                adjustIAPTable.Add(tmpList[i].productID, tmpList[i]);
            }
        }

        if (adjustItemTable == null)
        {
            adjustItemTable = new Dictionary<string, adjustItem>();
            List<adjustItem> tmpList = XmlParser.Read<adjustItem>(adjustItemdataPath, false, false);

            for (int i = 0; i < tmpList.Count; i++)
            {
                adjustItemTable.Add(tmpList[i].ItemID, tmpList[i]);
            }
        }

        if (adjustStoryTable == null)
        {
            adjustStoryTable = new Dictionary<string, adjustStory>();
            List<adjustStory> tmpList = XmlParser.Read<adjustStory>(adjustStorydataPath, false, false);

            for (int i = 0; i < tmpList.Count; i++)
            {
                adjustStoryTable.Add(tmpList[i].StoryID, tmpList[i]);
            }
        }
    }

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Revenue comes from product_cost and is always reported with the fixed currency code KRW. A
    /// product_id absent from the table sends nothing.
    /// </summary>
    public void SendAdjustIAP(BecomeInappManager.Product product)
    {
        if (adjustIAPTable.ContainsKey(product.product_id))
        {
            AdjustEvent adjustTest = new AdjustEvent(adjustIAPTable[product.product_id].code);
            adjustTest.setRevenue(product.product_cost, "KRW");
            Adjust.trackEvent(adjustTest);
        }
    }

    /// <summary>
    /// Reads the table of the singleton Instance, not this object's own field.
    /// </summary>
    public void SendAdjustItem(string itemID)
    {
        if (Singleton<AdjustManager>.Instance.adjustItemTable.ContainsKey(itemID))
        {
            AdjustEvent adjustTest = new AdjustEvent(Singleton<AdjustManager>.Instance.adjustItemTable[itemID].code);
            Adjust.trackEvent(adjustTest);
        }
    }

    public void SendAdjustStory(string storyID)
    {
        if (Singleton<AdjustManager>.Instance.adjustStoryTable.ContainsKey(storyID))
        {
            AdjustEvent adjustTest = new AdjustEvent(Singleton<AdjustManager>.Instance.adjustStoryTable[storyID].code);
            Adjust.trackEvent(adjustTest);
        }
    }

    /// <summary>
    /// Sends the token exactly as passed, with no table lookup and no revenue.
    /// </summary>
    public void SendCode(string adjustCode)
    {
        AdjustEvent adjustTest = new AdjustEvent(adjustCode);
        Adjust.trackEvent(adjustTest);
    }

    public class adjustIAP
    {
        public string productID = string.Empty;
        public string productName = string.Empty;
        public string code = string.Empty;
    }

    public class adjustItem
    {
        public string ItemID = string.Empty;
        public string Name = string.Empty;
        public string code = string.Empty;
    }

    public class adjustStory
    {
        public string StoryID = string.Empty;
        public string Name = string.Empty;
        public string code = string.Empty;
    }
}
