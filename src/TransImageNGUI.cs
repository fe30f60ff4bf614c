/*
 * Swaps the sprite of an NGUI UI2DSprite, or the normal sprite of a UIButton on the same object,
 * whenever the global language changes. Start subscribes to the manager's change event and applies
 * the current language. OnDestroy unsubscribes if the manager instance still exists.
 */
using UnityEngine;


/// <summary>
/// Language Component.
/// </summary>
public class TransImageNGUI : MonoBehaviour {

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

	
    public bool nativeSize = false;

	private UI2DSprite targetSprite;


	private bool isButton = false;
	private bool isInit = false;
	/// <summary>
	/// The isInit guard lets Awake, setLanguage and getSprite all call this method while the
	/// component lookups run only once.
	/// </summary>
	void Init(){
		if(!isInit)
		{
			targetSprite = GetComponent<UI2DSprite>();
			isButton = (GetComponent<UIButton> () != null);
			isInit = true;
		}
	}

	void Awake()
	{
		Init();
	}

    // Use this for initialization
    void Start()
    {
        TransLanguageManager.Instance.OnGlobalLanguageChange += setLanguage;
        setLanguage(TransLanguageManager.Instance.GlobalLanguage);
    }
    void OnDestroy()
    {
        if (TransLanguageManager.Instance != null)
            TransLanguageManager.Instance.OnGlobalLanguageChange -= setLanguage;
    }

    public void setLanguage(TransLanguageManager.LanguageType langType)
    {
		Init ();

        Language = langType;
        // The arrays are indexed by the enum value. For example, JPN = 1 reads image[1] in Local
        // mode, or bundleName[1] and ResName[1] in Bundle mode, so each array needs languageCount
        // entries.
        switch (ResourceType)
        {
            case ResType.Local:
				if(isButton){
					targetSprite.GetComponent<UIButton>().normalSprite2D = image[(int)Language];
				}else{
					targetSprite.sprite2D = image[(int)Language];
				}

                // MakePixelPerfect sizes the widget to the newly assigned sprite, so it must come
                // after the assignment.
                if (nativeSize)
                {
                    targetSprite.MakePixelPerfect();
                }
                break;
            case ResType.Bundle:
                AssetBundle bundle = Singleton<AdvancedBundleManager>.Instance.getAssetBundle(bundleName[(int)Language]);
				if(isButton){
					targetSprite.GetComponent<UIButton>().normalSprite2D = bundle.LoadAsset<Sprite>(ResName[(int)Language]);
				}else{
					targetSprite.sprite2D = bundle.LoadAsset<Sprite>(ResName[(int)Language]);
				}


                if (nativeSize)
                {
                    targetSprite.MakePixelPerfect();
                }
                break;
        }

    }

    /// <summary>
    /// Reapplies the current global language first, so the returned sprite matches it.
    /// </summary>
    public Sprite getSprite()
    {
		setLanguage (TransLanguageManager.Instance.GlobalLanguage);

		return targetSprite.sprite2D;
    }
}
