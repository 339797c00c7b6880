/*
 * Wraps a Transform so callers can read and write its local position, scale and parent. The
 * properties return zero or null when no Transform is set, but the Get, Set and Translate methods
 * use it without that check.
 */
using UnityEngine;

namespace Rensaren
{
	public class LocalTransform {
		
		private Transform tf;
		
		public LocalTransform(Transform target) {
			tf = target;
		}
		
		public Transform transform {
			get{return tf;}
			set{tf = value;}
		}
		
		public Transform parent {
			get{return tf != null ? tf.parent : null;}
			set{if (tf != null) tf.parent = value;}
		}
		
		public Vector3 position{
			get{return tf != null ? tf.localPosition : Vector3.zero;}
			set{if (tf != null) tf.localPosition = value;}
		}
		
		public Vector3 scale{
			get{return tf != null ? tf.localScale : Vector3.zero;}
			set{if (tf != null) tf.localScale = value;}
		}
		
		public void SetTransform(Transform target) {
			tf = target;
		}
		
		public Vector3 GetPosition() {
			return tf.localPosition;
		}
		
		public void SetPosition(float x, float y, float z) {
			tf.localPosition = new Vector3(x, y, z);
		}
		
		public void SetPosition(Vector3 pos) {
			tf.localPosition = pos;
		}
		
		public void Translate(float x, float y, float z) {
			tf.localPosition += new Vector3(x, y, z);
		}
		
		public void Translate(Vector3 move) {
			tf.localPosition += move; 
		}
		
		public void TranslateAxis(Vector3 axis, float length) {
			// The move is axis scaled by length, so a unit axis (1, 0, 0) with length 3 shifts the
			// local position by 3 along x.
			axis *= length;
			tf.localPosition += axis;
		}
		
	};
}
