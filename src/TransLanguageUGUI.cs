/*
 * Unity UI version of the localized text component, which sets the Text font from a per-language
 * FontBox.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransLanguageUGUI : TransLanguage {
	
	[HideInInspector]
	[SerializeField]
	public FontBox[] fontBox = new FontBox[TransLanguageManager.languageCount];
	
	//#. Label인 경우
	Text textLabel;
	
	// Use this for initialization
	protected override void Init ()
	{
		base.Init ();
		
		if (textLabel == null) textLabel = GetComponent<Text> ();
	}
	
	protected override void setFont (TransLanguageManager.LanguageType Language)
	{
		base.setFont (Language);
		
		// An empty slot is filled once from the manager's default font object.
		if (fontBox [(int)Language] == null) {
			GameObject obj = TransLanguageManager.Instance.getDefaultFont (Language);
			fontBox [(int)Language] = obj == null ? null :  obj.GetComponent<FontBox>();
		}
		
		FontBox tmpFont = fontBox [(int)Language];
		
		if (tmpFont != null) {
			textLabel.font = tmpFont.font;
		}
	}
	
	protected override void setLabel (string transStr)
	{
		base.setLabel (transStr);
		textLabel.text = transStr;
	}

	/// <summary>
	/// Reapplies the font only when target sits in the current language's slot; for example,
	/// Language JPN = 1 with target at fontBox[1]. A FontBox that is not found leaves idx at -1,
	/// which matches no language.
	/// </summary>
	public void fontUpdate(FontBox target)
	{
		int idx = -1;

		for(int i = 0;i < fontBox.Length;i++)
		{
			if(target.Equals(fontBox[i]))
			{
				idx = i;
				break;
			}
		}
		if(idx == (int)Language)
		{
			setFont(Language);
		}
	}
}
