using UnityEngine;

/// <summary>
/// Shows a charisma value.
/// </summary>
public class Charisma : MonoBehaviour {
	public UILabel label;

	public void setCharisma(int value) {
		label.text = value.ToString();
	}
}
