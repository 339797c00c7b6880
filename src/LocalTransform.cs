/*
 * Wraps a Transform so that code can work with its local position, local scale and parent. The
 * properties tolerate a missing target: getters return zero or null, and setters do nothing. The
 * Get, Set, Translate and TranslateAxis methods use the target directly, so they need a non-null
 * Transform.
 */
using UnityEngine;

public class LocalTransform
{
    private Transform tf;

    public LocalTransform(Transform target)
    {
        this.tf = target;
    }

    public Transform transform
    {
        get { return tf; }
        set { tf = value; }
    }

    public Transform parent
    {
        get { return tf != null ? tf.parent : null; }
        set { if (tf != null)tf.parent = value; }
    }

    public Vector3 position
    {
        get { return tf != null ? tf.localPosition : Vector3.zero; }
        set { if (tf != null) tf.localPosition = value; }
    }

    public Vector3 scale
    {
        get { return tf != null ? tf.localScale : Vector3.zero; }
        set { if (tf != null) tf.localScale = value; }
    }


    public void SetTransform(Transform target)
    {
        this.tf = target;
    }

    public Vector3 GetPosition(){
		return tf.localPosition;
	}

	public void SetPosition(float x,float y,float z){
		tf.localPosition = new Vector3(x,y,z);
	}

	public void SetPosition(Vector3 pos){
		tf.localPosition = pos;
	}

	public void Translate(float x,float y,float z){
		tf.localPosition += new Vector3(x,y,z);
	}

	public void Translate(Vector3 move){
		tf.localPosition += move;
	}

	/// <summary>
	/// The axis is not normalized, so the move is axis times length. For example, (1,0,0) with 5
	/// adds 5 to x, and (2,0,0) with 5 adds 10.
	/// </summary>
	public void TranslateAxis(Vector3 axis, float length){
		axis *= length;
		tf.localPosition += axis;
	}
}
