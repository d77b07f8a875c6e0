/*
 * Each LateUpdate, fits this camera's viewport to the screen area between two corner transforms as
 * the source camera sees them, and scales its orthographic size with that area's height.
 */
using UnityEngine;

/// <summary>
/// Viewport camera allows dynamic camera views in a 2D scene.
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


	void Start() { mCam = camera; if (sourceCamera == null) sourceCamera = Camera.main; }

	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// For example, with corners at x 100 and 300 on a 400-wide screen, x is 0.25 and the
			// width is 0.5; y starts from the bottom corner, since screen y grows upward.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
