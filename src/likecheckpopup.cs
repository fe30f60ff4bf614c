/*
 * Shows a popup with the user's name, a charisma percentage and, for each entry of mIcon, one
 * character's like percentage, then plays a staggered three-step animation on those icons.
 * OnEnable starts animationStart, while setLikecheckpopup fills the labels and icons; both work
 * over the same mIcon array. The buttons either end the layer or open another popup.
 */
using UnityEngine;
using System.Collections;

public class likecheckpopup : mLayer
{
	private string commonResPath
	{
		get
		{
			return TransLanguageManager.resPath + "likecheckpopup/";
		}
	}
	
	// OnEnable()
	private void OnEnable()
	{
		StartCoroutine( animationStart() );
	}
	
	/**
	 * 창을 열어 라이크체크포인트를 띄웁니다.
	 * */
	public void setLikecheckpopup()
	{
		userName.text = Singleton<DataTable>.Instance.UserName.data;
		
		int decomePoint = 50;
		// The total charisma is divided by 100 and then multiplied by 100, so the shown value is
		// the total itself, truncated and capped at 100; for example, a total of 250 gives 250 and
		// shows 100%.
		float val = (float)Singleton<ShopManager>.Instance.getTotalCharisma() / 100;
		decomePoint = Mathf.Min( 100, (int)(val*100) );
		percentLabel.text = string.Format("{0} {1}%", TransLanguageManager.Instance.getTranslateText("CHARISMA_POINT"), decomePoint);
		
		for( int i=0; i<mIcon.Length; ++i )
		{
			int bLikePointIdx = mIcon[i].BIdx;
			// BIdx is zero-based, while the icon file and the name key count from 1; for example,
			// BIdx 2 gives "p08_c_3" and CHARACTER_NAME_3.
			string iconFileName = "p08_c_" + (bLikePointIdx+1);
			
			int characterIdx = bLikePointIdx + 1;
			string cName = TransLanguageManager.Instance.getTranslateText(string.Format("CHARACTER_NAME_{0}", characterIdx));
			
			int point = Singleton<DataTable>.Instance.BoyLikeScores[bLikePointIdx];
			UnityEngine.Debug.Log( characterIdx +"bLikePoint : "+ point );
			
			// The percentage is the current score over that character's ending score, truncated
			// and capped at 100; for example, 30 of 120 gives 25%.
			float tempVal = (float)point/(float)Singleton<DataTable>.Instance.boyEndingScore[bLikePointIdx];
			int per = UnityEngine.Mathf.Min( 100, (int)(tempVal*100) );
			
			mIcon[i].setLikecheckManIcon(iconFileName, cName, per);
		}
	}
	
	// 유저명 라벨
	public UILabel userName;
	
	// 매력도수치 라벨
	public UILabel percentLabel;

	// 마스터 캐릭터 아이콘
	public likecheckManIcon[] mIcon;
	
	// 화장해줘 버튼
	public void makeupBtnClick()
	{
		// 마이룸이면 마이룸화장프리뷰를위해 힐끔보기 상태화
		if( BCSceneManager.Instance.CurrentScene().name == SceneList.myroom.ToString() )
		{
			int idx = 0;
			
			BCSceneManager.Instance.CurrentScene().scene.SendMessage( "setToggle", idx );
		}
		
		EndLayer();
	}
	
	// 정답예상 버튼
	public void answerBtnClick()
	{
		Singleton<MasterPopUpManager>.Instance.openAnswerbuypopup();
		
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}
	
	// 순차적인 w_arrow, w_markr, 태그등장 시키기
	public IEnumerator animationStart()
	{
		// 초기화
		Animator[] anims = new Animator[mIcon.Length];
		for( int i=0; i<mIcon.Length; ++i )
		{
			// Each icon must carry an Animator, because the triggers below are set on it without a
			// null check.
			anims[i] = mIcon[i].GetComponent<Animator>();
		}
		
		// nowPointActive
		for( int i=0; i<mIcon.Length; ++i )
		{
			anims[i].SetTrigger("arrow");
			// The icons start 0.1 s apart, and each stage is followed by a 0.5 s pause; with four
			// icons, the tags appear about 1.8 s after the start.
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.5f);
		
		// maxActive
		for( int i=0; i<mIcon.Length; ++i )
		{
			anims[i].SetTrigger("mark");
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.5f);
		
		// menuActive
		for( int i=0; i<mIcon.Length; ++i )
		{
			// Tags are triggered on every icon in the same frame, with no stagger.
			anims[i].SetTrigger("tag");
		}
		yield break;
	}
}
