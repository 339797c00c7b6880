using UnityEngine;

namespace Rensaren
{
	/// <summary>Debug log: a pushed line goes to the log, as an error when isError is set.</summary>
	public static class Debugger
	{
		public static void PushLog(string message, bool isError = false)
		{
			if (isError) Debug.LogError(message);
			else Debug.Log(message);
		}
	}
}
