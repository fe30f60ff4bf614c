/*
 * NGUI version of the localized text component, which sets the font and text of the UILabel on the
 * same object.
 */
using UnityEngine;

public class TransLanguageNGUI : TransLanguage {


    public enum FontType
    {
        NGUI,
        Unity
    }

    [HideInInspector]
    [SerializeField]
    public UIFont[] font = new UIFont[TransLanguageManager.languageCount];
	
	public FontType fontType = FontType.NGUI;

    //#. Label인 경우
    UILabel textLabel;

    // Use this for initialization
	protected override void Init()
	{
        base.Init();

        if (textLabel == null) textLabel = GetComponent<UILabel>();
	}

	protected override void setFont (TransLanguageManager.LanguageType Language)
	{
        base.setFont(Language);

		// An empty slot is filled from the manager's default font object and kept in the array, so
		// later switches reuse it.
		if (font[(int)Language] == null){
			GameObject obj = TransLanguageManager.Instance.getDefaultFont (Language);
			font[(int)Language] = obj == null ? null : obj.GetComponent<UIFont>();
		}
		
		UIFont tmpFont = font[(int)Language];
		
		#region is Label.
		if(tmpFont != null)
		{
			// NGUI mode assigns the bitmap font. Unity mode uses the replacement's dynamic font if
			// a replacement exists, and otherwise the font's own dynamic font.
			if(fontType == FontType.NGUI){
				textLabel.font = tmpFont;
			}else{
				textLabel.trueTypeFont = (tmpFont.replacement == null) ? tmpFont.dynamicFont : tmpFont.replacement.dynamicFont;
			}
		}
		#endregion
	}

	protected override void setLabel (string transStr)
	{
		base.setLabel (transStr);
		textLabel.text = transStr;
	}
}
