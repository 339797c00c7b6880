/*
 * Creates the battle and field manager objects from prefabs under the "Managers" object on Awake,
 * then calls the field manager's MainLoop every frame.
 */
using UnityEngine;

//フィールド、バトルマネージャー
public class FieldAndBattleManager : MonoBehaviour
{
	//フィールドマネージャー
	private FieldManager fieldManager;

	void Awake ()
	{
		GameObject objBtlManager = Resources.Load("Prefab/FieldAndBattle/BattleManager") as GameObject;
		GameObject createBtlManager = Instantiate(objBtlManager) as GameObject;
		createBtlManager.transform.parent = GameObject.Find("Managers").transform;
		createBtlManager.name = "BattleManager";

		GameObject objFieldManager = Resources.Load("Prefab/FieldAndBattle/FieldManager") as GameObject;
		GameObject createFieldManager = Instantiate( objFieldManager ) as GameObject;
		createFieldManager.transform.parent = GameObject.Find("Managers").transform;
		createFieldManager.name = "FieldManager";
		// The lookup finds the field manager by the name just given to it.
		fieldManager = GameObject.Find("FieldManager").GetComponent<FieldManager>();
	}

	void Update()
	{
		fieldManager.MainLoop();
	}
}
