/*
 * Sums the per-area daily takings for display and, once a day, turns them into a history record.
 * Show reads ytlist, the last yinlielist entry and the employees' wages. Lishixinxi_Cunchu pays
 * those wages, appends the day, opens a fresh turnover entry and raises lv while the running total
 * reaches the next threshold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数据面板(UiManager.MianBanShow开关)与小镇等级. ytlist[地区]=今日盈利与售出数, yinlielist的最后一个=今日营业额{id金额,num笔数},
/// 每日结算时Lishixinxi_Cunchu付员工工资、把这一天存进历史并按累计盈利提升小镇等级lv(Cangku、RenwuDate按lv解锁).
/// </summary>
public class Mianban : MonoBehaviour
{
    public static List<Yltype> ytlist = new List<Yltype>();    //各地区今日盈利
    public int quyu = 8;                     //地区数量(与BoothManager.boothlist一致)
    public List<Gailv> yinlilist = new List<Gailv>();       //每日盈利{id金额,num售出数}
    public List<Gailv> yinlielist = new List<Gailv>();      //营业额, 最后一个为今日
    public List<List<float>> lsjllist = new List<List<float>>();  //历史记录: 每日Lishixinxi_Cunchu的结果
    public int lv;                           //小镇等级
    public List<float> lvmoney;              //升到lv+1所需累计盈利
    public Text lvtxt;
    public Text jinritxt;
    public Text lishitxt;

    void Awake()
    {
        // ytlist is static, so every wake rebuilds it with one empty entry per area.
        ytlist = new List<Yltype>();
        for (int i = 0; i < quyu; i++)
        {
            ytlist.Add(new Yltype());
        }
        // Keeps at least one turnover entry, because Show and Lishixinxi_Cunchu both read the last
        // one.
        if (yinlielist.Count == 0) yinlielist.Add(new Gailv());
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        Show();
    }
    /// <summary>刷新面板文字</summary>
    public void Show()
    {
        Yltype jr = Jinri();
        // Once lv reaches the end of lvmoney, only the level is shown.
        lvtxt.text = "小镇等级:LV." + lv + (lv < lvmoney.Count ? "\n累计盈利:" + Zongyinli() + "/" + lvmoney[lv] : "");
        jinritxt.text = "今日盈利:" + jr.money + "\n今日售出:" + jr.num + "\n今日营业额:" + yinlielist[yinlielist.Count - 1].id
            + "\n员工工资:" + Gongzi() + "/天";
        string lishi = "";
        // Lists only the last seven days: with 10 records, days 4 to 10 appear.
        for (int i = System.Math.Max(0, lsjllist.Count - 7); i < lsjllist.Count; i++)
        {
            lishi += "第" + (i + 1) + "天  盈利:" + lsjllist[i][0] + "  售出:" + lsjllist[i][1] + "  工资:" + lsjllist[i][2] + "\n";
        }
        lishitxt.text = lishi;
    }
    /// <summary>各地区今日盈利与售出数之和</summary>
    Yltype Jinri()
    {
        Yltype sum = new Yltype();
        for (int i = 0; i < ytlist.Count; i++)
        {
            sum.money += ytlist[i].money;
            sum.num += ytlist[i].num;
        }
        return sum;
    }
    float Zongyinli()
    {
        float sum = 0;
        for (int i = 0; i < yinlilist.Count; i++) sum += yinlilist[i].id;
        return sum;
    }
    float Gongzi()
    {
        float sum = 0;
        YonrenScManager ym = YonrenScManager._in;
        for (int i = 0; i < ym.myyrlist.Count; i++)
        {
            // Vacant slots, whose id is below 0, pay nothing.
            if (ym.myyrlist[i].id >= 0) sum += ym.Gongzi(ym.myyrlist[i]);
        }
        return sum;
    }
    /// <summary>
    /// 每日结算: 返回{今日盈利, 售出数, 员工工资, 营业额, 营业笔数}, 付工资, 存档这一天, 开始新的营业额, 检查小镇升级
    /// </summary>
    public List<float> Lishixinxi_Cunchu()
    {
        Yltype jr = Jinri();
        float gz = Gongzi();
        GameManager._instance.Moneychange(-gz, false);
        Gailv yle = yinlielist[yinlielist.Count - 1];
        List<float> lls = new List<float> { jr.money, jr.num, gz, yle.id, yle.num };
        lsjllist.Add(lls);
        // Profit is stored as an int, so fractions are dropped from the total that Zongyinli sums.
        yinlilist.Add(new Gailv { id = (int)jr.money, num = jr.num });
        yinlielist.Add(new Gailv());
        // This is a loop, so one settlement can pass several levels. With thresholds 5000 and
        // 20000 and a total of 25000, lv goes from 0 to 2.
        while (lv < lvmoney.Count && Zongyinli() >= lvmoney[lv])
        {
            lv++;
            Xinxi_ui._instance.TextShow("小镇等级提升到LV." + lv, 3);
        }
        return lls;
    }
}
