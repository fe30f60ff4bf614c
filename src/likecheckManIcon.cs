/*
 * Fills one character entry in an affection check list: a full or not-full tag image, the
 * portrait, name, a score label, and an arrow graphic for one of three tiers. The two setters
 * differ only in how the score is given and shown, and both pick the tier by percent and pass it
 * to setArrow.
 */
using UnityEngine;

public class likecheckManIcon : MonoBehaviour {

	public int BIdx;
	public UI2DSprite tag;
	public UISprite picture;
	public UILabel name;
	public UILabel percent;
	public UISprite arrow;
    public UISprite arrowMark;

	private string commonResPath
	{
		get
		{
			return TransLanguageManager.resPath + "likecheckpopup/";
		}
	}

	public enum ArrowType
	{
		Question,
		Knowledge,
		Love,
	}

	public void setLikecheckManIcon(string imgName, string name, int percent)
	{
		// Only exactly 100 counts as full here.
		bool isFull = percent == 100;
		string spriteName = isFull ? "p08_c_happy" : "p08_c_happy_x"; 

		tag.sprite2D = Resources.Load<Sprite>(commonResPath + spriteName);
		picture.spriteName = imgName;
		this.name.text = name;
		this.percent.text = percent.ToString() + "%";

		ArrowType type;
		// Tiers: 0–20 Question, 21–80 Knowledge, 81 and up Love.
		if(percent < 21) //10*2+1
			type = ArrowType.Question;
		else if(percent < 81) //40*2+1
			type = ArrowType.Knowledge;
		else
			type = ArrowType.Love;

		setArrow(type);
	}

	public void setLikecheckManIcon(string imgName, string name, int value, int total)
	{
		// Truncated toward zero, so 7 of 9 gives 77.7 → 77, which falls in Knowledge.
		int percent = (int)((float)value / (float)total * 100f);
		// Full is checked on the raw ratio, so a value above total also counts as full.
		bool isFull = (float)value / (float)total >= 1;
		string spriteName = isFull ? "p08_c_happy" : "p08_c_happy_x"; 

		tag.sprite2D = Resources.Load<Sprite>(commonResPath + spriteName);
		picture.spriteName = imgName;
		this.name.text = name;
		// This overload shows a raw "value/total" label, e.g. "7/9", instead of a percent.
		this.percent.text = value.ToString() + "/" + total.ToString();
		
		ArrowType type;
		if(percent < 21) //10*2+1
			type = ArrowType.Question;
		else if(percent < 81) //40*2+1
			type = ArrowType.Knowledge;
		else
			type = ArrowType.Love;

		setArrow(type);
	}

	/// <summary>
	/// Each tier sets the arrow and its mark from the same box number: Love uses box1, Question
	/// box2 and Knowledge box3.
	/// </summary>
	void setArrow(ArrowType type)
	{
		switch(type)
		{
			case ArrowType.Question:
				arrow.spriteName = "p08_img_box2_2";
                arrowMark.spriteName = "p08_img_box2_1";
				break;
			case ArrowType.Knowledge:
				arrow.spriteName = "p08_img_box3_2";
                arrowMark.spriteName = "p08_img_box3_1";
                break;
			case ArrowType.Love:
				arrow.spriteName = "p08_img_box1_2";
                arrowMark.spriteName = "p08_img_box1_1";
                break;
		}
	}

}
