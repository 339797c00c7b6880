/*
 * Sets one render queue value on the materials of this object's renderer and of every renderer
 * below it. Start applies the value once, unless the int overload of SetRenderQueue has already
 * run, so a parent can push its value first. CopyingSetting gives each renderer its own copied
 * material carrying the queue.
 */
using UnityEngine;
namespace Rensaren
{
	public class RenderQSetting : MonoBehaviour
	{
		private bool isFirstCall;
		
		[SerializeField]
		private int	renderQueue = 3000;
		
		public int RenderQueue{
			get{
				return renderQueue;
			}
			set{
				renderQueue = value;
			}
		}
		
		void Start(){
			if(isFirstCall == false){
				SetRenderQueue();
			}
		}
		
		/// <summary>
		/// Sets the render queue.
		/// </summary>
		public void SetRenderQueue()
		{
			var transArray = transform.GetComponentsInChildren<Transform>() ;
		    // Writing sharedMaterial changes the material asset itself, so every object using that
		    // material, inside this hierarchy or outside it, gets the new queue.
		    if(renderer != null && renderer.sharedMaterial != null){
				if(renderer.sharedMaterial.renderQueue != renderQueue){
			        renderer.sharedMaterial.renderQueue = renderQueue ;
				}
			}
		    
			for( int i = 0 ; i < transArray.Length ; i++ ) {
		        if(transArray[i].renderer != null && transArray[i].renderer.sharedMaterial != null){
					if(transArray[i].renderer.sharedMaterial.renderQueue != renderQueue){
		        	    transArray[i].renderer.sharedMaterial.renderQueue = renderQueue ;
					}
		        }
		    }
		}
		
		/// <summary>
		/// 親から描画キュー情報を受け取る場合に使う。
		/// 使うときは必ずStart()が実行される前にこの関数を呼ぶ必要がある。
		/// （Startは一度しかよばれない）
		/// </summary>
		/// <param name='value'>
		/// 新しく受け取った描画キュー情報
		/// </param>
		public void SetRenderQueue(int value)
		{
			// Stores the value, applies it now, and sets the flag that suppresses Start.
			renderQueue = value;
			SetRenderQueue();
			// The value has just been applied, so a call made after Start still takes effect, and
			// the flag only changes what a later Start does.
			isFirstCall = true;
		}
		
		/// <summary>
		///  replacementshader用
		///  マテリアルを元のマテリアルからコピーして作りなおす関数
		/// </summary>
		private void CopyingSetting()
		{
			var transArray = transform.GetComponentsInChildren<Transform>() ;
		    var rendererList = new System.Collections.Generic.List<Renderer>();
			//自身、子要素拡散で
			//レンダラーがついてるオブジェクトを発見
			for( int i = 0 ; i < transArray.Length ; i++ ) {
		        if(transArray[i].renderer != null){
					rendererList.Add(transArray[i].renderer);
				}
		    }
			
			//発見したレンダラーで元要素のあるものだけ機械的にコピーしなおし
			for(int i = 0; i < rendererList.Count; i++){
				if(rendererList[i].sharedMaterial != null){
					// Copying gives each renderer its own material, so changing its queue does not
					// reach other objects that share the original.
					Material mat = new Material(rendererList[i].material);
					if(mat.renderQueue != renderQueue){
						mat.renderQueue = renderQueue;
					}
					
					//オリジナルのレンダラーのマテリアルを置きかえ。
					rendererList[i].material = mat;
				}
			}
		}
	}
}
