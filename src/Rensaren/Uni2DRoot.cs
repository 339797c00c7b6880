/*
 * Scales a root transform so the configured game height spans two world units, reapplying whenever
 * the height field changes, in edit mode too.
 */
using UnityEngine;

namespace Rensaren
{
    [ExecuteInEditMode]
    public class Uni2DRoot : MonoBehaviour
    {
        public int gameSizeHeight = GAME_SCREEN_SIZE.HEIGHT_INT;

        private Transform trans;
        private int gameSizeCash;

        void Awake()
        {
            // Must be cached before UpdateRootScale, which writes through trans.
            trans = transform;
            UpdateRootScale();
            gameSizeCash = gameSizeHeight;
        }

        void Update()
        {
            if (gameSizeHeight != gameSizeCash)
            {
                UpdateRootScale();
            }
            gameSizeCash = gameSizeHeight;
        }

        void UpdateRootScale()
        {
			// For height 960, scale is 1/480, so y = 480 maps to 1 unit.
			float scale = 1f / (gameSizeHeight * 0.5f);  
			Vector3 scaleVec;
			scaleVec.x = scale; scaleVec.y = scale; scaleVec.z = scale;
			trans.localScale = scaleVec;
        }
    }
}
