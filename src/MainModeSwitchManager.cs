/*
 * Picks a manager prefab from the saved stage selection at scene start, instantiates it under the
 * "Managers" object, then removes its own object.
 */
using UnityEngine;

public class MainModeSwitchManager : MonoBehaviour {
  public MainModeSwitchManager() {
  }
  private void Awake() {
    // ゲームスタート時に　アタッチする対象のタブを選別してアタッチ
    int stageNum = UserData.GetStageSelect();
    // A value of -1 loads the tutorial manager; any other stage number loads the field-and-battle
    // manager.
    if (stageNum == -1) {

        GameObject prefab = Resources.Load("Prefab/FieldAndBattle/TutorialManager") as GameObject;
        GameObject manager = Object.Instantiate(prefab) as GameObject;
        manager.transform.parent = GameObject.Find("Managers").transform;
    }
    else
    {
        GameObject prefab = Resources.Load("Prefab/FieldAndBattle/FieldAndBattleManager") as GameObject;
        GameObject manager = Object.Instantiate(prefab) as GameObject;
        manager.transform.parent = GameObject.Find("Managers").transform;
    }
    // Destroys the whole GameObject hosting this component, not just the script, once the chosen
    // manager exists.
    Object.Destroy(gameObject);
  }
}
