/*
 * Shows a look-change result popup: settings are queued by setLookchangesharepopup and taken out
 * in StartLayer, which fills the item text by item type, loads a character model under charObj and
 * shows a gold-rewarded Twitter share button. Twitter events are only subscribed while the object
 * is enabled. A share takes a screenshot and posts it, or starts authentication first; a
 * successful authentication repeats the share, and a successful post pays twitRewardGold once and
 * hides the button. Close runs the callback that came with the dequeued settings.
 */
using UnityEngine;
using SA.Common.Pattern;
using System.Collections;
using System.Collections.Generic;

public class lookchangesharepopup : mLayer 
{
	// 보상설정 : 릴리즈 변경시 이 값을 수동으로 변경해준다
	public int twitRewardGold = 300;
	
	// 멘트라벨1
	public UILabel mentLabel_1;
	
	// 멘트라벨2
	public UILabel mentLabel_2;
	
	// 트윗공유버튼
	public GameObject twitBtn;
	
	// 버튼의 보상골드양
	public UILabel twitGoldLabel;
	
	// 캐릭터 모양에 붙을 부모
	public Transform charObj;
	
	// 스크린샷용 카메라
	public screenShot sShotCamera;
	
	// 실행후 대기시간이 길어질때 이펙트가 너무 늦기 때문에 셋팅만 하고 재생을 안했다가 StartLayer()에서 재생하자
	public GameObject particle;
	
	// 닫힐때 실행할 함수
	public EventDelegate.Callback onClose;

	// 큐를 사용해서 창 연속 생성 방지
	public class SettingData
	{
		public int chIdx;
		public string itemID;
		public EventDelegate.Callback OnClose;
		
		public SettingData( int _chIdx, string _itemID, EventDelegate.Callback _OnClose = null )
		{
			chIdx = _chIdx;
			itemID = _itemID;
			OnClose = _OnClose;
		}
	}
	
	/// <summary>
	/// The queue is static, so it is shared by every instance: each setLookchangesharepopup call
	/// must come before the StartLayer that uses it, because StartLayer dequeues without checking
	/// for an empty or null queue.
	/// </summary>
	private static Queue<SettingData> setPopupQueue;
	
	private void OnEnable()
	{
		// These handlers are removed again in OnDisable, so a hidden or destroyed popup gets no
		// Twitter callbacks.
		SPTwitter.Instance.OnTwitterInitedAction += OnTwitterInit;
		SPTwitter.Instance.OnAuthCompleteAction += OnTwitterAuth;
		SPTwitter.Instance.OnPostingCompleteAction += OnTwitterPost;
	}
	
	private void OnDisable()
	{
		SPTwitter.Instance.OnTwitterInitedAction -= OnTwitterInit;
		SPTwitter.Instance.OnAuthCompleteAction -= OnTwitterAuth;
		SPTwitter.Instance.OnPostingCompleteAction -= OnTwitterPost;
	}
	
	private void setPopup( int chIdx, string itemID, EventDelegate.Callback OnClose = null)
	{
		// With an empty itemID, the look change and the text are skipped, but the reward label,
		// the button, the character and the callback are still set.
		if( itemID != string.Empty)
		{
			Singleton<CharacterLookManager>.Instance.lookChangeByID( chIdx, itemID, true );
			
			ShopManager.ItemMetaData itemMetaData = Singleton<ShopManager>.Instance.getItemData( itemID );
			string detail;
			// The item type picks the text: BasicLook and PremiumPackage show charisma, DateLook
			// names the target character stored in the item data, and PresentLook names the
			// character passed in as chIdx.
			switch( (ShopManager.ITEMTYPE)itemMetaData.itemType )
			{
				case ShopManager.ITEMTYPE.BasicLook:
				case ShopManager.ITEMTYPE.PremiumPackage:
					ShopManager.BasicLookMetaData basicLookMetaData = Singleton<ShopManager>.Instance.getBasicLookData(itemID);
				
					int charisma = basicLookMetaData.field.charisma;
					detail = string.Format(TransLanguageManager.Instance.getTranslateText("LOOK_SHARE_POP_TEXT_1"), charisma);
					
					break;
				case ShopManager.ITEMTYPE.DateLook:
					ShopManager.DateLookMetaData dateLookMetaData = Singleton<ShopManager>.Instance.getDateLookData(itemID);
					
					UnityEngine.Debug.Log( dateLookMetaData.field.targetChIdx );
					string tName = TransLanguageManager.Instance.getTranslateText("CHARACTER_NAME_"+dateLookMetaData.field.targetChIdx.ToString() );
					int tLikePoint = dateLookMetaData.field.likePoint;
					detail = string.Format(TransLanguageManager.Instance.getTranslateText("LOOK_SHARE_POP_TEXT_2"), tName, tLikePoint );
					
					break;
				case ShopManager.ITEMTYPE.PresentLook:
					ShopManager.PresentLookMetaData presentLookMetaData = Singleton<ShopManager>.Instance.getPresentLookData(itemID);
					
					string cName = TransLanguageManager.Instance.getTranslateText("CHARACTER_NAME_"+chIdx.ToString() );
					int likePoint = presentLookMetaData.field.likePoint;
					detail = string.Format(TransLanguageManager.Instance.getTranslateText("LOOK_SHARE_POP_TEXT_3"), cName, likePoint );
					
					break;
				default:
					detail = string.Empty;
					UnityEngine.Debug.LogError("[lego] lookchangesharepopup setLookchangesharepopup type error. unsupported type");
					break;
			}
		
			setMent( itemMetaData.name, detail );
		}
		
		// 공유 보상을 표시
		if( twitGoldLabel != null )
		{
			twitGoldLabel.text = "+"+twitRewardGold;
		}
		
		if( twitBtn != null )
		{
			twitBtn.SetActive(true);
		}
			
		// A chIdx of 0 or less loads no model; otherwise chIdx indexes DataTable.chPrefabName
		// directly.
		if( chIdx > 0 )
			loadCharacter( chIdx );
		
		// The callback is overwritten on every setPopup, so Close runs the one from the entry
		// dequeued last.
		onClose = OnClose;
	}
	
	/* *
	 * 창 설정값을 큐에 넣는다. 닫힐때 실행할 함수도 함께 설정
	 * */
	public void setLookchangesharepopup( int chIdx, string itemID, EventDelegate.Callback OnClose = null)
	{
		if( setPopupQueue == null )
			setPopupQueue = new Queue<SettingData>();
		
		setPopupQueue.Enqueue(new SettingData( chIdx, itemID, OnClose ));
	}
	
	// 텍스트 설정
	private void setMent( string itemName, string detail )
	{
		if( mentLabel_1 != null )
		{
			string menent = string.Format("{0}\n{1}", itemName, TransLanguageManager.Instance.getTranslateText("BUY_COMPLETE") );
			
			mentLabel_1.text = menent;
		}
		if( mentLabel_2 != null )
		mentLabel_2.text = detail;
	}

	private void loadCharacter( int chIdx )
	{
		// Earlier models are removed so that only one stays under charObj.
		NGUITools.DestroyChildren(charObj);
		
		string prefabName = DataTable.chPrefabName[ chIdx ];
		
		GameObject charPrefab = Resources.Load<GameObject>("character/prefab/"+prefabName); 
		// The loaded prefab is switched off so the clone is created inactive and can get its UI
		// layer, parent and transform before it runs; the prefab is switched back on right after.
		charPrefab.SetActive(false);
        GameObject charObject = GameObject.Instantiate(charPrefab) as GameObject;
		charPrefab.SetActive(true);
		method.ChangeLayersRecursively(charObject.transform, "UI");
		
		charObject.transform.parent		= charObj;
		charObject.transform.localPosition	= new Vector3( 0, 0, 0 );
		charObject.transform.localScale		= new Vector3( 1, 1, 1 );
		charObject.SetActive(true);
	}
	
	public override void StartLayer ()
	{
		// The popup is filled before base.StartLayer, which activates the object.
		SettingData data = setPopupQueue.Dequeue();
		
		setPopup( data.chIdx, data.itemID, data.OnClose );
		
		base.StartLayer ();
		
		// 파티클은 재생하자
		if( particle != null )
		{
			// The particle is switched on only here, so the effect starts when the layer is shown.
			particle.SetActive(true);
			
			AudioController.Play("03 look");
		}
	}
	
	protected override void Close ()
	{
		if( onClose != null )
		{
			// The callback runs before base.Close, which may destroy this object.
			onClose.Invoke();
		}
		
		base.Close();
	}
	
	// 트윗 공유 함수
	public void twitBtnClick()
	{
		// isSharing ignores further clicks until unlockShare clears it one second later.
		if( !isSharing )
		{
			isSharing = true;
			
			Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
			StartCoroutine( "unlockShare" );
			ShareTwit();
		}
	}
	
	private bool isSharing = false;

	private IEnumerator unlockShare()
	{
		yield return new WaitForSeconds(1f);
		
		isSharing = false;
		
		yield break;
	}
	
	// 보상지급
	private void twitReward()
	{
		GoldManager.gainGold(twitRewardGold, true);
		
		Singleton<MasterPopUpManager>.Instance.openToastpopup( string.Format("+{0} {1}", twitRewardGold, TransLanguageManager.Instance.getTranslateText("GOLD")) );
		
		twitBtn.SetActive(false);
	}
	
	private void ShareTwit()
	{
		// 공유 내용 : 스크린샷 찍기
		Texture2D ssTexture = sShotCamera.takeScreenShotTexture();
		ssTexture.Apply();
		
		string message = string.Format(TransLanguageManager.Instance.getTranslateText("TWIT_SHARE_MENT"), baseManager.Shared_URL);
		
		TwitterSendImage( message, ssTexture );
		
		Destroy( ssTexture );
	}
	
	private void OnTwitterInit(TWResult res)
	{
		Debug.Log("OnTwitterInit : " + res.IsSucceeded);
		
		if (res.IsSucceeded) 
		{
			Debug.Log("SPTwitter.Instance.IsAuthed : " + SPTwitter.Instance.IsAuthed);
		} 
	}
	
	private void OnTwitterAuth(TWResult res)
	{
		Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
		
		if (res.IsSucceeded) 
		{
			// The share is only repeated on success; a failed authentication ends the share with
			// no post.
			ShareTwit();
		}
	}
	
	private void OnTwitterPost(TWResult res)
	{
		Debug.Log("OnTwitterPost : " + res.IsSucceeded);
		
		// A post that ends after the reward was paid (the button is hidden then) pays nothing more.
		if (res.IsSucceeded && twitBtn.activeSelf) 
		{
			twitReward();
		}
	}
	
	private void TwitterSendImage(string message, Texture2D tex)
	{
		if (!SPTwitter.Instance.IsAuthed)
		{
			// Without authentication nothing is posted here; posting waits for OnTwitterAuth.
			SPTwitter.Instance.AuthenticateUser();
		} else 
		{
			SPTwitter.Instance.Post(message, tex);
		}
	}
}
