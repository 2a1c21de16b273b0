/*
 * Each frame, fits this camera's viewport to the screen box between two world transforms, as seen
 * by the source camera, and scales its orthographic size to the box height.
 */
using UnityEngine;

/// <summary>
/// This script can be used to resize the camera's viewport to always match the specified rectangle.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start () { mCam = GetComponent<Camera>(); if (sourceCamera == null) sourceCamera = Camera.main; }

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Divides pixels by screen size to get 0–1 viewport units; for example, on a
				// 1000-pixel-wide screen, tl.x 100 and br.x 600 give x 0.1 and width 0.5.
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
					(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

				float size = fullSize * rect.height;

				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				// A hidden top-left marker switches the camera off instead of resizing it.
				mCam.enabled = false;
			}
		}
	}
}
