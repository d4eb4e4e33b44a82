/*
 * Drives the settlement panel shown at the end of a day or a challenge. Show(0) totals the day's
 * sales from Mianban.ytlist and zeroes those tallies. It then applies each booth's rent to the
 * money, flags bankruptcy at zero or less, reweights market items with Itemchange and restarts the
 * booths. Show(1) and Show(2) pause time to display a challenge result. The private state that
 * Show sets decides what Sleep does next: restart through GameCq, schedule Yanchi, or reload the
 * save for another challenge attempt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Meirijiesuan : MonoBehaviour
{
    public Text Titiletxt;
    public Text yinglitxt;
    public Text shouetxt;
    public Text pochantxt;
    public Text boothtxt;
    public Text myboothtxt;
    public Text yrmoenytxt;
    public Text btntxt;
    public GameObject btn;
    public Mianban mb;
    public BoothShichang bs;
    public BoothManager bm;
    public Shezhi sz;

    public MapManager mpm;
    public VehicleItem vi;

    /// <summary>
    /// Both totals are rebuilt from zero on each Show(0).
    /// </summary>
    private float yinli = 0;
    private int shoue = 0;

    /// <summary>
    /// Set by Show to -1 for bankrupt, 0 for a normal day, 1 for a challenge won and 2 for a
    /// challenge lost; Sleep and GameCq branch on it.
    /// </summary>
    private int state = 0;
    /// <summary>
    /// _state = 0 settles the day. 1 and 2 blank the summary lines and show a challenge win or loss.
    /// </summary>
    public void Show(int _state =0)
    {
        gameObject.SetActive(true);
        if (_state == 0)
        {
            btn.SetActive(false);
            yinli = 0;
            shoue = 0;
            state = 0;
            for (int i = 0; i < Mianban.ytlist.Count; i++)
            {
                yinli += Mianban.ytlist[i].money;
                shoue += Mianban.ytlist[i].num;
            }
            // Element 2 is displayed as the wage total, so Lishixinxi_Cunchu must return at least
            // three values.
            List<float> lls = mb.Lishixinxi_Cunchu();
            btntxt.text = "睡觉";
            Titiletxt.text = "今日结算";
            yinglitxt.text = "物品出售总盈利:$ " + yinli;
            shouetxt.text = "总销售数:" +  shoue;
            yrmoenytxt.text = "员工工资:" + lls[2];
            // The tallies are reset only after they are summed and displayed, so the next day
            // counts from zero.
            for (int i = 0; i < Mianban.ytlist.Count; i++)
            {
                Mianban.ytlist[i] = new Yltype() { money = 0, num = 0 };
            }
            // Rent is zumoney at index id − 1, so booth ids start at 1, and it is scaled by
            // beishu. State 1 pays the rent and state 3 receives it; other states cost nothing.
            // Example: id 2, zumoney[1] = 50, beishu 2 and state 1 give −100.
            for (int i = 0; i < bs.Myboothlist.Count; i++)
            {
                if (bs.Myboothlist[i].state == 1)
                {
                    GameManager._instance.Moneychange(-bs.bimlist[bs.Myboothlist[i].type].zumoney[bs.Myboothlist[i].id - 1] * GameManager._instance.beishu, false);
                }
                else if (bs.Myboothlist[i].state == 3)
                {
                    GameManager._instance.Moneychange(bs.bimlist[bs.Myboothlist[i].type].zumoney[bs.Myboothlist[i].id - 1] * GameManager._instance.beishu, false);
                }
            }
            // Checked after rent is applied, so rent alone can cause bankruptcy.
            if (GameManager._instance.money <= 0)
            {
                state = -1;
                pochantxt.text = "破产！";
                btntxt.text = "确定";
            }
            // Runs even after bankruptcy, before the booths are ended and restarted.
            Itemchange();
            GameManager._instance.Boothend();
            GameManager._instance.BoothStart();
        }
        else 
        {
            btn.SetActive(true);
            // Time is paused for the result; GameCq and Sleep both set timeScale back to 1.
            Time.timeScale = 0;
            Titiletxt.text = "";
            yinglitxt.text = "";
            shouetxt.text = "";
            boothtxt.text = "";
            myboothtxt.text = "";
            yrmoenytxt.text = "";
            if (_state == 1)
            {
                Titiletxt.text = "挑战成功！";
                btntxt.text = "继续挑战";
                state = 1;
            }
            else if (_state == 2)
            {
                Titiletxt.text = "挑战失败！";
                btntxt.text = "重新挑战";
                state = 2;
            }
        }
    }

    /// <summary>
    /// After a won challenge, this reloads save slot -1, sets difficulty 1, sets tiaozhanstate to
    /// one past the saved Tiaozhan value and saves. It reloads scene 0 in every state.
    /// </summary>
    public void GameCq()
    {
        Time.timeScale = 1;
        if (state == 1)
        {
            SaveGame._instance.LoadGame(-1);
            GameManager._instance.difficulty = 1;
            GameManager._instance.tiaozhanstate = SaveGame._instance.Tiaozhan() + 1;
            SaveGame._instance.SavesGame();
        }
        SceneManager.LoadScene(0);
        GC.Collect();
    }

    /// <summary>
    /// Branches on the state set by the last Show. The countdown and refresh after the branches run
    /// for every state, including -1, where GameCq has already requested scene 0.
    /// </summary>
    public void Sleep()
    {
        if (state == -1)
        {
            GameCq();
        }
        else if (state == 0)
        {
            // Yanchi runs after 3 seconds of scaled time.
            Invoke("Yanchi", 3);
            gameObject.SetActive(false);
        }
        else if (state == 1)
        {
            gameObject.SetActive(false);
            SaveGame._instance.LoadGame(-1);
            GameManager._instance.difficulty = 1;
            GameManager._instance.tiaozhanstate = SaveGame._instance.Tiaozhan() + 1;
            SaveGame._instance.SavesGame();
            UiManager._instance.TiaozhanShow(false);
            GameManager._instance.moneytxt.text = GameManager._instance.money.ToString();
        }
        else if (state == 2)
        {
            gameObject.SetActive(false);
            SaveGame._instance.LoadGame(-1);
            GameManager._instance.difficulty = 1;
            // A lost challenge keeps the saved challenge level instead of advancing it, and
            // nothing is saved.
            GameManager._instance.tiaozhanstate = SaveGame._instance.Tiaozhan();
            UiManager._instance.TiaozhanShow(false);
            GameManager._instance.moneytxt.text = GameManager._instance.money.ToString();
        }
        for (int i = 0; i < GuanggaoManager._in.state.Count; i++)
        {
            if (GuanggaoManager._in.state[i] > 0)
            {
                // Each call takes one unit off every active entry's time. At 0 or below, the entry
                // is switched off and its state cleared.
                GuanggaoManager._in.time[i] -= 1;
                if (GuanggaoManager._in.time[i] <= 0)
                {
                    GuanggaoManager._in.OFF(i);
                    GuanggaoManager._in.state[i] = 0;
                }
            }
        }
        YonrenScManager._in.Shuax1();
        GuanggaoManager._in.GG();
        Loading._in.gameObject.SetActive(true);
        Time.timeScale = 1;
   
   
    }

    /// <summary>
    /// Sets the clock to 5:59 before TiJiesuan, then saves.
    /// </summary>
    public void Yanchi()
    {
        UiManager._instance.hours = 5;
        UiManager._instance.minutes = 59;
        UiManager._instance.TiJiesuan();
        SaveGame._instance.SavesGame();
    }

    /// <summary>
    /// Moves each item whose itemAddDic count exceeds 5 into itemAddDic1 with a zeroed Leimoney;
    /// keys already present in itemAddDic1 stay in itemAddDic. Then, for each tracked item with
    /// money above 0, it recomputes stars as that item's share and stores a multiplier in
    /// itemAdditionDic.
    /// </summary>
    public void Itemchange()
    {
        // Keys are collected first and removed afterwards, because a Dictionary cannot be modified
        // while its Keys are being enumerated.
        List<int> keys = new List<int>();
        foreach (int key in ShichangManager._in.itemAddDic.Keys)
        {
            if (ShichangManager._in.itemAddDic[key] > 5)
            {
                if (!ShichangManager._in.itemAddDic1.ContainsKey(key))
                {
                    ShichangManager._in.itemAddDic1.Add(key, new Leimoney() { stars = 0, money = 0 });
                    keys.Add(key);
                }
            }
        }
        for (int i = 0; i < keys.Count; i++)
        {
            ShichangManager._in.itemAddDic.Remove(keys[i]);
        }
        // zongshu is the combined weight of all tracked items, where each item's weight is its
        // gailv plus its integer num from itemAdditionDic when it has one.
        int zongshu = 0;
        keys.Clear();
        foreach (int key in ShichangManager._in.itemAddDic1.Keys)
        {
            zongshu += ItemTxtinfo._instance.GetItemInfoById(key).gailv + (ShichangManager._in.itemAdditionDic.ContainsKey(key) ?ShichangManager._in.itemAdditionDic[key].num:0);
        }
        foreach (int key in ShichangManager._in.itemAddDic1.Keys)
        {
            // The keys are copied into a list because the loop below assigns to itemAddDic1
            // entries, which would invalidate an enumeration over its Keys.
            keys.Add(key);
        }
        for (int i = 0; i < keys.Count; i++)
        {
            if (ShichangManager._in.itemAddDic1[keys[i]].money > 0)
            {
                // stars = (weight / zongshu) × Zongliuliang(type) × 9, truncated to int. Example:
                // weight 20 of zongshu 100 with Zongliuliang 60 gives 0.2 × 60 × 9 = 108.
                ShichangManager._in.itemAddDic1[keys[i]] = new Leimoney() { money = ShichangManager._in.itemAddDic1[keys[i]].money, stars = (int)(((float)(ItemTxtinfo._instance.GetItemInfoById(keys[i]).gailv + (ShichangManager._in.itemAdditionDic.ContainsKey(keys[i]) ? ShichangManager._in.itemAdditionDic[keys[i]].num : 0)) / zongshu) * Zongliuliang(GameManager._instance.SetType(keys[i])) * 9) };

                float cha = ShichangManager._in.itemAddDic1[keys[i]].stars - ShichangManager._in.itemAddDic1[keys[i]].money;
                // When money is below stars, cha = 2 × shortfall / max(stars, 1); for example,
                // stars 108 and money 54 give 1.0.
                if (cha > 0)
                {
                    cha = (cha / Mathf.Max(ShichangManager._in.itemAddDic1[keys[i]].stars, 1))  * 2;
                }
                else if (cha == 0)
                {
                    // Equal money and stars give a neutral multiplier of 1.
                    cha = 1;
                }
                else 
                {
                    // When money exceeds stars, the excess, clamped to 1 .. stars × 2.9, gives
                    // 1 + 0.5 × excess / max(stars, 1), e.g. 1.25 for 162 against 108 stars.
                    cha = 1 - (Mathf.Clamp(-cha,1,ShichangManager._in.itemAddDic1[keys[i]].stars*2.9f) / Mathf.Max(ShichangManager._in.itemAddDic1[keys[i]].stars, 1)) * -0.5f;
                }
                // num holds cha truncated to int, so 1.25 becomes 1. That num is what the next
                // Itemchange adds to the item's weight, while money keeps the fractional value.
                if (ShichangManager._in.itemAdditionDic.ContainsKey(keys[i]))
                {
                    ShichangManager._in.itemAdditionDic[keys[i]] = new Yltype() { money = cha, num = (int)cha };
                }
                else 
                {
                    ShichangManager._in.itemAdditionDic.Add(keys[i], new Yltype() { money = cha, num = (int)cha });
                }
            }
        }
    }

    /// <summary>
    /// Returns rlllist × kllist × the category's weight divided by the sum of all weights,
    /// truncated to int; _type is 1-based. Example: 10 × 2 × (3 / 10) = 6.
    /// </summary>
    private float Zongliuliang(int _type)
    {
        return (int)(UiManager._instance.rlllist * GameManager._instance.kllist * (GameManager._instance.itemtypegailvlist1[_type - 1] / Kliu(0)));
    }

    /// <summary>
    /// Returns the sum of every itemtypegailvlist1 entry.
    /// </summary>
    private float Kliu(int _bmtype)
    {
        float sum = 0;
        for (int i = 0; i < GameManager._instance.itemtypegailvlist1.Length; i++)
        {
            sum += GameManager._instance.itemtypegailvlist1[i];
        }
        return sum;
    }
}
