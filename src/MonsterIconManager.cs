/*
 * Keeps a one-shot flag. A DiscButtonWaitMessage naming "MonsterIcon" sets it, but only after
 * every tutorial has ended. DiscButtonWaitMessage_Back then returns true once and clears the flag;
 * the other handlers do nothing.
 */
using UnityEngine;
using FieldAndBattle;

public class MonsterIconManager : MonoBehaviour
{
    private bool discbuttonwaitmessage_main = false;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	// ボタンメッセージ
	void DiscButtonMessage(string str)
	{
	}
	
	void DiscButtonWaitMessage(string str)
	{
        if (Tutorial.instance.IsEndTutorialAll())
        {
            if (str.Equals("MonsterIcon"))
            {
                discbuttonwaitmessage_main = true;
            }
        }
	}

    public bool DiscButtonWaitMessage_Back()
    {
        if (discbuttonwaitmessage_main == true)
        {
            discbuttonwaitmessage_main = false;
            return true;
        }
        return false;
    }

}
