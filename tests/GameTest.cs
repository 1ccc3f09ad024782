using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does (same scene, same loop) from a prefs folder of its own, and
/// taps the same handlers.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "chess-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("CHESS_DATA_PATH", prefsFolder);
		Loop.Reset();
		GameScene.Register();
	}

	/// <summary>Builds the scene and runs until the loading screen has handed over.</summary>
	protected void StartGame(bool tutorialDone = true)
	{
		if (tutorialDone)
			PlayerPrefs.SetInt(kMasterPrefs.KEY_IS_TUTORIAL_COMPLETED, 1);
		UnityEngine.SceneManagement.SceneManager.LoadScene(GameScene.Name);
		RunUntil(() => cGame.Instance.gameState != GameState.Loading);
		Run(1f);
	}

	/// <summary>Ends this start and begins the next one from the same prefs.</summary>
	protected void Restart()
	{
		Loop.Reset();
		GameScene.Register();
		StartGame(false);
	}

	protected static void Run(float seconds) => Loop.RunSeconds(seconds);

	protected static void RunUntil(Func<bool> done, float maxSeconds = 60f)
	{
		for (float t = 0; !done(); t += 1f / 30f)
		{
			Assert.True(t < maxSeconds, "timed out");
			Loop.Step(1f / 30f);
		}
	}

	/// <summary>A tap as the host takes it, e.g. "eRoomInfo#2.RoomSelected".</summary>
	protected static void Tap(string line, float thenRunSeconds = 1f)
	{
		string answer = Program.Tap(line);
		Assert.StartsWith(">", answer);
		Run(thenRunSeconds);
	}

	protected static bool OnScreen(string text) => Program.ScreenTexts().Any(t => t.EndsWith(": " + text));

	public void Dispose()
	{
		Loop.Reset();
		try { Directory.Delete(prefsFolder, true); } catch (IOException) { }
	}
}
