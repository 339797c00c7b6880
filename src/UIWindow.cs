using UnityEngine;
using System.Collections;

/// <summary>
/// Animates a pop-up open by growing its scale from 0 to the target, and closed by shrinking it
/// back to 0.
/// </summary>
public class UIWindow : Layout2D
{
	/// <summary>
	/// 開いているか
	/// </summary>
	bool isOpen = false;
	
	/// <summary>
	/// プレイしているか
	/// </summary>
	bool isPlay = false;
	/// <summary>
	/// プレイしているか
	/// </summary>
	public bool IsPlay
	{
		get { return isPlay; }
	}
	
	/// <summary>
	/// コルーチン中か
	/// </summary>
	bool isPlayCoroutine = false;
	/// <summary>
	/// コルーチン中か
	/// </summary>
	public bool IsPlayCoroutine
	{
		get { return isPlayCoroutine; }
	}
	
	/// <summary>
	/// 閉じているか
	/// </summary>
	bool isHidden = false;
	
	/// <summary>
	/// 親ゲームオブジェクトのトランスフォーム
	/// </summary>
	Transform parentTransform = null;
	
	/// <summary>
	/// 表示位置
	/// </summary>
	public Vector3 inPosition = new Vector3(20.0f, 0.0f, 2.0f);
	
	/// <summary>
	/// 隠し位置
	/// </summary>
	public Vector3 outPosition = new Vector3(-20.0f, 0.0f, 0.0f);
	
	/// <summary>
	/// Duration of the animation in seconds: move = target / 0.1, so the full scale is reached in
	/// about 0.1 s.
	/// </summary>
	float mSpeed	= 0.1f;
	
	void Start ()
	{
		this.SetScale();
		isPlayCoroutine = false;
	}
	
	void Update ()
	{
		// The coroutine starts one frame later in Update; while it runs, a new StartProduction
		// request waits until it ends.
		if(isPlay == true && isPlayCoroutine == false)
		{
			if(isHidden)
			{
				isPlayCoroutine = true;
				StartCoroutine(Close(parentTransform));
			}
			else
			{
				isPlayCoroutine = true;
				StartCoroutine(Open(parentTransform));
			}
			
			isPlay = false;
		}
	}
	
	/// <summary>
	/// アクション開始
	/// </summary>
	/// <param name='_isHidden'>
	/// _is is hidden.
	/// </param>
	public void StartProduction(bool _isHidden, Transform trans)
	{
		isHidden = _isHidden;
		
		isPlay = true;
		
		parentTransform = trans;
	}
	
	/// <summary>
	/// Open for the specified trans.
	/// </summary>
	/// <param name='trans'>
	/// Trans.
	/// </param>
	IEnumerator Open (Transform trans)
	{
		// Opening an already open window skips the animation but still clears the coroutine flag.
		if(isOpen == false)
		{
			trans.position = inPosition;
			
			// 目標サイズ
			float target = GetScale();
			
			// 大きさ
			float scale = 0.0f;
			
			// 移動量
			float move = target/mSpeed ;
			
			bool isLoop = true;
			
			while(isLoop == true)
			{
				// Checked before scaling, so the final frame sets the exact target scale and no
				// overshoot is shown.
				if(scale >= target)
				{
					scale = target;
					isLoop = false;
				}
				
				myTransform.localScale 	= Vector3.one * scale;
				scale += move * Time.deltaTime;
				
	            yield return null;
			}
			
			isOpen = true;
		}
		
		isPlayCoroutine = false;

        yield return null;
	}
	
	/// <summary>
	/// Close the specified trans.
	/// </summary>
	/// <param name='trans'>
	/// Trans.
	/// </param>
	IEnumerator Close (Transform trans)
	{
		if(isOpen == true)
		{
			float target	= 0.0f;
			
			float scale 	= this.GetScale();
			
			// 移動量
			float move = scale/mSpeed ;
			
			bool isLoop = true;

            while (isLoop == true)
			{
				if(scale <= target)
				{
					scale = target;
					isLoop = false;
				}
				
				myTransform.localScale 	= Vector3.one * scale;
				scale -= move * Time.deltaTime;

                yield return null;
			}
			
			// The window is moved off-screen only after it has shrunk to zero.
			trans.position = outPosition;
			
			isOpen = false;
		}
		
		isPlayCoroutine = false;

        yield return null;
	}
}
