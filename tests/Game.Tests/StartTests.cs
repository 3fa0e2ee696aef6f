/*
 * Boots the game, then checks that the main menu screen and its UI are active, the exit-prompt
 * string is loaded, and no quit is pending.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheSceneBootsIntoTheMainMenu()
	{
		Play.Boot();

		Assert.IsType<ScreenMainMenu>(GameManager.s.nowScreen);
		Assert.True(UIManager.s.uiMainMenu.gameObject.activeSelf);
		Assert.NotNull(Strings.s.will_you_exit_game);
		Assert.False(EngineLoop.QuitRequested);
	}
}
