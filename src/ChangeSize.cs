/*
 * Stretches this UI element to the full screen size once, at startup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSize : MonoBehaviour
{
    void Start()
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    void Update()
    {

    }
}
