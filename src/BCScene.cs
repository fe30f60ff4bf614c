using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of every scene script. The scene hosts the layers (popups) opened over it: AddLayer shows one
/// at once, AddWaitLayer queues one until no open layer of its groupId is left.
/// </summary>
public class BCScene : MonoBehaviour {

	/// <summary>
	/// Delay before a queued layer is shown, counted from the queueing or from the last close.
	/// </summary>
	public float waitLayerTime = 0.3f;

	List<BCLayer> layers = new List<BCLayer>();
	List<BCLayer> waitLayers = new List<BCLayer>();
	bool isWaitRunning = false;

	/// <summary>
	/// The open layers, oldest first.
	/// </summary>
	public IList<BCLayer> Layers {
		get {
			layers.RemoveAll(l => l == null);
			return layers.AsReadOnly();
		}
	}

	/// <summary>
	/// The scene becomes the host of the popups opened from anywhere.
	/// </summary>
	protected virtual void Awake() {
		Singleton<MasterPopUpManager>.Instance.nowScene = this;
	}

	/// <summary>
	/// The parent is set first; StartLayer runs after the layer is in the list.
	/// </summary>
	public virtual void AddLayer(BCLayer layer) {
		if (layers.Contains(layer)) {
			Debug.LogWarning("AddLayer : already open " + layer.name);
			return;
		}
		layers.Add(layer);
		layer.parentScene = this;
		layer.StartLayer();
	}

	/// <summary>
	/// Always shown later (never inside this call), so a layer may queue itself again while it is
	/// closing.
	/// </summary>
	public void AddWaitLayer(BCLayer layer) {
		waitLayers.Add(layer);
		checkWaitLayer();
	}

	public virtual void RemoveLayer(BCLayer layer) {
		layers.Remove(layer);
		checkWaitLayer();
	}

	public int GetLayerCount() {
		return Layers.Count;
	}

	/// <summary>
	/// Leaves the scene: back to the scene below.
	/// </summary>
	public virtual void EndScene() {
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
	}

	void checkWaitLayer() {
		if (!isWaitRunning && waitLayers.Count > 0 && gameObject.activeInHierarchy) {
			isWaitRunning = true;
			StartCoroutine(waitLayerRoutine());
		}
	}

	IEnumerator waitLayerRoutine() {
		yield return new WaitForSeconds(waitLayerTime);
		isWaitRunning = false;
		waitLayers.RemoveAll(l => l == null);
		layers.RemoveAll(l => l == null);
		BCLayer next = waitLayers.Find(w => !layers.Exists(l => l.groupId == w.groupId));
		if (next != null) {
			waitLayers.Remove(next);
			AddLayer(next);
			checkWaitLayer();
		}
	}
}
