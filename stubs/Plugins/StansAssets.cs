// Stands in for Stan's Assets: SA.Common.Pattern.Singleton<T>, SPTwitter and TWResult. The Twitter stand-in signs
// in and posts at once (printing the post) and reports each step through its events.
using System;
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		// The component already in the scene, else a new persistent object carrying it.
		public static T Instance {
			get {
				if (_instance == null) _instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance;
			}
		}
	}
}

public class TWResult
{
	public TWResult(bool succeeded) { IsSucceeded = succeeded; }
	public bool IsSucceeded { get; private set; }
}

public class SPTwitter : SA.Common.Pattern.Singleton<SPTwitter>
{
	public event Action<TWResult> OnTwitterInitedAction = delegate { };
	public event Action<TWResult> OnAuthCompleteAction = delegate { };
	public event Action<TWResult> OnPostingCompleteAction = delegate { };
	public bool IsAuthed { get; private set; }

	public void Init(string consumer_key, string consumer_secret)
	{
		Console.WriteLine("[Twitter] init");
		OnTwitterInitedAction(new TWResult(true));
	}

	public void AuthenticateUser()
	{
		IsAuthed = true;
		Console.WriteLine("[Twitter] signed in");
		OnAuthCompleteAction(new TWResult(true));
	}

	// Posting needs a signed-in user.
	public void Post(string status, Texture2D texture = null)
	{
		Console.WriteLine(IsAuthed ? "[Twitter] posted" + (texture != null ? " with image: " : ": ") + status : "[Twitter] not signed in");
		OnPostingCompleteAction(new TWResult(IsAuthed));
	}
}
