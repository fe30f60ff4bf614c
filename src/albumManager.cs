using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The album: a row per boy and a cell per IsAlbumUnLock column. An unlocked cell opens its picture;
/// a special date or an ending can be read again from there.
/// </summary>
public class albumManager : BCScene
{
	/// <summary>
	/// The IsAlbumUnLock columns: the normal date's minicut, the special date's and the ending's illustration.
	/// </summary>
	public enum AlbumType
	{
		NormalDate = 0,
		SpecialDate = 1,
		Ending = 2
	}

	public class ProfileInfo
	{
		public string endingIllust;
	}

	public UILabel[] names;
	/// <summary>
	/// Cell of boy b and column c at b * 3 + c; locks in the same order.
	/// </summary>
	public List<UIButton> cells;
	public GameObject[] locks;
	public albumillustpopup illustPopup;

	protected override void Awake()
	{
		base.Awake();
		Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, true, true, true);
		Singleton<MasterPopUpManager>.Instance.setTitleTxt(TransLanguageManager.Instance.getTranslateText(TranslateKey.Translate_RoomTitle));
		baseManager.ActiveBanner(true);
		illustPopup.dontDestroy = true;

		for (int i = 0; i < names.Length; i++)
			names[i].text = TransLanguageManager.Instance.getTranslateText("CHARACTER_NAME_" + (i + 1));

		method mtd = new method();
		for (int i = 0; i < cells.Count; i++)
		{
			mtd.setBtnEvent(cells[i], this, "cellClick", cells[i], typeof(UIButton));
			locks[i].SetActive(!Singleton<DataTable>.Instance.IsAlbumUnLock[i / 3, i % 3]);
		}
	}

	public void cellClick(UIButton from)
	{
		int idx = cells.IndexOf(from);
		int bIdx = idx / 3;
		AlbumType type = (AlbumType)(idx % 3);

		if (!Singleton<DataTable>.Instance.IsAlbumUnLock[bIdx, (int)type])
		{
			Singleton<MasterPopUpManager>.Instance.openToastpopup(TransLanguageManager.Instance.getTranslateText(type == AlbumType.Ending ? TranslateKey.Translate_Lock_2 : TranslateKey.Translate_Lock_1));
			return;
		}

		string resName;
		if (type == AlbumType.NormalDate)
			resName = datemapManager.Logic.NmDateMinicut[bIdx].ment;
		else if (type == AlbumType.SpecialDate)
			resName = XmlParser.Read<mClass.SingleString>(TransLanguageManager.dataPath + "xml/data/datemap/sp_date_illust", false, false)[bIdx].ment;
		else
			resName = Logic.profileInfo[bIdx].endingIllust;

		illustPopup.setAlbumillustpopup(resName, type, bIdx);
		// A normal date is not replayed: only its minicut is shown.
		illustPopup.readBtn.SetActive(type != AlbumType.NormalDate);
		AddLayer(illustPopup);
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	public class Logic
	{
		static List<ProfileInfo> _profileInfo;

		/// <summary>
		/// One row per boy, loaded on first use, so it works without the album scene (ending callbacks).
		/// </summary>
		public static List<ProfileInfo> profileInfo
		{
			get
			{
				if (_profileInfo == null)
					_profileInfo = XmlParser.Read<ProfileInfo>(TransLanguageManager.dataPath + "xml/data/album/profile_info", false, false);
				return _profileInfo;
			}
		}
	}
}
