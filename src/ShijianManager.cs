/*
 * Runs the random merchant events. Creat pops an Sitem card and appends a Tiaozhan to sjlist; for
 * the two stock-selling merchant types it also adds an ItemMoney1 to stolist, whose id is that
 * card's sjlist index. Intanse opens the detail panel for a card. Choose_true either lays out the
 * merchant's stock as pooled Item cells under cos or settles the warehouse sale, and Choose_false
 * closes the panel. When Sitem removes an expired event, SitemUpdateIndex shifts card indexes and
 * stolist ids so they keep matching sjlist positions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
public class ShijianManager : MonoBehaviour
{
    public static ShijianManager _in;
    public List<ItemMoney1> stolist;
    public DadouManager dm;
    public MoneyYu mu;
    void Awake()
    {
        // Sets the static handle Sitem uses; stolist starts empty on each load.
        _in = this;
        stolist = new List<ItemMoney1>();
    }

    private void SendRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        // Operation code 1 is sent with two keyed parameters; the third OpCustom argument asks for
        // reliable delivery.
        parameters.Add(1, 100);
        parameters.Add(2, "客户端");

        PhotonEngine.Peer.OpCustom(1, parameters, true);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            SendRequest();

        }
    }
    public int id;
    public int state;
    public Transform cos;
    public Animator anim;
    public GameObject Shijian;
    public Text txt_titble;
    public Text txt_base;
    public Text txt_btn1;
    public Text txt_btn2;
    public Text txt_1;
    public Text txt_2;
    public Text txt_anniu;
    public List<A> boothlist;
    public List<BagClass> baglist;
    public Transform obj_cos;
    public List<Tiaozhan> sjlist;
    float time_1;
    float money;
    int itemid;
    int itemnum;
    Sitem sitem;

    /// <summary>
    /// 更新事件按钮文本
    /// </summary>
    public void BtnTxtUpdate()
    {
        // Writes the label one character per line with the live event count, so two events give 事,
        // 件 and 2 on three lines.
        txt_anniu.text = "事\n件\n" + sjlist.Count;
    }
    bool sh;
    /// <summary>
    /// Flips sh and asks UiManager to show the panel if it was hidden, or to hide it if it was
    /// shown.
    /// </summary>
    public void Show()
    {
        UiManager._instance.ShijianShow(!sh);
        sh = !sh;
    }
    public void Creat(int _id)
    {
        GameObject sitemObj;
        sitemObj = LomList._instance.SitemPop();
        // Integer Range excludes the upper bound, so percent is 70–120. Only type 2 keeps it as
        // money; the other types get 1, which is enough because Sitem's countdown ticks only while
        // money is above 0.
        int percent = UnityEngine.Random.Range(70, 121);
        anim.SetBool("Jihuo", true);
        sjlist.Add(new Tiaozhan { id = _id, time = 180,money = _id==2?percent:1});
        if (_id == 0)
        {
            // The card's index is the slot just added, sjlist.Count - 1, and the stolist entry
            // takes the same number as its id.
            sitemObj.GetComponent<Sitem>().Star( _id, sjlist.Count-1, "古董商人","3");
            int num = UnityEngine.Random.Range(1, 6);
            int count = 0;
            int pickid=0;
            stolist.Add(new ItemMoney1 { id= sjlist.Count - 1, itemmoney = new List<ItemMoney>() });
            // Draws 1–5 distinct ids from 109–115, re-rolling any id already in this entry. With
            // seven candidates and at most five picks, a free id always exists.
            for (int i =0; i<num;i++)
            {
                pickid = UnityEngine.Random.Range(109, 116);
                count = stolist[stolist.Count - 1].itemmoney.Where(c => (c.itemid == pickid)).Count();
                while (count > 0)
                {
                    pickid = UnityEngine.Random.Range(109, 116);
                    count = stolist[stolist.Count - 1].itemmoney.Where(c => (c.itemid == pickid)).Count();
                }
                int stock = UnityEngine.Random.Range(1, 21);
                stolist[stolist.Count - 1].itemmoney.Add(new ItemMoney { itemid = ItemTxtinfo._instance.IteminfoDict[pickid].id, gudong = "", money = GameManager._instance.SetPifajia(ItemTxtinfo._instance.IteminfoDict[pickid].id), num = stock });

            }

        }
        else if (_id == 1)
        {
            sitemObj.GetComponent<Sitem>().Star( _id, sjlist.Count-1, "奢侈品商人","3");
            int num = UnityEngine.Random.Range(1, 6);

            int count = 0;
            int pickid=0;
            //这24个是奢侈品类型
            stolist.Add(new ItemMoney1 { id = sjlist.Count - 1, itemmoney = new List<ItemMoney>() });
            for (int i=0; i<num;i++)
            {
                // Ids 63–86 are the 24 ids the comment above refers to, and at most five picks
                // leaves free ids for the re-roll loop.
                pickid = UnityEngine.Random.Range(63,87);
                count = stolist[stolist.Count - 1].itemmoney.Where(c => (c.itemid == pickid)).Count();
                while(count>0)
                {
                    pickid = UnityEngine.Random.Range(63, 87);
                    count= stolist[stolist.Count - 1].itemmoney.Where(c => (c.itemid == pickid)).Count();
                }

                int stock = UnityEngine.Random.Range(1, 21);
                stolist[stolist.Count - 1].itemmoney.Add(new ItemMoney { itemid = ItemTxtinfo._instance.IteminfoDict[pickid].id, gudong = "", money =GameManager._instance.SetPifajia(ItemTxtinfo._instance.IteminfoDict[pickid].id), num = stock });

            }
        }
        else if (_id == 2)
        {
            sitemObj.GetComponent<Sitem>().Star(_id, sjlist.Count-1, "批发商人","3");
        }
        BtnTxtUpdate();
    }

    /// <summary>
    /// 进入详情界面
    /// </summary>
    public void Intanse(Sitem _sitem)
    {
        // Opening a card clears the Jihuo flag set by Creat and resets money. Both buttons are
        // shown again because Choose_true hides the confirm button.
        anim.SetBool("Jihuo", false);
        id = _sitem.id;
        sitem = _sitem;
        money = 0;
        txt_btn1.transform.parent.gameObject.SetActive(true);
        txt_btn2.transform.parent.gameObject.SetActive(true);
        Shijian.SetActive(true);
        if (id == 0)
        {
            txt_titble.text = "古董商人";
            txt_base.text = "今日有一位古董商人路过了你的摊位,他向你展示了他新淘来的古董,你有兴趣么?古董商人: 这可都是好东西,假的?这要看你的运气了,来看看你的手气如何";
            txt_btn1.text = "看也不看";
            txt_btn2.text = "看一眼";
        }
        else if (id == 1)
        {
            txt_titble.text = "奢侈品商人";
            txt_base.text = "今日有一位奢侈品商人路过了你的摊位,他向你展示了他新进货的奢侈品,你有兴趣么?奢侈品商人: 瞧一瞧看一看,上好的物品哦";
            txt_btn1.text = "看也不看";
            txt_btn2.text = "看一眼";
        }
        else if (id==2)
        {
            txt_titble.text = "进货商";
            // Type 2 draws a fresh request each time it is opened: an item from 1–108 and a
            // quantity from 30–149, priced at the event's stored percent.
            itemid = UnityEngine.Random.Range(1, 109);
            itemnum = UnityEngine.Random.Range(30,150);
            txt_base.text = "有一位进货商,想从你这已批发价"+sjlist[sitem.index].money+"%的价格批量进一批"+ItemTxtinfo._instance.IteminfoDict[itemid].itemname+",需求数量:"+itemnum+ "(物品不从摊位上扣,只从仓库里扣)";
            txt_btn1.text = "不卖";
            txt_btn2.text = "卖";
        }
    }
    /// <summary>
    /// 详情界面确定
    /// </summary>
    public void Choose_true()
    {
        // Returns cells left from an earlier opening to the pool. Walking from the last child
        // keeps the loop valid if pushing detaches the child.
        for (int i = cos.childCount-1; i >= 0; i--)
        {
            LomList._instance.HItemPush(cos.GetChild(i).gameObject);
        }
        

        if (id == 0)
        {
            state = 2;
            txt_btn1.text = "取消";
            txt_btn2.transform.parent.gameObject.SetActive(false);
            txt_base.text = "";
            for (int j = 0; j < stolist.Count; j++)
            {
                if (stolist[j].id == sitem.index)
                {
                    // Each stock line becomes a pooled Item. storeindex and storeindex1 record its
                    // stolist row and line, and Sitem lowers storeindex when an earlier row is
                    // removed.
                    for (int i = 0; i < stolist[j].itemmoney.Count; i++)
                    {
                        GameObject use;
                        use = LomList._instance.HItemPop();
                        use.transform.SetParent(cos, false);
                        use.GetComponent<Item>().Initialize(stolist[j].itemmoney[i].itemid, "", 2, i);
                        use.GetComponent<Item>().Dingjia(stolist[j].itemmoney[i].num);
                        use.GetComponent<Item>().storeindex = j;
                        use.GetComponent<Item>().storeindex1 = i;
                    }
                }
            }
        }
        else if (id == 1)
        {
            state = 2;
            txt_btn1.text = "取消";
            txt_btn2.transform.parent.gameObject.SetActive(false);
            txt_base.text = "";
            for (int j = 0; j < stolist.Count; j++)
            {
                if (stolist[j].id == sitem.index)
                {
                    for (int i = 0; i < stolist[j].itemmoney.Count; i++)
                    {
                        GameObject use;
                        use = LomList._instance.HItemPop();
                        use.transform.SetParent(cos, false);
                        use.GetComponent<Item>().Initialize(stolist[j].itemmoney[i].itemid, "", 2, i);
                        use.GetComponent<Item>().Dingjia(stolist[j].itemmoney[i].num);
                        use.GetComponent<Item>().storeindex = j;
                        use.GetComponent<Item>().storeindex1 = i;
                    }
                }
            }
        } else if (id == 2)
        {
            // BagClass is a struct, so when the warehouse has no entry for itemid FirstOrDefault
            // gives num 0 and the sale is refused as short of goods.
            if (BagManager._in.baglist.Where(c=>c.id== itemid).FirstOrDefault().num>= itemnum)
            {
                BagManager._in.Bagnum(itemid,-itemnum,"");
                // Pays wholesale price × percent / 100 × quantity, so a price of 10, a percent of
                // 80 and 50 units add 400.
                GameManager._instance.Moneychange(GameManager._instance.SetPifajia(itemid) * (sjlist[sitem.index].money / 100f)*itemnum,false);
                Tiaozhan tt= sjlist[sitem.index];
                // Time 0 leaves the event to Sitem's countdown, which removes it once a tick takes
                // time below 0.
                tt.time = 0;
                sjlist[sitem.index] = tt;
                Shijian.SetActive(false);
            }
            else
            {
                Xinxi_ui._instance.TextShow("货物不足",3f);
            }
            
        }
    }
    /// <summary>
    /// 详情界面取消
    /// </summary>
    public void Choose_false()
    {
        // Closes without a sale, sets state back to 0 and returns the laid-out cells to the pool.
        // Sitem also calls this when an open cell belongs to expiring stock.
        Shijian.SetActive(false);
        state = 0;
        for (int i = cos.childCount-1; i >= 0; i--)
        {
            LomList._instance.HItemPush(cos.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 索引更新
    /// </summary>
    public void SitemUpdateIndex(int _index)
    {
        // Runs after sjlist.RemoveAt(_index). Every card at child position _index or later in
        // sitemcos loses one from its index, which relies on the child order matching sjlist.
        for (int i = _index; i < LomList._instance.sitemcos.childCount; i++)
        {
            LomList._instance.sitemcos.GetChild(i).GetComponent<Sitem>().index--;

        }
        // Stock entries of later events move down too: removing event 1 of 0, 1 and 2 turns
        // stolist id 2 into 1.
        for (int i = 0; i < stolist.Count; i++)
        {
            ItemMoney1 t = stolist[i];
            if (t.id > _index) t.id--;
            stolist[i] = t;
        }
        BtnTxtUpdate();
    }
}
