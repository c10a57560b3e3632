// The start: does the engine's part and no more. It loads the MainMenu scene, feeds the game the
// typed commands, one a line, and prints the sounds, music, scene loads, addresses and quit as they happen.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Game
{
	static int soundsSeen;
	static int switchesSeen;
	static int addressesSeen;

	/// <summary>
	/// A fresh run of the game on the given save folder, opened on the MainMenu scene.
	/// </summary>
	public static void start(string saveFolder)
	{
		Engine.Reset();
		soundsSeen = 0;
		switchesSeen = 0;
		addressesSeen = 0;
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath = saveFolder;
		Engine.sceneBuilder = name => {
			Console.WriteLine("scene: " + name);
			Scenes.build(name);
		};
		Application.LoadLevel("MainMenu");
		// The scene loads at the end of the first frame; its Starts run in the second.
		frame();
		frame();
	}

	public static void frame()
	{
		Engine.Frame();
		for(; soundsSeen < AudioSource.played.Count; soundsSeen++)
		{
			AudioClip clip = AudioSource.played[soundsSeen];
			// Nothing is heard while the listener's volume is 0.
			if(AudioListener.volume > 0f)
			{
				Console.WriteLine("sound: " + (clip == null ? "none" : clip.name));
			}
		}
		for(; switchesSeen < AudioSource.switched.Count; switchesSeen++)
		{
			Console.WriteLine("music: " + AudioSource.switched[switchesSeen]);
		}
		for(; addressesSeen < Application.openedURLs.Count; addressesSeen++)
		{
			Console.WriteLine("open: " + Application.openedURLs[addressesSeen]);
		}
	}

	public static void wait(float seconds)
	{
		for(float passed = 0f; passed < seconds && !Application.quitRequested; passed += 1f / 60f)
		{
			frame();
		}
	}

	public static void press(KeyCode key)
	{
		Input.PressKey(key);
		frame();
	}

	/// <summary>
	/// A touch that begins and ends on the named object, through the camera; only one in view.
	/// </summary>
	public static void tap(string name)
	{
		GameObject target = find(name);
		if(target == null || !inView(target.transform.position))
		{
			Console.WriteLine(name + " is not in view");
			return;
		}
		Vector3 pixel = Camera.main.WorldToScreenPoint(target.transform.position);
		touch(pixel, TouchPhase.Began);
		touch(pixel, TouchPhase.Ended);
		wait(0.1f);
	}

	public static void touch(Vector2 pixel, TouchPhase phase)
	{
		Input.SetTouch(pixel, phase);
		frame();
	}

	/// <summary>
	/// The active object of that name, preferring one that takes touches and is in view.
	/// </summary>
	public static GameObject find(string name)
	{
		GameObject best = null;
		int bestScore = -1;
		foreach(GameObject go in Engine.Objects)
		{
			if(go.name != name || !go.activeInHierarchy)
			{
				continue;
			}
			Collider2D collider = go.GetComponent<Collider2D>();
			int score = (inView(go.transform.position) ? 2 : 0) + (collider != null && collider.enabled ? 1 : 0);
			if(score > bestScore)
			{
				best = go;
				bestScore = score;
			}
		}
		return best;
	}

	static bool inView(Vector3 position)
	{
		Vector3 pixel = Camera.main.WorldToScreenPoint(position);
		return pixel.x >= 0 && pixel.x <= Screen.width && pixel.y >= 0 && pixel.y <= Screen.height;
	}

	/// <summary>
	/// What the camera shows: each active object with an enabled, visible renderer in view. An
	/// object sorted below zero is behind the scene.
	/// </summary>
	public static List<string> look()
	{
		List<string> seen = new List<string>();
		foreach(GameObject go in Engine.Objects)
		{
			Renderer renderer = go.renderer;
			if(!go.activeInHierarchy || renderer == null || !renderer.enabled || renderer.sortingOrder < 0 || !inView(go.transform.position))
			{
				continue;
			}
			string place = go.name + " (" + go.transform.position.x.ToString("0.00") + ", " + go.transform.position.y.ToString("0.00") + "): ";
			TextMesh mesh = go.GetComponent<TextMesh>();
			SpriteRenderer spriteRenderer = renderer as SpriteRenderer;
			if(mesh != null && mesh.color.a > 0f)
			{
				seen.Add(place + "\"" + mesh.text + "\"");
			}
			else if(spriteRenderer != null && spriteRenderer.sprite != null && spriteRenderer.color.a > 0f)
			{
				seen.Add(place + spriteRenderer.sprite.name);
			}
		}
		return seen;
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		string saveFolder = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		for(int i = 0; i + 1 < args.Length; i++)
		{
			if(args[i] == "--save")
			{
				saveFolder = args[i + 1];
			}
		}
		if(string.IsNullOrEmpty(saveFolder))
		{
			saveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".stealth-game");
		}

		Game.start(saveFolder);
		string line;
		while(!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			string argument = words.Length > 1 ? words[1].Trim() : "";
			switch(words[0].ToLower())
			{
				case "press":
					KeyCode key;
					if(Enum.TryParse(argument, true, out key))
					{
						Game.press(key);
					}
					else
					{
						Console.WriteLine("no key " + argument);
					}
					break;
				case "tap":
					Game.tap(argument);
					break;
				case "wait":
					float seconds;
					if(float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
					{
						Game.wait(seconds);
					}
					else
					{
						Console.WriteLine("wait takes seconds");
					}
					break;
				case "look":
					foreach(string thing in Game.look())
					{
						Console.WriteLine("  " + thing);
					}
					break;
				default:
					Console.WriteLine("commands: press KEY, tap NAME, wait SECONDS, look");
					break;
			}
		}
		if(Application.quitRequested)
		{
			Console.WriteLine("quit");
		}
		return 0;
	}
}
