/*
 * Defines delegate signatures for press begin, end, move with direction, scale by distance, and
 * per-frame update.
 */
using UnityEngine;
using UnityEngine.UI;

//委托
public class TouchCallback
{
    //触屏状态
    public delegate void Begin(Vector2 position);
    public delegate void End(Vector2 position);
    public delegate void Move(Vector2 position,Vector2 direction);
    public delegate void Scale(float distance);
    public delegate void Update();
}
