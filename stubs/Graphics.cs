/*
 * Stand-in for the Unity engine (not Unity itself): textures, meshes, materials, the camera and
 * raycasts. There is no GPU and no renderer; textures keep their pixels in memory and images are
 * decoded with the StbImageSharp package.
 */
using System;
using StbImageSharp;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 }

	public class Texture
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		/// <summary>Decodes PNG or JPG bytes and takes the image's size, y = 0 being the bottom row; false, leaving the texture, for bytes that are no image.</summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try { image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			width = image.Width;
			height = image.Height;
			pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			}
			return true;
		}

		/// <summary>Coordinates outside the texture wrap around (Unity's default repeat mode).</summary>
		public Color GetPixel(int x, int y) => pixels[Index(x, y)];
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		int Index(int x, int y) => ((y % height + height) % height) * width + (x % width + width) % width;

		/// <summary>Nothing to upload: there is no GPU.</summary>
		public void Apply() { }
	}

	public class Mesh
	{
		public Vector3[] vertices;
		public Vector3[] normals;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material
	{
		public string name;
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name + " (Instance)"; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		bool owned;
		public Material sharedMaterial { get; private set; }

		/// <summary>The first read after an assignment makes this renderer's own copy of the material.</summary>
		public Material material
		{
			get
			{
				if (!owned && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial);
					owned = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				owned = false;
			}
		}
	}

	public class BoxCollider : Component { }

	/// <summary>A perspective camera with a vertical field of view of 60 degrees.</summary>
	public class Camera : Component
	{
		public Color backgroundColor;

		/// <summary>The camera on the active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.all)
				{
					Camera camera = go.GetComponent<Camera>();
					if (go.activeSelf && go.tag == "MainCamera" && camera != null) return camera;
				}
				return null;
			}
		}

		/// <summary>z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = (float)Math.Tan(Math.PI / 6) * position.z;
			float w = h * Screen.width / Screen.height;
			Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * w, (2 * position.y / Screen.height - 1) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		/// <summary>Hits the nearest active object with a collider, the box of its localScale around its position.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default;
			float nearest = float.MaxValue;
			foreach (GameObject go in GameObject.all)
			{
				if (!go.activeSelf || go.GetComponent<BoxCollider>() == null) continue;
				float near = 0, far = nearest;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float o = ray.origin[i] - go.transform.position[i], d = ray.direction[i], h = Math.Abs(go.transform.localScale[i]) / 2;
					if (d == 0)
					{
						if (Math.Abs(o) > h) far = -1;
						continue;
					}
					float enter = (-h - o) / d, exit = (h - o) / d;
					near = Math.Max(near, Math.Min(enter, exit));
					far = Math.Min(far, Math.Max(enter, exit));
				}
				if (near <= far)
				{
					nearest = near;
					hitInfo.transform = go.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public static class GL
	{
		/// <summary>Nothing to clear: there is no renderer.</summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}
}
