/*
 * At Start, removes the tutorial object when the next scene index is 0 and waits briefly. It then
 * unloads atlas data and unused assets, forces a garbage collection, and loads the scene at
 * UserData.NextSceneIndex unless that index is -1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// リセットゲームクラス
/// </summary>
public class ResetGame : MonoBehaviour
{
	
	void Start()
	{
		StopAllCoroutines();
		StartCoroutine(ReLoad());
	}

	/// <summary>
	/// 起動時の共通シーン再読み込みの実行
	/// </summary>
	/// <returns>The load.</returns>
	private IEnumerator ReLoad()
	{
		// リロード時に消しておきたいオブジェクトかじめ消す

		// チュートリアル画面
		if(UserData.NextSceneIndex==0)
		{
			GameObject selfTutorialObj = GameObject.Find("__Tutorial");
			if(selfTutorialObj !=null)
			{
				Destroy (selfTutorialObj);
			}
		}

		yield return new WaitForSeconds(0.01f);
		
		Debug.Log("ReLoading"+UserData.NextSceneIndex);

        FieldAndBattle.AtlasData.Single.AllUnLoad();

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		//シーン遷移用の値が-1じゃなければ移動
		if(UserData.NextSceneIndex != -1)
		{
			// For scene 2, the AtlasBanner bundle is also unloaded before loading.
			if (UserData.NextSceneIndex == 2) AssetBundleManager.Instance.UnLoadBundle("AtlasBanner");
			Application.LoadLevel(UserData.NextSceneIndex);
		}
	}
}
