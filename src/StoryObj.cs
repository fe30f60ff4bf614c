/*
 * Holds inspector references to the story scene's objects: background, name and dialogue labels,
 * skip button, character and its pool, heart display, camera shake, illustration, mini popup and
 * rain and star particles.
 */
using UnityEngine;

public class StoryObj : MonoBehaviour
{
	public UI2DSprite bg;

	public UILabel namelabel;
	public UILabel mentlabel;

	public GameObject skipBtn;

	public CharacterObj character;

	public GameObject heartup;
	public UILabel heartLabel;

	public CameraShake ShakeCamera;

	public Illust illust;
	public GameObject dialogueObj;

	public miniPopUp minipopup;

	public mParticle rain1;
	public mParticle rain2;
	public mParticle fallingStar;

	public CharacterPool characterPool;
}
