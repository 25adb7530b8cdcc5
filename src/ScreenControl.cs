/*
 * Applies touch gestures to the three boxes and restores their starting poses. Awake attaches a
 * TouchController (a MouseController where there is no touch screen) and registers the handlers.
 * A drag rotates and a pinch scales each active box.
 * When synchronous is set, both paired boxes react; otherwise only the one last hit does. TurnOff
 * pauses gestures briefly, and the cache fields are filled by CameraControl.Display and read back
 * by Reset.
 */
using UnityEngine;

public class ScreenControl : MonoBehaviour {
    PlatformController controller;
    public float originalX = 0f;
    public GameObject Box;
    public GameObject Box2;
    public GameObject singleBox;
    /// <summary>
    /// Running pinch total kept between minDis and maxDis; it is only logged, and the box scale
    /// does not read it.
    /// </summary>
    public float dis = 50f;
    public float minDis = 30f;
    public float maxDis = 90f;
    public float originalZ = -3f;
    public GameObject Handle;
    public float ChangeTime;
    /// <summary>
    /// Holds 1 or 2 from the tag of the last object hit by a drag ray, and keeps that value when a
    /// ray misses.
    /// </summary>
    public int selected;
    bool on = true;
    public Vector3 cache1;
    public Vector3 cache2;
    public Vector3 singleCache;
    public Quaternion cacheQ1;
    public Quaternion cacheQ2;
    public Quaternion singlecacheQ;
    public Vector3 cacheScale1;
    public Vector3 cacheScale2;
    public Vector3 singleScale;
    public bool synchronous=true;
    void Start (){
	
	}
    public void TurnOff()
    {
        on = false;
        // Gestures are ignored for 0.3 seconds until Update turns them back on; ChangeTime starts
        // at 0, so gestures are on from the first frame.
        ChangeTime = Time.time + 0.3f;
    }

	void Update (){
        if (Time.time > ChangeTime)
        {
            on = true;
        }
    }

	void Awake()
	{
		// Added in Awake so the callbacks are registered before the controller's first Update; a
		// device with no touch screen gets the mouse instead.
		if (Input.touchSupported)
		{
			controller = this.gameObject.AddComponent<TouchController>();
		}
		else
		{
			controller = this.gameObject.AddComponent<MouseController>();
		}
		controller.Init(OnBeginCallback, OnMoveCallback, OnScaleCallback, OnUpdateCallback, OnEndCallback);
	}

	void OnBeginCallback(Vector2 position)
	{

	}

    void OnMoveCallback(Vector2 position, Vector2 direction)
    {
        
        if (on)
        {
            //以触点方向向量为旋转轴转动
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Hit objects must carry integer text as their tag, since int.Parse throws
                // otherwise.
                selected = int.Parse(hit.transform.tag);
            }
            if (Box.activeSelf)
            {
                if (synchronous || selected == 1)
                {
                    // A vertical drag tilts the box about world right and a horizontal drag turns
                    // it about world up, each scaled by 0.3; the single box always follows.
                    Box.transform.RotateAround(Vector3.right, direction.y * 0.3f);
                    Box.transform.RotateAround(Vector3.up, -direction.x * 0.3f);
                }
            }
            if (Box2.activeSelf)
            {
                if (synchronous || selected == 2)
                {
                    Box2.transform.RotateAround(Vector3.right, direction.y * 0.3f);
                    Box2.transform.RotateAround(Vector3.up, -direction.x * 0.3f);
                }
            }
            if (singleBox.activeSelf)
            {
                singleBox.transform.RotateAround(Vector3.right, direction.y * 0.3f);
                singleBox.transform.RotateAround(Vector3.up, -direction.x * 0.3f);
            }
        }
    }

    void OnScaleCallback(float distance)
    {
        if (on)
        {
            // Example: a pinch step of 1.0 becomes 0.3, is capped at 0.15 and scales each box by
            // 1.15; a step of -1.0 scales it by 0.85.
            distance *= 0.3f;
            distance = Mathf.Sign(distance) * Mathf.Min(0.15f, Mathf.Abs(distance));
            dis += distance;
            if (dis < minDis)
            {
                dis = minDis;
            }
            if (dis > maxDis)
            {
                dis = maxDis;
            }
            Debug.Log(dis);
            if (Box.activeSelf)
            {
                if(synchronous || selected == 1)
                {
                    Box.transform.localScale = new Vector3(Box.transform.localScale.x * (1+distance), Box.transform.localScale.y * (1 + distance), Box.transform.localScale.z * (1 + distance));
                }
            }
            if (Box2.activeSelf)
            {
                if (synchronous || selected == 2) {
                    Box2.transform.localScale = new Vector3(Box2.transform.localScale.x * (1 + distance), Box2.transform.localScale.y * (1 + distance), Box2.transform.localScale.z * (1 + distance));
                }
            }
            if (singleBox.activeSelf)
            {
                singleBox.transform.localScale = new Vector3(singleBox.transform.localScale.x * (1 + distance), singleBox.transform.localScale.y * (1 + distance), singleBox.transform.localScale.z * (1 + distance));
            }
            Debug.Log("缩放：" + distance);

        }
    }

	void OnUpdateCallback()
	{
	}

	void OnEndCallback(Vector2 position)
	{
	}

    /// <summary>
    /// "1" turns synchronous mode on; anything else, including text that fails to parse and so
    /// gives 0, turns it off. Each active box then returns to the pose cached for it.
    /// </summary>
    public void Reset(string a)
    {
        int t;
        int.TryParse(a, out t);
        if (t == 1) synchronous = true;
        else synchronous = false;
        if (Box.activeSelf)
        {
            Box.transform.position = cache1;
            Box.transform.rotation = cacheQ1;
            Box.transform.localScale = cacheScale1;
        }
        if (Box2.activeSelf)
        { 
        Box2.transform.position = cache2;
        Box2.transform.rotation = cacheQ2;
        Box2.transform.localScale = cacheScale2;
        }
        if (singleBox.activeSelf)
        {
            singleBox.transform.position = singleCache;
            singleBox.transform.rotation = singlecacheQ;
            singleBox.transform.localScale = singleScale;
        }
    }

}
