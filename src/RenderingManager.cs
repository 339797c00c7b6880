/*
 * Renders the camera once into an off-screen texture and returns the pixels as a Texture2D through
 * a callback. Rendering sets up the target, then either renders at once or waits for OnPostRender.
 * EndRendering copies the pixels, restores the previous active texture and disables the camera.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RenderingManager : MonoBehaviour 
{

	public delegate void RenderEndEvent(Texture2D tex);

	[SerializeField]
	protected float textrueScale = 1f;

	[SerializeField]
	protected bool isDelayRender = true;

	protected RenderTexture			renderTextuer;
	protected RenderTexture			current_texture;
	protected bool					isRendering;
	protected RenderEndEvent		render_end_event;
	

	protected virtual void Start()
	{
		camera.clearFlags = CameraClearFlags.SolidColor;
		camera.backgroundColor = Color.clear;
		camera.enabled = false;
		isRendering = false;
	}


	protected virtual void OnPostRender()
	{
		if( isRendering == true )
			EndRendering();
	}



	/// <summary>
	/// レンダリングをする
	/// </summary>
	/// <param name="render_end_event">レンダリング終了時に呼ばれるメソッド</param>
	public virtual void Rendering( RenderEndEvent render_end_event = null )
	{
		this.render_end_event = render_end_event;
		camera.enabled = true;

		// Saved so EndRendering can restore whichever render texture was active before.
		current_texture = RenderTexture.active;
		
		// Size is the screen times textrueScale, truncated: 1280x720 at 0.5 gives 640x360.
		renderTextuer = new RenderTexture( (int)(Screen.width * textrueScale), (int)(Screen.height * textrueScale), 24, RenderTextureFormat.ARGB32 );
		renderTextuer.anisoLevel = 9;
		renderTextuer.enableRandomWrite = false;

		camera.targetTexture = renderTextuer;
		RenderTexture.active = renderTextuer;
		
		// In delayed mode the enabled camera renders in the normal frame, and OnPostRender
		// finishes the capture.
		if( isDelayRender == true )
			isRendering = true;
		else
		{
			camera.Render();
			EndRendering();
		}
	}



	protected virtual void EndRendering()
	{
		Texture2D render_tex = new Texture2D( renderTextuer.width, renderTextuer.height );
		// ReadPixels reads from RenderTexture.active, which points at renderTextuer here, so this
		// must happen before the old active texture is restored.
		render_tex.ReadPixels( new Rect(0, 0, renderTextuer.width, renderTextuer.height), 0, 0, true );
		render_tex.anisoLevel = 9;
		render_tex.Apply();

		RenderTexture.active = current_texture;
		
		camera.enabled = false;
		DestroyImmediate( renderTextuer );

		renderTextuer = null;
		current_texture = null;
		camera.targetTexture = null;

		if( render_end_event != null ) render_end_event( render_tex );
		render_end_event = null;

		isRendering = false;
	}
}
