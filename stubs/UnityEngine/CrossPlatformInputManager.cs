// Stand-in for the Standard Assets (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager): virtual axes and buttons that the game's own controls set.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static readonly Dictionary<string, int> s_PressedFrame = new Dictionary<string, int>();

		// A set axis keeps its value; an axis nothing set reads the device (none here: 0).
		public static float GetAxis(string name)
		{
			float v;
			return s_Axes.TryGetValue(name, out v) ? v : Input.GetAxis(name);
		}
		public static void SetAxis(string name, float value) { s_Axes[name] = value; }

		// A press counts as "down" for the frame after the one it was set in, when the behaviours' Update reads it.
		public static bool GetButtonDown(string name)
		{
			int frame;
			return s_PressedFrame.TryGetValue(name, out frame) && frame == Time.frameCount - 1;
		}
		public static void SetButtonDown(string name) { s_PressedFrame[name] = Time.frameCount; }
		public static void SetButtonUp(string name) { }
	}
}
