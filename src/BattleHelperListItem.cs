/*
 * Fills one helper row of a battle list from a FriendHelperData: name, user level, friend-point
 * bonus, monster level, a type label and the monster icon; the login label is always cleared.
 */
using UnityEngine;

public class BattleHelperListItem : MonoBehaviour 
{
	public UILabel labelName;			// ユーザー名.
	public UILabel labelLogin;			// ログイン時間.
	public UILabel labelType;			// タイプ( フレンド　or　ヘルパー ).
	public UILabel labelFriendPoint;	// フレンドポイント.
	public UILabel labelUserLevel;		// ユーザーレベル.
	public UILabel labelMonsterLevel;	// モンスターレベル.
	public UISprite spriteMonsterIcon;	// モンスターアイコン.

	public void Init( FriendHelperData data )
	{
		labelName.text			= data.name;
		// D2 pads to at least two digits, so level 7 shows as 07 and 123 stays 123.
		labelUserLevel.text		= data.userLv.ToString("D2");
		labelFriendPoint.text	= "+" + data.friendPoint + "pt";
		labelMonsterLevel.text	= "Lv." + data.monsterLv.ToString();
		labelLogin.text			= string.Empty;

		// Friend( フレンド).
		// Helper(ヘルパー).
		if( data.isFriend == 1 )
		{
			// Only isFriend equal to 1 shows friend; 0 or any other value falls through to Helper.
			labelType.text = "friend";
		}
		else
		{
			labelType.text = "Helper";
		}

		MonsterSprite.ChangeIconSprite( ref spriteMonsterIcon, data.param, Vector2.one );



	}
}
