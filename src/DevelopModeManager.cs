/*
 * Debug panel. Awake copies the inspector flag into a static, which shows or hides debugObj and
 * gates two static cheat toggles that other code reads. Its buttons also unlock the album, wipe
 * saved data and grant gold.
 */
using UnityEngine;

public class DevelopModeManager : MonoBehaviour {

	public		bool					isDebugMode = false;
	static 		bool 					_isDebugMode;
	/// <summary>
	/// Reads false whenever debug mode is off, even if the toggle was left on, because the statics
	/// outlive this object.
	/// </summary>
	public static bool 					UseSkipDebug{
		get{ return _isDebugMode ? _UseSkipDebug : false;}
	}
	static bool							_UseSkipDebug = false;
	public 		GameObject 				debugObj;
	public 		UILabel					enableSkipLabel;

	public static bool					UnlockVideoLimit{
		get{ return _isDebugMode ? _UnlockVideoLimit : false;}
	}
	static bool 						_UnlockVideoLimit = false;
	public 		UILabel					enableVideoUnlockLabel;

	void Awake(){
		_isDebugMode = isDebugMode;
	}

	void Start () {
		debugObj.SetActive (_isDebugMode);
		skipBtnUIUpdate ();
		VideoUnlockBtnUIUpdate ();
	}

	public void enableSkipBtnClick(){
		_UseSkipDebug = !_UseSkipDebug;
		skipBtnUIUpdate ();
	}

	void skipBtnUIUpdate(){
		if (UseSkipDebug) {
			enableSkipLabel.text = "Skip\nOn";
		} else {
			enableSkipLabel.text = "Skip\nOff";
		}
	}

	/// <summary>
	/// Marks every cell of a 5 by 3 album grid unlocked.
	/// </summary>
	public void UnlockAlbumBtnClick(){
		for(int i=0; i < 5; i ++){
			for(int j=0; j < 3; j ++){
				Singleton<DataTable>.Instance.IsAlbumUnLock[i, j] = true;
			}
		}
	}

	/// <summary>
	/// Clears every PlayerPrefs key, then has DataTable run Init again.
	/// </summary>
	public void dataClearBtnClick(){
		PlayerPrefs.DeleteAll ();
		Singleton<DataTable>.Instance.Init ();
	}
	
	public void gainGold(){
		GoldManager.gainGold (10000, true);
	}

	public void enableVideoUnlockBtnClick(){
		_UnlockVideoLimit = !_UnlockVideoLimit;
		VideoUnlockBtnUIUpdate ();
	}
	void VideoUnlockBtnUIUpdate(){
		if (UnlockVideoLimit) {
			enableVideoUnlockLabel.text = "video\nunlock\nOn";
		} else {
			enableVideoUnlockLabel.text = "video\nunlock\nOff";
		}
	}
}
