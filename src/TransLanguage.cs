/*
 * Base component for localized text: subclasses supply setFont and setLabel, and this class
 * resolves the text. Awake runs Init, subscribes setLanguage to global language changes and
 * applies the current language. setLanguage switches the font and then rebuilds the text from
 * TextKey, reading the table for this component's Language.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Language Component.
/// Update Font and Text.
/// </summary>
public class TransLanguage : MonoBehaviour {

	public class TranslateData{
		public string key = string.Empty;
		public string text = string.Empty;
	}

    [HideInInspector]
    [SerializeField]
    public TransLanguageManager.LanguageType Language = TransLanguageManager.LanguageType.KOR;

    public string[] FormatData;

    [SerializeField]
    public string TextKey = string.Empty;

    [SerializeField]
    public string StrFormat = string.Empty;

    protected virtual void Init()
    {

    }

	protected virtual void Awake()
	{
		Init();
		TransLanguageManager.Instance.OnGlobalLanguageChange += setLanguage;
		setLanguage (TransLanguageManager.Instance.GlobalLanguage);
	}

    protected virtual void OnDestroy()
    {
		if(TransLanguageManager.Instance != null)
			TransLanguageManager.Instance.OnGlobalLanguageChange -= setLanguage;
    }

	public void setLanguage (TransLanguageManager.LanguageType langType)
	{
        Init();

		Language = langType;

		setFont (Language);

        setText(TextKey);
	}
	
	protected virtual void setFont (TransLanguageManager.LanguageType Language)
	{
	}
	
	/// <summary>
	/// An empty key returns at once, leaving both the label and TextKey unchanged.
	/// </summary>
	public void setText (string textKey)
	{
		//已經對應key做處理,後續若需更改資料寄片請傳入"key"

        if (textKey == string.Empty)
            return;

        Init();
		TextKey = textKey;

		Dictionary<string, TransLanguage.TranslateData> textDataTable = TransLanguageManager.Instance.getTextDataTable(Language);
        
        // With StrFormat, TextKey holds comma-separated keys, which are not trimmed, and each key
        // fills one placeholder. For example, "GOLD,COMMON_OK" with "{0} / {1}" gives both texts
        // joined by a slash. A missing key inserts an empty string, and any exception, such as a
        // FormatException from too few keys, is swallowed and leaves the label unchanged.
        if (StrFormat != string.Empty)
        {
            try {
                string[] textKeys = TextKey.Split(',');

                string[] tmpStr = new string[textKeys.Length];

                for (int i = 0; i < textKeys.Length; i++)
                {
                    tmpStr[i] = textDataTable.ContainsKey(textKeys[i]) ? textDataTable[textKeys[i]].text : string.Empty;
                }

                setLabel(string.Format(StrFormat, tmpStr));
            }catch(Exception){
            }

        }
        else
        {
            // A key absent from the table leaves the label as it was.
            if (textDataTable.ContainsKey(TextKey))
            {
                string tmpStr = textDataTable[TextKey].text;

                if (FormatData != null && FormatData.Length > 0)
                {
					string formatStr = string.Format(tmpStr, FormatData);

					setLabel(formatStr);
                }else{
					setLabel(tmpStr);
				}
            }
        }
	}
	
	protected virtual void setLabel (string transStr)
	{
	}
	
	public virtual void UpdateText ()
	{
		setText(TextKey);
	}
}
