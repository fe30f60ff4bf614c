/*
 * On start, reads the value stored under BOOL_TYPE_DATA as a string and logs it; setOldData writes
 * an int under that same key.
 */
using UnityEngine;
using SaveDataType;

public class datatest : MonoBehaviour
{
	private const string booltype = "BOOL_TYPE_DATA";
	// Use this for initialization
	void Start ()
	{
		getNewData();
	}

	void setOldData()
	{
	SaveDataType.MD5Prefs.mSetInt(booltype,50060);
	}

	void getNewData()
	{
		string setdata = SaveDataType.MD5Prefs.mGetString(booltype);
		Debug.Log("getNewData : " + setdata);
	}
}
