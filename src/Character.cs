using UnityEngine;

/// <summary>
/// A story character of the character pool; chIdx is its pool key.
/// </summary>
public class Character : EquipCharacter {
	public UISprite faceSprite;

	/// <summary>
	/// Shows facial expression number face of the story script.
	/// </summary>
	public void setFace(int face) {
		faceSprite.spriteName = "face_" + face;
	}
}
