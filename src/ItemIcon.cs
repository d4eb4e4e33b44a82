/*
 * Single drag image shared by every Item: Initialize copies the dragged item's data and sprite and
 * shows it, Move makes it follow the mouse, and item and item_bf hold the drop target set by Item
 * pointer events until the icon is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemIcon : MonoBehaviour
{
    public static ItemIcon _instance;

    public int id;
    public string gudong;
    public int itempar;

    public int volume;

    public Image img;
    public Item item;
    public Item item_bf;
    public int num;

    public GameManager gm;
    //拖动的情况下
    private RectTransform m_RectTransform;//RectTransform
    private Vector2 pos;//RectLocalPosition

    private void Awake()
    {
        _instance = this;
        // Positions are computed in the parent's local space, so the icon must sit directly under
        // that RectTransform; it starts hidden.
        m_RectTransform = transform.parent.GetComponent<RectTransform>();
        gameObject.SetActive(false);
    }
    //拖拽图片出
    public void Initialize(int number, int _num,string _gd,int par,int vol,Vector2 pos)
    {
        gameObject.SetActive(true);
        gameObject.transform.position = pos;

        id = number;
        num = _num;
        gudong = _gd;
        itempar = par;
        volume = vol;
        cardimg();
    }

    private void OnDisable()
    {
        // Hiding clears both targets, so every drag starts with none.
        item = null;
        item_bf = null;
    }

    //图片赋值
    private void cardimg()
    {
        // Non-positive ids keep the previous sprite; unmatched ids fall back to the first entry.
        if (id > 0)
        {
            for (int i = 0; i < gm.itemimglist.Count; i++)
            {
                if (gm.itemimglist[i].id == id)
                {
                    img.sprite = gm.itemimglist[i].CardFaceArtwork;
                    break;
                }
                if (i == gm.itemimglist.Count - 1)
                {
                    img.sprite = gm.itemimglist[0].CardFaceArtwork;
                }
            }
        }
    }
    //拖拽图片
    public void Move()
    {
        // Converts the mouse screen point through Camera.main into the parent's local coordinates.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_RectTransform, Input.mousePosition, Camera.main, out pos);
        transform.localPosition = pos;
    }
}
