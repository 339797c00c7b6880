/*
 * Animates a stage door sprite from closed to open over a fixed countdown once OpenDoor unlocks
 * it, and shows the tap prompt. Awake picks the atlas from the selected stage, Start sets the
 * closed frame, and Update moves through the frames only while the door is unlocked.
 */
using UnityEngine;

public class DoorObjectScript : MonoBehaviour
{
	private UISprite DoorSprite;
	private GameObject TapObject;
	private int OpenDoorTime;
	private int OldSpriteID;
	private int DoorLock = 1;
	private int StageID;
	
	void Awake ()
	{
		DoorSprite = transform.FindChild("DoorSprite").gameObject.GetComponent<UISprite>();
		TapObject = transform.FindChild("TapObject").gameObject;
		OldSpriteID = 0;
		
		StageID = UserData.GetStageSelect();
		// Event stage IDs are re-based by EVENT_SERIAL_NUM and use the event atlas; -1 falls back
		// to stage 0's atlas.
		if( StageID >= Macros.EVENT_SERIAL_NUM ){
			StageID -= Macros.EVENT_SERIAL_NUM;
			DoorSprite.atlas = FieldAndBattle.AtlasData.Single.GetBattleEventStageAtlas(StageID);
		} else if( StageID == -1 ) {
			DoorSprite.atlas = FieldAndBattle.AtlasData.Single.GetBattleStageAtlas(0);
		} else {
			DoorSprite.atlas = FieldAndBattle.AtlasData.Single.GetBattleStageAtlas(StageID);
		}
	}
	void Start()
	{
		SetDefault();
	}
	
	void Update () 
	{
		if(DoorLock == 0)
		{
			if(OpenDoorTime > 0)
			{
				// Turns the 15-frame countdown into door frames: 15-10 give frame 0 (15/5=3 gives
				// -1, clamped to 0), 9-5 give frame 1 and 4-1 give frame 2. The sprite is renamed
				// only when the frame changes.
				int NewTime = OpenDoorTime / 5;
				NewTime = 2 - NewTime;
				if(NewTime < 0)
				{
					NewTime = 0;
				}
				if(NewTime != OldSpriteID)
				{
					if(StageID >= 100)
					{
						DoorSprite.spriteName = "StageDoor_" + (StageID - 100) + "_" + NewTime;
					}
					else if(StageID == -1)
					{
						DoorSprite.spriteName = "StageDoor_0_" + NewTime;
					}
					else
					{
						DoorSprite.spriteName = "StageDoor_" + StageID + "_" + NewTime;
					}
					OldSpriteID = NewTime;
				}
				
				
				--OpenDoorTime;
			}
		}
	}
	public void SetDefault()
	{
		OpenDoorTime = 15;
		DoorLock = 1;
		if(StageID >= 100)
		{
			DoorSprite.spriteName = "StageDoor_" + (StageID - 100) + "_0";
		}
		else if(StageID == -1)
		{
			DoorSprite.spriteName = "StageDoor_0_0";
		}
		else
		{
			DoorSprite.spriteName = "StageDoor_" + StageID + "_0";
		}
		TapObject.SetActive(false);
	}
	public void OpenDoor()
	{
		// The lock check makes repeated calls play the sound only once, until SetDefault locks the
		// door again.
		if(DoorLock == 1)
		{
			DoorLock = 0;
			FieldAndBattle.SoundPlayer.PlayOpenDoorSE();
			TapObject.SetActive(true);
		}
	}
}
