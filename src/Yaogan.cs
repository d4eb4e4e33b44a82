/*
 * Virtual joystick that keeps its knob within a radius of its base and reports horizontal
 * deflection in x, from -1 to 1. While dragging, it also shifts the main camera sideways as long
 * as the matching end of tb.tu_cos is off screen.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class Yaogan : MonoBehaviour,IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    #region 私有变量
    private float dis = 0.5f;
    private float mradius;
    private Vector3 v2;
    private Rect screenRect;
    #endregion

    #region 公有变量
    public float x;
    public TudiBuju tb;
    #endregion
    // Use this for initialization
    void Start()
    {
        screenRect = new Rect(0, 0, Screen.width, Screen.height);
        // The knob's reach is half its own width, so a knob 100 wide moves up to 50.
        mradius = transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x * dis;
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (Vector2.Distance(eventData.position, transform.GetChild(0).position) <= mradius)
        {
            transform.GetChild(0).GetChild(0).position = eventData.position;
        }
        else
        {
            transform.GetChild(0).GetChild(0).position = transform.GetChild(0).position + Vector3.Normalize((Vector3)eventData.position - transform.GetChild(0).position) * mradius;
        }
        // x is the knob's local horizontal offset over the radius: 25 of 50 gives 0.5.
        x = transform.GetChild(0).GetChild(0).localPosition.x / mradius;

        #region 摄像机移动限制
        if (x > 0)
        {
            // Pushing right moves the camera 0.18 left on each drag event while a point 2 units
            // left of the first tile is off screen. Pushing left mirrors this with the last tile.
            if (!screenRect.Contains(Camera.main.WorldToScreenPoint(tb.tu_cos.GetChild(0).position - new Vector3(2, 0, 0))))
            {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x - 0.18f, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
        }
        else if (x < 0)
        {
            if (!screenRect.Contains(Camera.main.WorldToScreenPoint(tb.tu_cos.GetChild(tb.tu_cos.childCount - 1).position + new Vector3(2, 0, 0))))
            {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + 0.18f, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
        }
        #endregion
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // A press moves the whole base to the touch point.
        transform.GetChild(0).position = eventData.position;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        x = 0;
        transform.GetChild(0).GetChild(0).localPosition = Vector2.zero;
    }
}
