/*
 * Wraps one pooled Character for staging. setObject parents it under obj at unit scale and hands
 * all its UIWidgets, inactive ones included, to AnimatedColor. setFocus plays FocusOn or FocusOff
 * only when the focus state changes, and skipFocusAni makes that one change start offset by the
 * current state's length.
 */
using UnityEngine;

public class ColorObj : MonoBehaviour
{
    public AnimatedColor aColor;
    public Transform obj;

    public bool skipFocusAni = false;

    private int focusOnHash = Animator.StringToHash("FocusOn");
    private int focusOffHash = Animator.StringToHash("FocusOff");
    private int idleHash = Animator.StringToHash("Idle");

    public bool focus = true;

    public Character ch;

    #region Public Methods

    public void setObject(Character target)
    {
        ch = target;

        target.transform.parent = obj;
        target.transform.localPosition = new Vector3(0f, 0f, 0f);
        target.transform.localScale = new Vector3(1f, 1f, 1f);

        aColor.childs = target.GetComponentsInChildren<UIWidget>(true);
    }

    public void setFocus(bool isFocus)
    {
        if (focus != isFocus)
        {
            focus = isFocus;

            Animator anim = GetComponent<Animator>();

            if (focus) {
                if(skipFocusAni)
                    anim.PlayInFixedTime(focusOnHash, 0, anim.GetCurrentAnimatorStateInfo(0).length);
                else
                    anim.PlayInFixedTime(focusOnHash);
            }
            else {
                if(skipFocusAni)
                    anim.PlayInFixedTime(focusOffHash, 0, anim.GetCurrentAnimatorStateInfo(0).length);
                else
                    anim.PlayInFixedTime(focusOffHash);
            }
        }

        // Cleared on every call, so the skip applies to one call at most.
        skipFocusAni = false;
    }

    public void freeCharacter()
    {
        // Only references are dropped; the Character stays parented where it is.
        aColor.childs = null;
        ch = null;
    }

    #endregion
}
