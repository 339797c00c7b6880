using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>Stage select's normal worlds: the stages the area progress opens, paged world by world with the arrows.</summary>
[Collection("server")]
public class StageSelectTests
{
	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
	static Transform Select { get { return GameObject.Find("StageSelectPanel").transform.parent; } }
	static bool Shown(string path) { return Select.Find(path).gameObject.activeSelf; }

	[Fact]
	public void ANewPlayerSeesOnlyTheFirstStageAndOnceTheProgressReachesTheSecondWorldTheArrowsPageBothWorldsWithTheirStagesProgress()
	{
		GameRun run = FieldTests.NewPlayer().Do(FieldTests.Stage, "wait 1");
		Assert.Null(GameObject.Find("StageSelectPanel/World_1"));
		Assert.False(Shown("BtnWorldNext"));
		Assert.False(Shown("BtnWorldBack"));
		Assert.Equal("Green World", Text("WorldNameLabel"));
		Assert.Equal("Green Field\nEasy\n0/1", Text("StageSelectPanel/World_0/0/StageNameWindow/StageName"));
		Assert.True(Shown("StageSelectPanel/World_0/0/New"));
		// Clears posted later (each clear posts the next area's id) have reached Lake Depths, the second area of Blue Lake;
		// today's horoscope was read; the game starts again and the login reads the progress.
		string user = UserData.UserID.ToString();
		Api("horoscope_update", "user_id", user, "rank", "3");
		Api("mission_clear_area", "user_id", user, "mission_data", "{}", "horoscope_data", "{}", "mission_record_data", "{}",
			"update_user_status", "{\"area_id\":5}");
		run.Restart().ToMenu().Do(FieldTests.Stage, "wait 1");
		// With no stage chosen the map opens on the last world.
		Assert.Equal("Blue World", Text("WorldNameLabel"));
		Assert.True(Shown("BtnWorldBack"));
		Assert.False(Shown("BtnWorldNext"));
		Assert.Equal("Blue Lake\nNormal\n1/2", Text("StageSelectPanel/World_1/1/StageNameWindow/StageName"));
		Assert.True(Shown("StageSelectPanel/World_1/1/New"));
		Assert.Equal("Green Field\nEasy\n1/1", Text("StageSelectPanel/World_0/0/StageNameWindow/StageName"));
		Assert.False(Shown("StageSelectPanel/World_0/0/New"));
		run.Do("send BtnWorldBack OnClick", "wait 1");
		Assert.Equal("Green World", Text("WorldNameLabel"));
		Assert.False(Shown("BtnWorldBack"));
		Assert.True(Shown("BtnWorldNext"));
		run.Do("send BtnWorldNext OnClick", "wait 1");
		Assert.Equal("Blue World", Text("WorldNameLabel"));
		// The stage in progress lists its areas up to the one in progress, the newest first and New.
		run.Do("send StageSelectPanel/World_1/1/0 OnClick", "wait 1");
		Assert.Equal(1, UserData.GetStageSelect());
		Assert.EndsWith(" 1 / 2", Text("StageProgress"));
		Assert.Equal("Lake Depths", Text("AreaList/0/LabelStage"));
		Assert.True(GameObject.Find("AreaList/0/IconNew").GetComponent<UISprite>().enabled);
		Assert.Equal("Lake Shore", Text("AreaList/1/LabelStage"));
		Assert.True(GameObject.Find("AreaList/1/IconClear").GetComponent<UISprite>().enabled);
		Assert.False(GameObject.Find("AreaList/1/IconNew").GetComponent<UISprite>().enabled);
	}
}
