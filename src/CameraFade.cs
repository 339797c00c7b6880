using UnityEngine;

// This script allows you to fade the whole screen or a portion of
// it into a solid color and then fade back out to normal.
// Note: To keep things simple, this accepts only a single main
// texture which must contain an alpha channel for blending.

public class CameraFade : MonoBehaviour 
{
	public static CameraFade single { get; private set; }
	/// <summary>
	/// Reads the shared instance, so it reports the active fade whichever instance it is called on.
	/// </summary>
	public bool IsFade()
	{
		return (single.m_CurrentScreenOverlayColor != single.m_TargetScreenOverlayColor);
	}
	
	private Texture2D m_FadeTexture;
	private GUIStyle m_BackgroundStyle = new GUIStyle();    // Style for background tiling
	private Color m_CurrentScreenOverlayColor = new Color(0.0f, 0.0f, 0.0f, 0.0f); // Default starting color: black and fully transparent
	private Color m_TargetScreenOverlayColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);  // Default target color: black and fully transparent
	private Color m_DeltaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);                 // The delta color based on the current and target overlay color, and the fade duration
	private int m_FadeGUIDepth = -100;	// Make this texture render on top of other GUI elements -> it has a low GUI depth
									//                                                 ----
									// * Make this depth value greater than your other GUI elements if
									//	 the fade texture is not showing up.
	
	private bool isInput = true;

	void Awake()
	{
		// Only the first instance becomes the shared one and gets a texture; later instances keep
		// a null texture.
		if ( single == null ) {
			single		= this;
			m_FadeTexture					= new Texture2D( 1, 1 );
			m_BackgroundStyle.normal.background = m_FadeTexture;
			SetScreenOverlayColor(m_CurrentScreenOverlayColor);
		}
	}

	/// <summary>
	/// Steps the overlay colour by delta per second; the fade ends once the remaining alpha gap is
	/// smaller than one frame's step, then snaps exactly to the target.
	/// </summary>
	void OnGUI()
	{
		// Check if the overlay color requires update
		if( single.m_CurrentScreenOverlayColor != single.m_TargetScreenOverlayColor ) {
			
			// Check if fade is finished
			if ( Mathf.Abs( single.m_CurrentScreenOverlayColor.a - single.m_TargetScreenOverlayColor.a ) < Mathf.Abs( single.m_DeltaColor.a ) * Time.deltaTime ) {
				single.m_CurrentScreenOverlayColor	= single.m_TargetScreenOverlayColor;
				single.SetScreenOverlayColor(single.m_CurrentScreenOverlayColor);
				single.m_DeltaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);    // Clear the change in color
			}
			else
				single.SetScreenOverlayColor( single.m_CurrentScreenOverlayColor + single.m_DeltaColor * Time.deltaTime );
		}

		// UI cameras are disabled as soon as any overlay is visible and re-enabled only below 0.05
		// alpha, so taps are blocked for the whole fade and the near-clear tail.
		if( single.m_CurrentScreenOverlayColor.a > 0.0f && isInput ) {
			isInput = false;
			UICameraList.SetUICameraEnable(isInput, -1);
		} else if( single.m_CurrentScreenOverlayColor.a <= 0.05f && !isInput ) {
			isInput = true;
			UICameraList.SetUICameraEnable(isInput, -1);
		}

		// Force fill the screen with the set overlay color if the current color is greater than 0.0 alpha
		// This is done to ensure the color overlay fills the entire screen when fading to complete black or
		// clear because fading calculations that result in b4.37252903E-08f, such as 25/255 - 24/255 = b4.37252903E-08f
		if( single.m_CurrentScreenOverlayColor.a > 0.0f ) {
			GUI.depth = m_FadeGUIDepth;
			// The rectangle starts at -10 so the edges are covered; the 1x1 texture is tiled by
			// the style as the background.
			GUI.Label( new Rect( -10, -10, Screen.width + 10, Screen.height + 10 ), single.m_FadeTexture, single.m_BackgroundStyle );
		}
	}
	
	public void SetScreenOverlayColor(Color newScreenOverlayColor)
	{
		m_CurrentScreenOverlayColor = newScreenOverlayColor;
		m_FadeTexture.SetPixel( 0, 0, m_CurrentScreenOverlayColor);
		m_FadeTexture.Apply();
	}
	
	/// <summary>
	/// A zero or negative duration sets the colour at once without touching input; a 1 second fade
	/// from alpha 0 to 1 gives a delta of 1 per second.
	/// </summary>
	public void StartFade(Color newScreenOverlayColor, float fadeDuration)
	{
		if( fadeDuration <= 0.0f ) {
			m_TargetScreenOverlayColor = newScreenOverlayColor;
			m_DeltaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			SetScreenOverlayColor(newScreenOverlayColor);
		} else {
			// The target is also set on the instant path, so no fade toward an old target
			// remains afterwards.
			m_TargetScreenOverlayColor = newScreenOverlayColor;
			m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
			isInput = false;
			UICameraList.SetUICameraEnable(isInput, -1);
		}
	}
}
