using UnityEngine;

/// <summary>
/// This script automatically sizes the camera to encompass the specified objects on the screen.
/// Common uses include setting up mini-maps, rear-view mirrors, and other viewports.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// The rect is normalised to 0..1 viewport space, whose origin is bottom-left, so the
			// bottom-right marker's y gives the rect's bottom edge. Markers 100 px apart
			// vertically on a 1000 px tall screen give a height of 0.1.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// Orthographic size shrinks with the rect height, so objects keep the same on-screen
			// scale as the viewport shrinks.
			float size = fullSize * rect.height;

			// Values are assigned only when they change, to avoid touching the camera every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
