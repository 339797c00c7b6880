/*
 * Tests an enemy's DeadMove animation. Awake instantiates the EnemyObject prefab under AllObject.
 * SetDefault resets it to a fixed state: SetDrop(1), position (240,-360), and the enemy_M_97
 * sprite with its atlas and size ID looked up in FieldAndBattle. The start button resets and sets
 * Time to 39, after which Update passes 38 down to 0, one value per frame; the second button only
 * resets.
 */
using UnityEngine;

public class EnemyObjectTest : MonoBehaviour
{
	private GameObject EnemyObject;
	private EnemyObjectScript enemyObjectScript;
	private readonly int GameOverEffectTime = 21;
	private int Time = 0;
	
	public FieldAndBattle.PositionData m_PositionData;
	
	private void Awake ()
	{
		GameObject EnemyObjectPrefab = Resources.Load("Prefab/FieldAndBattle/EffectObject/BattleOnly/EnemyObject") as GameObject;
		EnemyObject = Instantiate(EnemyObjectPrefab) as GameObject;
		// The parent is set before scale so localScale is relative to AllObject.
		EnemyObject.transform.parent = GameObject.Find("AllObject").transform;
		EnemyObject.transform.localScale = Vector3.one;
		EnemyObject.name = "EnemyObject";
		enemyObjectScript = EnemyObject.GetComponent<EnemyObjectScript>();
		SetDefault();
	}
	private void SetDefault ()
	{
		enemyObjectScript.SetDefault();
		enemyObjectScript.SetDrop(1);
		float posX = 240.0f;
		float posY = -360.0f;
		string enemyName = "enemy_M_97";
		UIAtlas enemyAtlas = FieldAndBattle.AtlasData.Single.GetEnemyAtlas(enemyName);
		int graphicSizeID = FieldAndBattle.CalcClass.GetEnemyGraphicSizeID(enemyName);
		int graphicNumber = FieldAndBattle.CalcClass.GetEggGraphicNumber(1);
		enemyObjectScript.SetPosition(posX, posY);
		enemyObjectScript.SetSpriteName(enemyName, 0, 3, graphicNumber, enemyAtlas, graphicSizeID);
	}
	
	private void Update ()
	{
		if (Time > 0) {
			Time--;
			enemyObjectScript.DeadMove(Time);
		}
	}
	
	private void OnGUI ()
	{
		if (GUI.Button(new Rect( 10, 20, 100, 100 ) , "演出開始" ) )
		{
			SetDefault();
			// 21+18 gives 39 frames of DeadMove.
			Time = GameOverEffectTime + 18;
		}
		
		if (GUI.Button(new Rect( 10, 130, 100, 100 ) , "状態戻し" ) )
		{
			SetDefault();
		}
	}
}
