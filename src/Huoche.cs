/*
 * One truck slot of Huolala's list_huoche, chosen by index. HuowulanShow opens its cargo editor
 * while the slot's state is 0, registers itself as hl.hc, and rebuilds the cargo items from pooled
 * objects. ShouHuo charges a flat fee, then pays for each cargo entry in stars or coins, puts the
 * goods into the bag and writes progress to the info text. The Set helpers look up item data by
 * id.
 */
using UnityEngine;
using UnityEngine.UI;

public class Huoche : MonoBehaviour
{
    public GameObject huowulan;
    public int index;
    public Huolala hl;
    public Transform cos;
    public BagManager bg;
    public Text xinxi;//提示内容
    public GameObject obj_xinxi;
    public Text txt_btn;
    public Text txt_time;


    private Items iteminfo;

    public void HuowulanShow()
    {
        // State 1 means goods are on the way and 2 means they await collection; editing is allowed
        // only at 0.
        if (hl.list_huoche[index].state == 0)
        {
            huowulan.SetActive(true);
            hl.hc = this;

            // Every current child goes back to the pool before one object is popped per cargo
            // entry.
            for (int i = cos.childCount - 1; i >= 0; i--)
            {
                LomList._instance.HItemPush(cos.GetChild(i).gameObject);
            }

            for (int m = 0; m < hl.list_huoche[index].huowu.Count; m++)
            {
                GameObject go = LomList._instance.HItemPop();
                go.transform.SetParent(cos,false);
                go.GetComponent<Item>().Initialize(hl.list_huoche[index].huowu[m].id, "", -2, m);
                // The entry's time field holds the quantity, which is shown in the money label.
                go.GetComponent<Item>().moneytxt.text = hl.list_huoche[index].huowu[m].time.ToString();
            }
        }
        else if (hl.list_huoche[index].state == 1)
        {
            Xinxi_ui._instance.TextShow("当前正在进货中，无法操作");
        }
        else if (hl.list_huoche[index].state == 2)
        {
            Xinxi_ui._instance.TextShow("请先收取当前货物再进行物品的调整");
        }
    }

    public void ShouHuo()
    {
        XinxiShow();
        // The fixed 1000-coin fee is charged first; without it nothing is bought.
        if (!GameManager._instance.Moneychange(-1000))
        {
            xinxi.text += "金币不足";
            return;
        }

        for (int i = 0; i < hl.list_huoche[index].huowu.Count; i++)
        {
            //判断是否足够购买
            if(SetStars(hl.list_huoche[index].huowu[i].id)>0?
                GameManager._instance.Starschange(-SetStars(hl.list_huoche[index].huowu[i].id) * hl.list_huoche[index].huowu[i].time):
                GameManager._instance.Moneychange(-SetMoney(hl.list_huoche[index].huowu[i].id) * hl.list_huoche[index].huowu[i].time))
            {
                if (hl.list_huoche[index].huowu[i].id != 0)
                {
                    if (bg.Bagnum(hl.list_huoche[index].huowu[i].id, hl.list_huoche[index].huowu[i].time, ""))
                    {
                        xinxi.text += "\n";
                        xinxi.text += "购买了" + hl.list_huoche[index].huowu[i].time + "个" + SetName(hl.list_huoche[index].huowu[i].id);

                        // The entry is copied out, changed and stored back in the list.
                        var huowu = hl.list_huoche[index].huowu[i];
                        huowu.money = 0;
                        hl.list_huoche[index].huowu[i] = huowu;
                    }
                    else
                    {
                        xinxi.text += "\n";
                        xinxi.text += "仓库已满！请清理仓库";
                        // Stops at once: the goods already bought stay bought, and the charge for
                        // this item is given back.
                        if (SetStars(hl.list_huoche[index].huowu[i].id) > 0)
                            GameManager._instance.Starschange(SetStars(hl.list_huoche[index].huowu[i].id) * hl.list_huoche[index].huowu[i].time);
                        else
                            GameManager._instance.Moneychange(SetMoney(hl.list_huoche[index].huowu[i].id) * hl.list_huoche[index].huowu[i].time);
                        return;
                    }
                }
            }
            else
            {
                xinxi.text += "\n";
                // The loop goes on with the next entry after this message.
                xinxi.text += "剩余物品因 金币/蓝星不足 无法购买";
            }
        }
    }

    public void XinxiShow()
    {
        obj_xinxi.SetActive(true);
        xinxi.text = "";
    }

    /// <summary>
    /// Unknown ids cost nothing; each helper overwrites iteminfo with its latest lookup.
    /// </summary>
    private float SetMoney(int _id)
    {
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if (iteminfo == null)
        {
            return 0;
        }
        return iteminfo.pifa_money;
    }
    private int SetStars(int _id)
    {
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if (iteminfo == null)
        {
            return 0;
        }
        return iteminfo.lanxing;
    }

    private string SetName(int _id)
    {
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if (iteminfo == null)
        {
            return "未知品";
        }
        return iteminfo.itemname;
    }
}
