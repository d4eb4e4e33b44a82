/*
 * Runs one confirmation dialog shared by several features. Show stores a type code and a target
 * object, and Yes casts the target according to that code, takes gold or stars, and then applies
 * the unlock or action. The panel hides itself on either button. A failed payment shows a shortage
 * message and changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 确认框: Yes 执行, No 关闭. type 0 解锁交通工具, 1 使用飞机票, 3 解锁地区, 4 购买抽奖券, 5 修复摊位, 6 扩张土地.
/// </summary>
public class ChooseManager : MonoBehaviour
{
    public static ChooseManager _instance;
    public Text txt_title;
    public Text txt_base;
    int type;
    /// <summary>
    /// Types 0 and 1 expect a VehicleItem, 3 a MapItem, 4 a boxed int, 5 a BoothManager and 6 a
    /// TudiBuju; any other type makes Yes do nothing beyond closing.
    /// </summary>
    object target;

    void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
    }
    public void Show(string text, int _type, object _target, string title)
    {
        type = _type;
        target = _target;
        txt_title.text = title;
        txt_base.text = text;
        gameObject.SetActive(true);
    }
    public void No()
    {
        gameObject.SetActive(false);
    }
    public void Yes()
    {
        gameObject.SetActive(false);
        GameManager gm = GameManager._instance;
        switch (type)
        {
            case 0:
                VehicleItem vi = (VehicleItem)target;
                // A false result from Moneychange is treated as too little gold, and the vehicle
                // stays locked.
                if (!gm.Moneychange(-vi.money))
                {
                    Xinxi_ui._instance.TextShow("金币不足", 3);
                    return;
                }
                gm.vehicle[vi.id] = true;
                vi.Loc();
                break;
            case 1:
                // The ticket makes the trip take no time and skips the lateness check; it is used
                // only when the trip starts (Choose1 refuses a fare that cannot be paid).
                VehicleItem vi1 = (VehicleItem)target;
                float oldTime = vi1.time;
                vi1.time = 0;
                vi1.Choose1(true);
                // Choose1 started the trip only if the Loading screen is now showing. In that case
                // a ticket is spent; otherwise the old time is put back.
                if (Loading._in.gameObject.activeSelf) gm.chepiao--; else vi1.time = oldTime;
                break;
            case 3:
                MapItem mi = (MapItem)target;
                MapXinxi mx = mi.mm.list_mapxx[mi.type];
                // Areas whose stars value is 0 are bought with gold; all others are bought with
                // stars.
                if (mx.stars == 0 ? !gm.Moneychange(-mx.money) : !gm.Starschange(-mx.stars))
                {
                    Xinxi_ui._instance.TextShow(mx.stars == 0 ? "金币不足" : "蓝星不足", 3);
                    return;
                }
                mx.state = 1;
                mi.mm.list_mapxx[mi.type] = mx;
                if (mi.obj_suo) mi.obj_suo.SetActive(false);
                break;
            case 4:
                int num = (int)target;
                // Each ticket costs 1000 gold, so num 3 charges 3000.
                if (!gm.Moneychange(-1000 * num))
                {
                    Xinxi_ui._instance.TextShow("金币不足", 3);
                    return;
                }
                SaveGame._instance.cj.cjjuan += num;
                break;
            case 5:
                BoothManager bm = (BoothManager)target;
                bm.Chongzhi();
                bm.BoothCreat(0, bm.type);
                Xinxi_ui._instance.TextShow("修复完成", 3);
                break;
            case 6:
                // Same prices as the text TudiBuju.Kuozhang shows.
                TudiBuju tb = (TudiBuju)target;
                int count = tb.tu_cos.childCount;
                bool jinbi = (count - 15) / 3 < 15;
                // The price comes from the tile count. With 31 tiles, (31-15)/3 = 5, which is
                // under 15, so the price is 2500 gold. From 60 tiles on the stars rule applies: 66
                // tiles gives (66-60)/3*40 = 80 stars.
                if (!(jinbi ? gm.Moneychange(-(count - 15) / 3 * 500) : gm.Starschange(-(count - 60) / 3 * 40)))
                {
                    Xinxi_ui._instance.TextShow(jinbi ? "金币不足" : "蓝星不足", 3);
                    return;
                }
                tb.Creat();
                break;
        }
    }
}
