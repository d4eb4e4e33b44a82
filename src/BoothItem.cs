/*
 * One row of the booth market: Setid derives capacity and prices from a booth size id and shows
 * its state, and Choose makes it the only highlighted row and hands it to BoothShichang.
 */
using UnityEngine;
using UnityEngine.UI;
public class BoothItem : MonoBehaviour
{
    public int boothid;
    public Text voluemTxt;
    public Text zumoneyTxt;
    public Text buymoneyTxt;
    public Text stateTxt;

    public float zumoney;
    public float buymoney;
    public int voluem;

    public int state;

    public GameObject chooseimg;
    public BoothShichang bs;
    public BoothManager bm;
    public void Setid(int id,int st = 0)
    {
        
        boothid = id;
        state = st;
        // Capacity is 6 cells per size step, so id 3 gives 18; ids outside 1 to 5 keep the
        // previous value.
        switch (id)
        {
            case 1:
                voluem = 6;
                break;
            case 2:
                voluem = 12;
                break;
            case 3:
                voluem = 18;
                break;
            case 4:
                voluem = 24;
                break;
            case 5:
                voluem = 30;
                break;
        }
        // Prices come from the entry for the booth manager's current type at index id-1, scaled by
        // beishu.
        zumoney = bs.bimlist[bm.type].zumoney[id - 1]*GameManager._instance.beishu;
        buymoney = bs.bimlist[bm.type].buymoney[id - 1]* GameManager._instance.beishu;
        voluemTxt.text = "规格:      " + voluem + "格";
        zumoneyTxt.text = "每日租金: $" + zumoney;
        buymoneyTxt.text = "购买价格: $" + buymoney;
        // States 1 to 3 each get a label; 0 clears it and other values leave it unchanged.
        if(st == 0)
        {
            stateTxt.text = "";
        }else if (st == 1)
        {
            stateTxt.text = "已租赁";
        }else if (st == 2)
        {
            stateTxt.text = "已购买";
        }else if (st == 3)
        {
            stateTxt.text = "已出租";
        }
    }
    public void Choose()
    {
        for (int i = 0; i < bs.boothitemcos.childCount; i++)
        {
            bs.boothitemcos.GetChild(i).GetComponent<BoothItem>().chooseimg.SetActive(false);
        }
        bs.bi = this;
        bs.TextShow();
        chooseimg.SetActive(true);
    }
}
