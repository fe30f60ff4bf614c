using UnityEngine;

/// <summary>
/// On the share popup's screenshot camera: renders what the camera sees into a new texture.
/// </summary>
public class screenShot : MonoBehaviour {
	public Camera cam;

	/// <summary>
	/// A new readable texture of the screen's size; the caller destroys it.
	/// </summary>
	public Texture2D takeScreenShotTexture() {
		int width = Screen.width;
		int height = Screen.height;
		RenderTexture target = new RenderTexture(width, height, 24);
		cam.targetTexture = target;
		cam.Render();
		RenderTexture.active = target;
		Texture2D texture = new Texture2D(width, height);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		cam.targetTexture = null;
		RenderTexture.active = null;
		Destroy(target);
		return texture;
	}
}
