using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// Asks the game server for the timed events this user has not had yet and raises OnHasEvent for
/// each. Their rewards open popups, so a check waits for the main screen; it runs on start, on each
/// resume and when asked. It also gets this install its user ID (CouponID).
/// </summary>
public class TimeEventManager : Singleton<TimeEventManager>
{
	public event System.Action<DataServerEvent> OnHasEvent;

	void Start(){
		CheckEvent();
	}

	void OnApplicationPause(bool pause){
		if (!pause) {
			CheckEvent();
		}
	}

	public void CheckEvent(){
		StopAllCoroutines();
		StartCoroutine(CheckRoutine());
	}

	IEnumerator CheckRoutine(){
		// The user ID is asked for first, so it is known by the time the coupon popup can open.
		CouponID id = Singleton<CouponID>.Instance;
		if (id.UserID == string.Empty) {
			yield return StartCoroutine(id.RequestID());
			if (id.UserID == string.Empty) yield break;
		}
		while (!isMainScene()) {
			yield return null;
		}

		WWW www = new WWW(CouponManager.serverURL + "GetTimeEvent?uid=" + System.Uri.EscapeDataString(id.UserID));
		yield return www;
		if (www.error != null) {
			Debug.Log("GetTimeEvent error : " + www.error);
			yield break;
		}
		DataServerEvent[] events = JsonMapper.ToObject<DataServerEvent[]>(www.text);
		for (int i = 0; i < events.Length; i++) {
			if (OnHasEvent != null) OnHasEvent(events[i]);
		}
	}

	bool isMainScene(){
		var scene = Singleton<MasterPopUpManager>.Instance.nowScene;
		return scene != null && scene.name == SceneList.main.ToString();
	}
}
