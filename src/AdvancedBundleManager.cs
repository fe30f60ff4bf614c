using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads the asset bundles named in the bundle list (BMData) through the bundle cache. A bundle is
/// shipped in the streaming assets under bundles/&lt;name&gt;; the list gives each one's cache version.
/// </summary>
public class AdvancedBundleManager : Singleton<AdvancedBundleManager>
{
	public enum ProcessState {
		NotInit,
		InitComplete,
		DataLoadFailed,
	}

	/// <summary>
	/// One row of the bundle list.
	/// </summary>
	public class BundleData {
		public string name = string.Empty;
		public int version = 0;
	}

	const string bundleListPath = "xml/data/bundle/BMData";

	public event System.Action OnStartStep;
	public event System.Action<float> OnDLProgress;
	public event System.Action OnCompleteLoad;
	public event System.Action<string> OnBundleLoadFailed;

	List<BundleData> bundleList = new List<BundleData>();
	Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
	bool isLoading = false;

	public ProcessState nowState { get; private set; }

	/// <summary>
	/// Bundles done in the current load; it reaches buildStatesCount when the load is complete.
	/// </summary>
	public int bundleIdx { get; private set; }

	public int buildStatesCount { get { return bundleList.Count; } }

	void Start(){
		try {
			bundleList = XmlParser.Read<BundleData>(bundleListPath, false, false);
		} catch (System.Exception e) {
			Debug.LogError("BMData : " + e.Message);
		}
		// An empty or unreadable list leaves nothing to load, which counts as a failed init.
		nowState = bundleList.Count > 0 ? ProcessState.InitComplete : ProcessState.DataLoadFailed;
	}

	static string bundlePath(string name){
		return Application.streamingAssetsPath + "/bundles/" + name;
	}

	/// <summary>
	/// True when every bundle of the list is in the cache at its version.
	/// </summary>
	public bool CacheCheck(){
		for (int i = 0; i < bundleList.Count; i++) {
			if (!Caching.IsVersionCached("file://" + bundlePath(bundleList[i].name), bundleList[i].version)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Loads every bundle not loaded yet, one step per bundle. Bundles already loaded are passed
	/// over at once, so a second call completes without waiting. A call during a load is ignored.
	/// </summary>
	public void LoadAllBundles(){
		if (!isLoading) {
			StartCoroutine(LoadRoutine());
		}
	}

	IEnumerator LoadRoutine(){
		isLoading = true;
		for (bundleIdx = 0; bundleIdx < bundleList.Count; bundleIdx++) {
			BundleData data = bundleList[bundleIdx];
			if (OnStartStep != null) OnStartStep();
			if (OnDLProgress != null) OnDLProgress((float)bundleIdx / bundleList.Count);
			if (!bundles.ContainsKey(data.name)) {
				WWW www = WWW.LoadFromCacheOrDownload("file://" + bundlePath(data.name), data.version);
				yield return www;
				if (www.error != null || www.assetBundle == null) {
					isLoading = false;
					if (OnBundleLoadFailed != null) OnBundleLoadFailed(data.name + " : " + www.error);
					yield break;
				}
				bundles[data.name] = www.assetBundle;
			}
		}
		isLoading = false;
		if (OnDLProgress != null) OnDLProgress(1f);
		if (OnCompleteLoad != null) OnCompleteLoad();
	}

	/// <summary>
	/// Callers use the result without a check, so a bundle not loaded yet is opened from the
	/// streaming assets at once.
	/// </summary>
	public AssetBundle getAssetBundle(string name){
		AssetBundle bundle;
		if (!bundles.TryGetValue(name, out bundle) || bundle == null) {
			bundles[name] = bundle = AssetBundle.LoadFromFile(bundlePath(name));
		}
		return bundle;
	}

	public void UnloadAll(bool unloadAllLoadedObjects){
		foreach (AssetBundle bundle in bundles.Values) {
			if (bundle != null) bundle.Unload(unloadAllLoadedObjects);
		}
		bundles.Clear();
		bundleIdx = 0;
	}
}
