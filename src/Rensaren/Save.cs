using System.IO;
using UnityEngine;

namespace Rensaren
{
	public static class Save
	{
		/// <summary>Deletes every save file the game keeps (the Preservation folder SaveData writes).</summary>
		public static void DeleteAll()
		{
			string dir = Path.Combine(Application.persistentDataPath, "Preservation");
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}
}
