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

	/// <summary>From the title, Play and the first level of the page in view.</summary>
	protected static void openLevel(string level)
	{
		Game.tap("Play");
		Game.wait(1f);
		Game.tap(level);
		Game.wait(0.5f);
	}

	/// <summary>One step: the key, then time for the slide and the guards' turn.</summary>
	protected static void step(KeyCode key)
	{
		Game.press(key);
		Game.wait(1.5f);
	}

	protected static string file(int stage)
	{
		return Path.Combine(Application.persistentDataPath, "savedData" + stage + "00.dat");
	}
}
