using UnityEngine;

/// <summary>
/// The story camera's shake effect.
/// </summary>
public class CameraShake : MonoBehaviour {
}
