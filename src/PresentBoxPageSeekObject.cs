/*
 * Page counter and left/right buttons for the present box. It reads CurrentPageIndex and MaxPage
 * from the target manager, shows a one-based "page / total" label and wraps around at both ends
 * when a button is tapped. It then calls PageChange and the optional pageSeekEvent. Setting
 * MessageTarget reruns Start to refresh the label, and button handlers are registered only on the
 * first Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/**
 * プレゼントボックス用ページ送りオブジェクトクラス
 **/
public class PresentBoxPageSeekObject : MonoBehaviour
{
	#region SerializeField

	[SerializeField] MenuHomePresentBoxManager messageTarget;
	[SerializeField] UILabel label;
	[SerializeField] UIButton buttonL;
	[SerializeField] UIButton buttonR;

	#endregion

	#region PrivateVariable

	/// <summary>
	/// Keeps handler registration to one time, even though Start runs both from Unity and from the
	/// MessageTarget setter.
	/// </summary>
	bool isStart;	//	初期化関数が呼ばれたか確認する

	#endregion

	#region PublicVariable

	/// <summary>
	/// Raised after each page change made by one of the buttons.
	/// </summary>
	public System.Action pageSeekEvent;

	#endregion

	#region ExternalAccessor

	/// <summary>
	/// 送りメッセージ用オブジェクト
	/// </summary>
	public MenuHomePresentBoxManager MessageTarget
	{
		set
		{
			messageTarget = value;
			// Calls Start directly so the label reflects the new target at once.
			Start();
		}
		get
		{
			return messageTarget;
		}
	}

	#endregion

	#region PublicMethod

	/// <summary>
	/// 有効
	/// </summary>
	public void SetEnable()
	{
		if( !gameObject.activeSelf )
		{
			gameObject.SetActive(true);
		}
        if (label != null)
        {
            label.text = GetPageString();
        }
	}

	/// <summary>
	/// 無効
	/// </summary>
	public void SetDisable()
	{
		if( gameObject.activeSelf )
		{
			gameObject.SetActive(false);
		}
	}

	#endregion

	#region PrivateMethod

	/// <summary>
	/// 初期化時（対象メッセージ送信）
	/// </summary>
	void Start()
	{
		//対象オブジェクトが無ければラベルを空にする
		if( messageTarget == null )
		{
            if (label != null)
            {
                label.text = string.Empty;
            }
		}
		//範囲オブジェクトの設定
		else if (label != null)
        {
            label.text = GetPageString();
        }

		//はじめ回りのみ
		if( !isStart )
		{
			//ボタンの反応登録
            if (buttonL != null)
            {
                // Any existing handlers are removed first, so each button ends up with this single
                // handler.
                if (buttonL.onClick == null)
                {
                    buttonL.onClick = new List<EventDelegate>();
                }
                else
                {
                    buttonL.onClick.Clear();
                }

                buttonL.onClick.Add(new EventDelegate(this, "TapButtonL"));
            }

            if (buttonR != null)
            {
                if (buttonR.onClick == null)
                {
                    buttonR.onClick = new List<EventDelegate>();
                }
                else
                {
                    buttonR.onClick.Clear();
                }

                buttonR.onClick.Add(new EventDelegate(this, "TapButtonR"));
            }
		}

		//2回目以降はＳｔａｒｔ無効
		isStart = true;
	}

	/// <summary>
	/// ページ数の文字列取得
	/// </summary>
	/// <returns></returns>
	string GetPageString()
	{
		if (null != messageTarget)
		{
			// MaxPage is the last index, so MaxPage 2 at index 0 shows "1 / 3".
			int page = messageTarget.CurrentPageIndex + 1;
			int total = messageTarget.MaxPage + 1;

			StringBuilder builder = new StringBuilder();

			builder.Append(page);
			builder.Append(' ');
			builder.Append('/');
			builder.Append(' ');
			builder.Append(total);

			return builder.ToString();
		}

		// With no target the label receives null.
		return null;
	}

	/// <summary>
	/// ページ数ラベルの更新
	/// </summary>
	public void UpdateLabel()
	{
		if( label != null )
		{
			label.text = GetPageString();
		}
	}

	#endregion

	#region EventHandler

	/// <summary>
	/// 左ボタンが押された
	/// </summary>
	void TapButtonL()
	{
		//対象が無かったら終わり
		if( messageTarget != null )
		{
			//メインページが０だったら終わり
			if (0 == messageTarget.MaxPage)
			{
				return;
			}

			int setIndex = messageTarget.CurrentPageIndex - 1;
			// Going left from the first page wraps to the last. For example, index 0 with MaxPage
			// 2 goes to 2.
			if( setIndex < 0 )
			{
                setIndex = messageTarget.MaxPage;
			}

			messageTarget.PageChange(setIndex);

            if (null != label)
            {
                label.text = GetPageString();
            }

			//ページが変更されたイベント
			if( pageSeekEvent != null )
			{
				pageSeekEvent();
			}
		}
	}

	/// <summary>
	/// 右ボタンが押された
	/// </summary>
	void TapButtonR()
	{
		//対象が無かったら終わり
		if( messageTarget != null )
		{
			//メインページが無かったら終わり
			if (0 == messageTarget.MaxPage)
			{
				return;
			}

			int setIndex = messageTarget.CurrentPageIndex + 1;
			// Going right past the last page wraps to 0. For example, index 2 with MaxPage 2 goes
			// to 0.
			if( setIndex > messageTarget.MaxPage )
			{
				setIndex = 0;
			}

			messageTarget.PageChange(setIndex);

            if (null != label)
            {
                label.text = GetPageString();
            }

			//ページが変更されたイベント
			if( pageSeekEvent != null )
			{
				pageSeekEvent();
			}
		}
	}

	#endregion

	void OnDestroy()
	{
		// Drops the manager reference when this object is destroyed.
		messageTarget = null;
	}
}
