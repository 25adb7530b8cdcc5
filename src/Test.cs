/*
 * Loads a bundled image from streaming assets and shows it on this object's material. The image is
 * copied into a larger texture, so the picture fills about 95 percent of each side from the
 * bottom-left corner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public int index;
    Mesh mesh;
    Vector3[] vertices;
    public Texture2D tex;

    void Start()
    {
        StartCoroutine(LoadPic());
    }

    void Update()
    {
    }

    IEnumerator LoadPic()
    {
        WWW www = new WWW("file:///" + Application.streamingAssetsPath + "/test.png");
        yield return www;
        tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        www.LoadImageIntoTexture(tex);
        // Example: a 640×480 image gives a 673×505 texture.
        int width = (int)(tex.width / 0.95f);
        int height = (int)(tex.height / 0.95f);

        Texture2D newTex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        for (int i = 0; i < tex.width; i++)
        {
            for (int j = 0; j < tex.height; j++)
            {
                newTex.SetPixel(i, j, tex.GetPixel(i, j));
            }
        }
        newTex.Apply();
        this.gameObject.GetComponent<Renderer>().material.mainTexture = newTex;
    }

}
