using UnityEngine;
using System.Collections;
using LitJson;
using SaveDataType;

/// <summary>
/// The user ID the game server gave this install, kept in the save data. Empty until the server has
/// given one (RequestID), e.g. when it could not be reached.
/// </summary>
public class CouponID : Singleton<CouponID>
{
	const string saveKey = "CouponUserID";
	string userID;

	public string UserID {
		get {
			if (userID == null) {
				userID = MD5Prefs.mGetString(saveKey);
			}
			return userID;
		}
	}

	public IEnumerator RequestID(){
		WWW www = new WWW(CouponManager.serverURL + "GetUserID");
		yield return www;
		if (www.error != null) {
			Debug.Log("GetUserID error : " + www.error);
			yield break;
		}
		userID = (string)JsonMapper.ToObject(www.text)["userid"];
		MD5Prefs.mSetString(saveKey, userID);
	}
}
