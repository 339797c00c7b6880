/*
 * Shows a grid of buttons, one for each 2D clip in SoundUtil.instance. Pressing a button stops all
 * sounds and plays that clip by its index.
 */
using UnityEngine;

/// <summary>
/// サウンドのテストシーンのスクリプト
/// </summary>
public class SoundTestSceneScript : MonoBehaviour
{
	private void OnGUI() {
		if (SoundUtil.instance != null) {
			int cnt = SoundUtil.instance.clips2D.Length;
			int i = 0;
			int split = 5;
			
			GUILayout.BeginVertical(GUILayout.Height(Screen.height));
			{
				GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / split));
				{
					foreach (AudioClip tmpClip in SoundUtil.instance.clips2D) {
						++i;
						
						// i is raised before this check, so a new row begins before every fifth
						// button: the first row holds four buttons and later rows hold five.
						if (i % split == 0) {
							GUILayout.EndHorizontal();
							GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / split));
						}
						
						if (GUILayout.Button(tmpClip.name)) {
							SoundUtil.instance.SetStopAll(string.Empty); // 全ての音を止める
							// i was already raised for this clip, so i - 1 is its index in
							// clips2D.
							SoundUtil.instance.Play2D(i - 1);            // サウンドを鳴らす
						}
					}
				}
				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();
		}
	}
}
