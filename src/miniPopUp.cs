/*
 * Shows a small popup by setting its sprite by name, then playing the open animation state through
 * a hash computed once per instance.
 */
using UnityEngine;

public class miniPopUp : MonoBehaviour {
	public Animator anim;
	public UISprite imageSprite;
	
    int openState = Animator.StringToHash("mini_popup_open");
	
	public void OpenMinipopUp(string spriteName){
		imageSprite.spriteName = spriteName;
		anim.PlayInFixedTime(openState);
	}
}
