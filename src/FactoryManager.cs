/*
 * Manages the player's factories: building them, listing them through pooled objects, showing what
 * the selected factory makes, and advancing production once per second. Jianzao grows
 * list_Myfactory and list_citem together, so index i in one names the same factory in the other.
 * CitemUpdate relies on that pairing to read the level from list_Myfactory[i].time. fy is the
 * selected factory; GotoGongchang or Factory.ShenjiShow set it, and Show(2) and Shenji read it.
 * Display objects come from LomList pools under factorycos and citemcos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FactoryManager : MonoBehaviour
{
    /// <summary>
    /// Read by factory id in Jianzao, so each buildable id needs an entry here.
    /// </summary>
    public List<Leimoney> list_money;//工厂价格
    public List<chenhao1> list_Myfactory;//我的工厂 0日常用品制造厂，1菜园，2造书厂，3玩具制造厂，4.电器制造厂
    public List<LeiFactory> list_citem;  //工厂生产物品
    public List<Image> btnlist;//0造厂，1工厂
    public GameObject obj_jianzao, obj_gclb, obj_myfactory;

    public Factory fy;

    private Items iteminfo;//物品信息
    private void Start()
    {
        StartCoroutine("CitemUpdate");
    }
    public void Jianzao(int _id)
    {
        SoundManager._in.Play("点击");
        // Only one factory per id is allowed; the scan compares ids only, not level.
        for (int i = 0; i < list_Myfactory.Count; i++)
        {
            if (list_Myfactory[i].id == _id)
            {
                Xinxi_ui._instance.TextShow("已存在一个该工厂！", 3);
                return;
            }
        }
        // If the later coin charge fails, these stars are added back, so a failed build does not
        // keep them.
        if (GameManager._instance.Starschange(-list_money[_id].stars))//扣除蓝星
        {

            if (GameManager._instance.Moneychange(-list_money[_id].money, false))//扣除金币
            {
                list_Myfactory.Add(new chenhao1 { id = _id, time = 0 });
                // The production entry's id is the new factory's index in list_Myfactory, keeping
                // both lists aligned; it starts with no items.
                list_citem.Add(new LeiFactory { id = list_Myfactory.Count - 1, citem = new List<LeiCitem>() });
            }
            else
            {
                GameManager._instance.Starschange(list_money[_id].stars);//返还蓝星
                Xinxi_ui._instance.TextShow("金币/蓝星不足！^-^", 3);
            }
        }
        else
        {
            Xinxi_ui._instance.TextShow("金币/蓝星不足！^-^", 3);
        }

    }
    public void Show(int _id)
    {
        // Every tab is reset to the unselected colour before the chosen one is darkened, so
        // Show(2) without fy leaves none highlighted.
        for (int i = 0; i < btnlist.Count; i++)
        {
            btnlist[i].color = new Color32(142, 100, 56, 255);
        }
        if (_id == 0)
        {
            obj_jianzao.SetActive(true);
            obj_gclb.SetActive(false);
            obj_myfactory.SetActive(false);
            btnlist[_id].color = new Color32(48, 31, 14, 255);
        }
        else if (_id == 1)
        {
            obj_jianzao.SetActive(false);
            obj_gclb.SetActive(true);
            obj_myfactory.SetActive(false);
            btnlist[_id].color = new Color32(48, 31, 14, 255);

            // A copy of the owned factories; each entry already shown is removed, leaving only
            // those still needing an object.
            List<chenhao1> newlist = new List<chenhao1>(list_Myfactory);
            // Walks child objects by index up to the owned count. A child whose id and level match
            // an entry consumes that entry; any other child goes back to the pool.
            for (int i = 0; i < list_Myfactory.Count; i++)
            {
                if (LomList._instance.factorycos.childCount > 0)
                {
                    try
                    {
                        if (newlist.Contains(new chenhao1 { id = LomList._instance.factorycos.GetChild(i).GetComponent<Factory>().id,
                            time = LomList._instance.factorycos.GetChild(i).GetComponent<Factory>().lv }))
                        {
                            newlist.Remove(new chenhao1 { id = LomList._instance.factorycos.GetChild(i).GetComponent<Factory>().id,
                                time = LomList._instance.factorycos.GetChild(i).GetComponent<Factory>().lv });
                        }
                        else
                        {
                            LomList._instance.FactoryPush(LomList._instance.factorycos.GetChild(i).gameObject);
                        }
                    }
                    catch
                    {
                        // Once i passes the child count, GetChild throws and the scan stops there.
                        break;
                    }
                }
            }
            // Each remaining entry gets a pooled object filled by Fuzhi. For example, owning ids 0
            // and 2 with only id 0 shown pops one object for id 2.
            for (int i = 0; i < newlist.Count; i++)
            {
                LomList._instance.FactoryPop().GetComponent<Factory>().Fuzhi(newlist[i].id, newlist[i].time);
            }
        }
        else if (_id == 2)
        {
            if (fy)
            {
                btnlist[_id].color = new Color32(48, 31, 14, 255);
                int itemtype = 0;
                int num = 0;
                // Maps factory id to the item type it makes: 0→1, 1→2, 2→5, 3→6, 4→3; any other id
                // leaves type 0.
                switch (fy.id)
                {
                    case 0:
                        itemtype = 1;
                        break;
                    case 1:
                        itemtype = 2;
                        break;
                    case 2:
                        itemtype = 5;
                        break;
                    case 3:
                        itemtype = 6;
                        break;
                    case 4:
                        itemtype = 3;
                        break;
                }
                // Keys 1 through Count are read directly, so the dictionary must hold every key in
                // that range.
                for (int i = 1; i <= ItemTxtinfo._instance.IteminfoDict.Count; i++)
                {
                    if (ItemTxtinfo._instance.IteminfoDict[i].itemtype == itemtype)
                    {
                        // Existing rows are reused before new ones are popped; num counts the rows
                        // filled so far.
                        if (LomList._instance.citemcos.childCount > num)
                        {
                            LomList._instance.citemcos.GetChild(num).GetComponent<Citem>().Fuzhi(ItemTxtinfo._instance.IteminfoDict[i].id,
                              ItemTxtinfo._instance.IteminfoDict[i].pifa_money, fy);
                        }
                        else
                        {
                            LomList._instance.CitemPop().GetComponent<Citem>().Fuzhi(ItemTxtinfo._instance.IteminfoDict[i].id,
                              ItemTxtinfo._instance.IteminfoDict[i].pifa_money, fy);
                        }
                        num++;
                    }
                }
                if (LomList._instance.citemcos.childCount > num)
                {
                    // The index never advances, so the loop ends only when childCount falls to
                    // num. Each CitemPush must therefore take the child out of citemcos; this
                    // trims rows left from a longer list.
                    for (int i = num; i < LomList._instance.citemcos.childCount; )
                    {
                        LomList._instance.CitemPush(LomList._instance.citemcos.GetChild(i).gameObject);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds the same item list as Show(2), but first sets fy to the clicked factory and switches
    /// to the factory panel.
    /// </summary>
    public void GotoGongchang(Factory _fy)//进入工厂
    {
        SoundManager._in.Play("点击");
        for (int i = 0; i < btnlist.Count; i++)
        {
            btnlist[i].color = new Color32(142, 100, 56, 255);
        }
        btnlist[2].color = new Color32(48, 31, 14, 255);
        obj_jianzao.SetActive(false);
        obj_gclb.SetActive(false);
        obj_myfactory.SetActive(true);

        fy = _fy;
        int itemtype = 0;
        int num = 0;
        switch (fy.id)
        {
            case 0:
                itemtype = 1;
                break;
            case 1:
                itemtype = 2;
                break;
            case 2:
                itemtype = 5;
                break;
            case 3:
                itemtype = 6;
                break;
            case 4:
                itemtype = 3;
                break;
        }
        for (int i = 1; i <= ItemTxtinfo._instance.IteminfoDict.Count; i++)
        {
            if (ItemTxtinfo._instance.IteminfoDict[i].itemtype == itemtype)
            {
                if (LomList._instance.citemcos.childCount > num)
                {
                    LomList._instance.citemcos.GetChild(num).GetComponent<Citem>().Fuzhi(ItemTxtinfo._instance.IteminfoDict[i].id,
                      ItemTxtinfo._instance.IteminfoDict[i].pifa_money, fy);
                }
                else
                {
                    LomList._instance.CitemPop().GetComponent<Citem>().Fuzhi(ItemTxtinfo._instance.IteminfoDict[i].id,
                        ItemTxtinfo._instance.IteminfoDict[i].pifa_money, fy);
                }
                num++;
            }
        }
        if (LomList._instance.citemcos.childCount > num)
        {
            for (int i = num; i < LomList._instance.citemcos.childCount; )
            {
                LomList._instance.CitemPush(LomList._instance.citemcos.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// fy must already be set, which ShenjiShow does when the upgrade panel opens.
    /// </summary>
    public void Shenji()
    {
        SoundManager._in.Play("点击");
        fy.Shenji();
    }
    /// <summary>
    /// Ticks once per second, so each tick advances production by that whole second.
    /// </summary>
    IEnumerator CitemUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            for (int i = 0; i < list_citem.Count; i++)
            {
                for (int j = 0; j < list_citem[i].citem.Count; j++)
                {
                    // Only time[0] is advanced; an item with an empty time list produces nothing.
                    if (list_citem[i].citem[j].time.Count > 0)
                    {
                        // The tick that finds progress at or past the target adds one item and
                        // resets progress, without adding progress itself.
                        if (list_citem[i].citem[j].time[0] < Settime(list_citem[i].citem[j].id))
                        {
                            LeiCitem citem = list_citem[i].citem[j];
                            // Progress per tick is 2 × gs_sd.value × (1 + 0.2 × (level + 1)). With
                            // a value of 1 at level 0 that is 2.4. For a target of 10, progress
                            // reads 2.4, 4.8, 7.2, 9.6 and then 12, and the sixth tick completes
                            // the item, giving one item every six seconds.
                            citem.time[0] += 2 * Shezhi._in.gs_sd.value * (1 + (list_Myfactory[i].time + 1) * 0.2f);
                            list_citem[i].citem[j] = citem;
                        }
                        else
                        {
                            LeiCitem citem = list_citem[i].citem[j];
                            citem.num++;
                            citem.time[0] = 0;
                            list_citem[i].citem[j] = citem;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Target progress is pifa_money / 5 with a floor of 2, so 50 gives 10 and 5 gives 2. An
    /// unknown id returns 0; progress of 0 is then never below it, so each tick yields one item.
    /// </summary>
    public float Settime(int _id)
    {
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if (iteminfo == null)
        {
            return 0;
        }
        return Mathf.Max(iteminfo.pifa_money / 5, 2);//每分金币为工厂生产基础，最少2秒生产一个
    }
}
