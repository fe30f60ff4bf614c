/*
 * Holds a Font and, on FontUpdate, passes itself to the OnChange listener.
 */
using UnityEngine;
using UnityEngine.Events;

public class FontBox : MonoBehaviour {
    public Font font;

    public UnityAction<FontBox> OnChange;

    public void FontUpdate()
    {
        if (OnChange != null)
            OnChange(this);
    }
}
