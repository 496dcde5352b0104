// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode (engine not rebuilt): the state the host sets through Host.Set*.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Vector3 sMousePosition;
		internal static Vector3 sAcceleration;
		internal static Touch[] sTouches = new Touch[0];
		internal static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
		static readonly bool[] sIsHeld = new bool[3];
		static readonly bool[] sIsDown = new bool[3];
		static readonly bool[] sIsUp = new bool[3];

		public static Vector3 mousePosition { get { return sMousePosition; } }
		public static Vector3 acceleration { get { return sAcceleration; } }
		public static int touchCount { get { return sTouches.Length; } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
		/// <summary>
		/// Only buttons 0 to 2 exist here, so a higher index throws. Unity also reads extra mouse
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return sIsHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return sIsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return sIsUp[button]; }
		public static bool GetKey(KeyCode key) { return sKeys.Contains(key); }

		// The down/up edge lasts until the end of the next frame.
		internal static void SetMouseButton(int inButton, bool inIsDown)
		{
			if (sIsHeld[inButton] == inIsDown) return;
			sIsHeld[inButton] = inIsDown;
			if (inIsDown) sIsDown[inButton] = true;
			else sIsUp[inButton] = true;
		}

		internal static void EndFrame()
		{
			Array.Clear(sIsDown, 0, sIsDown.Length);
			Array.Clear(sIsUp, 0, sIsUp.Length);
		}

		internal static void Reset()
		{
			EndFrame();
			Array.Clear(sIsHeld, 0, sIsHeld.Length);
			sMousePosition = Vector3.zero;
			sAcceleration = Vector3.zero;
			sTouches = new Touch[0];
			sKeys.Clear();
		}
	}
}
