using UnityEngine;

/// <summary>
/// A particle effect object (rain, falling stars, the start button's stars).
/// </summary>
public class mParticle : MonoBehaviour {
}
