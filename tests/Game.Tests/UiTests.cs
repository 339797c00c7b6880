/*
 * With an unknown user id, the account manager's request must open the error popup with code
 * 10001, and its button must resend, so the popup opens twice.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The NGUI replacement as the game's screens use it.</summary>
[Collection("server")]
public class UiTests
{
	[Fact]
	public void ServerErrorPopupShowsTheCodeAndItsButtonRetriesTheRequest()
	{
		var run = new GameRun();
		UserData.UserID = 999999;
		AccountManager.instance.Initialize(true);
		run.Do("wait 0.5");
		Assert.Contains("error_code : 10001\"", Player.Show());

		run.Do("send ButtonYes OnClick", "wait 2");
		Assert.Equal(2, Debug.History.Count(l => l == "Open Popup A"));
	}
}
