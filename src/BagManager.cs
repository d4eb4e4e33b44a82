/*
 * Keeps the bag as baglist, where a slot with id 0 is empty, and mirrors it into pooled Item views
 * under bag_cos. Dropdown dn filters the view: 0 shows every slot, and any other value shows empty
 * slots plus items whose type equals it. Each view's index points back at its list slot. Bagnum
 * adds to or takes from a stack matched by id and gudong, or else fills the first empty slot,
 * while Kuorong buys five more slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BagManager : MonoBehaviour
{
    public static BagManager _in;
    public List<BagClass> baglist = new List<BagClass>();
    public Transform bag_cos;
    public Transform bagbtn_cos;

    public Text Kuorongtxt;

    public Dropdown dn;

    public GameManager gm;
    public UiManager um;
    private Items iteminfo;
    void Awake()
    {
        _in = this;
        // Registers, then hides itself; Start and the first build wait until the panel is first
        // enabled.
        gameObject.SetActive(false);
    }
    void Start()
    {
        BoothCreat();
    }
    public void BoothCreat()
    {
        // Price is 500 per full group of five slots, so 12 slots cost $1000, the same amount
        // Kuorong charges.
        Kuorongtxt.text = "扩容$" + 500 * (baglist.Count / 5);
        for (int i = bag_cos.childCount - 1; i >= 0; i--)
        {
            LomList._instance.ItemPush(bag_cos.GetChild(i).gameObject);
        }
        for (int i = 0; i < baglist.Count; i++)
        {
            if (dn.value != 0)
            {
                if (dn.value == Setid(baglist[i].id) || baglist[i].id == 0)
                {
                    GameObject go = LomList._instance.ItemPop();
                    go.transform.SetParent(bag_cos, false);
                    // Passing i keeps the view tied to its list slot even when the filter skips
                    // slots.
                    go.GetComponent<Item>().Initialize(baglist[i].id, baglist[i].gudong, 1, i);
                    go.GetComponent<Item>().moneytxt.text = baglist[i].num.ToString();
                }
            }
            else
            {
                GameObject go = LomList._instance.ItemPop();
                go.transform.SetParent(bag_cos, false);
                go.GetComponent<Item>().Initialize(baglist[i].id, baglist[i].gudong, 1, i);
                go.GetComponent<Item>().moneytxt.text = baglist[i].num.ToString();
            }
        }
    }
    /// <summary>
    /// Walks the shown children, and each shown slot is refreshed from the bag entry its own index
    /// names, since a filter shows only a subset.
    /// </summary>
    public void BagShuaxin()
    {
        for (int i = 0; i < bag_cos.childCount; i++)
        {
            if (bag_cos.GetChild(i).gameObject.activeInHierarchy)
            {
                Item it = bag_cos.GetChild(i).GetComponent<Item>();
                it.Initialize(baglist[it.index].id, baglist[it.index].gudong,-1,it.index);
            }
        }
    }
    /// <summary>
    /// num may be negative to remove items; returns false for id 0 or when a new stack finds no
    /// empty slot.
    /// </summary>
    public bool Bagnum(int itemid, int num, string _gd = "")
    {
        if (itemid == 0)
        {
            return false;
        }
        bool adde = true;
        for (int i = 0; i < bag_cos.childCount; i++)
        {
            Item it = bag_cos.GetChild(i).GetComponent<Item>();
            // Views are matched through their list index, so only stacks on show are updated here.
            if (baglist[it.index].id == itemid && baglist[it.index].gudong == _gd)
            {
                adde = false;
                baglist[it.index] = baglist[it.index].SetValue(baglist[it.index].id, baglist[it.index].gudong, baglist[it.index].num + num);
                bag_cos.GetChild(i).GetComponent<Item>().moneytxt.text = baglist[it.index].num.ToString();
                // A stack at zero or below becomes an empty slot, e.g. 3 taken away from 3.
                if (baglist[it.index].num <= 0)
                {
                    baglist[it.index] = baglist[it.index].SetValue(0, "", 0);
                    bag_cos.GetChild(i).GetComponent< Item> ().Initialize(0, "", -1, -1);
                }
            }
        }
        // Falls back to searching the full list for stacks hidden by the current filter, and empties
        // one that drops to zero or below the same way.
        if (adde)
        {
            for (int i = 0; i < baglist.Count; i++)
            {
                if (baglist[i].id == itemid && baglist[i].gudong == _gd)
                {
                    baglist[i] = baglist[i].SetValue(baglist[i].id, baglist[i].gudong, baglist[i].num + num);
                    if (baglist[i].num <= 0) baglist[i] = baglist[i].SetValue(0, "", 0);
                    adde = false;
                    break;
                }
            }
        }
        // Reached only when no stack matched; a negative itemid never opens a slot.
        if (adde&&itemid>0)
        {
            bool have = false;
            for (int i = 0; i < baglist.Count; i++)
            {
                if (baglist[i].id == 0)
                {
                   
                    have = true;
                    // The count is raised to at least 1, so a negative num here still opens a
                    // stack of 1.
                    baglist[i] = new BagClass { id = itemid, num = Mathf.Max(1, num), gudong = _gd };
                    if (dn.value == 0 || dn.value == Setid(itemid))
                    {
                        // Reuses the child at the same position only when no filter is set and one
                        // exists there, since only then the children line up with list indices.
                        // Otherwise the whole view is rebuilt.
                        if (dn.value == 0 && bag_cos.childCount > i)
                        {
                            bag_cos.GetChild(i).GetComponent<Item>().Initialize(itemid, _gd, 1,i);
                            bag_cos.GetChild(i).GetComponent<Item>().moneytxt.text = baglist[i].num.ToString();
                        }
                        else
                        {
                            BoothCreat(); break;
                        }
                        break;
                    }
                    // An item the active filter hides still leads to a full rebuild.
                    BoothCreat();
                    break;
                }
            }
            if (!have)
            {
                Xinxi_ui._instance.TextShow("背包已满!!", 3);
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Unknown ids give type 0, so they show only when the filter is 0.
    /// </summary>
    int Setid(int id)
    {
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(id);
        if (iteminfo == null) return 0;
        return iteminfo.itemtype;
    }

    public void Kuorong()
    {
        // Charges the price shown on Kuorongtxt; if the charge fails nothing is added and a
        // message is shown.
        if (gm.Moneychange(-500 * (baglist.Count / 5), false))
        {
            for (int i = 0; i < 5; i++)
            {
                baglist.Add(new BagClass
                {
                    id = 0,
                    num = 0
                });
            }
            BoothCreat();
            return;
        }
        Xinxi_ui._instance.TextShow("金币不足",3);
    }
    public void OnPointerEnter()
    {
        if (bag_cos.childCount > 0)
        {
            // Only the first view is handed to ItemIcon.
            ItemIcon._instance.item = bag_cos.GetChild(0).GetComponent<Item>();
        }
    }
    public void OnPointerExit()
    {
        ItemIcon._instance.item = null;
    }
}
