using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MainMenuButtonsOpenTheirPanelsAndIgnoreTapsDuringATransition()
	{
		Engine.LoadScene("Main Menu");
		Do("run 0.1", "click Play", "click \"Missions Back\"", "run 1");
		Assert.True(Active("Mission Select Panel"));
		Assert.False(Active("Main Menu Panel"));

		Do("click \"Missions Back\"", "run 1", "click Options", "run 1", "click Credits", "run 1");
		Assert.True(Active("Credits Panel"));
		Assert.False(Active("Settings Panel"));
		Do("click \"Credits Close\"", "run 1");
		Assert.True(Active("Settings Panel"));
		Assert.False(Active("Credits Panel"));

		Do("click \"Settings Back\"", "run 1", "click More", "run 1");
		Assert.True(Active("Web View Panel"));
		Assert.True(Get<UniWebView>("UniWebView").shown);
		Assert.Empty(Engine.errors);
	}
}
