// Stands in for NGUI 3.x widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UI2DSprite, UILabel, UIFont, UIPanel):
// they only keep what the scripts set (text, colour, sprite names, fonts, panel order); nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour { }

public class UIWidget : UIRect
{
	public Color color { get; set; } = Color.white;
	public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D { get; set; }
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont bitmapFont { get; set; }
	[System.Obsolete("Use UILabel.bitmapFont instead")]
	public UIFont font { get { return bitmapFont; } set { bitmapFont = value; } }
	public Font trueTypeFont { get; set; }
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement { get; set; }
	public Font dynamicFont { get; set; }
}

public class UIPanel : UIRect
{
	public int sortingOrder { get; set; }
}
