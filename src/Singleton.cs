using UnityEngine;

/// <summary>
/// Global single instance of a component: Instance finds the live one in the scene (so objects with
/// wired fields, such as baseObj, are found) or else makes one on a new persistent object. In the
/// frame the instance is destroyed or the app quits, Instance gives null instead of making a new one,
/// so shutdown code does not create objects again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;
	static float deadTime = -1f;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T> ();
				if (instance == null) {
					if (deadTime == Time.time) {
						return null;
					}
					instance = new GameObject (typeof(T).Name).AddComponent<T> ();
					DontDestroyOnLoad (instance.gameObject);
				}
			}
			return instance;
		}
	}

	void OnDestroy() {
		if (instance == this) {
			deadTime = Time.time;
		}
	}

	void OnApplicationQuit() {
		deadTime = Time.time;
	}
}
