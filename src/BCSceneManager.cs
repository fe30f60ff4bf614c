using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// A stack of scene names. Only the top scene is loaded (additively; its root object has the scene's
/// name): the scene below is unloaded on a push and loaded again when it comes back on top, so its
/// Awake and Start run again.
/// </summary>
public class BCSceneManager : Singleton<BCSceneManager> {

	public enum ACTION {
		ACTION_PUSH,
		ACTION_REPLACE,
		ACTION_INSERT,
		ACTION_POP,
		ACTION_POPFORNAME
	}

	public class SceneInfo {
		public string name;
		public GameObject scene;
	}

	/// <summary>
	/// Raised with the new scene's name when a change starts.
	/// </summary>
	public event System.Action<string> SceneChageStart;

	List<string> stack = new List<string>();
	SceneInfo current = new SceneInfo();
	bool isChanging = false;

	/// <summary>
	/// The scene names, bottom first; the last one is the current scene.
	/// </summary>
	public IList<string> SceneStack {
		get { return stack.AsReadOnly(); }
	}

	public SceneInfo CurrentScene() {
		return current;
	}

	/// <summary>
	/// PUSH, REPLACE and POPFORNAME go to sceneName; POP goes back one; INSERT pops every scene above
	/// sceneName and then pushes newSceneName. A null newSceneName means "no second scene", so
	/// Action(ACTION_REPLACE, X, null) goes to X. A request made while a change runs is ignored.
	/// </summary>
	public bool Action(ACTION action, string sceneName = null, string newSceneName = null) {
		if (isChanging) {
			Debug.LogWarning("BCSceneManager : ignored while changing scene : " + action + " " + sceneName);
			return false;
		}
		if (sceneName == null && action != ACTION.ACTION_POP) {
			return false;
		}
		string top = stack.Count > 0 ? stack[stack.Count - 1] : null;
		int idx = sceneName == null ? -1 : stack.LastIndexOf(sceneName);
		switch (action) {
		case ACTION.ACTION_PUSH:
			break;
		case ACTION.ACTION_REPLACE:
			popTo(stack.Count - 2);
			break;
		case ACTION.ACTION_INSERT:
			if (newSceneName != null) {
				if (idx >= 0) {
					popTo(idx);
				}
				sceneName = newSceneName;
			}
			break;
		case ACTION.ACTION_POP:
			if (stack.Count < 2) {
				return false;
			}
			popTo(stack.Count - 2);
			return change(top, stack[stack.Count - 1]);
		case ACTION.ACTION_POPFORNAME:
			if (idx == stack.Count - 1) {
				return false;
			}
			// A name that is not in the stack becomes the only scene.
			popTo(idx);
			if (idx < 0) {
				stack.Add(sceneName);
			}
			return change(top, sceneName);
		}
		stack.Add(sceneName);
		return change(top, sceneName);
	}

	/// <summary>
	/// Removes every name above index idx (all of them for -1).
	/// </summary>
	void popTo(int idx) {
		int from = Mathf.Max(idx + 1, 0);
		if (from < stack.Count) {
			stack.RemoveRange(from, stack.Count - from);
		}
	}

	bool change(string oldName, string newName) {
		isChanging = true;
		try {
			if (SceneChageStart != null) {
				SceneChageStart(newName);
			}
			GameObject oldRoot = current.scene;
			if (oldName != null) {
				SceneManager.UnloadScene(oldName);
			}
			SceneManager.LoadScene(newName, LoadSceneMode.Additive);
			current = new SceneInfo();
			current.name = newName;
			foreach (BCScene s in FindObjectsOfType<BCScene>()) {
				if (s.gameObject.name == newName && s.gameObject != oldRoot) {
					current.scene = s.gameObject;
					// Also for a scene whose Awake does not run BCScene.Awake (ResourceScene).
					Singleton<MasterPopUpManager>.Instance.nowScene = s;
				}
			}
			if (current.scene == null) {
				current.scene = GameObject.Find(newName);
			}
		} finally {
			isChanging = false;
		}
		return true;
	}
}
