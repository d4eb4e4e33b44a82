using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 放置模式: 激活时玩家正在放置刚买的建筑(vitem 为 null)或移动已放置的(vitem).
/// Fangzhi(地块下标) 放下, Quxiao 取消. id 小于 56 的占地块(tulist, vitemlist), 其余是装饰(garniturelist, 位置).
/// </summary>
public class SpriteItemManager : MonoBehaviour
{
    public static SpriteItemManager _in;
    public List<Sprite> sprlist;     //[id-1]
    public Vitem vitem;              //正在移动的物品
    public SpriteRenderer spr;       //图标
    public int id;                   //正在放置的物品id
    float money_back;                //取消时退还的仓库价格

    void Awake()
    {
        _in = this;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 放置新物品
    /// </summary>
    public void IconShow(int _id)
    {
        id = _id;
        vitem = null;
        // Bought in the warehouse (Cangku.Buy charged it): a cancel gives the price back. A stall
        // placed after renting in the market has nothing to give back.
        money_back = Cangku._in.gameObject.activeInHierarchy && Cangku._in.id == _id ? Cangku._in.GetItemInfoById(_id).money : 0;
        spr.sprite = sprlist[_id - 1];
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 移动已放置的物品
    /// </summary>
    public void IconShow(Vitem v)
    {
        id = v.id;
        vitem = v;
        money_back = 0;
        spr.sprite = sprlist[v.id - 1];
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 放到第 _tu 块地上
    /// </summary>
    public void Fangzhi(int _tu)
    {
        if (!gameObject.activeSelf) return;     //只在放置模式下
        TudiBuju tb = TudiBuju._in;
        float[] v4;
        if (id < 56)
        {
            // Covers volum plots from _tu on; each must exist and be free (or be this item's own).
            v4 = new float[Mathf.Max(1, Cangku._in.GetItemInfoById(id).volum)];
            for (int k = 0; k < v4.Length; k++)
            {
                int p = _tu + k;
                if (p < 0 || p >= tb.tulist.Count || (tb.tulist[p] != 0 && !Ziji(p)))
                {
                    Xinxi_ui._instance.TextShow("该位置无法放置", 3);
                    return;
                }
                v4[k] = p;
            }
        }
        else
        {
            if (_tu < 0 || _tu >= tb.tu_cos.childCount)
            {
                Xinxi_ui._instance.TextShow("该位置无法放置", 3);
                return;
            }
            v4 = new float[] { tb.tu_cos.GetChild(_tu).position.x, 0.5f };
        }
        if (vitem)
        {
            Yidong(v4);
        }
        else if (id < 56)
        {
            Vitemx x = new Vitemx { id = id, index = -1, lv = 0, gridnum = 20, Linenum = 3, yongrenid = -1, stars = 0, layer = 1, rotate = 0, v4 = v4, money = 0, krid = new int[10], size = new Vector2(1, 1) };
            if (id < 27) x.index = Hang(x);
            tb.vitemlist.Add(x);
            Biaoji(v4, id);
            Xianshi(LomList._instance.VitemPop().GetComponent<Vitem>(), x, tb.vitemlist.Count - 1);
            // A shop adds to the demand weights (GameManager.Xuqiulv).
            if (id > 8) GameManager._instance.Tylist();
        }
        else
        {
            TuVector t = new TuVector { id = id, index = -1, layer = 2, rotate = 0, v4 = v4, size = new Vector2(1, 1) };
            tb.garniturelist.Add(t);
            Xianshi(LomList._instance.VitemPop().GetComponent<Vitem>(), t, tb.garniturelist.Count - 1);
        }
        vitem = null;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 取消: 移动中的放回原处, 新买的退钱
    /// </summary>
    public void Quxiao()
    {
        if (vitem)
        {
            Yidong(vitem.tu);
        }
        else if (money_back > 0)
        {
            GameManager._instance.Moneychange(money_back);
        }
        vitem = null;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The moved item gets its new plots and is shown again from its saved entry.
    /// </summary>
    void Yidong(float[] v4)
    {
        TudiBuju tb = TudiBuju._in;
        vitem.gameObject.SetActive(true);
        if (id < 56)
        {
            // Stalls and shops are found by their row, as VitemXinxi does.
            int k = vitem.index_booth >= 0 ? tb.vitemlist.FindIndex(c => c.index == vitem.index_booth) : vitem.index_vitem;
            Vitemx x = tb.vitemlist[k];
            Biaoji(x.v4, 0);
            x.v4 = v4;
            tb.vitemlist[k] = x;
            Biaoji(v4, id);
            Xianshi(vitem, x, k);
        }
        else
        {
            TuVector t = tb.garniturelist[vitem.index_vitem];
            t.v4 = v4;
            tb.garniturelist[vitem.index_vitem] = t;
            Xianshi(vitem, t, vitem.index_vitem);
        }
    }
    /// <summary>
    /// 按存档条目显示物品(_k 是它在 vitemlist/garniturelist 的下标), 同 TudiBuju.Star
    /// </summary>
    static void Xianshi(Vitem c, Vitemx x, int _k)
    {
        c.Star(x.id, _k, x.index, x.v4, x.lv, x.gridnum, x.Linenum, x.yongrenid, x.money, x.stars, x.krid);
        c.Star2(x.layer, x.rotate, x.size);
    }
    static void Xianshi(Vitem c, TuVector t, int _k)
    {
        c.Star(t.id, _k, t.index, t.v4, 0, 0, 0, -1, 0f, 0, new int[10]);
        c.Star2(t.layer, t.rotate, t.size);
    }
    bool Ziji(int p)
    {
        if (!vitem || id >= 56) return false;
        for (int i = 0; i < vitem.tu.Length; i++)
        {
            if ((int)vitem.tu[i] == p) return true;
        }
        return false;
    }
    void Biaoji(float[] v4, int _id)
    {
        for (int i = 0; i < v4.Length; i++)
        {
            TudiBuju._in.tulist[(int)v4[i]] = _id;
        }
    }
    /// <summary>
    /// 摊位/店铺在 boothlist[0].bc 的排号: 摊位先用没有被占的排(摊位市场租来/买来的), 没有时仓库买来的加一排,
    /// 其余不占排(-1); 店铺加一排放它的商品. poslist 是每排的顾客队列.
    /// </summary>
    int Hang(Vitemx x)
    {
        List<BoothClass> bc = BoothManager._in.boothlist[0].bc;
        int row = -1;
        if (x.id < 9)
        {
            for (int i = 0; i < bc.Count && row < 0; i++)
            {
                if (!TudiBuju._in.vitemlist.Exists(c => c.index == i && c.id > 0 && c.id < 27)) row = i;
            }
        }
        if (row < 0 && (x.id > 8 || money_back > 0))
        {
            bc.Add(new BoothClass { Boothindex = new ItemMoney[x.id < 9 ? 6 : CiteyXinxi._in.Dianpuxinxi[x.id - 9].pos.Count] });
            row = bc.Count - 1;
        }
        if (row < 0) return row;
        List<postype> pl = GameManager._instance.poslist;
        while (pl.Count <= row)
        {
            pl.Add(new postype { pos = new int[x.Linenum], time = new int[x.Linenum] });
        }
        pl[row] = new postype { pos = new int[x.Linenum], time = new int[x.Linenum] };
        return row;
    }
}
