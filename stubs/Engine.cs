/*
 * Stand-in for the Unity engine (not Unity itself): game objects, components and the frame loop,
 * with only the members that src/ calls and the few that the host example needs to build a scene
 * and step frames (Engine.Clear and Engine.Step).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		readonly List<Component> components = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			all.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>Creates the component and calls its Awake; a RectTransform takes the Transform's place.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			if (component is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.behaviours.Add(behaviour);
				Engine.Call(behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default;
		}

		/// <summary>Calls the method of that name on each component, turning a text value into its parameter's type; a method that returns IEnumerator runs as a coroutine.</summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					ParameterInfo[] p = m.GetParameters();
					if (m.Name != methodName || p.Length > 1) continue;
					received = true;
					try
					{
						object result = m.Invoke(c, p.Length == 0 ? null : new[] { Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) });
						if (result is IEnumerator routine) Engine.Resume(routine);
					}
					catch (Exception e) { Engine.Report(e); }
					break;
				}
			}
			if (!received) Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs the routine up to its first yield; Engine.Step resumes it each frame after Update.</summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Resume(routine); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Turns about a world axis through the object's position by angle in radians.</summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			float s = (float)Math.Sin(angle / 2) / axis.magnitude;
			rotation = new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(angle / 2)) * rotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	/// <summary>The frame loop that Unity runs; the host steps it.</summary>
	public static class Engine
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<IEnumerator> routines = new List<IEnumerator>();
		/// <summary>The number of frames stepped since Clear.</summary>
		internal static int frame;

		/// <summary>Empties the scene and the input, for a new scene.</summary>
		public static void Clear()
		{
			GameObject.all.Clear();
			behaviours.Clear();
			routines.Clear();
			frame = 0;
			Input.EndFrame();
			Input.mousePosition = new Vector3(0, 0, 0);
			Input.touchSupported = true;
			Time.time = 0;
		}

		/// <summary>One frame: Start once, then Update, on each behaviour of an active object, then the coroutines that yielded before this frame.</summary>
		public static void Step()
		{
			frame++;
			List<IEnumerator> waiting = routines;
			routines = new List<IEnumerator>();
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.gameObject.activeSelf && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.gameObject.activeSelf && b.started) Call(b, "Update");
			foreach (IEnumerator routine in waiting) Resume(routine);
			Input.EndFrame();
		}

		internal static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try { m?.Invoke(behaviour, null); }
			catch (Exception e) { Report(e); }
		}

		internal static void Resume(IEnumerator routine)
		{
			try { if (routine.MoveNext()) routines.Add(routine); }
			catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}
	}
}
