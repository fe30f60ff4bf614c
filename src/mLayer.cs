/*
 * Base popup layer: StartLayer activates the object after the base start, and EndLayer calls
 * Close, which deactivates, destroys or keeps the object according to the flags and may play a
 * button sound.
 */
using UnityEngine;

public class mLayer : BCLayer
{
	public bool dontClose;
	
	public bool dontDestroy;

	// 닫을 때 소리여부
	public bool isCloseSound = true;

	// 기본 형태의 시작
	public override void StartLayer ()
	{
		base.StartLayer();

		base.gameObject.SetActive(true);
	}

	// 기본 형태의 닫기 아니미타는 없음.
	public override void EndLayer ()
	{
		base.EndLayer ();

		Close();
	}

	protected virtual void Close()
	{
		if( !dontClose )
		{
			if( dontDestroy )
			{
				gameObject.SetActive(false);
			}
			else
			{
				Destroy(gameObject);
			}
		}
		
		if( isCloseSound )
		{
			Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
		}
	}
}
