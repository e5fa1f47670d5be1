/*
 * Each frame, in both edit and play mode, resizes this camera's viewport to the screen rectangle
 * between two world markers as seen by a source camera. The orthographic size is scaled to the
 * rectangle's height.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		// Falls back to the main camera when no source is assigned.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Viewport coordinates start at the bottom left, so br.y is the bottom edge. For
				// example, on a 1000x500 screen with tl at (100,400) and br at (600,100), the rect
				// is x 0.1, y 0.2, width 0.5, height 0.6.
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
					(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
				float size = fullSize * rect.height;

				// Values are assigned only when they change.
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
            {
				// Only topLeft's activity is checked to switch the camera off.
				mCam.enabled = false;
			}
		}
	}
}
