/*
 * Logs a label's text in any frame where it differs from the last logged value.
 */
using UnityEngine;

public class testsc : MonoBehaviour
{
	public UILabel label;
	private string before = string.Empty;

	void Update ()
	{
		if (label.text != before)
		{
			Debug.Log (label.text);
			before = label.text;
		}
	}
}
