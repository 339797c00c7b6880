/*
 * Shared static helpers for a 2D layout designed at 640×960: preset colours, ratios that scale the
 * design size to the current screen, an angle helper and a shader switch for particle materials.
 * The width and height ratios feed both GetRatioMatrix overloads, so a GUI or draw matrix
 * stretches design coordinates onto the real screen. No state is held beyond constants.
 */
using UnityEngine;

namespace Rensaren
{
    public class GlobalData : MonoBehaviour
    {
        #region+++++ VARS

        public const float defaultWidth = 640f;
        public const float defaultHeight = 960f;

        public enum SHADERPASS {SP_ALPLABLEND, SP_ADD, SP_ADDCULLED, SP_MULTIPLY, SP_MULCULLED} ;

        #endregion

        #region default color
        private static readonly Color red = new Color(1.00f, 0.30588235f, 0.22352941f);
        private static readonly Color green = new Color(0.24705882f,1.00f, 0.24705882f);
        private static readonly Color blue = new Color(0.20f, 0.827451f, 1.00f); 
        private static readonly Color yellow = new Color(1.00f, 1.00f, 0.23921569f);
        private static readonly Color purple = new Color(0.81960785f, 0.27450982f, 1.00f);
        private static readonly Color gray = new Color(0.5529412f, 0.5529412f, 0.5529412f);
		#endregion


		/// <summary>
		/// Read-only accessors over the private colour fields.
		/// </summary>
		public static Color cRed { get { return red; } }
		public static Color cGreen { get { return green; } }
		public static Color cBlue { get { return blue; } }
		public static Color cYellow { get { return yellow; } }
		public static Color cPurple { get { return purple; } }
		public static Color cGray { get { return gray; } }
		
        /// <summary>
        /// Screen width over design width; for example, a 1280-pixel-wide screen gives 2.
        /// </summary>
        public static float GetRatioWidth()
        {
            return (float)Screen.width / defaultWidth;
        }
		public static float GetRatioHeight()
		{
			return (float)Screen.height / defaultHeight;
		}

		public static Matrix4x4 GetRatioMatrix () {
			return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(GetRatioWidth(), GetRatioHeight(), 1f));
		}
		/// <summary>
		/// Same scale as the overload above, plus a translation and a rotation about Z in degrees.
		/// </summary>
		public static Matrix4x4 GetRatioMatrix (float angleZ, Vector3 position) {
			return Matrix4x4.TRS(position, Quaternion.Euler(0f, 0f, angleZ), new Vector3(GetRatioWidth(), GetRatioHeight(), 1f));
		}

        /// <summary>
        /// Compares height/width aspect ratios and returns the smaller divided by the larger, so
        /// the result is at most 1: a 1080×1920 screen gives 1.5 / 1.7778 ≈ 0.84.
        /// </summary>
        public static float GetRatioAspect()
        {
            float ratio = defaultHeight / defaultWidth;
            float screenRatio = (float)Screen.height / (float)Screen.width;
            if (ratio > screenRatio)
            {
                return screenRatio / ratio;
            }
            else
            {
                return ratio / screenRatio;
            }
        }

		/// <summary>
		/// Angle of dist from up, mapped to 0–360: Acos gives 0–180, negation for negative x gives
		/// -180–180, then +180 shifts it. For example, (0,1,0) gives 180, (1,0,0) gives 270 and
		/// (-1,0,0) gives 90.
		/// </summary>
		public static float GetMathAngleZ(Vector3 dist) {
			float dot = Vector3.Dot(Vector3.up,dist);
			// Clamping keeps Acos defined when the dot product drifts past ±1.
			if (dot > 1.0f) { dot = 1.0f; } if (dot < -1.0f) { dot = -1.0f; }
			
			float result = Mathf.Acos(dot) * Mathf.Rad2Deg;
			if (dist.x < 0) { result *= -1.0f; }
			result += 180f;
			return result;
		}

		public static void PlayToVibration() {
		}
		
		public static void SetShaderToMobile2D(GameObject target, SHADERPASS pass)
		{
			// "null" is a sentinel; an unmatched pass leaves the material's shader unchanged.
			string passShader = "null";
			switch (pass) {
			case SHADERPASS.SP_ALPLABLEND:
				passShader = "Alpha Blended";
				break;
			case SHADERPASS.SP_ADD:
				passShader = "Additive";
				break;
			case SHADERPASS.SP_ADDCULLED:
				passShader = "Additive Culled";
				break;
			case SHADERPASS.SP_MULTIPLY:
				passShader = "Multiply";
				break;
			case SHADERPASS.SP_MULCULLED:
				passShader = "Multiply Culled";
				break;
			}
			if (passShader != "null") {
				// Builds names such as "Mobile/Particles/Additive".
				target.renderer.material.shader = Shader.Find("Mobile/Particles/"+passShader);
			}
		}
    }
}
