using UnityEngine;

/// <summary>
/// The fifth boy, who can wear a mask in the story.
/// </summary>
public class b5character : Character {
	public GameObject mask;

	public void setMask(bool masked) {
		mask.SetActive(masked);
	}
}
