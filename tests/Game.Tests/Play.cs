using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's state is static, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the Player does, on a fresh save folder.</summary>
static class Play
{
	public static string NewSaveFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		EngineLoop.PersistentDataPath = dir;
		return dir;
	}

	/// <summary>A new player on a fresh save folder; the scene loads and Main boots.</summary>
	public static void Boot()
	{
		NewSaveFolder();
		SaveData.delete();
		// The game's static modes start as a new run of the program has them.
		MyGlobal.bRealEndlessMode = false;
		MyGlobal.isCheatMode.Value = false;
		MyGlobal.isInvincible.Value = false;
		Scene.Load();
		Frames(5);
	}

	/// <summary>As Boot, then a player past the tutorial who owns ship 0 alone, with no gold and no bombs.</summary>
	public static void BootPastTutorial()
	{
		Boot();
		SaveData.tutorial = 8;
		SaveData.strikerInfos[0].level = 0;
		SaveData.money = SaveData.bomb = 0;
	}

	public static void Frames(int n)
	{
		for(int i = 0; i < n; i++) {
			Scene.Frame();
		}
	}
}
