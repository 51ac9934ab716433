// Stand-in for UnityEngine.Input: keys, axes and the mouse, all set by the host between frames; there is no touch screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The keys the game reads; mouse button n is Mouse0 + n, so Mouse0 comes last.</summary>
	public enum KeyCode { RightArrow, LeftArrow, JoystickButton0, Mouse0 }

	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }
		/// <summary>A desktop player: no touch screen; the mouse stands in for a finger.</summary>
		public static bool multiTouchEnabled => false;
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentException("No touch " + index + ": there is no touch screen");

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

		// Host side.
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown && held.Add(key)) pendingDown.Add(key);
			else if (!isDown && held.Remove(key)) pendingUp.Add(key);
		}
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetMouseButton(int button, bool isDown) => SetKey(KeyCode.Mouse0 + button, isDown);

		internal static void BeginFrame()
		{
			down = new HashSet<KeyCode>(pendingDown); up = new HashSet<KeyCode>(pendingUp);
			pendingDown.Clear(); pendingUp.Clear();
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset()
		{
			held.Clear(); pendingDown.Clear(); pendingUp.Clear(); down.Clear(); up.Clear(); axes.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
