/*
 * Calls a callback by name through reflection. Execute searches the target's class, then each base
 * class in turn, for an instance method with that name taking (bool, object), invokes the first
 * match, and logs an error if none is found.
 */
using System.Reflection;
using UnityEngine;

namespace protectWeb
{
	/// <summary>Names a (bool result, object www) method on a MonoBehaviour, whatever its access.</summary>
	public class PWEventDelegate
	{
		MonoBehaviour target;
		string methodName;

		public PWEventDelegate(MonoBehaviour target, string methodName)
		{
			this.target = target;
			this.methodName = methodName;
		}

		public void Execute(bool result, object www)
		{
			// A destroyed MonoBehaviour compares equal to null, so no call is made.
			if (target == null) return;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, flags, null, new System.Type[] { typeof(bool), typeof(object) }, null);
				if (m != null) { m.Invoke(target, new object[] { result, www }); return; }
			}
			Debug.LogError("PWEventDelegate: " + target.GetType().Name + "." + methodName + " not found");
		}
	}
}
