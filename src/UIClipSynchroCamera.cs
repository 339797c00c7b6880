/*
 * Keeps a second camera that shows only the part of a UI panel's rectangle lying inside the area a
 * reference camera sees on screen. Each LateUpdate places that camera beside the reference camera,
 * then Clip compares the panel's world corners with the visible rectangle. When the two do not
 * overlap, Clip disables the camera. Otherwise it sets the camera's viewport rect, position and
 * orthographic size to the overlap.
 */
using UnityEngine;

public class UIClipSynchroCamera : MonoBehaviour
{
	public UIPanel panel;
	public Camera viewCamera;
	private Camera c_camera;
	private Vector3[] prevClip;

	private const int BL = 0;
	private const int TL = 1;
	private const int TR = 2;
	private const int BR = 3;

	void Awake()
	{
		// Uses a camera on this object or a child, or adds an orthographic one.
		c_camera = this.gameObject.GetComponentInChildren<Camera>();
		if( c_camera == null ) {
			c_camera = this.gameObject.AddComponent<Camera>();
			c_camera.orthographicSize = 1;
			c_camera.orthographic = true;
		}
		prevClip = new Vector3[4];
	}

	void LateUpdate()
	{
		if( panel == null || viewCamera == null ) {
			return;
		}

		// 参照元のカメラと同じ親に配置します
		c_camera.transform.parent = viewCamera.transform.parent;
		// The zeroed local position is overwritten each frame, because Clip sets the world
		// position.
		c_camera.transform.localPosition = Vector3.zero;
		c_camera.transform.localRotation = viewCamera.transform.localRotation;
		c_camera.transform.localScale = viewCamera.transform.localScale;

		Clip();
	}

	// ビューの切り抜き
	void Clip()
	{
		float HEIGHT = panel.root.activeHeight;
		float scaleSize = panel.root.transform.lossyScale.x;
		float heightHalf = HEIGHT * 0.5f * scaleSize;
		// Visible half extents in world units, from the UI root's active height and the screen
		// aspect. With active height 720 on a 1280x720 screen, the half width is 640 times the
		// root scale.
		float widthHalf = HEIGHT * ((float)Screen.width / Screen.height) * 0.5f * scaleSize;

		Vector3[] clip = new Vector3[4];
		clip[BL] = viewCamera.transform.position + new Vector3(-widthHalf, -heightHalf, 0);
		clip[TL] = viewCamera.transform.position + new Vector3(-widthHalf, heightHalf, 0);
		clip[TR] = viewCamera.transform.position + new Vector3(widthHalf, heightHalf, 0);
		clip[BR] = viewCamera.transform.position + new Vector3(widthHalf, -heightHalf, 0);

		Vector3[] p = panel.worldCorners;
		// Indices 0 and 3 are BL and BR. Any one of these four tests means the rectangles do not
		// overlap, so the camera is switched off and nothing else is updated.
		if (clip[0].x > p[BR].x) {
			c_camera.enabled = false;
			return;
		} 
		if (clip[3].x < p[0].x) {
			c_camera.enabled = false;
			return;
		} 
		if (clip[1].y < p[0].y) {
			c_camera.enabled = false;
			return;
		} 
		if (clip[0].y > p[TL].y) {
			c_camera.enabled = false;
			return;
		}
		c_camera.enabled = true;

		// clipping size
		Vector2 clipSize;
		clipSize.y = MathEX.Abs(clip[TL].y - clip[BL].y);
		clipSize.x = MathEX.Abs(clip[TL].x - clip[TR].x);
		
		// vector4 : x = left y = bottom z = right w = top
		Vector4 clipOffset;
		// Values are fractions of the visible rectangle, in Camera.rect viewport units: w and z
		// are the panel's height and width, y and x its bottom-left offset.
		clipOffset.w = MathEX.Abs(p[TL].y - p[BL].y) / clipSize.y;
		clipOffset.z = MathEX.Abs(p[TL].x - p[TR].x) / clipSize.x;
		clipOffset.y = (p[0].y - clip[0].y) / clipSize.y;
		clipOffset.x = (p[0].x - clip[0].x) / clipSize.x;

		// Clamps the rect to 0..1. Take a view 10 wide starting at -5 and a panel from -7 to -1: x
		// is -0.2 and z is 0.6, trimmed to x 0 and z 0.4, which covers -5 to -1.
		if( clipOffset.y < 0 ) {
			clipOffset.w += clipOffset.y;
			clipOffset.y = 0;
		}
		if( clipOffset.y + clipOffset.w > 1 ) {
			clipOffset.w += 1 - (clipOffset.y + clipOffset.w);
		}
		if( clipOffset. x < 0 ) {
			clipOffset.z += clipOffset.x;
			clipOffset.x = 0;
		}
		if( clipOffset.x + clipOffset.z > 1 ) {
			clipOffset.z += 1 - (clipOffset.x + clipOffset.z);
		}

		float viewRange = viewCamera.orthographicSize;
		// bottom and right hold the x bounds of the overlap, left and up its y bounds. The camera
		// is centred on the overlap, scaled by the reference camera's orthographic size.
		float bottom	= Mathf.Max(p[BL].x, clip[0].x);
		float right		= Mathf.Min(p[BR].x, clip[3].x);
		float left		= Mathf.Max(p[BL].y, clip[0].y);
		float up		= Mathf.Min(p[TL].y, clip[TL].y);
		c_camera.transform.position = new Vector3(bottom + (right - bottom) * 0.5f, left + (up - left) * 0.5f, 0) * viewRange;
		c_camera.rect = new Rect(clipOffset.x, clipOffset.y, clipOffset.z, clipOffset.w);
		// The orthographic size is scaled by the same height fraction as the viewport, so world
		// units map to screen pixels as they do in the reference camera.
		c_camera.orthographicSize = clipOffset.w * viewRange;
	}
	
	/// <summary>
	/// Copies the first four points of vc into prevClip; vc needs at least four entries.
	/// </summary>
	private void PrevUpdate(Vector3[] vc) {
		for( int i=0; i<prevClip.Length; ++i ) {
			prevClip[i] = vc[i];
		}
	}

}
