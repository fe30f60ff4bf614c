using UnityEngine;
using System.Collections;

/// <summary>
/// While active, shows one of Tips at random on the label, changing every interval seconds.
/// </summary>
public class RandomTip : MonoBehaviour {
	public string[] Tips;
	public UILabel label;
	public float interval = 5f;

	protected int tipIdx = -1;

	void OnEnable() {
		StartCoroutine(ShowTips());
	}

	IEnumerator ShowTips() {
		while (true) {
			// Tips may still be empty when the object wakes; they are filled later.
			if (Tips == null || Tips.Length == 0) {
				yield return null;
				continue;
			}
			tipIdx = NextTip();
			label.text = Tips[tipIdx];
			yield return new WaitForSeconds(interval);
		}
	}

	protected virtual int NextTip() {
		return Random.Range(0, Tips.Length);
	}
}
