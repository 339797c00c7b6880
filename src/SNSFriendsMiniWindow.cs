/*
 * Shows one Facebook friend's name and picture as a list entry and reports clicks to a parent by
 * SendMessage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SNSFriendsMiniWindow : MonoBehaviour {
	public UI2DSprite	sprite;
	public UILabel		name;

	public UIButton button;

	public MonoBehaviour parent;

	public Facebook.FriendData publicData
	{
		get
		{
			return data;
		}
	}

	Facebook.FriendData data;

	void Awake()
	{
		button.onClick.Add(new EventDelegate(this,"OnPush") );
	}

	public void Init( Facebook.FriendData _data, MonoBehaviour _parent )
	{
		data = _data;
		parent = _parent;
		name.text = data.userName;
		// SetPicter polls each fixed update until LoadPicter marks the texture loaded; depth is
		// set even when no picture arrives.
		StartCoroutine("SetPicter");
		StartCoroutine( data.LoadPicter( data.userURL ) );
	}

	IEnumerator SetPicter()
	{
		while( !data.inloadTexture )
		{
			yield return new WaitForFixedUpdate();
		}

		if( data.userPic != null )
		{
			sprite.sprite2D = Sprite.Create( data.userPic, new Rect( 0,0, data.userPic.width, data.userPic.height), data.userPic.texelSize );
		}

		sprite.depth = 32;
	}

	void OnPush()
	{
		// The parent identifies the pushed entry by this GameObject's name.
		parent.SendMessage("OnPushInvitable", this.gameObject.name );
	}
}
