// The example host: does what the Unity player does for this game and nothing more. It registers the class
// that serves each scene, builds what the first scene holds (the persistent managers), runs frames, and reads
// one command a line: show, tap, click, wait, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public partial class Host
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// Settings (env BUNDLES=1, DEBUG_PANEL=1); a test may change them before Boot.
	public bool Bundles = Environment.GetEnvironmentVariable("BUNDLES") == "1";
	public bool DebugPanel = Environment.GetEnvironmentVariable("DEBUG_PANEL") == "1";

	// The persistent root (what the game's first scene holds).
	public GameObject Root;

	static readonly string[] scenes = {
		"main", "mainManager", "album", "albumManager", "xcollection", "xcollection", "myroom", "myroomManager",
		"storycover", "storycoverManager", "story", "DialogueManager", "boyselect", "boyselectManager",
		"datemap", "datemapManager", "tutorial", "tutorialManager", "intro", "introManager",
		"resource", "ResourceScene", "permission", "PermissionManager" };

	static readonly string[] persistent = { "baseManager", "baseObj", "BCSceneManager", "MasterPopUpManager",
		"TransLanguageManager", "AdjustManager", "TimeManager", "TimeEventRewardManager", "DevelopModeManager" };

	public static Type GameType(string name)
	{
		return Type.GetType(name + ", Game");
	}

	/// <summary>
	/// Boots like the Unity player: scenes and layout setups registered, the persistent root built (its
	/// baseManager boots the game), then one frame. A null prefsFile keeps the default (env UNITY_PREFS).
	/// </summary>
	public void Boot(string prefsFile)
	{
		if (prefsFile != null)
			PlayerPrefs.FilePath = prefsFile;
		for (int i = 0; i < scenes.Length; i += 2) {
			Type t = GameType(scenes[i + 1]);
			if (t == null)
				Console.WriteLine("host: no class " + scenes[i + 1] + " for scene " + scenes[i]);
			else
				Player.RegisterScene(scenes[i], t);
		}
		Setups();
		Root = Player.Build("base", persistent.Select(GameType).Where(t => t != null).ToArray());
		Player.Frame();
	}

	#region state
	/// <summary>
	/// The scene names, bottom first (BCSceneManager's read-only stack).
	/// </summary>
	public List<string> Scenes()
	{
		var mgr = UnityEngine.Object.FindObjectOfType<BCSceneManager>();
		return mgr == null ? new List<string>() : mgr.SceneStack.ToList();
	}

	/// <summary>
	/// The root object of the top scene.
	/// </summary>
	public GameObject Scene()
	{
		var mgr = UnityEngine.Object.FindObjectOfType<BCSceneManager>();
		var go = mgr == null ? null : mgr.CurrentScene().scene;
		return go != null && go.activeInHierarchy ? go : null;
	}

	/// <summary>
	/// The open layers, the topmost last: active layers under the scene and the persistent root, those the
	/// scene lists (in its order) after the others.
	/// </summary>
	public List<BCLayer> Layers()
	{
		var scene = Scene();
		var found = new List<BCLayer>();
		foreach (var root in new[] { scene, Root })
			if (root != null)
				found.AddRange(root.GetComponentsInChildren<BCLayer>().Where(l => l.gameObject.activeInHierarchy));
		var order = scene == null ? new List<BCLayer>() : scene.GetComponent<BCScene>().Layers.Where(l => l.gameObject.activeInHierarchy).ToList();
		return found.Where(l => !order.Contains(l)).Concat(order).ToList();
	}

	public int Gold()
	{
		return GoldManager.Gold;
	}

	/// <summary>
	/// The scene stack, the open layers, the gold, then every active label's text (and font, where one is
	/// set) and sprite's name, NGUI and uGUI, in the top scene and its layers (and the shown top bar parts
	/// and the developer panel), then the state of each active Animator there that has played one.
	/// </summary>
	public string Show()
	{
		var sb = new StringBuilder();
		var layers = Layers();
		sb.AppendLine("scenes: " + string.Join(" > ", Scenes()));
		sb.AppendLine("layers: " + (layers.Count == 0 ? "(none)" : string.Join(", ", layers.Select(l => l.name))));
		sb.AppendLine("gold: " + Gold());
		var scene = Scene();
		var roots = new List<GameObject>();
		if (scene != null)
			roots.Add(scene);
		roots.AddRange(layers.Where(l => scene == null || !l.transform.IsChildOf(scene.transform)).Select(l => l.gameObject));
		var top = Root == null ? null : Root.GetComponent<MasterPopUpManager>();
		if (top != null)
			roots.AddRange(new[] { top.goldObj, top.chargeBtn, top.backBtn, top.titleObj, top.settingBtn }.Where(o => o.activeInHierarchy));
		var dev = Root == null ? null : Root.GetComponent<DevelopModeManager>();
		if (dev != null && dev.debugObj.activeInHierarchy)
			roots.Add(dev.debugObj);
		foreach (var root in roots)
			foreach (var w in root.GetComponentsInChildren<MonoBehaviour>()) {
				if (!w.gameObject.activeInHierarchy)
					continue;
				var label = w as UILabel;
				var text = w as UnityEngine.UI.Text;
				string v = label != null ? label.text : text != null ? text.text : w is UISprite ? ((UISprite)w).spriteName
					: w is UI2DSprite && ((UI2DSprite)w).sprite2D != null ? ((UI2DSprite)w).sprite2D.name
					: w is UnityEngine.UI.Image && ((UnityEngine.UI.Image)w).sprite != null ? ((UnityEngine.UI.Image)w).sprite.name : null;
				// A label's font, where one is set (by the language components).
				UnityEngine.Object font = label == null ? (text == null ? null : text.font) : label.bitmapFont != null ? label.bitmapFont : (UnityEngine.Object)label.trueTypeFont;
				if (!string.IsNullOrEmpty(v))
					sb.AppendLine((label != null || text != null ? "label " : "sprite ") + w.name + ": " + v.Replace("\n", "\\n") + (font != null ? " (font " + font.name + ")" : ""));
			}
		foreach (var root in roots)
			foreach (var a in root.GetComponentsInChildren<Animator>())
				if (a.enabled && a.state != null)
					sb.AppendLine("animator " + a.name + ": " + a.state);
		return sb.ToString();
	}
	#endregion

	#region commands
	/// <summary>
	/// Runs one command line, then a frame; false after quit.
	/// </summary>
	public bool Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		try {
			switch (cmd) {
			case "quit":
				PlayerPrefs.Save();
				return false;
			case "show":
				Console.Write(Show());
				break;
			case "wait":
				Player.Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
				Console.WriteLine("waited " + rest + " s");
				break;
			case "tap":
				Tap(rest);
				break;
			case "click":
				Click(rest);
				break;
			default:
				Console.WriteLine("unknown command: " + cmd + " (show, tap, click, wait, quit)");
				return true;
			}
		} catch (Exception e) {
			Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
		}
		try {
			Player.Frame();
		} catch (Exception e) {
			Console.WriteLine("error in frame: " + e);
		}
		return true;
	}

	/// <summary>
	/// Where a tap looks, in order: the open layers from the top, the scene, the persistent root.
	/// </summary>
	List<GameObject> Roots(bool topLayerOnly = false)
	{
		var list = Layers().Select(l => l.gameObject).Reverse().Take(topLayerOnly ? 1 : int.MaxValue).ToList();
		list.Add(Scene());
		if (!topLayerOnly)
			list.Add(Root);
		return list.Where(o => o != null).ToList();
	}

	void Tap(string rest)
	{
		int sp = rest.IndexOf(' ');
		string name = sp < 0 ? rest : rest.Substring(0, sp);
		string args = sp < 0 ? "" : rest.Substring(sp + 1).Trim();
		int dot = name.LastIndexOf('.');
		string path = dot < 0 ? null : name.Substring(0, dot), method = name.Substring(dot + 1);
		var objs = path == null ? Roots().SelectMany(r => r.GetComponentsInChildren<Transform>().Select(t => t.gameObject))
			: Roots().Select(r => Object(r, path)).Where(o => o != null);
		foreach (var go in objs)
			foreach (var c in go.GetComponents<MonoBehaviour>()) {
				var m = Method(c, method, args);
				if (m == null)
					continue;
				// A handler that the layout wires to buttons is reached only through a shown, enabled one.
				var wired = Roots().SelectMany(r => r.GetComponentsInChildren<UIButton>(true))
					.Where(b => b.onClick.Any(d => d.target == c && d.methodName == m.Name)).ToList();
				if (wired.Count > 0 && !wired.Any(b => b.gameObject.activeInHierarchy && b.isEnabled)) {
					Console.WriteLine("tap: the button of " + method + " is hidden or disabled");
					return;
				}
				object r = m.Invoke(c, Args(m, args));
				if (r is IEnumerator)
					c.StartCoroutine((IEnumerator)r);
				Console.WriteLine("tapped " + go.name + "." + m.Name + (args.Length > 0 ? " " + args : ""));
				return;
			}
		Console.WriteLine("tap: no " + (path == null ? "" : "object " + path + " with ") + "method " + method);
	}

	void Click(string path)
	{
		foreach (var root in Roots(true)) {
			var go = Object(root, path, false);
			if (go == null)
				continue;
			var btn = go.GetComponent<UIButton>();
			if (btn == null) {
				Console.WriteLine("click: " + path + " has no UIButton");
			} else if (!go.activeInHierarchy || !btn.isEnabled) {
				Console.WriteLine("click: " + path + " is hidden or disabled");
			} else {
				UIButton.current = btn;
				try {
					EventDelegate.Execute(btn.onClick);
				} finally {
					UIButton.current = null;
				}
				Console.WriteLine("clicked " + path);
			}
			return;
		}
		Console.WriteLine("click: no " + path + " on the top layer or the scene");
	}
	#endregion

	#region reflection
	/// <summary>
	/// The object a field path (e.g. items[0].buyBtn) of a component on root leads to, else (byName) a
	/// descendant with that name.
	/// </summary>
	static GameObject Object(GameObject root, string path, bool byName = true)
	{
		foreach (var c in root.GetComponents<Component>()) {
			object v = c;
			foreach (var part in path.Split('.')) {
				int b = part.IndexOf('[');
				v = Get(v, b < 0 ? part : part.Substring(0, b));
				if (b >= 0) {
					var list = v as IList;
					int i = int.Parse(part.Substring(b + 1).TrimEnd(']'));
					v = list != null && i < list.Count ? list[i] : null;
				}
			}
			if (v is Component && (Component)v != null)
				return ((Component)v).gameObject;
			if (v is GameObject && (GameObject)v != null)
				return (GameObject)v;
		}
		if (!byName)
			return null;
		var t = root.GetComponentsInChildren<Transform>(true).FirstOrDefault(x => x.name == path);
		return t == null ? null : t.gameObject;
	}

	/// <summary>
	/// A field or property, of any visibility, declared on the type or a base; an object of another
	/// component on the same GameObject when the first has none.
	/// </summary>
	static object Get(object o, string name)
	{
		if (o == null || o is UnityEngine.Object && (UnityEngine.Object)o == null)
			return null;
		for (var t = o.GetType(); t != null; t = t.BaseType) {
			var f = t.GetField(name, Members);
			if (f != null)
				return f.GetValue(f.IsStatic ? null : o);
			var p = t.GetProperty(name, Members);
			if (p != null && p.GetIndexParameters().Length == 0)
				return p.GetValue(p.GetMethod.IsStatic ? null : o);
		}
		var go = o is Component ? ((Component)o).gameObject : o as GameObject;
		if (go != null)
			foreach (var c in go.GetComponents<Component>())
				if (c != o && c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
					return Get(c, name);
		return null;
	}

	/// <summary>
	/// The method of that name, most derived first, whose parameters the arguments fill best.
	/// </summary>
	static MethodInfo Method(MonoBehaviour c, string name, string args)
	{
		int n = args.Length == 0 ? 0 : args.Split(' ', StringSplitOptions.RemoveEmptyEntries).Length;
		MethodInfo best = null;
		for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var m in t.GetMethods(Members).Where(m => m.Name == name && !m.IsStatic && !m.ContainsGenericParameters)) {
				var ps = m.GetParameters();
				bool fits = ps.Count(p => !p.IsOptional) <= n && (n <= ps.Length || ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(string));
				if (fits)
					return m;
				if (best == null)
					best = m;
			}
		return best;
	}

	/// <summary>
	/// The words parsed to the parameter types (int, float, bool, string, enum, Vector2 "40,0"); a last
	/// string parameter takes the rest of the line.
	/// </summary>
	static object[] Args(MethodInfo m, string args)
	{
		var ps = m.GetParameters();
		bool rest = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(string);
		var words = rest ? args.Split(' ', ps.Length, StringSplitOptions.RemoveEmptyEntries) : args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var r = new object[ps.Length];
		var inv = System.Globalization.CultureInfo.InvariantCulture;
		for (int i = 0; i < ps.Length; i++) {
			Type t = ps[i].ParameterType;
			if (i >= words.Length) {
				r[i] = ps[i].IsOptional ? ps[i].DefaultValue : t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? "" : null;
			} else if (t == typeof(string)) {
				r[i] = words[i];
			} else if (t == typeof(Vector2) || t == typeof(Vector3)) {
				var xy = words[i].Split(',').Select(s => float.Parse(s, inv)).ToArray();
				r[i] = t == typeof(Vector2) ? (object)new Vector2(xy[0], xy[1]) : new Vector3(xy[0], xy[1], xy.Length > 2 ? xy[2] : 0);
			} else if (t.IsEnum) {
				r[i] = Enum.Parse(t, words[i], true);
			} else {
				r[i] = Convert.ChangeType(words[i], t, inv);
			}
		}
		return r;
	}
	#endregion
}
