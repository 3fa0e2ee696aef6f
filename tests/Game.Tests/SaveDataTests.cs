/*
 * Saves progress and settings to a fresh folder, changes each value in memory, then loads and
 * checks that every one comes back.
 */
using Xunit;

public class SaveDataTests
{
	[Fact]
	public void SaveThenLoadGivesBackTheProgressAndSettings()
	{
		Play.NewSaveFolder();
		SaveData.delete();
		SaveData.money = 1234;
		SaveData.gems = 56;
		SaveData.stageHighScores[17] = 2;
		SaveData.strikerInfos[2].level = 3;
		SaveData.endlessHighScore.Value = 9000;
		SaveData.language = "Deutsch";
		SaveData.save();
		SaveData.saveSetting();

		// Each value now differs from the saved one, so each assert after load proves the file
		// supplied it.
		SaveData.money = 0;
		SaveData.gems = 0;
		SaveData.stageHighScores[17] = 0;
		SaveData.strikerInfos[2].level = -1;
		SaveData.endlessHighScore.Value = 0;
		SaveData.language = string.Empty;
		SaveData.load();

		Assert.Equal(1234, SaveData.money);
		Assert.Equal(56, SaveData.gems);
		Assert.Equal(2, SaveData.stageHighScores[17]);
		Assert.Equal(3, SaveData.strikerInfos[2].level);
		Assert.Equal(9000, (int)SaveData.endlessHighScore);
		Assert.Equal("Deutsch", SaveData.language);
	}
}
