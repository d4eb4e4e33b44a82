/*
 * Runs the stall market panel: it lists either the stalls on offer or the player's own stalls, and
 * applies rent, lease-out, buy and sell actions to the selected row bi. Myboothlist keeps each
 * owned or rented stall's id, district (bm.type) and state. bm.boothlist[district].bc keeps one
 * slot array for each stall that currently holds a selling place, and the actions keep the two in
 * step. After an action the panel rebuilds through bm.BoothCreat, refreshes the button labels and
 * closes through UiManager. Rows are taken from and returned to the LomList pool.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BoothShichang : MonoBehaviour
{
    /// <summary>
    /// Stall ids offered in the market view; each is passed to Setid without a state.
    /// </summary>
    public List<int> boothlist;
    /// <summary>
    /// Stalls the player rents or owns across all districts; entries are found by id, state and
    /// type, and rewritten in place when a state changes.
    /// </summary>
    public List<Boothstate> Myboothlist;
    public Transform boothitemcos;
    /// <summary>
    /// Which view is showing: true for the market, false for the player's stalls.
    /// </summary>
    public bool Type;
    public Text typetxt, txt, zutxt, buytxt;
    public List<BoothitemMoney> bimlist;
    public BoothItem bi;
    /// <summary>
    /// Holds the current district index type and the per-district slot lists that Zuling and Buy
    /// change.
    /// </summary>
    public BoothManager bm;
    /// <summary>
    /// Rebuilds the rows, clears the selection and resets the labels. Both branches end with Type
    /// flipped, whatever the argument: Type true with type true gives false through the second
    /// branch, and Type true with type false also gives false through the first.
    /// </summary>
    public void BoothitemCreat(bool type)
    {
        bi = null;
        zutxt.text = "租赁";
        buytxt.text = "购买";
        if (Type != type)
        {
            Type = type;
            if (type)
            {
                // Returns every current row to the pool, walking from the last child down so that
                // detaching a row does not shift the children not yet visited.
                for (int i = boothitemcos.childCount - 1; i >= 0; i--)
                {
                    LomList._instance.BoothitemPush(boothitemcos.GetChild(i).gameObject);
                }
                // Market view: one row per id in boothlist, parented without keeping world
                // position so the layout places it.
                for (int i = 0; i < boothlist.Count; i++)
                {
                    GameObject row = LomList._instance.BoothitemPop();
                    row.GetComponent<BoothItem>().Setid(boothlist[i]);
                    row.transform.SetParent(boothitemcos, false);
                }
                typetxt.text = "摊位市场";
                txt.text = "已购买/租赁";
            }
            else
            {
                for (int i = boothitemcos.childCount - 1; i >= 0; i--)
                {
                    LomList._instance.BoothitemPush(boothitemcos.GetChild(i).gameObject);
                }
                for (int i = 0; i < Myboothlist.Count; i++)
                {
                    // The own-stalls view shows only the district currently open in bm, and passes
                    // each entry's state to the row.
                    if (Myboothlist[i].type == bm.type)
                    {
                        GameObject row = LomList._instance.BoothitemPop();
                        row.GetComponent<BoothItem>().Setid(Myboothlist[i].id, Myboothlist[i].state);
                        row.transform.SetParent(boothitemcos, false);
                    }
                }
                typetxt.text = "我的摊位";
                txt.text = "摊位市场";
            }
        }
        else
        {
            Type = !type;
            if (Type)
            {
                for (int i = boothitemcos.childCount - 1; i >= 0; i--)
                {
                    LomList._instance.BoothitemPush(boothitemcos.GetChild(i).gameObject);
                }
                for (int i = 0; i < boothlist.Count; i++)
                {
                    GameObject row = LomList._instance.BoothitemPop();
                    row.GetComponent<BoothItem>().Setid(boothlist[i]);
                    row.transform.SetParent(boothitemcos, false);
                }
                typetxt.text = "摊位市场";
                txt.text = "已购买/租赁";
            }
            else
            {
                for (int i = boothitemcos.childCount - 1; i >= 0; i--)
                {
                    LomList._instance.BoothitemPush(boothitemcos.GetChild(i).gameObject);
                }
                for (int i = 0; i < Myboothlist.Count; i++)
                {
                    if (Myboothlist[i].type == bm.type)
                    {
                        GameObject row = LomList._instance.BoothitemPop();
                        row.GetComponent<BoothItem>().Setid(Myboothlist[i].id, Myboothlist[i].state);
                        row.transform.SetParent(boothitemcos, false);
                    }
                }
                typetxt.text = "我的摊位";
                txt.text = "摊位市场";
            }
        }
    }
    /// <summary>
    /// Maps the selected row's state to the two button labels: 0 is unowned (rent, buy), 1 is
    /// rented (cancel rent, buy), 2 is owned (lease out, sell) and 3 is leased out (cancel lease,
    /// sell). Any other value leaves the labels unchanged.
    /// </summary>
    public void TextShow()
    {
        if (bi.state == 0)
        {
            zutxt.text = "租赁";
            buytxt.text = "购买";
        }
        else if (bi.state == 1)
        {
            zutxt.text = "取消租赁";
            buytxt.text = "购买";
        }
        else if (bi.state == 2)
        {
            zutxt.text = "出租";
            buytxt.text = "出售";
        } else if (bi.state == 3)
        {
            zutxt.text = "取消出租";
            buytxt.text = "出售";
        }
    }
    /// <summary>
    /// Handles the rent and lease button for the selected stall, choosing the action by its state;
    /// every path that does not return early rebuilds the district, relabels and closes the panel.
    /// </summary>
    public void Zuling()
    {
        if (!bi) {
            Xinxi_ui._instance.TextShow("请选择一个摊位", 3);
            return;
        }
        // Counts this district's stalls that take up a selling place, with 8 as the cap;
        // leased-out stalls (state 3) are left out. Example: states 1, 2 and 3 here give num 2.
        int num = 0;
        //摊位数量
        for (int i = 0; i < Myboothlist.Count; i++)
        {
            if (Myboothlist[i].type == bm.type && Myboothlist[i].state != 3)
            {
                num++;
            }
        }
        if (bi.state == 0)
        {
            if (num >= 8)
            {
                Xinxi_ui._instance.TextShow("该地区的可出摊数已达到上限，无法继续租赁", 3);
            }
            else if (GameManager._instance.Moneychange(-bi.zumoney))
            {
                // Moneychange receives a negative amount, and its result decides whether the rent
                // went through; on success a rented entry and an empty slot array sized to the
                // stall's volume are added together.
                Myboothlist.Add(new Boothstate { id = bi.boothid, state = 1,type=bm.type });
                bm.boothlist[bm.type].bc.Add(new BoothClass() { Boothindex = new ItemMoney[bi.voluem] });
                SpriteItemManager._in.IconShow(1);
            }
            else
            {
                Xinxi_ui._instance.TextShow("金币不足,无法进行租赁", 3);
            }
        }
        else if (bi.state == 1)
        {
            // Searches for the slot array to drop. Only the last array in the list with this
            // stall's volume decides: its index if every slot has item id 0, otherwise -2.
            // Example: volumes 4 and 4 with items only in the first give 1, and with items only in
            // the second give -2. If no array has that volume the result stays -1 and nothing
            // changes.
            int indexs = -1;
            for (int i = 0; i < bm.boothlist[bm.type].bc.Count; i++)
            {
                if (bm.boothlist[bm.type].bc[i].Boothindex.Length == bi.voluem)
                {
                    indexs = -1;
                    for (int j = 0; j < bm.boothlist[bm.type].bc[i].Boothindex.Length; j++)
                    {
                        if (bm.boothlist[bm.type].bc[i].Boothindex[j].itemid != 0)
                        {
                            indexs = -2;
                            break;
                        }
                    }
                    if (indexs == -1)
                    {
                        indexs = i;
                    }
                }
            }
            if (indexs >= 0)
            {
                // Drops the slot array and the rented entry, then returns the row to the pool
                // because the stall is no longer the player's.
                bm.boothlist[bm.type].bc.RemoveAt(indexs);
                Myboothlist.Remove(new Boothstate { id = bi.boothid, state = 1 , type = bm.type });
                LomList._instance.BoothitemPush(bi.gameObject);
            }
            else if (indexs == -2)
            {
                Xinxi_ui._instance.TextShow("请先将该摊位上的商品下架", 3);
            }
        }
        else if (bi.state == 2)
        {
            // Leasing out and reclaiming are refused from hour 8 on.
            if (UiManager._instance.hours >= 8)
            {
                Xinxi_ui._instance.TextShow("请在早上8点前进行出租", 3);
                return;
            }
            int indexs = -1;
            for (int i = 0; i < bm.boothlist[bm.type].bc.Count; i++)
            {
                if (bm.boothlist[bm.type].bc[i].Boothindex.Length == bi.voluem)
                {
                    indexs = -1;
                    for (int j = 0; j < bm.boothlist[bm.type].bc[i].Boothindex.Length; j++)
                    {
                        if (bm.boothlist[bm.type].bc[i].Boothindex[j].itemid != 0)
                        {
                            indexs = -2;
                            break;
                        }
                    }
                    if (indexs == -1)
                    {
                        indexs = i;
                    }
                }
            }
            if (indexs >= 0)
            {
                // A leased-out stall keeps its entry with state 3 but loses its slot array, so it
                // stops counting toward num.
                bm.boothlist[bm.type].bc.RemoveAt(indexs);
                // The entry is found by this stall's id, state and district, as Boothstate compares them.
                Myboothlist[Myboothlist.IndexOf(new Boothstate { id = bi.boothid, state = 2, type = bm.type })] = new Boothstate { id = bi.boothid, state = 3, type = bm.type };
                bi.Setid(bi.boothid, 3);
            }
            else if (indexs == -2)
            {
                Xinxi_ui._instance.TextShow("请先将该摊位上的商品下架", 3);
            }
        }
        else if (bi.state == 3)
        {
            if (UiManager._instance.hours >= 8)
            {
                Xinxi_ui._instance.TextShow("请在早上8点前进行回收", 3);
                return;
            }
            // Taking the stall back uses a selling place again, so the cap of 8 applies.
            if (num >= 8)
            {
                Xinxi_ui._instance.TextShow("该地区的可出摊数已达到上限，请先清出空位", 3);
            }
            else
            {
                // Moves the entry from state 3 back to 2 and adds a fresh empty slot array, which
                // reverses the lease-out step.
                Myboothlist[Myboothlist.IndexOf(new Boothstate { id = bi.boothid, state = 3, type = bm.type })] = new Boothstate { id = bi.boothid, state = 2, type = bm.type };
                bm.boothlist[bm.type].bc.Add(new BoothClass() { Boothindex = new ItemMoney[bi.voluem] });
                SpriteItemManager._in.IconShow(1);
                bi.Setid(bi.boothid, 2);
            }
        }
        bm.BoothCreat(0, bm.type);
        TextShow();
        UiManager._instance.BothScShow(false);
    }
    /// <summary>
    /// Handles the buy and sell button for the selected stall, using the same count of selling
    /// places as Zuling.
    /// </summary>
    public void Buy()
    {
        if (!bi) {
            Xinxi_ui._instance.TextShow("请选择一个摊位", 3);
            return;
        }
        int num = 0;
        //摊位数量
        for (int i = 0; i < Myboothlist.Count; i++)
        {
            if (Myboothlist[i].type == bm.type && Myboothlist[i].state != 3)
            {
                num++;
            }
        }
        if (bi.state == 0)
        {
            // Money is taken before the cap is checked; when the district is full, the bought
            // stall is stored as leased out (state 3) with no slot array.
            if (GameManager._instance.Moneychange(-bi.buymoney))
            {
                if (num >= 8)
                {
                    Myboothlist.Add(new Boothstate { id = bi.boothid, state = 3 , type = bm.type });
                    Xinxi_ui._instance.TextShow("该地区的可出摊数已达到上限，该摊位自动出租", 3);

                }
                else
                {
                    Myboothlist.Add(new Boothstate { id = bi.boothid, state = 2, type = bm.type });
                    bm.boothlist[bm.type].bc.Add(new BoothClass() { Boothindex = new ItemMoney[bi.voluem] });
                    SpriteItemManager._in.IconShow(1);
                }
            }
            else
            {
                Xinxi_ui._instance.TextShow("金币不足,无法进行购买", 3);
            }
        }
        else if (bi.state == 1)
        {
            // Rented to owned: the entry keeps its position in Myboothlist and only its state
            // changes, and the slot array added at rent time stays in bc. The test here is num >
            // 8, so with exactly 8 the stall becomes state 2.
            if (GameManager._instance.Moneychange(-bi.buymoney))
            {
                if (num > 8)
                {
                    Myboothlist[Myboothlist.IndexOf(new Boothstate { id = bi.boothid, state = 1, type = bm.type })] = new Boothstate { id = bi.boothid, state = 3, type = bm.type };
                    bi.Setid(bi.boothid, 3);
                    Xinxi_ui._instance.TextShow("该地区的可出摊数已达到上限，该摊位自动出租", 3);
                }
                else {
                    Myboothlist[Myboothlist.IndexOf(new Boothstate { id = bi.boothid, state = 1, type = bm.type })] = new Boothstate { id = bi.boothid, state = 2, type = bm.type };
                    bi.Setid(bi.boothid, 2);
                }
            }
        }
        else if (bi.state == 2)
        {
            // Runs the same last-same-volume search as Zuling; here both -1 and -2 lead to the
            // unload message.
            int indexs = -1;
            for (int i = 0; i < bm.boothlist[bm.type].bc.Count; i++)
            {
                if (bm.boothlist[bm.type].bc[i].Boothindex.Length == bi.voluem)
                {
                    indexs = -1;
                    for (int j = 0; j < bm.boothlist[bm.type].bc[i].Boothindex.Length; j++)
                    {
                        if (bm.boothlist[bm.type].bc[i].Boothindex[j].itemid != 0)
                        {
                            indexs = -2;
                            break;
                        }
                    }
                    if (indexs == -1)
                    {
                        indexs = i;
                    }
                }
            }
            if (indexs >= 0)
            {
                // Selling refunds the full buymoney, then drops the slot array and the owned
                // entry.
                LomList._instance.BoothitemPush(bi.gameObject);
                GameManager._instance.Moneychange(bi.buymoney);
                bm.boothlist[bm.type].bc.RemoveAt(indexs);
                Myboothlist.Remove(new Boothstate { id = bi.boothid, state = 2, type = bm.type });
            }
            else
            {
                Xinxi_ui._instance.TextShow("请先将该摊位上的商品下架", 3);
            }
        }
        else if (bi.state == 3)
        {
            // A leased-out stall has to be reclaimed before it can be sold; this path returns
            // before the rebuild.
            Xinxi_ui._instance.TextShow("请先将该摊位收回", 3);
            return;
        }
        bm.BoothCreat(0, bm.type);
        TextShow();
        UiManager._instance.BothScShow(false);
    }
}
