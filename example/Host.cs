/*
 * The host's part, played here in place of Unity and the Android app: builds a scene in code on the
 * Unity stand-in in stubs/, reads the app's messages and the user's touches from standard input,
 * one per line, steps one frame after each and prints the scene's state.
 * Start: dotnet run --project example -- SCENE WIDTH HEIGHT [mouse]   (SCENE: CameraControl or Test1)
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the app's scenes without Unity: it builds a scene by name, turns each input line into one
/// command plus one frame, and prints the scene's state after each.
/// </summary>
public class Host
{
	/// <summary>
	/// Every object that Add creates, by name. A repeated name replaces the earlier entry, and Run
	/// and State look objects up here, so an unknown name throws KeyNotFoundException.
	/// </summary>
	public readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
	/// <summary>
	/// The boxes that Box made, in creation order, which is the order State reports them in.
	/// </summary>
	readonly List<GameObject> boxes = new List<GameObject>();
	/// <summary>
	/// Each box's vertices as they were created, the baseline that Moved measures against.
	/// </summary>
	readonly Dictionary<GameObject, Vector3[]> created = new Dictionary<GameObject, Vector3[]>();

	public static int Main(string[] args)
	{
		// The scene name, width and height are required and mouse is optional; with fewer
		// arguments the program prints the usage and exits with code 2.
		if (args.Length < 3)
		{
			Console.WriteLine("usage: dotnet run --project example -- CameraControl|Test1 WIDTH HEIGHT [mouse]");
			return 2;
		}
		// The invariant culture makes printed vectors and the numbers that F parses use a dot,
		// whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Console.OutputEncoding = Encoding.UTF8;
		// An unknown scene or a width that is not an integer throws here, outside the loop's try,
		// and ends the program.
		Host host = new Host(args[0], int.Parse(args[1]), int.Parse(args[2]), args.Length > 3 && args[3] == "mouse");
		Console.Write(host.State());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			// A failing command is reported and the state is still printed. Because the throw
			// comes before Run reaches Frame, no frame is stepped for that command.
			try { host.Run(line); }
			catch (Exception e) { Console.WriteLine("bad command: " + e.Message); }
			Console.Write(host.State());
		}
		return 0;
	}

	/// <summary>Builds the scene and steps its first frame.</summary>
	public Host(string scene, int width, int height, bool mouse)
	{
		// Clear empties the stub engine's objects, behaviours, coroutines, input and time, so a
		// Host built after another starts from an empty scene.
		Engine.Clear();
		Screen.width = width;
		Screen.height = height;
		Input.touchSupported = !mouse;
		if (scene == "CameraControl") BuildCameraControl();
		else if (scene == "Test1") BuildTest1();
		else throw new ArgumentException("unknown scene " + scene);
		// The first frame runs Start on every active behaviour, in the order its component was
		// added.
		Frame();
	}

	void BuildCameraControl()
	{
		// The boxes come first, so that their Wireframe.Start runs before CameraControl.Start hides them.
		Wireframe box = Box("Box", "1"), box2 = Box("Box2", "2"), single = Box("SingleBox", "3");
		ScreenControl control = Controls(box, box2, single.gameObject);
		// Awake runs inside AddComponent, so it sees none of the fields set below; Start, at the
		// constructor's Frame, sees all of them.
		CameraControl viewer = MainCamera().gameObject.AddComponent<CameraControl>();
		Wire(viewer, box, box2, control);
		viewer.singleWF = single;
		viewer.singleBox = single.gameObject;
		viewer.singleQuad1 = Objects["SingleBoxQuad1"];
		viewer.singleQuad2 = Objects["SingleBoxQuad2"];
	}

	void BuildTest1()
	{
		Wireframe box = Box("Box", "1"), box2 = Box("Box2", "2");
		// In this scene SingleBox is a bare, inactive object with no mesh and no Wireframe.
		GameObject single = Add("SingleBox");
		single.SetActive(false);
		ScreenControl control = Controls(box, box2, single);
		// The result is not kept: the call only registers the object named Camera with the
		// MainCamera tag, so that Camera.main finds it.
		MainCamera();
		Test1 viewer = Add<Test1>("Viewer");
		Wire(viewer, box, box2, control);
		viewer.wireMat2 = new Material("wireMat2");
		viewer.SkinMat2 = new Material("SkinMat2");
		viewer.QuadMat2 = new Material("QuadMat2");
		viewer.title = Add<Text>("Title");
		viewer.widthText = Add<Text>("WidthText");
		viewer.heightText = Add<Text>("HeightText");
		viewer.dataText = Add<Text>("DataText");
		viewer.Handle = Add<Slider>("Handle");
		viewer.Loading = Add("Loading");
		viewer.BG = Add<RectTransform>("BG");
		viewer.bg = Add("bg");
		viewer.texImg = Add<RawImage>("TexImg").gameObject;
		Renderer quad = Add<Renderer>("Quad");
		quad.material = new Material("TestMat");
		quad.gameObject.AddComponent<Test>();
		Add<RectTransform>("Panel").gameObject.AddComponent<ChangeSize>();
	}

	/// <summary>The fields that CameraControl and Test1 both have, wired by name as a Unity scene is.</summary>
	void Wire(dynamic viewer, Wireframe box, Wireframe box2, ScreenControl control)
	{
		// viewer is dynamic, so a field name that does not exist fails at run time with a binder
		// exception instead of at compile time.
		viewer.wireFrame = box;
		viewer.box = box.gameObject;
		viewer.quad1 = Objects["BoxQuad1"];
		viewer.quad2 = Objects["BoxQuad2"];
		viewer.wireFrame2 = box2;
		viewer.box2 = box2.gameObject;
		viewer.quad3 = Objects["Box2Quad1"];
		viewer.quad4 = Objects["Box2Quad2"];
		viewer.wireMat = new Material("wireMat");
		viewer.SkinMat = new Material("SkinMat");
		viewer.QuadMat = new Material("QuadMat");
		viewer.Light = Add("Light");
		viewer.control = control;
	}

	/// <summary>
	/// This is an indexer assignment, so a repeated name replaces the earlier entry instead of
	/// throwing.
	/// </summary>
	GameObject Add(string name) => Objects[name] = new GameObject(name);

	/// <summary>
	/// A new object already carries a Transform, and adding a RectTransform replaces it instead of
	/// adding a second one.
	/// </summary>
	T Add<T>(string name) where T : Component, new() => Add(name).AddComponent<T>();

	Camera MainCamera()
	{
		Camera camera = Add<Camera>("Camera");
		camera.tag = "MainCamera";
		return camera;
	}

	ScreenControl Controls(Wireframe box, Wireframe box2, GameObject single)
	{
		ScreenControl control = Add<ScreenControl>("Control");
		control.Box = box.gameObject;
		control.Box2 = box2.gameObject;
		control.singleBox = single;
		return control;
	}

	/// <summary>
	/// The box model is missing art: its blank placeholder is a flat grid of 91 x 151 vertices
	/// (Wireframe.Bound), UVs from 0 to 1 and normals toward the camera, with two quads.
	/// </summary>
	Wireframe Box(string name, string tag)
	{
		// 91 x 151 gives 13741 vertices and 90 x 150 cells of two triangles each, so the array
		// holds 81000 triangle indices.
		const int nx = 91, ny = 151;
		Mesh mesh = new Mesh { vertices = new Vector3[nx * ny], normals = new Vector3[nx * ny], uv = new Vector2[nx * ny], triangles = new int[(nx - 1) * (ny - 1) * 6] };
		for (int i = 0; i < nx * ny; i++)
		{
			// u is the column over 90 and v is the row over 150, both running from 0 to 1; i / nx
			// is integer division. For i = 92 the column is 1 and the row is 1, so u = 1/90 and v
			// = 1/150. Subtracting 0.5 centres the grid on the origin.
			float u = i % nx / (nx - 1f), v = i / nx / (ny - 1f);
			mesh.vertices[i] = new Vector3(u - 0.5f, v - 0.5f, 0);
			mesh.normals[i] = new Vector3(0, 0, -1);
			mesh.uv[i] = new Vector2(u, v);
		}
		// c walks the lower-left corner of each cell, stopping one row short of the top and
		// skipping the last column. For c = 0 the triangles are (0, 91, 1) and (1, 91, 92), and
		// the 13500 cells fill the array exactly.
		for (int c = 0, t = 0; c < nx * (ny - 1); c++)
			if (c % nx != nx - 1)
				foreach (int k in new[] { 0, nx, 1, 1, nx, nx + 1 }) mesh.triangles[t++] = c + k;
		GameObject box = Add(name);
		box.tag = tag;
		box.AddComponent<MeshFilter>().mesh = mesh;
		box.AddComponent<Renderer>();
		box.AddComponent<BoxCollider>();
		Wireframe wireframe = box.AddComponent<Wireframe>();
		wireframe.pairs = new List<Wireframe.PointPair>();
		// Clone copies the array, so the baseline keeps the first positions even if the mesh's
		// array is later edited in place.
		created[box] = (Vector3[])mesh.vertices.Clone();
		boxes.Add(box);
		// The quads get a Renderer but no material, so Look shows none for them until scene code
		// assigns one.
		Add<Renderer>(name + "Quad1");
		Add<Renderer>(name + "Quad2");
		return wireframe;
	}

	/// <summary>One command, then one frame.</summary>
	public void Run(string line)
	{
		// A missing token throws IndexOutOfRangeException and a malformed number throws
		// FormatException, and Main reports both.
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (a[0])
		{
			case "touch":
				// The phase name is matched ignoring case, and the delta is set only when both of
				// its numbers are present. The mouse position follows the touch.
				Touch touch = new Touch { phase = Enum.Parse<TouchPhase>(a[1], true), position = new Vector2(F(a[2]), F(a[3])) };
				if (a.Length > 5) touch.deltaPosition = new Vector2(F(a[4]), F(a[5]));
				Input.touches = new[] { touch };
				Input.mousePosition = new Vector3(touch.position.x, touch.position.y, 0);
				break;
			case "pinch":
				TouchPhase phase = Enum.Parse<TouchPhase>(a[1], true);
				Input.touches = new[]
				{
					new Touch { phase = phase, position = new Vector2(F(a[2]), F(a[3])) },
					new Touch { phase = phase, position = new Vector2(F(a[4]), F(a[5])) }
				};
				break;
			case "mouse":
				Input.mousePosition = new Vector3(F(a[2]), F(a[3]), 0);
				// down and up press or release button 0. Any other word, such as drag, sets the
				// Mouse X and Mouse Y axes when both values are given. Every form moves the
				// pointer.
				if (a[1] == "down") Input.buttonsDown.Add(0);
				else if (a[1] == "up") Input.buttonsUp.Add(0);
				else if (a.Length > 5)
				{
					Input.axes["Mouse X"] = F(a[4]);
					Input.axes["Mouse Y"] = F(a[5]);
				}
				break;
			case "wheel":
				Input.axes["Mouse ScrollWheel"] = F(a[1]);
				break;
			case "key":
				// Unlike the touch phase, the key name is case-sensitive, as in Escape.
				Input.keysUp.Add(Enum.Parse<KeyCode>(a[1]));
				break;
			case "slider":
				// Only the Test1 scene registers Handle and Viewer; in the other scene this throws
				// KeyNotFoundException.
				Objects["Handle"].GetComponent<Slider>().value = F(a[1]);
				Objects["Viewer"].SendMessage("SliderChanged", null);
				break;
			case "wait":
				Time.time += F(a[1]);
				break;
			default:
				// The app's UnitySendMessage(object, method, text); @FILE sends that file as base64.
				string[] m = line.Trim().Split(' ', 3);
				string arg = m.Length > 2 ? m[2] : "";
				if (arg.StartsWith("@")) arg = Convert.ToBase64String(File.ReadAllBytes(arg.Substring(1)));
				Objects[m[0]].SendMessage(m[1], arg);
				break;
		}
		// Input set above lasts this one frame: Step clears the touches, keys, buttons and axes at
		// its end, and only the mouse position carries over.
		Frame();
	}

	void Frame()
	{
		Engine.Step();
		// Time advances after each frame, so during the n-th frame Time.time is (n - 1)/60 plus
		// any waits.
		Time.time += 1f / 60;
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static string Size(Texture t) => t == null ? "none" : t.width + "x" + t.height;

	/// <summary>
	/// This reads sharedMaterial, not material, because reading material on the stub Renderer would
	/// create an instance copy and change the scene.
	/// </summary>
	string Look(string name) => Objects[name].GetComponent<Renderer>().sharedMaterial?.name ?? "none";

	/// <summary>The largest distance a vertex of the box has moved from the mesh as created.</summary>
	public float Moved(GameObject box)
	{
		Vector3[] now = box.GetComponent<MeshFilter>().mesh.vertices;
		float moved = 0;
		// For a mesh that no code has changed, every difference is zero, so Moved returns 0.
		for (int i = 0; i < now.Length; i++) moved = Math.Max(moved, (now[i] - created[box][i]).magnitude);
		return moved;
	}

	/// <summary>One line per object that has a state (Main sets the invariant culture).</summary>
	public string State()
	{
		StringBuilder s = new StringBuilder();
		foreach (GameObject box in boxes)
		{
			s.AppendLine($"{box.name} active={box.activeSelf} material={Look(box.name)} texture={Size(box.GetComponent<Renderer>().sharedMaterial?.mainTexture)} quads={Look(box.name + "Quad1")},{Look(box.name + "Quad2")} position={box.transform.position} rotation={box.transform.rotation} scale={box.transform.localScale} moved={Moved(box):F4}");
		}
		s.AppendLine($"Camera position={Camera.main.transform.position} background={Camera.main.backgroundColor}");
		s.AppendLine($"Light active={Objects["Light"].activeSelf}");
		ScreenControl control = Objects["Control"].GetComponent<ScreenControl>();
		s.AppendLine($"Control synchronous={control.synchronous} selected={control.selected} dis={control.dis}");
		// Only the Test1 scene registers Viewer, Quad and Panel, so these lines are printed for
		// that scene alone.
		if (Objects.ContainsKey("Viewer"))
		{
			Test1 v = Objects["Viewer"].GetComponent<Test1>();
			s.AppendLine($"Viewer title={v.title.text} widthText={v.widthText.text} heightText={v.heightText.text} dataText={v.dataText.text} slider={v.Handle.value} loading={v.Loading.activeSelf} bg={v.bg.activeSelf} texImg={v.texImg.activeSelf} texImg.texture={Size(v.texImg.GetComponent<RawImage>().texture)} BG={v.BG.sizeDelta}");
			s.AppendLine($"Quad texture={Size(Objects["Quad"].GetComponent<Renderer>().sharedMaterial.mainTexture)}");
			s.AppendLine($"Panel size={Objects["Panel"].GetComponent<RectTransform>().sizeDelta}");
		}
		return s.ToString();
	}
}
