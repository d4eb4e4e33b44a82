/*
 * Turns a ScrollRect into a round drag stick: the content can move only within a circle of half
 * its width, and its offset is published in x and y while dragging and zeroed when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 
public class ScrollCircle : ScrollRect
{
    private float mradius;
    private const float dis = .5f;
    public GameObject hero;//人物，自己定义
    public float x;
    public float y;
    Vector3 dragPos;
    protected override void Start()
    {
        base.Start();
        mradius = content.sizeDelta.x * dis;
        // hero is always taken as the parent's first child, replacing any value set on the field.
        hero = this.transform.parent.GetChild(0).gameObject;
        Vector3 ve = Camera.main.WorldToScreenPoint(hero.transform.position) - new Vector3(Screen.width / 3 + 80, Screen.height / 12 - 200, 0);
    }
    private void Update()
    {
        
    }
    void FixedUpdate()
    {
 
    }
     
    //重写下列的两个方法原本的拖动方法，使背景子控件被固定在圆中
    public override void OnDrag(PointerEventData eventData)
    {
       
        //方法重写
        base.OnDrag(eventData);
        //使子物体不能被拖出自定义的圆形区域
        var contentPosition = content.anchoredPosition;
        // Past the radius the position is scaled back onto the circle: with radius 50, a drag to
        // (60, 80), length 100, becomes (30, 40).
        if (contentPosition.magnitude > mradius)
        {
            contentPosition = contentPosition.normalized * mradius;
            SetContentAnchoredPosition(contentPosition);
        }
        dragPos = content.anchoredPosition;
        x = dragPos.x;
        y = dragPos.y;
    }
 
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        x = 0;
        y = 0;
    }
}
