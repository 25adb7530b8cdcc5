/*
 * Turns Unity's left mouse button, mouse motion and scroll wheel into callbacks, polled once per
 * frame in Update. The press flag is set on button down and cleared on button up, and it gates the
 * move callback between them.
 */
using UnityEngine;
using UnityEngine.UI;

//电脑鼠标操作控制器
public class MouseController : PlatformController
{
    //鼠标状态
    enum MouseTypeEnum
    {
        LEFT = 0,
    }

    private float scrollDistance;                   //缩放距离
    private bool mousePressStatus;                  //触屏状态
     
    private void Update() 
    {
        //获取鼠标按下移动松开状态
        if(Input.GetMouseButtonDown((int)MouseTypeEnum.LEFT))
        {
            mousePressStatus = true;
            if(beginCallback != null)
            {
                beginCallback(Input.mousePosition);
            }
        }

        // This is checked after the button-down test, so a press and release within the same frame
        // leaves the flag false and skips the move callback.
        if(Input.GetMouseButtonUp((int)MouseTypeEnum.LEFT))
        {
            mousePressStatus = false;
            if(endCallback != null)
            {
                endCallback(Input.mousePosition);
            }
        }

        if(mousePressStatus && moveCallback != null)
        {
            moveCallback(Input.mousePosition,new Vector2(Input.GetAxis("Mouse X"),Input.GetAxis("Mouse Y")));
        }

        //获取鼠标缩放
        scrollDistance = Input.GetAxis("Mouse ScrollWheel");
        if(scrollDistance != 0 && scaleCallback != null)
        {
            scaleCallback(scrollDistance);
        }
        
        if(updateCallback != null)
        {
            updateCallback();
        }
    }
}
