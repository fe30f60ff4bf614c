/*
 * Estimates the current time from a server. getServerTime stores the server's time together with
 * the local time at which it arrived, and Now adds the local time elapsed since then. A fetch
 * starts on request and again when the app returns from the background.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using SaveDataType;

public class TimeManager : Singleton<TimeManager>
{
	private bool mIsBackground = false;
	private bool mIsSuccess = false;
	private System.DateTime mServerTime;
	private System.DateTime mLocalTime;
	
	private int tryCnt = 3;

	public bool isSuccess
	{
		get
		{
			return this.mIsSuccess;
		}
	}
	
	public void startGetServerTime()
	{
		StartCoroutine(getServerTime());
	}
	
	public DateTime Now
	{
		get
		{
			// Before any success both fields are DateTime.MinValue, so Now equals the local
			// DateTime.Now.
			TimeSpan elapsed = DateTime.Now.Subtract(mLocalTime);
			return mServerTime.Add(elapsed);
		}
	}
	
	
	
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			mIsBackground = true;
			mIsSuccess = false;
		}
		else
		{
			if (mIsBackground)
			{
				StartCoroutine(getServerTime());
			}
			
			mIsBackground = false;
		}
	}
	

	IEnumerator getServerTime()
	{
		try
		{
			Debug.Log("tryGetTime");
			
			WWW www = new WWW("http://time-server.example/GetServerTimer");
	
			Debug.Log("startWWW");
			yield return www;	
			Debug.Log("endWWW");
	
			if ( null != www.error )
			{
				Debug.Log("www error:" + www.error);
				yield break;
			}
		
			if ( null == www.text )
			{
				Debug.Log("null text");
				yield break;
			}

			string result;
			result = Regex.Unescape(www.text);
			
			var json = new JSONObject(result);
			if (null == json)
			{
				Debug.Log("Failed Result:" + result);
				yield break;
			}
			var jsonFirst = json["Item"][0];
			
			var strServerTime = jsonFirst["servertime"].str;
			
			mServerTime = System.DateTime.Parse(strServerTime);
			mLocalTime = System.DateTime.Now;
			
			mIsSuccess = true;
		}
		finally
		{
			// Runs after an error, an early yield break or an exception. A failed fetch is retried
			// up to three more times, then tryCnt resets so that later fetches get their own
			// retries.
			if (!mIsSuccess)
			{
				if (tryCnt > 0)
				{
					StartCoroutine(getServerTime());
					tryCnt--;
				}
				else
				{
					tryCnt = 3;
				}
			}
		}
	}
}
