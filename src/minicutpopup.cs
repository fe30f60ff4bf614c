/*
 * Shows one named image, loaded from the "minicut" asset bundle or from Resources depending on
 * IsResourceFromBundle, and runs a stored callback before the base Close.
 */
using UnityEngine;

public class minicutpopup : mLayer 
{
	public const string minicutCommonPath		= "minicut/";
	
	// 이미지
	public UI2DSprite minicut;
	
	EventDelegate.Callback _OnClose;
	
	protected override void Close ()
	{
		if( _OnClose != null )
		{
			_OnClose.Invoke();
		}
		
		base.Close();
	}

	public void setMinicutpopup( string imgName, EventDelegate.Callback OnClose = null)
	{
		_OnClose = OnClose;
		loadMinicut(imgName);
	}

	private void loadMinicut( string imgName )
	{
		Sprite sprite2D;
		if (Singleton<baseObj>.Instance.IsResourceFromBundle)
		{
			AssetBundle bundle = Singleton<AdvancedBundleManager>.Instance.getAssetBundle("minicut");
			
			// The bundle asset is looked up with a ".png" suffix, while the Resources path uses
			// the bare name.
			sprite2D = bundle.LoadAsset<Sprite>(imgName + ".png");
		}
		else
		{
			sprite2D = Resources.Load<Sprite>(minicutCommonPath + imgName);
		}

		minicut.sprite2D = sprite2D;
		
		minicut.MakePixelPerfect();
	}
}
