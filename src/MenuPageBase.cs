using UnityEngine;

/// <summary>
/// Base for menu pages; every hook is empty so subclasses override only what they need.
/// </summary>
public class MenuPageBase : MonoBehaviour
{
	/// <summary>
	/// 初期化
	/// </summary>
	public virtual void Init()
	{
	}

	/// <summary>
	/// 終了
	/// </summary>
	public virtual void Close()
	{
    }

    /// <summary>
    /// ディスク上のボタンがクリックされた時の処理
    /// </summary>
    /// <param name="str"></param>
    public virtual void DiscButtonMessage(string str)
    {

    }

    /// <summary>
    /// ディスク上のボタンが押されいている間の処理
    /// </summary>
    /// <param name="str"></param>
    public virtual void DiscButtonWaitMessage(string str)
    {

    }

};
