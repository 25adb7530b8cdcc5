/*
 * Stand-in for the Unity engine (not Unity itself) and the Android app's Java bridge: screen, time
 * and input, which the host sets each frame; the log; streaming assets; and the app's activity,
 * whose calls are printed on standard output.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 640;
		public static int height = 480;
	}

	public static class Time
	{
		public static float time;
	}

	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>What the host sets for one frame: touches, keys released, mouse buttons and axes; the mouse position stays.</summary>
	public static class Input
	{
		public static bool touchSupported = true;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Vector3 mousePosition;
		public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static readonly HashSet<int> buttonsDown = new HashSet<int>();
		public static readonly HashSet<int> buttonsUp = new HashSet<int>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
		public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

		internal static void EndFrame()
		{
			touches = new Touch[0];
			keysUp.Clear();
			buttonsDown.Clear();
			buttonsUp.Clear();
			axes.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>The project's StreamingAssets folder, copied beside the program.</summary>
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
	}

	/// <summary>Reads the file of a file:// URL, which counts as downloaded from the next frame on, so a coroutine that yields it goes on then; before that LoadImageIntoTexture leaves the texture untouched.</summary>
	public class WWW
	{
		readonly byte[] bytes;
		readonly int frame = Engine.frame;
		public WWW(string url) { bytes = File.ReadAllBytes(url.Substring("file://".Length)); }
		bool isDone => Engine.frame > frame;
		public void LoadImageIntoTexture(Texture2D texture) { if (isDone) texture.LoadImage(bytes); }
	}

	public class WaitForEndOfFrame { }

	/// <summary>The app's Java objects: a call prints itself, e.g. currentActivity.ProcessImageDone().</summary>
	public class AndroidJavaObject
	{
		readonly string name;
		public AndroidJavaObject(string className) { name = className; }
		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
		public void Call(string methodName, params object[] args) { Console.WriteLine(name + "." + methodName + "(" + string.Join(", ", args) + ")"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		public float value;
	}

	public class RawImage : Component
	{
		public Texture texture;
	}
}
