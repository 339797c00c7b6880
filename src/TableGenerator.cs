/*
 * Persistent singleton that creates table components on demand. Each GenerateTable call makes a
 * new child GameObject named Table_0, Table_1 and so on, holding one component of the requested
 * type. A second instance destroys its own GameObject in Awake, leaving the first as single.
 */
using UnityEngine;

public class TableGenerator : MonoBehaviour
{
	int TableCount;

	private static TableGenerator _single = null;
	public static TableGenerator single {
		get { return _single; }
	}

	void Awake() {
		// シーンが切り替わってもオブジェクトが破棄されないように。
		DontDestroyOnLoad(gameObject);

		if ( _single == null ) {
			_single = this;
		}else{
			Destroy(gameObject);
		}
	}
	
	// ジェネリック生成
	public void GenerateTable<T>() where T : Component
	{
		GameObject TmpObject = new GameObject();
		TmpObject.AddComponent<T>();
		TmpObject.name = "Table_" + TableCount;
		TmpObject.transform.parent = transform;
		TableCount++;
	}
}
