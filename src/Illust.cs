using UnityEngine;

/// <summary>
/// A full-screen illustration. It loads the picture from Resources or the bundle named by its
/// type, calls onTouch when tapped, and hides deActives while it is shown.
/// </summary>
public class Illust : MonoBehaviour {

	/// <summary>
	/// The Resources folder and the bundle of the picture.
	/// </summary>
	public enum ResType {
		illust
	}

	public UI2DSprite sprite;
	public GameObject[] deActives;

	private EventDelegate.Callback onTouch;
	private GameObject[] hidden;

	public void setIllustPopUp(string resName, EventDelegate.Callback onTouch, ResType type) {
		this.onTouch = onTouch;
		Sprite picture = null;
		if (Singleton<baseObj>.Instance.IsResourceFromBundle) {
			AssetBundle bundle = Singleton<AdvancedBundleManager>.Instance.getAssetBundle(type.ToString());
			if (bundle != null)
				picture = bundle.LoadAsset<Sprite>(resName + ".png");
		}
		// Pictures not in a downloaded bundle come from Resources.
		sprite.sprite2D = picture != null ? picture : Resources.Load<Sprite>(type.ToString() + "/" + resName);
		sprite.MakePixelPerfect();
	}

	// deActives is given after setIllustPopUp, before the popup shows, so it is applied here.
	void OnEnable() {
		hidden = deActives;
		if (hidden != null) {
			foreach (GameObject obj in hidden)
				obj.SetActive(false);
		}
	}

	void OnDisable() {
		if (hidden != null) {
			foreach (GameObject obj in hidden)
				obj.SetActive(true);
		}
		hidden = null;
	}

	/// <summary>
	/// NGUI tap on the illustration.
	/// </summary>
	public void OnClick() {
		if (onTouch != null)
			onTouch();
	}
}
