/*
 * Fits a fixed 480x720 portrait layout to the device screen and offers camera lookups by object
 * name or tag. Awake runs once on a camera's GameObject, adjusts that camera, then removes only
 * this component so the settings stay.
 */
using UnityEngine;

public struct GAME_SCREEN_SIZE{
	public const float WIDTH	= 480;
	public const float HEIGHT	= 720;
	public static int WIDTH_INT	{get{return 480;}}
	public static int HEIGHT_INT{get{return 720;}}
}; 

public class CameraInitializer : MonoBehaviour {

	public enum FIND_KEY
	{
		OBJECT_NAME,
		TAG,
	}



	void Awake()
	{
		Camera camera = this.gameObject.GetComponent<Camera>();
		float ratio = GAME_SCREEN_SIZE.HEIGHT/GAME_SCREEN_SIZE.WIDTH;

		float screenRatio = (float)Screen.height/(float)Screen.width;
		// Target ratio is 1.5; a 1280x720 landscape screen gives 0.5625, so value is 0.375 and the
		// viewport shrinks to 37.5% width starting at x 0.3125, centred. Taller screens keep full
		// width and grow the orthographic size instead.
		if( ratio > screenRatio ) {
			float value			= screenRatio / ratio;
			float workScreenX	= camera.rect.x * value;
			Rect screenSetting	= new Rect((1 - value) * 0.5f, 0.0f, value, 1.0f);
			camera.rect = new Rect(screenSetting.x + workScreenX, camera.rect.y, camera.rect.width * screenSetting.width, camera.rect.height);
		} else {
			camera.orthographicSize = screenRatio / ratio;
		}

		Destroy(this);
	}

	public static Camera FindCamera(FIND_KEY key, string str)
	{
		// Returns the first match in Camera.allCameras order, or null when none matches.
		Camera[] cameras = Camera.allCameras;
		for( int i = 0; i < cameras.Length; ++ i ) {
			if( cameras[i] != null ) {
				// 名前かタグで検索
				if( (key == FIND_KEY.TAG && cameras[i].tag == str) || (key == FIND_KEY.OBJECT_NAME && cameras[i].name == str) ) {
					return cameras[i];
				}
			}
		}
		return null;
	}

	public static Camera FindCameraToName(string objName)
	{
		return FindCamera(FIND_KEY.OBJECT_NAME, objName);
	}

	public static Camera FindCameraToTag(string tag)
	{
		return FindCamera(FIND_KEY.TAG, tag);
	}
}
