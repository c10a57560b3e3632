// Test helpers: a fresh run of the game in a fresh save folder, through the host's scenes, with the
// game's statics put back as a new process has them.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		newRun();
	}

	/// <summary>
	/// The game started again on the same save folder, as a new process would start it.
	/// </summary>
	protected void newRun()
	{
		foreach(Type type in typeof(MissionScript).Assembly.GetTypes())
		{
			foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if(!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
		}
		AppStore.Billing.bought.Clear();
		UnityEngine.Random.InitState(1);
		Game.start(saveFolder);
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(saveFolder, true);
	}

	protected static T the<T>(string name) where T : Component
	{
		return Game.find(name).GetComponent<T>();
	}

	protected static bool shown(string name)
	{
		GameObject go = Game.find(name);
		return go != null && go.activeInHierarchy && go.renderer != null && go.renderer.enabled;
	}

	/// <summary>One step: the key, then time for the slide and the guards' turn.</summary>
	protected static void step(KeyCode key)
	{
		Game.press(key);
		Game.wait(1.5f);
	}

	/// <summary>Writes a stage's progress through PlayerDataScript: unlocked, levels 1 to n saved.</summary>
	protected static void saveProgress(int stage, int levels)
	{
		PlayerDataScript data = PlayerDataScript.pds;
		if(stage == 1) data.load100();
		if(stage == 2) data.load200();
		if(stage == 3) data.load300();
		if(stage == 4) data.load400();
		if(stage == 5) data.load500();
		StageStatus status = data.tempStageStatus;
		status.isStageLocked = false;
		bool[] saved = { levels >= 1, levels >= 2, levels >= 3, levels >= 4, levels >= 5, levels >= 6, levels >= 7, levels >= 8, levels >= 9 };
		status.lvlOneSaved = saved[0]; status.lvlTwoSaved = saved[1]; status.lvlThreeSaved = saved[2];
		status.lvlFourSaved = saved[3]; status.lvlFiveSaved = saved[4]; status.lvlSixSaved = saved[5];
		status.lvlSevenSaved = saved[6]; status.lvlEightSaved = saved[7]; status.lvlNineSaved = saved[8];
		if(stage == 1) data.save100();
		if(stage == 2) data.save200();
		if(stage == 3) data.save300();
		if(stage == 4) data.save400();
		if(stage == 5) data.save500();
	}

	/// <summary>From the title: Play, then MenuRight up to the stage's page.</summary>
	protected static void openPage(int stage)
	{
		Game.tap("Play");
		Game.wait(1f);
		for(int page = 1; page < stage; page++)
		{
			Game.tap("MenuRight");
			Game.wait(1f);
		}
	}

	/// <summary>From the title: the stage's page, and the level's button.</summary>
	protected static void openLevel(int stage, string level)
	{
		openPage(stage);
		Game.tap(level);
		Game.wait(0.5f);
	}

	/// <summary>Four steps right, from the start to the end tile, and time for the level's end.</summary>
	protected static void walkToTheEnd()
	{
		for(int i = 0; i < 4; i++)
		{
			step(KeyCode.D);
		}
		Game.wait(2f);
	}

	protected static Vector3 at(string name)
	{
		return Game.find(name).transform.position;
	}

	protected static bool played(string clip)
	{
		return AudioSource.played.Exists(played => played != null && played.name == clip);
	}

	/// <summary>What the host prints while the action runs.</summary>
	protected static string printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static string file(int stage)
	{
		return Path.Combine(Application.persistentDataPath, "savedData" + stage + "00.dat");
	}
}
