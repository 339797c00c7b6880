using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>Stage select's event tab: the event stages JudgeDisp lets show today, an event stage's areas and the
/// start of an event area, typed and touched as the player would, from the start.</summary>
[Collection("server")]
public class EventStageTests
{
	const string EventTab = "send BtnEvent OnClick";

	static string Sprite(string path) { return GameObject.Find(path).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void TheEventTabListsAnEventStagesAreasWithTheirSyncedRecordsAndStartGoesToTheFieldOfTheAreaTouched()
	{
		GameRun run = FieldTests.LevelUp(FieldTests.NewPlayer());
		// Records of an earlier session: the first catch of event area 0 and the second of normal area 0.
		Api("mission_clear_area", "user_id", UserData.UserID.ToString(), "mission_data", "{}", "horoscope_data", "{}", "update_user_status", "{}",
			"mission_record_data", "{\"normal_record\":\"0,01000;\",\"event_record\":\"0,10000;\"}");
		run.Do(FieldTests.Stage, "wait 1");
		GameObject normal = GameObject.Find("StageSelectPanel");
		run.Do(EventTab, "wait 1");
		Assert.Equal("0,01000;", UserData.GetAreaRecordString(0));
		Assert.Equal("0,10000;", UserData.GetAreaRecordString(1));
		Assert.False(normal.activeSelf);
		Assert.True(GameObject.Find("EventStageSelectPanel").activeSelf);
		Assert.Equal("Event World", GameObject.Find("WorldNameLabel").GetComponent<UILabel>().text);
		Assert.Equal(Localization.Localize("StageSelect_EventButton_Nomal"), GameObject.Find("EventButtonLabel").GetComponent<UILabel>().text);
		run.Do("send EventStageSelectPanel/World_0/9/0 OnClick", "wait 1");
		Assert.Equal(100009, UserData.GetStageSelect());
		Assert.Equal("Open", GameObject.Find("WorldInfo/WorldLabel").GetComponent<UILabel>().text);
		// Event stage 9 lists event areas 0 and 1, the last first.
		Assert.Equal("Event Deep", GameObject.Find("AreaList/0/LabelStage").GetComponent<UILabel>().text);
		Assert.Equal("5", GameObject.Find("AreaList/0/Stamina").GetComponent<UILabel>().text);
		Assert.Equal("Event Cave", GameObject.Find("AreaList/1/LabelStage").GetComponent<UILabel>().text);
		Assert.Equal("2", GameObject.Find("AreaList/1/Floor").GetComponent<UILabel>().text);
		Assert.Equal("icon_010", Sprite("AreaList/1/Icon0"));
		Assert.Equal("waku_08", Sprite("AreaList/1/Icon2"));
		run.Do("send AreaList/0/Start OnClick", "wait 1");
		Assert.Equal(1, UserData.GetAreaSelect());
		run.Do(FieldTests.Helper0(run), "wait 1", FieldTests.Go);
		run.WaitForLog("SceneRoot:Awake FieldScene");
		Assert.Equal(16, UserData.Stamina);
		run.Do("wait 5");
		Assert.Equal("1/3", GameObject.Find("MenuButtonFloorLabel").GetComponent<UILabel>().text);
		Assert.Equal(50, FieldTests.FieldStep);
	}

	[Fact]
	public void AnEventStageShowsOnlyWhenItsWorldAndItsOwnTypeWeekdayOrDatesAllowItToday()
	{
		GameRun run = FieldTests.LevelUp(FieldTests.NewPlayer()).Do(FieldTests.Stage, "wait 1", EventTab, "wait 1");
		// Rows: 0 always (9), 1..7 Monday..Sunday, 8 dates over, 9 dates open, 10 never (0), 11 in a world of type 0.
		int today = DateTime.Now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)DateTime.Now.DayOfWeek;
		Transform world = GameObject.Find("EventStageSelectPanel/World_0").transform;
		var shown = Enumerable.Range(0, world.childCount).Select(i => world.GetChild(i).name).Where(n => n.All(char.IsDigit)).ToArray();
		Assert.Equal(new[] { "0", today.ToString(), "9" }, shown);
		Assert.Null(GameObject.Find("EventStageSelectPanel/World_1"));
		Assert.False(world.parent.parent.Find("BtnWorldNext").gameObject.activeSelf);
		run.Do(EventTab, "wait 1");
		Assert.True(GameObject.Find("StageSelectPanel").activeSelf);
		Assert.False(world.parent.gameObject.activeSelf);
	}
}
