/*
 * Drives a single-shape viewer with on-screen controls. It takes a base64 image from the host,
 * shows it on the first box, and switches between textured, wireframe and original-comparison
 * views. Each view has its own title and camera position and writes its own values into
 * ScreenControl. A slider and host messages both feed the deform value to the Wireframe
 * components, and a text field shows it. Display also hides the loading indicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test1 : MonoBehaviour
{
	public Text widthText;
	public Text heightText;
    public Text dataText;
	public Wireframe wireFrame;
	public GameObject box;
	public GameObject quad1;
	public GameObject quad2;
	public Material wireMat;
	public Material SkinMat;
	public Material QuadMat;
	public Texture2D tex;
	public int DisplayType;

	public Text title;
	public GameObject bg;
	public GameObject texImg;
	public ScreenControl control;

	public GameObject Light;
	public Slider Handle;
	public GameObject Loading;
	public RectTransform BG;
	string Imgpath;

	public Wireframe wireFrame2;
	public GameObject box2;
	public GameObject quad3;
	public GameObject quad4;
	public Texture2D tex2;
	public Material wireMat2;
	public Material SkinMat2;
	public Material QuadMat2;

	public Transform target;

    private int Width = 640;
	private int Height = 480;

	void Start()
	{
        GL.Clear(false, true, Color.black);
        // Sizes the background to the screen; the argument is ignored.
        SizeChanged(string.Empty);
	}

	/// <summary>
	/// Waits for the frame to finish rendering, then loads tex into the first box and shows the
	/// comparison view with deform value 1.
	/// </summary>
	IEnumerator LoadPic()
	{
		yield return new WaitForEndOfFrame();
        setDisplayType("2");
        wireFrame.LoadPicture(tex);
        Display("1");
	}

	public void SliderChanged()
	{
		// Only the first box follows the slider.
		wireFrame.ChangeShape(Handle.value);
        dataText.text = Handle.value.ToString();
	}

	public void ChangeShape(string f)
	{
		float setValue;
		// Unparsable text reshapes with 0, while the raw text is shown as given.
		float.TryParse(f, out setValue);
		wireFrame.ChangeShape(setValue);
        dataText.text = f;
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("onBackPressed");
		}
	}

	public void message(string str)
	{
		widthText.text = str;
	}

	public void setWidth(string wid)
	{
		int.TryParse(wid, out Width);
	}

	public void setHeight(string height)
	{
		int.TryParse(height, out Height);
	}

	public void setDisplayType(string type)
	{
		int.TryParse(type, out DisplayType);
	}

	public void Display(string a)
	{
		switch (DisplayType)
		{
			case 0:
				{
					title.text = "3D形状图";
					bg.SetActive(false);
					texImg.SetActive(false);
					box.GetComponent<Renderer>().material = SkinMat;
					quad1.GetComponent<Renderer>().material = QuadMat;
					quad2.GetComponent<Renderer>().material = QuadMat;

					// Each view writes its own camera distance and offsets into ScreenControl and
					// moves the camera to match; the textured view sits furthest back, at z -5.
					control.originalX = 0;
					control.originalZ = 0;
					control.dis = -5;

					Light.SetActive(false);
					Camera.main.transform.position = new Vector3(0, 0, control.dis);
					box.GetComponent<Renderer>().material.mainTexture = tex;
					//第二个盒子
					box2.GetComponent<Renderer>().material = SkinMat2;
					quad3.GetComponent<Renderer>().material = QuadMat2;
					quad4.GetComponent<Renderer>().material = QuadMat2;
					box2.GetComponent<Renderer>().material.mainTexture = tex2;
					break;
				}
			case 1:
				{
					title.text = "3D网状图";
					bg.SetActive(false);
					texImg.SetActive(false);

					// The wireframe view changes only the first box; the second keeps its last
					// material.
					box.GetComponent<Renderer>().material = wireMat;

					control.originalX = 0;
					control.originalZ = 0;
					control.dis = -2;

					Light.SetActive(true);
					Camera.main.transform.position = new Vector3(0, 0, control.dis);
					break;
				}
			case 2:
				{
					title.text = "原图对比";

					box.GetComponent<Renderer>().material = SkinMat;
					quad1.GetComponent<Renderer>().material = QuadMat;
					quad2.GetComponent<Renderer>().material = QuadMat;

					bg.SetActive(true);
					texImg.SetActive(true);
					// The comparison view shifts the camera 1 unit left and shows the original
					// image in texImg beside the shape.
					control.originalX = -1;
					control.originalZ = -2.6f;
					control.dis = -2.6f;
					Camera.main.transform.position = new Vector3(control.originalX, 0, control.dis);

					Light.SetActive(false);
					texImg.GetComponent<RawImage>().texture = tex;
					box.GetComponent<Renderer>().material.mainTexture = tex;
					break;
				}
		}
		float f;
		// An empty or unparsable value leaves both shapes and the slider unchanged, but the text
		// still shows the slider's value.
		if (float.TryParse(a, out f))
		{
			wireFrame.ChangeShape(f);
			wireFrame2.ChangeShape(f);
			Handle.value = f;
		}
        dataText.text = Handle.value.ToString();
        Loading.SetActive(false);
	}

	public void SwitchDisplay(int type)
	{
		DisplayType = type;
		// Empty text makes Display switch the view without reshaping.
		Display(string.Empty);
	}

	public void SizeChanged(string s)
	{
		BG.sizeDelta = new Vector2(Screen.width, Screen.height);
	}

	public void gerEncodeBytes(string byteStr)
	{
		// Only the first box gets the image, and the host is told once it is loaded.
		tex = getDecodedTexture(Convert.FromBase64String(byteStr), Width, Height);
		wireFrame.LoadPicture(tex);

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ProcessImageDone");
	}

	private Texture2D getDecodedTexture(byte[] imageBytes, int width, int height)
	{
		// LoadImage resizes the texture to the decoded image, and an exception yields null.
		Debug.Log(imageBytes.Length + "|" + width + "|" + height);
		// 利用图片的信息创建Texture2D对象
		Texture2D texture = new Texture2D(width, height);
		try
		{
			// 将bytes数组最为图片数据，创建图片                
			texture.LoadImage(imageBytes);
			return texture;
		}
		catch (Exception)
		{
			return null;
		}
	}

    /// <summary>
    /// Loads both bundled images into the two boxes and redraws with the value 0.7.
    /// </summary>
    public IEnumerator test()
    {
        WWW www = new WWW("file:///" + Application.streamingAssetsPath + "/test.png");
        yield return www;
        tex = new Texture2D(Width, Height);
        www.LoadImageIntoTexture(tex);
        wireFrame.LoadPicture(tex);
        www = new WWW("file:///" + Application.streamingAssetsPath + "/383.jpg");
        yield return www;
        tex2 = new Texture2D(Width, Height);
        www.LoadImageIntoTexture(tex2);
        wireFrame2.LoadPicture(tex2);
        Display("0.7");
    }
}
