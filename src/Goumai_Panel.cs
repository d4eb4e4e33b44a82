using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 交易面板: 0 商店买入背包, 1 背包卖给商店, 2 背包上架到指针下的摊位格子, 3 摊位下架到背包, 6 向事件商人购买.
/// 玩家用 Add/Jian/Max 设数量, Queren 确认, Quxiao 取消.
/// </summary>
public class Goumai_Panel : MonoBehaviour
{
    public static Goumai_Panel _instance;

    public Text txt_title;   //买入/卖出/上架/下架
    public Text txt_name;    //物品名
    public Text txt_price;   //单价
    public Text txt_num;     //数量
    public Text txt_total;   //总价

    Item item;               //被拖动/点击的物品
    int cell;                //上架时的目标格子(摊位下标)
    int mode;
    int num;                 //选择数量
    int max;                 //可选最大数量
    string gd;               //鉴定

    void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
    }
    public void Show(Item _item, int _mode)
    {
        item = _item;
        // Merchant cells are stall-type cells (itempar 2), so dragging one into the bag arrives
        // as mode 3; it is a purchase from the merchant.
        mode = _mode == 3 && _item.transform.parent == ShijianManager._in.cos ? 6 : _mode;
        // The drop target is read now, because hiding the drag icon right after this call clears it.
        cell = ItemIcon._instance.item != null ? ItemIcon._instance.item.index : -1;
        // A bag cell may show a rolled grade its bag entry does not hold; the bag entry is what changes.
        gd = mode == 1 || mode == 2 ? BagManager._in.baglist[item.index].gudong : item.gudong;
        // Only a cell of the open stall takes goods (merchant cells are itempar 2 as well).
        if (mode == 2 && (cell < 0 || ItemIcon._instance.item.transform.parent != BoothManager._in.booth_cos)) return;
        switch (mode)
        {
            case 0:
            case 6: max = item.num; break;                                      //商店/商人库存
            case 1: max = BagManager._in.baglist[item.index].num; break;        //背包数量
            case 2:
                max = BagManager._in.baglist[item.index].num;
                ItemMoney[] cs = Cells();
                if (!Kongjian(cs, cell, item.id, gd))
                {
                    Xinxi_ui._instance.TextShow("摊位空间不足", 3);
                    return;
                }
                // A cell holds at most the stall's gridnum, counting what is already there.
                int cap = Rongliang();
                if (cap > 0) max = Mathf.Min(max, cap - cs[cell].num);
                break;
            case 3: max = Cells()[item.index].num; break;                       //格子数量
            default: return;
        }
        if (max <= 0)
        {
            Xinxi_ui._instance.TextShow(mode == 2 ? "该格子已满" : "库存不足", 3);
            return;
        }
        num = (mode == 0 || mode == 6) ? 1 : max;
        string[] titles = { "买入", "卖出", "上架", "下架", "", "", "买入" };
        txt_title.text = titles[mode];
        txt_name.text = item.itemname + gd;
        gameObject.SetActive(true);
        Shuaxin();
    }
    public void Add(int _n = 1)
    {
        num = Mathf.Min(num + _n, max);
        Shuaxin();
    }
    public void Jian(int _n = 1)
    {
        num = Mathf.Max(num - _n, 1);
        Shuaxin();
    }
    public void Max()
    {
        num = max;
        Shuaxin();
    }
    void Shuaxin()
    {
        txt_num.text = num + "/" + max;
        if (mode == 2 || mode == 3)
        {
            txt_price.text = "";
            txt_total.text = "";
        }
        else
        {
            txt_price.text = item.lanxing > 0 ? "✰" + item.lanxing : "$" + item.pifa_money;
            txt_total.text = item.lanxing > 0 ? "✰" + item.lanxing * num : "$" + System.Math.Round(item.pifa_money * num, 2);
        }
    }
    public void Quxiao()
    {
        gameObject.SetActive(false);
    }
    public void Queren()
    {
        if (!gameObject.activeSelf) return;     //面板没有打开
        if (mode == 6 && item.transform.parent != ShijianManager._in.cos) { gameObject.SetActive(false); return; }     //商人已离开, 库存无从扣减
        BagManager bg = BagManager._in;
        // Read before the bag changes: emptying a bag stack re-initialises its cell to id 0.
        int id = item.id;
        float price = item.shichang_money;
        switch (mode)
        {
            case 0:
            case 6:
                // Pay first; a full bag gives the payment back, so a refusal changes nothing.
                if (!Zhifu(-1))
                {
                    Xinxi_ui._instance.TextShow(item.lanxing > 0 ? "蓝星不足" : "金币不足", 3);
                    return;
                }
                if (!bg.Bagnum(id, num, gd))
                {
                    Zhifu(1);
                    return;
                }
                item.Numadd(-num);
                break;
            case 1:
                Zhifu(1);
                bg.Bagnum(id, -num, gd);
                // The store takes the goods into the stock of the same item, if it sells it.
                Item st = SaveGame._instance.stm.Cell(id);
                if (st) st.Numadd1(num);
                break;
            case 2:
                ItemMoney[] cs = Cells();
                if (!Kongjian(cs, cell, id, gd)) return;
                bg.Bagnum(id, -num, gd);
                if (cs[cell].itemid == 0)
                {
                    cs[cell] = new ItemMoney { itemid = id, money = price, gudong = gd, num = num };
                }
                else
                {
                    cs[cell].num += num;
                }
                Biaoji(cs, cell);
                BoothManager._in.BoothCreat(0, BoothManager._in.type);
                break;
            case 3:
                if (!Xiajia(item.index, num)) return;
                break;
        }
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 摊位格子卸货回背包
    /// </summary>
    public void BoothXiehuo(Item _item)
    {
        if (!_item.gameObject.activeSelf || _item.index >= Cells().Length) return;
        if (Cells()[_item.index].itemid <= 0) return;
        Xiajia(_item.index, Cells()[_item.index].num);
    }
    bool Xiajia(int _i, int _num)
    {
        ItemMoney[] cs = Cells();
        if (!BagManager._in.Bagnum(cs[_i].itemid, _num, cs[_i].gudong)) return false;
        cs[_i].num -= _num;
        Biaoji(cs, _i);
        if (cs[_i].num <= 0) cs[_i] = new ItemMoney { itemid = 0, money = 0, gudong = "", num = 0 };
        BoothManager._in.BoothCreat(0, BoothManager._in.type);
        return true;
    }
    /// <summary>
    /// 现在打开的摊位格子
    /// </summary>
    ItemMoney[] Cells()
    {
        return BoothManager._in.boothlist[BoothManager._in.type].bc[BoothManager._in.Boothindex].Boothindex;
    }
    int Tiji(int _id)
    {
        Items it = ItemTxtinfo._instance.GetItemInfoById(_id);
        return it == null ? 1 : Mathf.Max(1, it.volume);
    }
    /// <summary>
    /// The head cell must be empty or hold the same goods, and the volume-1 cells after it must be
    /// empty or be this item's markers (-id).
    /// </summary>
    bool Kongjian(ItemMoney[] cs, int _c, int _id, string _gd)
    {
        int v = Tiji(_id);
        if (_c < 0 || _c + v > cs.Length) return false;
        if (!(cs[_c].itemid == 0 || (cs[_c].itemid == _id && cs[_c].gudong == _gd))) return false;
        for (int i = _c + 1; i < _c + v; i++)
        {
            if (cs[i].itemid != 0 && !(cs[i].itemid == -_id && cs[_c].itemid == _id)) return false;
        }
        return true;
    }
    /// <summary>
    /// The marker cells after a head cell follow its count; an emptied head clears them.
    /// </summary>
    void Biaoji(ItemMoney[] cs, int _c)
    {
        int id = cs[_c].itemid;
        int v = Tiji(id);
        for (int i = _c + 1; i < _c + v && i < cs.Length; i++)
        {
            if (cs[_c].num > 0 && (cs[i].itemid == 0 || cs[i].itemid == -id))
                cs[i] = new ItemMoney { itemid = -id, money = 0, gudong = cs[_c].gudong, num = cs[_c].num };
            else if (cs[_c].num <= 0 && cs[i].itemid == -id)
                cs[i] = new ItemMoney { itemid = 0, money = 0, gudong = "", num = 0 };
        }
    }
    /// <summary>
    /// 当前摊位每格可容数量(gridnum), 0 = 不限
    /// </summary>
    int Rongliang()
    {
        if (BoothManager._in.type != 0) return 0;
        int k = TudiBuju._in.vitemlist.FindIndex(c => c.index == BoothManager._in.Boothindex && c.id > 0 && c.id < 27);
        return k < 0 ? 0 : TudiBuju._in.vitemlist[k].gridnum;
    }
    /// <summary>
    /// _f -1 pays the total, 1 receives it; stars where the item has a star price.
    /// </summary>
    bool Zhifu(int _f)
    {
        if (item.lanxing > 0) return GameManager._instance.Starschange(_f * item.lanxing * num);
        return GameManager._instance.Moneychange(_f * (float)System.Math.Round(item.pifa_money * num, 2));
    }
}
