/*
 * Keeps one persistent object that fades the screen to and from black around scene changes and
 * stacks the names of scenes it left. Trans pushes the current scene, and Back and MainBack pop
 * names to return. All of them run the string Fade coroutine, which fades out, records the target
 * in UserData, loads a level and fades back in, while OnGUI draws the overlay each frame from
 * alphaFadeValue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Rensaren
{
	public class LoadSceneScript : Singleton<LoadSceneScript>
	{
		private Texture2D blackTexture;
		/// <summary>
		/// Overlay opacity from 0 (clear) to 1 (fully covered), stepped by FadeIn and FadeOut and
		/// read by OnGUI every frame.
		/// </summary>
		private float alphaFadeValue;
		
		public Camera 	senceCamera;
		public GameObject m_ObjLoading;
		/// <summary>
		/// True while a Fade coroutine runs, so a Fade started meanwhile skips its whole body.
		/// </summary>
		private bool inFade = false;
		
		static public int m_nDepthLoading = 10;
		
		private System.Collections.Stack stock =
			new System.Collections.Stack();
		
		/// <summary>
		/// Alpha change per second: at 1.5 a full fade lasts about 0.67 s, e.g. steps of 0.025 per
		/// frame at 60 fps, about 40 frames.
		/// </summary>
		private float speed = 1.5f;
		
		protected override void Awake() {
			base.Awake();
			
			blackTexture = new Texture2D( 32 , 32 , TextureFormat.RGB24 , false );
			blackTexture.SetPixel( 0 , 0 , Color.white );
			blackTexture.Apply();
			
			// Keeps this object alive across LoadLevel so the running Fade coroutine can still
			// fade in after the new level loads.
			DontDestroyOnLoad(this);
			
			stock.Clear();
			
			StartCoroutine( "DrawLoading" );
			
			senceCamera.enabled = false;
		}
		
		public void Trans( string name , bool bLoading = false )
		{
			// The scene is pushed before Fade checks inFade, so it is recorded even when a running
			// fade makes this transition do nothing.
			stock.Push( Application.loadedLevelName );
			
			StartCoroutine( Fade( name , bLoading) );
		}
		
		public void Back( bool bLoading = false)
		{
			// Stack.Pop throws on an empty stack, so a Trans call must have pushed an entry first.
			object obj = stock.Pop();
			if ( obj is string ) {
				StartCoroutine( Fade( obj as string , bLoading ) );
			}
			else {
			}
		}
		
		public void MainBack()
		{
			object obj= stock.Pop();
			while(stock.Count != 0)obj= stock.Pop();
			
			if ( obj is string ) {
				StartCoroutine( Fade( obj as string ) );
			}
			else {
			}
		}
		
		public void  MainBack(string name,bool bLoading=false)
		{
			stock.Clear();
			StartCoroutine( Fade( name , bLoading) );
		}
		
		void OnGUI()
		{
			GUI.color = new Color(0, 0, 0, alphaFadeValue);
			GUI.DrawTexture( new Rect( 0 , 0 , Screen.width , Screen.height ), blackTexture );
		}
		
		private IEnumerator Fade( string name, bool bLoading = false )
		{
			if (inFade == false)
			{
				inFade = true;
				alphaFadeValue = 0;
				yield return StartCoroutine(FadeOut());
				switch (name)
				{
				case "Title": UserData.NextSceneIndex = 0; break;
				case "MainMenu": UserData.NextSceneIndex = 1; break;
				case "FieldScene": UserData.NextSceneIndex = 2; break;
				}
				if (UserData.NextSceneIndex != -1)
				{
					// The target reaches the next level only through UserData.NextSceneIndex, and
					// the level loaded here is build index 3 whatever the name.
					Application.LoadLevel(3);
				}
				
				yield return new WaitForSeconds(0.1f);
				
				yield return StartCoroutine(FadeIn());
				inFade = false;
			}
			
			yield return null;
		}
		
		
		public IEnumerator Fade( float waitTime , GameObject obj = null , bool bLoading = false)
		{
			if (inFade == false)
			{
				inFade = true;
				alphaFadeValue = 1;
				yield return StartCoroutine(FadeIn());
				
				if (obj != null) {
					obj.SetActive( bLoading );
				}
				
				yield return new WaitForSeconds(waitTime);
				
				// フェードアウト
				yield return StartCoroutine(FadeOut());
				
				inFade = false;
			}
			
			yield return null;
		}
		
		//===========================================================================
		// フェードイン処理
		//===========================================================================
		public IEnumerator FadeIn()
		{
			senceCamera.enabled = true;
			while (alphaFadeValue > 0)
			{
				float dim = Mathf.Clamp01(Time.deltaTime * speed);
				alphaFadeValue -= dim;
				yield return null;
			}
			alphaFadeValue = 0;
			yield return null;
		}
		
		//===========================================================================
		// フェードアウト処理
		//===========================================================================
		public IEnumerator FadeOut()
		{
			
			while (alphaFadeValue < 1)
			{
				float dim = Mathf.Clamp01(Time.deltaTime * speed);
				alphaFadeValue += dim;
				yield return null;
			}
			alphaFadeValue = 1;
			senceCamera.enabled = false;
			
			yield return null;
		}
	}
}
