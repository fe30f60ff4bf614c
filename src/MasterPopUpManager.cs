using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent popup host and top bar. Each open* loads its popup prefab from Resources/popup/,
/// puts a copy under the current scene, sets it up with the popup's own producer and adds it to the
/// scene as a layer (queued with AddWaitLayer when isWait is true).
/// </summary>
public class MasterPopUpManager : Singleton<MasterPopUpManager> {

	/// <summary>
	/// The scene that hosts the popups; a scene sets itself in BCScene.Awake.
	/// </summary>
	[System.NonSerialized]
	public BCScene nowScene;

	/// <summary>
	/// Look share popups kept for reuse: heroine looks (basic and date) and boy looks (present).
	/// </summary>
	public lookchangesharepopup gLookChangePopUp;
	public lookchangesharepopup bLookChangePopUp;

	// Top bar parts, in the order of setTopUI's flags.
	public GameObject goldObj;
	public GameObject chargeBtn;
	public GameObject backBtn;
	public GameObject titleObj;
	public GameObject settingBtn;

	public UILabel goldLabel;
	public UILabel titleLabel;

	/// <summary>
	/// Seconds a toast stays before it closes itself.
	/// </summary>
	public float toastTime = 2f;

	const string popupPath = "popup/";

	void Awake() {
		gLookChangePopUp.dontDestroy = true;
		bLookChangePopUp.dontDestroy = true;
		gLookChangePopUp.gameObject.SetActive(false);
		bLookChangePopUp.gameObject.SetActive(false);
	}

	void Start() {
		updateGold();
	}

	#region top bar
	public void setTopUI(bool gold, bool charge, bool back, bool title, bool setting) {
		goldObj.SetActive(gold);
		chargeBtn.SetActive(charge);
		backBtn.SetActive(back);
		titleObj.SetActive(title);
		settingBtn.SetActive(setting);
		updateGold();
	}

	public void setTitleTxt(string txt) {
		titleLabel.text = txt;
	}

	/// <summary>
	/// Shows the balance; GoldManager calls it after each change.
	/// </summary>
	public void updateGold() {
		if (goldLabel != null) {
			goldLabel.text = GoldManager.Gold.ToString();
		}
	}

	public void backBtnClick() {
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
		nowScene.EndScene();
	}

	public void settingClick() {
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
		openSettingpopup();
	}

	public void chargeBtnClick() {
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
		openGoldchargepopup();
	}
	#endregion

	T load<T>(string prefabName) where T : Component {
		GameObject obj = Instantiate(Resources.Load<GameObject>(popupPath + prefabName), nowScene.transform) as GameObject;
		obj.SetActive(true);
		return obj.GetComponent<T>();
	}

	void show(BCLayer layer, bool isWait = false) {
		if (isWait) {
			layer.gameObject.SetActive(false);
			nowScene.AddWaitLayer(layer);
		} else {
			nowScene.AddLayer(layer);
		}
	}

	static IEnumerator closeLater(BCLayer layer, float time) {
		yield return new WaitForSeconds(time);
		layer.EndLayer();
	}

	#region open
	/// <summary>
	/// A short message that closes itself after toastTime; callers need not wait for it.
	/// </summary>
	public void openToastpopup(string message) {
		halloweenpopup popup = load<halloweenpopup>("toastpopup");
		popup.isCloseSound = false;
		popup.setHalloweenpopup(message);
		show(popup);
		popup.StartCoroutine(closeLater(popup, toastTime));
	}

	public void openOkpopup(string mes, EventDelegate.Callback del, string btnText, bool isWait) {
		OkPopUpManager popup = load<OkPopUpManager>("OkPopUpManager");
		popup.setOkPopUp(mes, del, btnText);
		show(popup, isWait);
	}

	public void openOkCancelPopUp(string mes, EventDelegate.Callback okDel, string okText, string cancelText, EventDelegate.Callback cancelDel = null) {
		OkCancelPopUp popup = load<OkCancelPopUp>("OkCancelPopUp");
		popup.setOkCancelPopUp(mes, okDel, okText, cancelText, cancelDel);
		show(popup);
	}

	public void openGoldrewardpopup(string tag, string iconName, string itemName, string ment, bool isWait) {
		goldrewardpopup popup = load<goldrewardpopup>("goldrewardpopup");
		popup.setGoldrewardpopup(tag, iconName, itemName, ment);
		show(popup, isWait);
	}

	public void openCouponrewardpopup(string iconName, string name, string detail, bool isWait) {
		couponrewardpopup popup = load<couponrewardpopup>("couponrewardpopup");
		popup.setCouponrewardpopup(iconName, name, detail);
		show(popup, isWait);
	}

	public void openCouponpopup() {
		show(load<CouponPopUp>("CouponPopUp"));
	}

	/// <summary>
	/// The settings popup has nothing to set up: a plain layer that the player closes.
	/// </summary>
	public void openSettingpopup() {
		show(load<mLayer>("settingpopup"));
	}

	public void openGoldchargepopup(int pageIdx = 0) {
		goldchargepopup popup = load<goldchargepopup>("goldchargepopup");
		popup.setGoldchargepopup(pageIdx);
		show(popup);
	}

	public announcepopup openAnnouncepopup(string[] message, EventDelegate.Callback onEnd = null) {
		announcepopup popup = load<announcepopup>("announcepopup");
		popup.setAnnouncepopup(message, onEnd);
		show(popup);
		return popup;
	}

	public void openAnswerbuypopup() {
		answerbuypopup popup = load<answerbuypopup>("answerbuypopup");
		popup.setAnswerbuypopup();
		show(popup);
	}

	public void openLikecheckpopup() {
		likecheckpopup popup = load<likecheckpopup>("likecheckpopup");
		popup.setLikecheckpopup();
		show(popup);
	}

	public void openBoyselectlockpopup(string imgName, string ment) {
		boyselectlockpopup popup = load<boyselectlockpopup>("boyselectlockpopup");
		popup.setBoyselectlockpopup(imgName, ment);
		show(popup);
	}

	public void openBoyselectpopup(string charMent, string imgName, string ment, EventDelegate.Callback onEnter) {
		boyselectpopup popup = load<boyselectpopup>("boyselectpopup");
		popup.setBoyselectpopup(charMent, imgName, ment, onEnter);
		show(popup);
	}

	/// <summary>
	/// "Character unlocked" notice: a picture and a message, like the boy select lock popup.
	/// </summary>
	public void openCharacteropenpopup(string imgName, string ment) {
		boyselectlockpopup popup = load<boyselectlockpopup>("characteropenpopup");
		popup.setBoyselectlockpopup(imgName, ment);
		show(popup);
	}

	/// <summary>
	/// "Puzzle piece obtained" notice: the piece's sprite and a message.
	/// </summary>
	public void openXcollection_unlockpopup(string imgName, string ment) {
		boyselectlockpopup popup = load<boyselectlockpopup>("xcollection_unlockpopup");
		popup.setBoyselectlockpopup(imgName, ment);
		show(popup);
	}

	public void openDateselectlockpopup(string charMent, string imgName, string ment) {
		dateselectlockpopup popup = load<dateselectlockpopup>("dateselectlockpopup");
		popup.setDateselectlockpopup(charMent, imgName, ment);
		show(popup);
	}

	public void openDateselectnmpopup(int bIdx, string ment, string message, EventDelegate.Callback onOk) {
		dateselectnmpopup popup = load<dateselectnmpopup>("dateselectnmpopup");
		popup.setDateselectnmpopup(bIdx, ment, message, onOk);
		show(popup);
	}

	public void openDateselectsppopup(ShopManager.DateLookMetaData item, lookchangesharepopup share, string charMent, string imgName, string ment, EventDelegate.Callback onEnter) {
		dateselectsppopup popup = load<dateselectsppopup>("dateselectsppopup");
		popup.setDateselectsppopup(item, share, charMent, imgName, ment, onEnter);
		show(popup);
	}

	public void openDateresultpopup(mClass.DateResult data, EventDelegate.Callback onOk = null) {
		dateresultpopup popup = load<dateresultpopup>("dateresultpopup");
		popup.setDateresultpopup(data, onOk);
		show(popup);
	}

	public void openHalloweenpopup(string text) {
		halloweenpopup popup = load<halloweenpopup>("halloweenpopup");
		popup.setHalloweenpopup(text);
		show(popup);
	}

	public void openHalloweenselectpopup(lookchangesharepopup sharePop) {
		halloweenselectpopup popup = load<halloweenselectpopup>("halloweenselectpopup");
		popup.setHalloweenselectpopup(sharePop);
		show(popup);
	}

	public void openIllustSharePopUp(string resName, GameObject[] deActives, Illust.ResType resType) {
		IllustSharePopUp popup = load<IllustSharePopUp>("IllustSharePopUp");
		popup.setIllustSharePopUp(resName, deActives, resType);
		show(popup);
	}

	public void openItembuycheckpopup(string itemID, EventDelegate.Callback onClick) {
		itembuycheckpopup popup = load<itembuycheckpopup>("itembuycheckpopup");
		popup.setItembuycheckpopup(itemID, onClick);
		show(popup);
	}
	#endregion
}
