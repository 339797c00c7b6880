/*
 * Animates the spinner sprite by stepping one frame every third Update, cycling through Mr_egg01,
 * Mr_egg02, Mr_egg03 and Mr_egg02.
 */
using UnityEngine;

public class IndicatorObject : MonoBehaviour {
	UISprite ElementSprite;
	int time;
	int DispType;
	int OldDispType;

	void Awake()
	{
		ElementSprite = transform.FindChild( "IndicatorSprite" ).GetComponent<UISprite>();
		time = 0;
		DispType = 0;
		OldDispType = -1;
	}

	void Update()
	{
		time ++;

		// 0.05秒ごとに切り替え
		if( time > 2 )
		{
			DispType ++;
			// Wraps DispType back to 0 after 3.
			DispType %= 4;
			
			if( OldDispType != DispType )
			{
				// 0->01, 1->02, 2->03, 3->02
				if( DispType == 0 )
				{
					ElementSprite.spriteName = "Mr_egg01";
				}else if( DispType == 2 ){
					ElementSprite.spriteName = "Mr_egg03";
				}else{
					ElementSprite.spriteName = "Mr_egg02";
				}
			}
			
			OldDispType = DispType;
			time = 0;
		}
	}
}
