using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
public class Shouqian : MonoBehaviour {

    public Vitem vitem;
    public void OnMouseDown()
    {
        // As in Vitem.OnMouseDown: acts only when the pointer ray hits exactly one event-system
        // target, this object; with UI over it there are more hits and the click is ignored.
        if (IsClickUI() == 1)
        {
            vitem.Shouqian();
        }
    }
    /// <summary>
    /// Returns how many raycast hits are under the pointer, or 0 when there is no EventSystem.
    /// </summary>
    protected virtual int IsClickUI()
    {
        if (EventSystem.current != null)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, hits);
            return hits.Count;
        }
        return 0;
    }
}
