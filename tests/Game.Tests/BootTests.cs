/*
 * Boots the game and checks that the one SceneManager survives a level load and logs scene names
 * along the way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
	[Fact]
	public void SceneManagerOutlivesLoadLevelAndRecordsSceneNames()
	{
		var player = new Player();
		player.Boot();
		SceneManager first = SceneManager.single;
		Assert.NotNull(first);
		Assert.Contains("SceneRoot:Awake Title", Debug.History);

		first.LoadLevel("MainMenu");
		player.Wait(0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Same(first, SceneManager.single);
		Assert.Single(Engine.Roots().Where(r => r.name == "_SceneManager"));

		SceneManager.single.LoadSceneWait("Title");
		Assert.Contains("Current:MainMenu", Debug.History);
	}
}
