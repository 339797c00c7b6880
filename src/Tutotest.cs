/*
 * Test buttons that start or end named tutorial steps through Tutorial.instance. Button8 ends the
 * current tutorial, and Button9 logs its debug text.
 */
using UnityEngine;

public class Tutotest : MonoBehaviour
{
		
	void Start ()
	{
		// Logs the runtime type name of an int array, System.Int32[], when the object starts.
		int[] test = new int[2];
		Debug.Log (test.GetType () + "");
	}
	
	public void Button0 ()
	{
		Tutorial.instance.TutorialStart ("t_GameStart");
	}
	
	public void Button1 ()
	{
		// Each end button passes the same key as the start button before it.
		Tutorial.instance.TutorialEnd_Selected ("t_GameStart");
	}
	
	public void Button2 ()
	{
		Tutorial.instance.TutorialStart ("t_Battle1-1");
	}
	
	public void Button3 ()
	{
		Tutorial.instance.TutorialEnd_Selected ("t_Battle1-1");
	}
	
	public void Button4 ()
	{
		Tutorial.instance.TutorialStart ("t_Battle1-2");
	}
	
	public void Button5 ()
	{
		Tutorial.instance.TutorialEnd_Selected ("t_Battle1-2");
	}
	
	public void Button6 ()
	{
		Tutorial.instance.TutorialStart ("t_Battle1-3");
	}
	
	public void Button7 ()
	{
		Tutorial.instance.TutorialEnd_Selected ("t_Battle1-3");
	}

	public void Button8 ()
	{
		Tutorial.instance.TutorialEnd();
	}
	
	public void Button9 ()
	{
		Debug.Log( Tutorial.instance.DebugPrint() );
	}

	
}
