/*
 * Tooltip panel that shows one Item's name, type, prices, volume and demand rate; Item calls Show
 * on pointer enter and hides the panel on pointer exit or drag end.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_xinxi : MonoBehaviour
{
    public static Item_xinxi _instance; // 声明一个公共静态物品信息实例
    public Text nametxt; // 物品名称文本
    public Text typetxt; // 物品类型文本
    public Text pifatxt; // 批发价文本
    public Text shichangtxt; // 市场价文本
    public Text tijitxt; // 体积文本
    public Text basetxt; // 市场需求率文本
    private RectTransform m_RectTransform; // 画布尺寸
    private Vector2 pos; // 矩形的局部位置

    private void Awake()
    {
        _instance = this; // 将当前实例赋给静态实例
        m_RectTransform = transform.parent.GetComponent<RectTransform>(); // 获得画布尺寸
        gameObject.SetActive(false); // 设置该游戏对象为非活动状态
    }

    public void Show(Item item)
    {
        // Items on the right half (world x >= 0) put the panel at local x -100, others at 200; y
        // is kept.
        if (item.transform.position.x >= 0)
        {
            transform.localPosition = new Vector2(-100, transform.localPosition.y);
        }
        else
        {
            transform.localPosition = new Vector2(200, transform.localPosition.y);
        }
        gameObject.SetActive(true);
        // Types outside 1 to 7 leave the previous type text in place.
        switch (item.itemtype)
        {
            case 1: typetxt.text = "日常用品"; break;
            case 2: typetxt.text = "蔬菜"; break;
            case 3: typetxt.text = "家电"; break;
            case 4: typetxt.text = "奢饰品"; break;
            case 5: typetxt.text = "书籍"; break;
            case 6: typetxt.text = "玩具"; break;
            case 7: typetxt.text = "古玩"; break;
        }
        // A positive lanxing shows a star count instead of the pifa_money price.
        if (item.lanxing > 0)
        {
            pifatxt.text = "批发价:✰" + item.lanxing.ToString();
        }
        else
        {
            pifatxt.text = "批发价:$" + item.pifa_money.ToString();
        }
        // For type 7 in the shop (itempar 0), the market price and the gudong label are hidden;
        // anywhere else both are shown.
        if (item.itemtype == 7 && item.itempar == 0)
        {
            shichangtxt.text = "市场价: ???";
            nametxt.text = item.itemname;
        }
        else
        {
            shichangtxt.text = "市场价:" + (System.Math.Round(item.shichang_money,2)).ToString();
            nametxt.text = item.itemname + item.gudong;
        }  
        tijitxt.text = "体积:" + item.volume.ToString();
        basetxt.text = "市场需求率:"+ item.gailv + "%(越高越容易卖出去)";
    }

}
