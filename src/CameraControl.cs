/*
 * Receives string messages from the hosting Android app, turns base64 image data into textures for
 * up to three deformable boxes, and switches them between textured and wireframe looks. Start
 * places the two paired boxes side by side in landscape or stacked in portrait, and centres the
 * single box. Each Display call restyles whichever boxes are active. The first time, it also
 * records each box's starting pose into ScreenControl so Reset can restore it. It then passes the
 * parsed deform value to each active box's Wireframe. Images must arrive before Display, because
 * Display only touches boxes that are already active.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CameraControl : MonoBehaviour
{
	public Wireframe wireFrame;
	public GameObject box;
	public GameObject quad1;
	public GameObject quad2;
	public Material wireMat;
	public Material SkinMat;
	public Material QuadMat;
	public Texture2D tex;
    public Texture2D tex2;
    public int DisplayType;
	public GameObject Light;
    public Wireframe wireFrame2;
    public GameObject box2;
    public GameObject quad3;
    public GameObject quad4;
    public Wireframe singleWF;
    public GameObject singleBox;
    public GameObject singleQuad1;
    public GameObject singleQuad2;
    public Texture2D singleTex;
    public ScreenControl control;

    /// <summary>
    /// Starting size for decoded textures; host messages may replace it, and LoadImage resizes the
    /// texture to the decoded image anyway.
    /// </summary>
    private int Width = 640;
	private int Height = 480;

	void Start()
	{
        // Clears only the colour buffer to black, leaving depth untouched, before any box is
        // shown.
        GL.Clear(false, true, Color.black);
        // All boxes start hidden; each becomes visible only once its image arrives or test runs.
        box.SetActive(false);
        box2.SetActive(false);
        singleBox.SetActive(false);
        float x = Screen.width;
        float y = Screen.height;
        // Landscape: box sits three quarters across the screen and box2 one quarter across, both 5
        // units in front of the camera.
        if (x >= y)
        {
            box.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x * 0.75f, y * 0.5f, 5f));
            box2.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x * 0.25f, y * 0.5f, 5f));
        }
        else
        {
            // Portrait: screen y grows upward, so box sits in the lower quarter and box2 in the
            // upper quarter, 4 units from the camera.
            box.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x * 0.5f, y * 0.25f, 4f));
            box2.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x * 0.5f, y * 0.75f, 4f));

            // Width over height is below 1 in portrait, e.g. 1080/1920 = 0.5625, so a unit box
            // becomes 0.5625 wide and tall with depth fixed at 5; both boxes share this scale.
            float scale = x / y;
            Vector3 scaledata = box.transform.localScale;
            scaledata.x *= scale;
            scaledata.y *= scale;
            scaledata.z = 5f;
            box.transform.localScale = scaledata;
            box2.transform.localScale = scaledata;
        }
        
        singleBox.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x * 0.5f, y * 0.5f, 4f));
    }

	void Awake()
	{
	}

	void Update()
	{
		// Escape is what Android's back button reports, so the press is handed to the host
		// activity's onBackPressed.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("onBackPressed");
		}
	}

	public void setWidth(string wid)
	{
		// On unparsable text TryParse writes 0, so a bad value sets the width to 0 rather than
		// keeping 640.
		int.TryParse(wid, out Width);
	}

	public void setHeight(string height)
	{
		int.TryParse(height, out Height);
	}

	public void setDisplayType(string type)
	{
		// A bad string likewise yields 0, which selects the textured view.
		int.TryParse(type, out DisplayType);
	}

	/// <summary>
	/// a is the deform value as text; if it does not parse as a float, the style still changes but
	/// the shapes keep their current form.
	/// </summary>
	public void Display(string a)
	{
		switch (DisplayType)
		{
			case 0:
				{
					// Textured view: each active box gets the skin material with its own texture,
					// its two quads get QuadMat, and the light is off.
					Light.SetActive(false);
					if (box.activeSelf)
                    {
                        // Reading material back returns a per-renderer instance, so the
                        // mainTexture set below changes only this box's copy and not the shared
                        // SkinMat.
                        box.GetComponent<Renderer>().material = SkinMat;
                        quad1.GetComponent<Renderer>().material = QuadMat;
                        quad2.GetComponent<Renderer>().material = QuadMat;
                        box.GetComponent<Renderer>().material.mainTexture = tex;
                    }
                    if (box2.activeSelf)
                    {
                        box2.GetComponent<Renderer>().material = SkinMat;
                        quad3.GetComponent<Renderer>().material = QuadMat;
                        quad4.GetComponent<Renderer>().material = QuadMat;
                        box2.GetComponent<Renderer>().material.mainTexture = tex2;
                    }
                    if (singleBox.activeSelf)
                    {
                        singleBox.GetComponent<Renderer>().material = SkinMat;
                        singleQuad1.GetComponent<Renderer>().material = QuadMat;
                        singleQuad2.GetComponent<Renderer>().material = QuadMat;
                        singleBox.GetComponent<Renderer>().material.mainTexture = singleTex;
                    }
                    break;
				}
			case 1:
				{
					// Wireframe view: only the boxes switch to wireMat, with the light on; the
					// quads keep whatever material they had.
					Light.SetActive(true);
					if (box.activeSelf)
                    {
                        box.GetComponent<Renderer>().material = wireMat;
                    }
                    if (box2.activeSelf)
                    {
                        box2.GetComponent<Renderer>().material = wireMat;
                    }
                    if (singleBox.activeSelf)
                    {
                        singleBox.GetComponent<Renderer>().material = wireMat;
                    }
                    break;
				}
			case 2:
				{
					// Mode 2 restyles only the first box, whether or not it is active.
					box.GetComponent<Renderer>().material = SkinMat;
					quad1.GetComponent<Renderer>().material = QuadMat;
					quad2.GetComponent<Renderer>().material = QuadMat;
					Light.SetActive(false);
					box.GetComponent<Renderer>().material.mainTexture = tex;
					break;
				}
		}
        // A zero position marks an empty cache, so the first Display records each box's pose for
        // ScreenControl.Reset; a box that really sits at the origin is recaptured on every call.
        if(control.cache1.x ==0&& control.cache1.y == 0&& control.cache1.z == 0)
        {
            Debug.Log(false);
            control.cache1 = box.transform.position;
            control.cacheQ1 = box.transform.rotation;
            control.cacheScale1 = box.transform.localScale;
        }
        if(control.cache2.x == 0&&control.cache2.y == 0&&control.cache2.z == 0)
        {
            control.cache2 = box2.transform.position;
            control.cacheQ2 = box2.transform.rotation;
            control.cacheScale2 = box2.transform.localScale;
        }
        if(control.singleCache.x == 0&& control.singleCache.y == 0&& control.singleCache.z == 0)
        {
            control.singleCache = singleBox.transform.position;
            control.singlecacheQ = singleBox.transform.rotation;
            control.singleScale = singleBox.transform.localScale;
        }
        float f;
		// Example: "0.7" parses to 0.7 and every active box's Wireframe reshapes with it.
		if (float.TryParse(a, out f))
		{
            if (box.activeSelf)
            {
                wireFrame.ChangeShape(f);
            }
            if (box2.activeSelf)
            {
                wireFrame2.ChangeShape(f);
            }
            if (singleBox.activeSelf)
            {
                singleWF.ChangeShape(f);
            }
		}
	}

	/// <summary>
	/// Loads two bundled images from streaming assets into both paired boxes and shows them
	/// textured with a deform value of 0.7, with no host involved.
	/// </summary>
	public IEnumerator test() {
        box.SetActive(true);
        box2.SetActive(true);
        WWW www = new WWW("file:///" + Application.streamingAssetsPath + "/test.png");
        yield return www;
        tex = new Texture2D(Width,Height);
        www.LoadImageIntoTexture(tex);
        wireFrame.LoadPicture(tex);
        www = new WWW("file:///" + Application.streamingAssetsPath + "/383.jpg");
        yield return www;
        tex2 = new Texture2D(Width, Height);
        www.LoadImageIntoTexture(tex2);
        wireFrame2.LoadPicture(tex2);
        Display("0.7");
    }

    /// <summary>
    /// Sets the mode directly and redraws with the fixed value 0.7.
    /// </summary>
    public void show(int type)
    {
        DisplayType = type;
        Display("0.7");
    }

    //设置背景颜色
    public void setMainBackgroundColor(string color)
    {
        Color col;
        // Accepts HTML colour strings such as "#RRGGBB" or colour names.
        ColorUtility.TryParseHtmlString(color, out col);
        Camera.main.backgroundColor = col;
    }

    /// <summary>
    /// The first image from the host goes to box2 and its texture tex2.
    /// </summary>
    public void setFirstBytes(string byteStr)
    {
        tex2 = getDecodedTexture(Convert.FromBase64String(byteStr), Width, Height);
        wireFrame2.LoadPicture(tex2);
        box2.SetActive(true);
    }
    /// <summary>
    /// The second image fills box, and only then does the host get ProcessImageDone, so the first
    /// image must be sent before the second.
    /// </summary>
    public void setSecondBytes(string byteStr)
    {
        tex = getDecodedTexture(Convert.FromBase64String(byteStr), Width, Height);
        wireFrame.LoadPicture(tex);
        box.SetActive(true);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ProcessImageDone");
    }

    /// <summary>
    /// Single-image mode fills singleBox and tells the host the image is ready.
    /// </summary>
    public void setSingleBytes(string byteStr)
    {
        singleBox.SetActive(true);
        singleTex = getDecodedTexture(Convert.FromBase64String(byteStr), Width, Height);
        singleWF.LoadPicture(singleTex);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ProcessImageDone");
    }
    /// <summary>
    /// Decodes PNG or JPG bytes into a new texture; width and height only set the initial size
    /// because LoadImage resizes to the image. An exception while loading yields null.
    /// </summary>
    private Texture2D getDecodedTexture(byte[] imageBytes, int width, int height)
    {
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

}
