/*
 * Runs a weighted lucky draw. At start it builds a table of item ids with display names and
 * weights, taken from a text asset and from the item price table, and turns the weights into
 * consecutive integer ranges. A draw spends tickets, rolls every result at once, stores each in a
 * ten-entry history and saves. A coroutine then plays a spinning animation and reveals the results
 * one by one, calling Panduan to hand each reward over. Rewards that could not go into the bag
 * stay in the history marked unclaimed until Lingqu claims them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Choujiang : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// 0 when idle, 1 while a draw plays, 2 once Panduan has handled the shown result; Lingqu
    /// refuses unless it is 0.
    /// </summary>
    public int state;
    /// <summary>
    /// Holds the raw roll first, then the item id that the roll falls on.
    /// </summary>
    public int itemid;
    public int itemnum;
    /// <summary>
    /// Draw tickets owned; ButtonDown spends them and Update shows them every frame.
    /// </summary>
    public int cjjuan;
    public List<Text> txtlist;
    /// <summary>
    /// Which entry of txtlist scrolls in next during a ten-draw reveal; it wraps back to 0 after
    /// the last one.
    /// </summary>
    int index = 1;
    /// <summary>
    /// Opening color tag chosen by TxtColor; every caller shares it, so TxtColor must run right
    /// before each string is built.
    /// </summary>
    string color1;
    string color2 = "</color>";
    /// <summary>
    /// Suffix for the current roll: "*n" for bag items, ":n" for rolled resource amounts, and empty
    /// otherwise.
    /// </summary>
    string numtxt;//数量注释
    public Diaopai dp;
    /// <summary>
    /// Parent of the ten history rows; record i is shown in child 9 - i.
    /// </summary>
    public Transform cos;
    public GameObject Jilu;
    public TextAsset ChoujiangitemText;//抽奖概率文档
    private List<typegailv> gailvlist;//概率组
    /// <summary>
    /// Each record reuses ItemMoney: money is 1 while unclaimed and 0 once claimed, and gudong
    /// holds the amount suffix rather than the name.
    /// </summary>
    public List<ItemMoney> cjjllist;//抽奖记录

    /// <summary>
    /// Maps item id to display name (gudong) and draw weight (money); being static, it is shared by
    /// every instance and cleared on each load.
    /// </summary>
    public static Dictionary<int, ItemMoney> IteminfoDict = new Dictionary<int, ItemMoney>();
    public Text txt_cjjuan;

    Items iteminfo;
    void Start()
    {
        // The table must exist before Gailvlist turns it into ranges.
        InitItemInfoDict();
        Gailvlist();
        cjjllist = new List<ItemMoney>();
        gameObject.SetActive(false);
    }
    private void Update()
    {
        txt_cjjuan.text = "X" + cjjuan;
    }
    void InitItemInfoDict()
    {
        // Each line is id,name,weight; lines starting with '/' and lines that are just "\r" are
        // skipped.
        string[] lines = ChoujiangitemText.text.Split('\n');
        IteminfoDict.Clear();
        for (int i = 0; i < lines.Length; i++)
        {
            string strLine = lines[i];
            if (strLine.Substring(0, 1) == "/" || strLine == "\r")
            {
                continue;
            }
            string[] cols = strLine.Split(',');
            ItemMoney item = new ItemMoney();
            item.itemid = int.Parse(cols[0]);
            // A line whose name or weight can't be read, or whose id is already present, throws
            // inside this try; it is logged by id and left out.
            try
            {
                item.gudong = cols[1];
                item.money = float.Parse(cols[2]);
                IteminfoDict.Add(item.itemid, item);
            }
            catch
            {
                Debug.Log(item.itemid);
            }
        }
        // Then adds one entry per item of the price table, read by keys 1 to Count and weighted by
        // pifa_money so cheaper items come up more often: 50 gives weight 40, 800 gives 10, and
        // anything above 5000 gives 1.
        for (int i = 1; i <= ItemTxtinfo._instance.IteminfoDict.Count; i++)//自动计算的表
        {
            ItemMoney item = new ItemMoney();
            item.itemid = ItemTxtinfo._instance.IteminfoDict[i].id;
            item.gudong = ItemTxtinfo._instance.IteminfoDict[i].itemname;
            if (ItemTxtinfo._instance.IteminfoDict[i].pifa_money <= 10)
            {
                item.money = 100;
            }
            else if (ItemTxtinfo._instance.IteminfoDict[i].pifa_money <= 100)
            {
                item.money = 40;
            }
            else if (ItemTxtinfo._instance.IteminfoDict[i].pifa_money <= 500)
            {
                item.money = 20;
            }
            else if (ItemTxtinfo._instance.IteminfoDict[i].pifa_money <= 1000)
            {
                item.money = 10;
            }
            else if (ItemTxtinfo._instance.IteminfoDict[i].pifa_money <= 5000)
            {
                item.money = 5;
            }
            else
            {
                item.money = 1;
            }
            IteminfoDict.Add(ItemTxtinfo._instance.IteminfoDict[i].id, item);

        }

    }
    void Gailvlist()//概率组
    {
        // Builds half-open ranges [min, max) laid end to end, each ten times its weight wide,
        // reading keys 1 to Count. Weights 100 then 40 give [0,1000) and [1000,1400), so the first
        // is picked 1000 times in 1400.
        int min = 0;
        gailvlist = new List<typegailv>();
        for (int i = 1; i <= IteminfoDict.Count; i++)
        {
            gailvlist.Add(new typegailv { typeid = IteminfoDict[i].itemid, min = min, max = (int)(min + IteminfoDict[i].money * 10) });
            min += (int)(IteminfoDict[i].money * 10);
        }
    }
    public void CjjlShow()//抽奖记录
    {
        Jilu.SetActive(true);
        // Newer records land lower in the child order: with 3 records, record 0 goes to child 9
        // and record 2 to child 7; unused children are hidden.
        for (int i = 0; i < 10; i++)
        {
            if (i < cjjllist.Count)
            {
                cos.GetChild(9 - i).gameObject.SetActive(true);
                TxtColor(cjjllist[i].itemid);
                // The name from the table plus the stored amount suffix, in the rarity color.
                cos.GetChild(9 - i).GetChild(0).GetComponent<Text>().text = color1 + IteminfoDict[cjjllist[i].itemid].gudong + cjjllist[i].gudong + color2;
                // The second child marks a reward that is still unclaimed.
                cos.GetChild(9 - i).GetChild(1).gameObject.SetActive(cjjllist[i].money == 1);//判断是否领取
            }
            else
            {
                cos.GetChild(9 - i).gameObject.SetActive(false);
            }
        }

    }
    public void Lingqu(int _index)//领取
    {
        // state must be 0, so nothing is claimed while a draw is being revealed.
        if (state != 0)
        {
            Xinxi_ui._instance.TextShow("正在抽奖中,无法领取", 3);
            return;
        }
        // Id bands decide the reward: below 116 goes to the bag; 116-120 adds to kladd and 121-125
        // to rladd; 126-145 pays money; 146 and up pays stars. Fixed amounts come from the digits
        // in the item name, while ids 125, 140-145 and 162 up use the rolled num.
        if(cjjllist[_index].itemid<116)
        {
            // Only a successful bag insert marks the record claimed; otherwise it stays claimable.
            if (BagManager._in.Bagnum(cjjllist[_index].itemid, cjjllist[_index].num, ""))
            {
                ItemMoney itemmoney = cjjllist[_index];
                itemmoney.money = 0;
                cjjllist[_index] = itemmoney;
            }
            else
            {
                Xinxi_ui._instance.TextShow("背包已满!物品已暂时放入抽奖记录里,抽奖记录只存在十条,请及时领取", 3);
            }
        }
        else if (cjjllist[_index].itemid < 126)
        {
            if (cjjllist[_index].itemid < 121)
            {
                // The regex strips every non-digit, so all digits in the name join into one
                // number; a name ending in 500 gives 500.
                string numstr0 = Regex.Replace(IteminfoDict[cjjllist[_index].itemid].gudong, "[^0-9]+", "");

                GameManager._instance.kladd += int.Parse(numstr0);
            }
            else
            {
                string numstr1 = Regex.Replace(IteminfoDict[cjjllist[_index].itemid].gudong, "[^0-9]+", "");

                GameManager._instance.rladd += cjjllist[_index].itemid == 125 ? cjjllist[_index].num : int.Parse(numstr1);
            }
            ItemMoney itemmoney = cjjllist[_index];
            itemmoney.money = 0;
            cjjllist[_index] = itemmoney;
        }
        else if (cjjllist[_index].itemid < 146)
        {
            if (cjjllist[_index].itemid < 140)
            {
                string numstr1 = Regex.Replace(IteminfoDict[cjjllist[_index].itemid].gudong, "[^0-9]+", "");

                GameManager._instance.Moneychange(int.Parse(numstr1) );

            }
            else
            {
                GameManager._instance.Moneychange(cjjllist[_index].num);


            }
            ItemMoney itemmoney = cjjllist[_index];
            itemmoney.money = 0;
            cjjllist[_index] = itemmoney;
        }
        else
        {
            if (cjjllist[_index].itemid < 162)
            {
                string numstr1 = Regex.Replace(IteminfoDict[cjjllist[_index].itemid].gudong, "[^0-9]+", "");

                GameManager._instance.Starschange(int.Parse(numstr1) );

            }
            else
            {
                GameManager._instance.Starschange(cjjllist[_index].num );


            }
            ItemMoney itemmoney = cjjllist[_index];
            itemmoney.money = 0;
            cjjllist[_index] = itemmoney;
        }
        // Redraws the open history so the unclaimed mark updates.
        if (Jilu.activeInHierarchy)
        {
            CjjlShow();
        }
    }
    public void ButtonDown(int _num)//抽奖
    {
       
        // When short of tickets, offer the missing ones at 1000 each (3 owned for a ten-draw costs
        // 7000) and draw nothing now.
        if(cjjuan<_num)
        {
            ChooseManager._instance.Show("花费<color=red>$" + 1000*(_num - cjjuan)+"</color>购买"+( _num - cjjuan)+"张抽奖券?",4, _num - cjjuan, "信息");
            return;
        }
        // Tickets are taken first. state becomes 1 after ButtonDown1 starts the coroutine, which
        // at that point is still paused at its first wait.
        cjjuan -= _num;
        ButtonDown1(_num);
        state = 1;


    }
    public void ButtonDown1(int _num)//抽奖
    {
        // Puts the two reveal texts back at their start spots, one at the center and one 40 above,
        // ready to scroll down.
        txtlist[0].transform.localPosition = new Vector2(0, 0);
        txtlist[1].transform.localPosition = new Vector2(0, 40);
        anim.SetBool("Cj", true);
        anim.SetFloat("Speed", 1);
        // Started by name so the string form of StartCoroutine can pass the count. It runs to its
        // first wait and returns, so every result below is rolled before any is shown.
        StartCoroutine("Choujiang1", _num);
        for (int i = 0; i < _num; i++)
        {
            itemnum = 1;//每次重置物品数量为1
            numtxt = "";//每次重置
            // Integer Random.Range excludes the top, so the roll lies in [0, total) across all the
            // ranges.
            itemid = Random.Range(0, gailvlist[gailvlist.Count - 1].max);
            int left;//最左
            int right;//最右
            left = 0;
            right = gailvlist.Count - 1;
            //常量二分查找法
            do
            {
                // Binary search for the last range whose min is at or below the roll; left always
                // points at such a range. With ranges starting at 0, 1000 and 1400 and a roll of
                // 1200, the middle (1) has min 1000, so left becomes 1, the gap is 1 and the loop
                // ends.
                if (itemid >= gailvlist[((right - left) / 2) + left].min)
                {
                    left = ((right - left) / 2) + left;
                }
                else
                {
                    right = ((right - left) / 2) + left;
                }
            } while (right - left > 1);//间隔为1时退出查找
            // right is checked last because the loop never tests the starting right: a roll of
            // 1500 ends with left 1 and right 2, and 1500 >= 1400 picks 2.
            itemid = (int)gailvlist[itemid >= gailvlist[right].min ? right : left].typeid;

            //通过小于那个物品的数组来判断是否为时装/资源/特殊物品
            if (itemid < 116)//时装
            {
                // Bag item counts shrink with price: up to 100 when pifa_money is 10 or less, then
                // 15, 4, 2, and exactly 1 above 1000.
                if (ItemTxtinfo._instance.IteminfoDict[itemid].pifa_money <= 10)
                {
                    itemnum = Random.Range(1, 101);
                }
                else if (ItemTxtinfo._instance.IteminfoDict[itemid].pifa_money <= 100)
                {
                    itemnum = Random.Range(1, 16);
                }
                else if (ItemTxtinfo._instance.IteminfoDict[itemid].pifa_money <= 500)
                {
                    itemnum = Random.Range(1, 5);
                }
                else if (ItemTxtinfo._instance.IteminfoDict[itemid].pifa_money <= 1000)
                {
                    itemnum = Random.Range(1, 3);
                }
                else//物品单价大于1000固定数量为1
                {
                    itemnum = 1;
                }
                numtxt = "*" + itemnum;
            }
            else//资源/特殊物品
            {
                switch (itemid)//这里如果不进行判断，会导致抽奖记录与实际返回物品不符
                {
                    // Only these ids roll an amount, with the top excluded (125 gives 1 to 20).
                    // Other ids keep count 1 and an empty suffix, and are paid from the digits in
                    // their name.
                    case 125:
                        {
                            itemnum = Random.Range(1, 21);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 140:
                        {
                            itemnum = Random.Range(100, 501);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 141:
                        {
                            itemnum = Random.Range(100, 1001);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 142:
                        {
                            itemnum = Random.Range(100, 1501);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 143:
                        {
                            itemnum = Random.Range(100, 2001);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 144:
                        {
                            itemnum = Random.Range(100, 5001);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 145:
                        {
                            itemnum = Random.Range(100, 10001);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 162:
                        {
                            itemnum = Random.Range(1, 6);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 163:
                        {
                            itemnum = Random.Range(1, 11);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 164:
                        {
                            itemnum = Random.Range(1, 16);
                            numtxt = ":" + itemnum;
                        }
                        break;
                    case 165:
                        {
                            itemnum = Random.Range(1, 21);
                            numtxt = ":" + itemnum;
                        }
                        break;
                }
            }
            // The history keeps the ten newest records and drops the oldest, claimed or not.
            if (cjjllist.Count >= 10)
            {
                cjjllist.RemoveAt(0);
            }
            // money 1 marks the record unclaimed until Panduan or Lingqu pays it out.
            cjjllist.Add(new ItemMoney { itemid = itemid, num = itemnum, money = 1, gudong = numtxt });
        }
        // Saved right after rolling, before the animation shows anything.
        SaveGame._instance.SavesGame();

    }
    IEnumerator Choujiang1(int count)
    {
        int num = 0;
        int itemid1 = 0;
        // Spins for 60 ticks of 0.1 s real time, about 6 s, showing random names while the speed
        // climbs 0.05 per tick, from 1 to 4.
        while (num < 60)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            // The upper bound is exclusive, so the key equal to Count is never shown while
            // spinning.
            itemid1 = Random.Range(1, IteminfoDict.Count);
            TxtColor(itemid1);
            txtlist[0].text = color1 + IteminfoDict[itemid1].gudong + color2;
            num += 1;
            anim.SetFloat("Speed", anim.GetFloat("Speed") + 0.05f);
        }
        anim.SetBool("Cj", false);
        // Reveals from the newest record down; a single draw breaks after the first, which is its
        // own result.
        for (int i = cjjllist.Count - 1; i >= 0; i--)
        {
            // Reset on each pass so the WaitUntil below waits for this record's Panduan.
            state = 1;
            // In a ten-draw the newest record, index 9, is shown first in place as number 10;
            // records 8 down to 0 then scroll in every 1.5 s, numbered i+1.
            if (i < 9 && count == 10)
            {
                yield return new WaitForSecondsRealtime(1.5f);
                UiManager._instance.UIMove(txtlist[index].gameObject, txtlist[index].transform.parent.transform.TransformPoint(new Vector2(0, 0)), 1.5f, true);
                TxtColor(cjjllist[i].itemid);
                txtlist[index].text = (i + 1) + "、" + color1 + IteminfoDict[cjjllist[i].itemid].gudong + cjjllist[i].gudong + color2;
                index += 1;
                if (index > txtlist.Count - 1)
                {
                    index = 0;
                }
                // The next text in the cycle slides down 40 from its spot, and OnMoveEnd puts it
                // back up afterwards.
                iTween.MoveTo(txtlist[index].gameObject, iTween.Hash("position", txtlist[index].transform.parent.transform.TransformPoint(new Vector2(0, -40)), "time", 1.4f, "oncomplete", "OnMoveEnd", "onCompleteTarget", gameObject, "EaseType", "linear"));
            }
            else
            {
                TxtColor(cjjllist[i].itemid);
                txtlist[0].text = count == 10 ? (10 + "、" + color1 + IteminfoDict[cjjllist[i].itemid].gudong + cjjllist[i].gudong + color2) : (color1 + IteminfoDict[cjjllist[i].itemid].gudong + cjjllist[i].gudong + color2);
            }

            Panduan(i);
            // Panduan sets state to 2 in every branch, so this resumes on the next frame.
            yield return new WaitUntil(() => state == 2);
            if (count == 1) break;

        }

        // Back to idle, which lets Lingqu claim again.
        state = 0;
        StopAllCoroutines();
    }
    public void Panduan(int _index)//抽奖结果判断
    {
        // Same id bands as Lingqu, but state is set to 2 so the reveal loop goes on even when a
        // full bag leaves the item unclaimed.
        if (cjjllist[_index].itemid < 116)
        {
            state = 2;
            if (BagManager._in.Bagnum(cjjllist[_index].itemid, cjjllist[_index].num, ""))
            {
                ItemMoney itemmoney = cjjllist[_index];
                itemmoney.money = 0;
                cjjllist[_index] = itemmoney;
            }
            else
            {
                Xinxi_ui._instance.TextShow("背包已满!物品已暂时放入抽奖记录里,抽奖记录只存在十条,请及时领取", 3);
            }
        }
        else if (cjjllist[_index].itemid < 126)
        {
            // The amount is parsed from the name, as in Lingqu; 125 pays its rolled amount in num.
            string numstr1 = Regex.Replace(IteminfoDict[cjjllist[_index].itemid].gudong, "[^0-9]+", "");
            if (cjjllist[_index].itemid < 121)
            {
                GameManager._instance.kladd += int.Parse(numstr1);
                ItemMoney itemmoney = cjjllist[_index];
                itemmoney.money = 0;
                cjjllist[_index] = itemmoney;
            }
            else
            {
                GameManager._instance.rladd += cjjllist[_index].itemid == 125 ? cjjllist[_index].num : int.Parse(numstr1);
                ItemMoney itemmoney = cjjllist[_index];
                itemmoney.money = 0;
                cjjllist[_index] = itemmoney;
            }
             state = 2;
        }
        else if (cjjllist[_index].itemid < 146)
        {
            state = 2;
            if (cjjllist[_index].itemid < 140)
            {
                string numstr1 = Regex.Replace(IteminfoDict[cjjllist[_index].itemid].gudong, "[^0-9]+", "");

                GameManager._instance.Moneychange(int.Parse(numstr1) );

            }
            else
            {
                GameManager._instance.Moneychange(cjjllist[_index].num );


            }
            ItemMoney itemmoney = cjjllist[_index];
            itemmoney.money = 0;
            cjjllist[_index] = itemmoney;
        }
        else
        {
            state = 2;
            if (cjjllist[_index].itemid < 162)
            {
                string numstr1 = Regex.Replace(IteminfoDict[cjjllist[_index].itemid].gudong, "[^0-9]+", "");

                GameManager._instance.Starschange(int.Parse(numstr1) );

            }
            else
            {
                GameManager._instance.Starschange(cjjllist[_index].num );


            }
            ItemMoney itemmoney = cjjllist[_index];
            itemmoney.money = 0;
            cjjllist[_index] = itemmoney;
        }
        if (Jilu.activeInHierarchy)
        {
            CjjlShow();
        }
    }
    void OnMoveEnd()//移动结束
    {
        // Returns the text at the current index to 40 above center so it can scroll in again.
        txtlist[index].transform.localPosition = new Vector2(0, 40);

    }
    void TxtColor(int _id)//文本颜色变化
    {
        // A lower weight means a rarer item: weight 10 or less is orange, up to 20 blue, and
        // anything else white. An item with pifa_money 800 gets weight 10 and shows orange.
        if (IteminfoDict[_id].money <= 10)
        {
            color1 = "<color=orange>";
        }
        else if (IteminfoDict[_id].money <= 20)
        {
            color1 = "<color=blue>";
        }
        else
        {
            color1 = "<color=white>";
        }
    }
}
