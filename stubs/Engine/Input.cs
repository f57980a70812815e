// Stand-in for UnityEngine.Input (the engine is not here): the host sets the mouse, buttons, keys,
// scroll and touches between frames (Set* below); GetXDown / GetXUp compare with the state the
// previous frame ended with, and the scroll wheel lasts one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly bool[] buttons = new bool[3], lastButtons = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static float scroll;
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) { return Button(buttons, button); }

		public static bool GetMouseButtonDown(int button) { return Button(buttons, button) && !Button(lastButtons, button); }

		public static bool GetMouseButtonUp(int button) { return !Button(buttons, button) && Button(lastButtons, button); }

		static bool Button(bool[] state, int button)
		{
			if (button < 0 || button >= state.Length) throw new ArgumentException("Invalid mouse button index.");
			return state[button];
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }

		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse ScrollWheel") return scroll;
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		public static int touchCount { get { return s_Touches.Length; } }

		public static Touch GetTouch(int index) { return s_Touches[index]; }

		// --- host setters ---

		public static void SetMousePosition(Vector3 position) { mousePosition = position; }

		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		/// <summary>The scroll wheel's value for the next frame.</summary>
		public static void SetScroll(float delta) { scroll = delta; }

		public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

		internal static void EndFrame()
		{
			Array.Copy(buttons, lastButtons, buttons.Length);
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			scroll = 0f;
		}

		internal static void Reset()
		{
			Array.Clear(buttons, 0, buttons.Length);
			Array.Clear(lastButtons, 0, lastButtons.Length);
			keys.Clear();
			lastKeys.Clear();
			scroll = 0f;
			s_Touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
