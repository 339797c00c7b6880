using UnityEngine;

namespace Rensaren
{
	/// <summary>Holds the DebugMenuContents pages on this object and its children and opens one by name.</summary>
	public class DebugMenu : MonoBehaviour
	{
		DebugMenuContents current;

		/// <summary>Closes the open page and opens the one whose menuName is name; false if none has it.</summary>
		public bool Open(string name)
		{
			foreach (DebugMenuContents page in GetComponentsInChildren<DebugMenuContents>(true))
			{
				if (page.menuName != name) continue;
				Close();
				current = page;
				current.OnStert();
				return true;
			}
			return false;
		}

		/// <summary>Logs each page's menuName, the name Open takes.</summary>
		public void List()
		{
			foreach (DebugMenuContents page in GetComponentsInChildren<DebugMenuContents>(true))
				Debug.Log("DebugMenu: " + page.menuName);
		}

		public void Close()
		{
			if (current != null) current.OnEnd();
			current = null;
		}

		void OnGUI()
		{
			if (current != null) current.Debug();
		}
	}
}
