/*
 * Coroutine helpers that report a result string through a callback. Connect waits one frame and
 * passes an empty string.
 */
using UnityEngine;
using System.Collections;

public class Connection : MonoBehaviour {

    // コネクト
    public static IEnumerator Connect(string php, string param, System.Action<string> func)
    {
        string result = string.Empty;
        yield return 0;
        if (func != null)
        {
            func(result);
        }
    }

    // ファイルダウンロード
    public static IEnumerator FileDL(string str, System.Action<string> func)
	{
		string result = string.Empty;
		bool isLoaded = false;
        // The same str is used both as the download URL and as the path under persistentDataPath.
        // A file already at that path is reported as present and is not downloaded again.
        string path = string.Format("{0}/{1}", Application.persistentDataPath, str);
        Debug.Log("DL path:" + path);
        if (!System.IO.File.Exists(path))
        {
            WWW www = new WWW(str);
            yield return www;

            if (www.error == null)
            {
                // Nested folders in str may not exist yet, and WriteAllBytes needs the directory
                // to be there.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                System.IO.File.WriteAllBytes(path, www.bytes);
                Debug.Log("DL success:" + str);
                result = "DL success:" + str;
            }
            else
            {
                Debug.Log("DL failed:" + str);
                result = "DL failed:" + str;
            }
        }
        else
        {
            // データあり
            Debug.Log("file aru:" + str);
            result = "file aru:" + str;
        }
        isLoaded = true;
        if (func != null)
        {
            func(result);
        }
    }
}
