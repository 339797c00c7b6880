/*
 * Spawns three bursts of prefabHex copies 0.1 seconds apart, spread by angle and a growing
 * distance, then destroys itself once it has no children. waitTime starts at 0, so the first burst
 * comes on the first Update.
 */
using UnityEngine;

public class TouchEffect : MonoBehaviour {
	private const int cntMax = 3;
	public GameObject prefabHex;
	
	private float	waitTime;
	
	private float	len;
	private float	rot;
	private int		cnt;
	
	private float num = 1;
	
	void Update () {
		if( cnt >= cntMax ) {
			if( transform.childCount == 0 ) {
				Destroy( gameObject );
			}
			return;
		}
		
		waitTime -= Time.deltaTime;
		if( waitTime < 0 ) {
			waitTime = 0.1f;
			
			float add_rot = 360/num;
			for( int i=0;i<(int)(num+0.5f);i++ ) {
				float x = 0;
				float y = 0;
				rot = add_rot*i + Random.Range(-15f,15f);
				
				Util.CalCirclePos( len + Random.Range(-2,2),rot,ref x, ref y );
				Vector3 pos = new Vector3( x,y,0 );
				
				Util.MakeInstantiate( prefabHex, gameObject, pos );
			}
			cnt ++;
			
			// num grows 2.4 times per burst (1, 2.4, 5.76), and rounding gives bursts of 1, 2 and
			// 6 hexes.
			num += num *1.4f;
			
			len += Random.Range( 10,20 );
		}
	}
}
