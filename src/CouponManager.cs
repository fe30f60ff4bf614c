using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// Checks a coupon code for this user with the game server and reports its rewards or error code.
/// </summary>
public class CouponManager : Singleton<CouponManager>
{
	public const string serverURL = "http://game-server.example/";

	public event System.Action<CouponServerData.Reward[]> OnReward;
	public event System.Action<string, string> OnFailed;

	public void CouponCheck(string code){
		StartCoroutine(CouponRoutine(code));
	}

	IEnumerator CouponRoutine(string code){
		WWW www = new WWW(string.Format("{0}CouponCheck?uid={1}&code={2}", serverURL,
			System.Uri.EscapeDataString(Singleton<CouponID>.Instance.UserID), System.Uri.EscapeDataString(code)));
		yield return www;

		// A network error is reported with its message as the code.
		CouponServerData data = www.error != null ? new CouponServerData { result = www.error, desc = www.error }
			: JsonMapper.ToObject<CouponServerData>(www.text);
		if (data.result == "OK") {
			if (OnReward != null) OnReward(data.compList);
		} else if (OnFailed != null) {
			OnFailed(data.result, data.desc);
		}
	}
}
