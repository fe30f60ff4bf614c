/*
 * Shows a preview character. loadCharacter clears obj, instantiates the character's prefab as a
 * preview, equips the look, removes the eyelid and activates it; changeG1Look re-equips a look on
 * prevChar. Both record the item ID that getCurItemID returns.
 */
using UnityEngine;

public class previewManager : MonoBehaviour {
    
    public Transform obj;
    public EquipCharacter prevChar;
    private string curItemID = string.Empty;

    public string getCurItemID()
    {
        return curItemID;
    }

    public void changeG1Look(string itemID)
    {
        curItemID = itemID;

        prevChar.EquipLook(itemID);
    }

    public void loadCharacter(int chidx, string itemID)
    {
        NGUITools.DestroyChildren(obj);

        EquipCharacter prefabCharacter = Resources.Load<EquipCharacter>("character/prefab/" + DataTable.chPrefabName[chidx]);

        // The prefab is deactivated so the clone starts inactive and isPreview is set before its
        // Awake runs; the prefab is reactivated right after.
        prefabCharacter.gameObject.SetActive(false);

        EquipCharacter ch = GameObject.Instantiate<EquipCharacter>(prefabCharacter);

        prefabCharacter.gameObject.SetActive(true);

        ch.isPreview = true;

        curItemID = itemID;

        ch.transform.parent = obj;
        ch.transform.localPosition = new Vector3(0f, 0f, 0f);
        ch.transform.localScale = new Vector3(1f, 1f, 1f);

        ch.EquipLook(itemID);

        //Destroy Eye Blink
        Destroy(ch.eyelid);

        ch.gameObject.SetActive(true);
    }
}
