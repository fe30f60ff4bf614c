using UnityEngine;

/// <summary>
/// A color driven by an Animator (NGUI's AnimatedColor), applied each frame to every widget in
/// childs, such as the parts of a focused or dimmed story character.
/// </summary>
public class AnimatedColor : MonoBehaviour {
	public Color color = Color.white;
	public UIWidget[] childs;

	void Update() {
		if (childs == null)
			return;
		foreach (UIWidget widget in childs) {
			if (widget != null)
				widget.color = color;
		}
	}
}
