/*
 * Ends itself when the asset bundle manager raises OnCompleteLoad, and listens only while enabled.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using stt_XmlParser;

public class LoadingPopUp : mLayer {
	
	public LoadingPopUp() {
	
	}
	
	void OnEnable() {
		Singleton<AdvancedBundleManager>.Instance.OnCompleteLoad += this.EndLayer;
	}
	
	void OnDisable() {
		Singleton<AdvancedBundleManager>.Instance.OnCompleteLoad -= this.EndLayer;
	}
}
