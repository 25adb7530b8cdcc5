/*
 * Raises a mesh into a relief by pushing each vertex along its normal by the grayscale of the
 * texture pixel under its UV. Start caches the mesh's normals and UVs, LoadPicture turns a texture
 * into per-vertex heights, and ChangeShape scales those heights and writes the moved vertices
 * back. LoadPicture needs Start to have run first, and ChangeShape does nothing until a picture is
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wireframe : MonoBehaviour {

	[System.Serializable]
	public struct PointPair
	{
		public int vertex1;
		public int vertex2;
		public PointPair(int a, int b){vertex2 = b;vertex1 = a;}
	}
	public static int Bound = 13741;
	Vector3[] originalVertices;
	Vector3[] Vertices;
	Vector3[] normals;
	Vector2[] UVs;
	int[] tris;

	public float distortDis = 0.4f;
	public int index;
	int Width;
	int Height;
	public List<PointPair> pairs;

	void Start () {
		// Obtaining triangle, normal and UV data from the mesh.
		// Bound is the number of vertices on the mesh.
		tris = GetComponent<MeshFilter>().mesh.triangles;
		normals = GetComponent<MeshFilter>().mesh.normals;
		UVs = GetComponent<MeshFilter>().mesh.uv;
		
	}
	float min;
	float[] heightMap;
	
	public void LoadPicture(Texture2D texture)
	{
				int x = texture.width;
				int y = texture.height;
				originalVertices = GetComponent<MeshFilter>().mesh.vertices;
				// Keeps the texture's aspect ratio: a 512x256 texture with x scale 2 gives y scale
				// 1.
				transform.localScale = new Vector3(transform.localScale.x, y * transform.localScale.x / x, transform.localScale.z);
				// Starts well above the usual 0 to 1 grayscale range, so the first sample replaces
				// it.
				min = 240f;
				heightMap = new float[Bound];
				for (int i = 0; i < Bound; i++)
				{
						int upos = (int)(x * UVs[i].x);
						// A UV of exactly 1 would index one pixel past the edge, so it steps back;
						// on a width of 256 it becomes 255.
						if (upos == x)
						{
								upos--;
						}
						else if (upos == 0)
						{
								upos++;
						}
						
						int vpos = (int)(y * UVs[i].y);
						if (vpos == y)
						{
								vpos--;
						}
						else if (vpos == 0)
						{
								vpos++;
						}
						
						Color c = texture.GetPixel(upos, vpos);
						if (c.grayscale < min)
						{
								min = c.grayscale;
						}
				}
				for (int i = 0; i < Bound; i++)
				{
						int upos = (int)(x * UVs[i].x);
						if (upos == x)
						{
								upos--;
						}
						else if (upos == 0)
						{
								upos++;
						}
						
						int vpos = (int)(y * UVs[i].y);
						if (vpos == y)
						{
								vpos--;
						}
						else if (vpos == 0)
						{
								vpos++;
						}
						
						Color c = texture.GetPixel(upos, vpos);
						// Heights are measured from the darkest sampled pixel, so that vertex
						// stays where it was.
						heightMap[i] = c.grayscale - min;
				}
				// Later displacements start from this copy, so they never add up.
				Vertices = (Vector3[])originalVertices.Clone();
	}
	// assigning height using normals
	public void ChangeShape(float f) {
		distortDis = f;
				// No picture loaded yet: the shape stays as it is.
				if (heightMap == null) return;
				for (int i = 0; i < Bound; i++) {
					// With distortDis 0.4 and a height of 0.5, the vertex moves 0.014 along its
					// normal.
					Vertices [i] = originalVertices [i] + normals [i] * distortDis * .07f * heightMap[i];
				}
				foreach (PointPair p in pairs) {
						// This runs after the displacement, so vertex1 takes vertex2's moved
						// position.
						Vertices[p.vertex1] = Vertices[p.vertex2];
				}
				GetComponent<MeshFilter>().mesh.vertices = Vertices;
		}

	// Update is called once per frame
	void Update () {
	
	}
}
