// Stands in for UnityEngine.UI (Graphic, Text, Image), UnityEngine.Events (UnityAction) and
// UnityEngine.SceneManagement (SceneManager: scenes are the classes the host registered with Player.RegisterScene).
using System;

namespace UnityEngine.UI
{
	public partial class Graphic : MonoBehaviour { }

	public partial class Text : Graphic
	{
		public string text;
		public Font font;
	}

	public partial class Image : Graphic
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static partial class SceneManager
	{
		/// <summary>Builds, at once, a root named sceneName carrying the registered class (Single first destroys the other roots).</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Player.LoadScene(sceneName, mode == LoadSceneMode.Single); }

		/// <summary>Destroys the scene's root at the end of the frame.</summary>
		public static bool UnloadScene(string sceneName) { return Player.UnloadScene(sceneName); }
	}
}
