// Stand-in for the Unity engine (see README.md): keys and touches fed by the host, one frame at a time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		/// <summary>In pixels, (0, 0) at the bottom left.</summary>
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static Touch? nextTouch;
		static Touch? touch;

		/// <summary>Host: the key goes down in the next frame.</summary>
		public static void PressKey(KeyCode key) { nextKeys.Add(key); }

		/// <summary>Host: one touch during the next frame only.</summary>
		public static void SetTouch(Vector2 pixel, TouchPhase phase)
		{
			nextTouch = new Touch { fingerId = 0, position = pixel, phase = phase };
		}

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if(index != 0 || !touch.HasValue) throw new ArgumentException("Index out of bounds.");
			return touch.Value;
		}

		internal static void BeginFrame()
		{
			keys.Clear();
			keys.UnionWith(nextKeys);
			nextKeys.Clear();
			touch = nextTouch;
			nextTouch = null;
		}

		internal static void EndFrame()
		{
			keys.Clear();
			touch = null;
		}

		internal static void Clear()
		{
			nextKeys.Clear();
			nextTouch = null;
			EndFrame();
		}
	}
}
