// Stand-ins for Prime31's shared helpers: Utils.logObject prints an object, MonoBehaviourGUI lays out debug columns, P31Error carries an error.
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj) { Debug.Log(Text(obj)); }

		static string Text(object obj)
		{
			if (obj == null) return "null";
			if (obj is string || !(obj is IEnumerable)) return obj.ToString();
			return "[" + string.Join(", ", ((IEnumerable)obj).Cast<object>().Select(Text)) + "]";
		}
	}

	public class MonoBehaviourGUI : MonoBehaviour
	{
		bool inColumn;

		protected void beginColumn()
		{
			GUILayout.BeginVertical();
			inColumn = true;
		}

		protected void endColumn(bool startNewColumn = false)
		{
			if (inColumn) GUILayout.EndVertical();
			inColumn = false;
			if (startNewColumn) beginColumn();
		}
	}

	public class P31Error
	{
		public string message { get; set; }
		public override string ToString() { return message; }
	}
}
