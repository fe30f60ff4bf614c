/*
 * Abstract base that swaps a sprite per language. Subclasses supply the target lookup (Init), the
 * assignment (setSprite) and bundle access. Awake runs Init, subscribes to global language changes
 * and applies the current language, and OnDestroy unsubscribes while the manager instance exists.
 */
using UnityEngine;

/// <summary>
/// Language Component.
/// </summary>
public abstract class TransSprite : MonoBehaviour {

    public enum ResType
    {
        Local,
        Bundle
    }

    [HideInInspector]
    public TransLanguageManager.LanguageType Language = TransLanguageManager.LanguageType.KOR;

    [HideInInspector]
    public ResType ResourceType = ResType.Local;

    [HideInInspector]
    public Sprite[] image = new Sprite[TransLanguageManager.languageCount];

    [HideInInspector]
    public string[] bundleName = new string[TransLanguageManager.languageCount];
    [HideInInspector]
    public string[] ResName = new string[TransLanguageManager.languageCount];

    protected abstract void Init();

    protected abstract void setSprite(Sprite sprite);

    /// <summary>
    /// Returns the bundle named by the current language's bundleName entry; setLanguage calls
    /// LoadAsset on the result.
    /// </summary>
    protected abstract AssetBundle getAssetBundle(string bundleName);

	// Use this for initialization
	protected virtual void Awake () {
        Init();
        TransLanguageManager.Instance.OnGlobalLanguageChange += setLanguage;
        setLanguage(TransLanguageManager.Instance.GlobalLanguage);
	}

    protected virtual void OnDestroy()
    {
		if(TransLanguageManager.Instance != null)
			TransLanguageManager.Instance.OnGlobalLanguageChange -= setLanguage;
    }

    public void setLanguage(TransLanguageManager.LanguageType langType)
    {
        Init();

		Language = langType;
        // Slots are read by enum value; for example, THA = 2 uses image[2], or bundleName[2] and
        // ResName[2].
        switch (ResourceType)
        {
            case ResType.Local:
                setSprite(image[(int)Language]);
                break;
            case ResType.Bundle:
                // Bundle mode does nothing outside Play Mode, so in the editor the sprite keeps
                // its current value.
                if (Application.isPlaying)
                {
                    AssetBundle bundle = getAssetBundle(bundleName[(int)Language]);
                    setSprite(bundle.LoadAsset<Sprite>(ResName[(int)Language]));
                }
                break;
        }

    }
}
