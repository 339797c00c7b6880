/*
 * Debug overlay that survives scene loads. Each OnGUI copies UserData's monster list, sorts it by
 * no and then by monsterID, and shows one "no : monsterID" line per monster in a box.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartyMembeerDisp : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
	
	void OnGUI () {

		// Sorting a copy leaves the order of UserData's list unchanged.
		List<CharacterParameter> newList = new List<CharacterParameter>();
		for(int i=0;i<UserData.GetMonsterList().Count;i++){
			newList.Add(UserData.GetMonsterList()[i]);
		}
		// Subtraction gives ascending order, e.g. no 3 sorts before no 5.
		newList.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2){
			if(mon1.no == mon2.no){
				return mon1.monsterID - mon2.monsterID;
			}
			return mon1.no - mon2.no;
		});
	
		string disp = "my_monsterlist\n";
		for(int i=0;i<newList.Count;i++){
			disp += newList[i].no +" : " + newList[i].monsterID + "\n";
		}
		
		GUI.Box(new Rect(10, 20, 100, 720), disp);
	}
}
