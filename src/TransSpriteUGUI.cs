/*
 * Applies per-language sprites to the Image on the same GameObject, which Init looks up once and
 * caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransSpriteUGUI : TransSprite {
	
	Image targetSprite;
	
	protected override void Init()
	{
		if (targetSprite == null) targetSprite = GetComponent<Image>();
	}
	
	protected override void setSprite(Sprite sprite)
	{
		targetSprite.sprite = sprite;
	}
	
	protected override AssetBundle getAssetBundle(string bundleName)
	{
		return null;
	}
}
