using UnityEngine;

/// <summary>
/// A mechanism via which a single pixel of the screen can be interpreted as a Vector3.
/// This can be handy if you want to lock your object to be at the edge of the screen
/// no matter what the resolution, or to simply keep an object a certain number of pixels
/// away from the edge, useful for UIs.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Source camera from which to pick the viewport rectangle.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Transform that will be used as the top-left corner of the camera's viewport.
	/// If not specified, it defaults to the viewport's top-left corner.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Transform that will be used as the bottom-right corner of the camera's viewport.
	/// If not specified, it defaults to the viewport's bottom-right corner.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Value that specifies orthographic camera's size if the source camera is in full screen mode.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	// Use this for initialization
	void Start ()
	{
		// RequireComponent guarantees a Camera on this object.
		mCam = camera;
		// Falls back to the camera tagged MainCamera, which may still be missing.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		// Without both corners the camera rect stays as it is.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport coordinates start at the bottom-left. On 800x600 with topLeft at (100,500)
			// and bottomRight at (300,200), the result is (0.125, 0.333, 0.25, 0.5).
			Rect rect = new Rect(
				v0.x / Screen.width,
				v1.y / Screen.height,
				(v1.x - v0.x) / Screen.width,
				(v0.y - v1.y) / Screen.height);

			// Scales with the covered height, so fullSize 1 with height 0.5 gives 0.5.
			float size = fullSize * rect.height;

			// Assigns only on change to avoid rewriting the camera every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
