/*
 * Shows one character card by loading the normal or locked sprite, from Resources or from the
 * "boyselect" asset bundle, and shows the lock overlay only when the card is locked.
 */
using UnityEngine;

public class boySelectItem : MonoBehaviour {
	public int bIdx;
	public UI2DSprite picture;
	public GameObject lockObj;

	public void setItem(string commonPath, string chImgPath, bool isUnlock) {
		if (isUnlock) {
			picture.sprite2D = Resources.Load<Sprite >(commonPath + chImgPath);
		} else {
			// The locked variant appends "_lock" to the joined path, for example "dir/name"
			// becomes "dir/name_lock".
			picture.sprite2D = Resources.Load<Sprite >(string.Format("{0}_lock", commonPath + chImgPath));
		}
		lockObj.SetActive(!isUnlock);
	}
	public void setItem(string imgName, bool isUnlock) {
		var bundle = Singleton<AdvancedBundleManager> .Instance.getAssetBundle ("boyselect");
		if (isUnlock) {
			picture.sprite2D = bundle.LoadAsset<Sprite> (imgName + ".png");
		} else {
			picture.sprite2D = bundle.LoadAsset<Sprite> (imgName + "_lock.png");
		}
		lockObj.SetActive(!isUnlock);
	}
}
