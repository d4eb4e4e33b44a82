/*
 * Generates job candidates, hires them into reusable employee slots and fires them again. Hiring
 * and firing keep the Vitem, its vitemlist row and this manager's lists matched. Show redraws the
 * rows and the head count whenever the panel opens or the lists change. Setshux and Gailv1 serve
 * other callers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 人才市场(UiManager.RencaiSc面板): yrlist候选人(新游戏和每晚刷新), myyrlist已雇用员工, 下标就是Vitem.yongrenid
/// (解雇后留下id&lt;0的空位, 其它员工的下标不变). nengli[物品种类-1]每点让该类售价+5%, 每点每天工资gongzi.
/// 招聘: VitemXinxi.Guyon打开面板 -> Xuanze(i)选人 -> Diaopai.Star(0) -> Diaopai.BtnDown -> OnGuyon1.
/// </summary>
public class YonrenScManager : MonoBehaviour
{
    public static YonrenScManager _in;
    public static string[] leixing = { "日常用品", "蔬菜", "家电", "奢侈品", "书籍", "玩具", "古董" };
    public List<yritem> yrlist = new List<yritem>();      //候选人
    public List<yritem> myyrlist = new List<yritem>();    //已雇用
    public int num = 3;                 //候选人数量
    public float gongzi = 10;           //每点能力每天的工资
    public int xuanze = -1;             //选中的候选人
    public Transform yrcos;             //候选人行(每行一个Text)
    public Text myyrtxt;                //已雇用人数
    public Diaopai dp;

    void Awake()
    {
        _in = this;
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        Show();
    }
    /// <summary>新游戏: 没有员工, 生成候选人</summary>
    public void Shuaxin()
    {
        myyrlist = new List<yritem>();
        Shuax1();
    }
    /// <summary>刷新候选人(每晚)</summary>
    public void Shuax1()
    {
        yrlist = new List<yritem>();
        for (int i = 0; i < num; i++)
        {
            List<int> nl = new List<int>(new int[leixing.Length]);
            // Several draws may land on the same type and add up. Each candidate has 1 to 30
            // points in total, which costs 10 to 300 a day at gongzi 10.
            int k = Random.Range(1, 4);     //1~3项能力
            for (int j = 0; j < k; j++)
            {
                nl[Random.Range(0, leixing.Length)] += Random.Range(1, 11);
            }
            yrlist.Add(new yritem { id = i, nengli = nl });
        }
        // Indices into the old candidate list no longer mean anything, so the selection is
        // cleared.
        xuanze = -1;
        Show();
    }
    public float Gongzi(yritem _yr)
    {
        float sum = 0;
        for (int i = 0; i < _yr.nengli.Count; i++) sum += _yr.nengli[i];
        // Pay is total points times gongzi: abilities 3 and 5 give 8 × 10 = 80 a day.
        return sum * gongzi;
    }
    public string Nengli(yritem _yr)
    {
        string s = "";
        for (int i = 0; i < _yr.nengli.Count && i < leixing.Length; i++)
        {
            if (_yr.nengli[i] > 0) s += leixing[i] + ":" + _yr.nengli[i] + " ";
        }
        return s;
    }
    void Show()
    {
        for (int i = 0; i < yrcos.childCount; i++)
        {
            yrcos.GetChild(i).gameObject.SetActive(i < yrlist.Count);
            if (i < yrlist.Count)
            {
                yrcos.GetChild(i).GetComponent<Text>().text = "人才" + (i + 1) + "  " + Nengli(yrlist[i]) + " 工资:" + Gongzi(yrlist[i]) + "/天";
            }
        }
        // Vacant slots keep id -1 and are not counted.
        myyrtxt.text = "已雇用:" + myyrlist.FindAll(c => c.id >= 0).Count + "人";
    }
    /// <summary>选中候选人, 打开调派对话框</summary>
    public void Xuanze(int _i)
    {
        if (_i < 0 || _i >= yrlist.Count) return;
        xuanze = _i;
        dp.Star(0);
    }
    /// <summary>给选中的摊位/店铺雇用选中的候选人, 已有员工则解雇</summary>
    public void OnGuyon1()
    {
        Vitem v = TudiBuju._in.vitem;
        if (!v) return;
        int k = -1;
        // The same call hires when the Vitem has no employee and fires when it has one.
        if (v.yongrenid < 0)
        {
            if (xuanze < 0 || xuanze >= yrlist.Count)
            {
                Xinxi_ui._instance.TextShow("请先选择一名人才", 3);
                return;
            }
            // The first vacancy is reused. With slots [0, vacant, 2], the hire takes slot 1 and
            // gets id 1, so ids always equal slot indices.
            k = myyrlist.FindIndex(c => c.id < 0);
            if (k < 0)
            {
                k = myyrlist.Count;
                myyrlist.Add(null);
            }
            myyrlist[k] = new yritem { id = k, nengli = yrlist[xuanze].nengli };
            yrlist.RemoveAt(xuanze);
            xuanze = -1;
            UiManager._instance.RencaiScShow(false);
            Xinxi_ui._instance.TextShow("雇用成功", 3);
        }
        else
        {
            // Firing leaves a vacancy instead of removing the slot, so the other employees keep
            // their index. k stays -1, which clears the Vitem below.
            myyrlist[v.yongrenid] = new yritem { id = -1, nengli = new List<int>() };
            Xinxi_ui._instance.TextShow("已解雇", 3);
        }
        v.yongrenid = k;
        // The vitemlist row is found by the Vitem's index_booth, changed and stored back, so the
        // saved layout matches the hire.
        int iv = TudiBuju._in.vitemlist.FindIndex(c => c.index == v.index_booth);   //摊位/店铺按所在行找, 同VitemXinxi
        Vitemx x = TudiBuju._in.vitemlist[iv];
        x.yongrenid = k;
        TudiBuju._in.vitemlist[iv] = x;
        v.YonrenShow();
        Show();
        if (VitemXinxi._in.gameObject.activeSelf) VitemXinxi._in.Show();
    }
    /// <summary>yongrenid对应的员工, 没有则返回id=-1的空员工</summary>
    public yritem Setshux(int _yongrenid)
    {
        // A vacancy returns its own entry with an empty nengli, unlike the fallback below, which
        // has seven zeros.
        if (_yongrenid >= 0 && _yongrenid < myyrlist.Count) return myyrlist[_yongrenid];
        return new yritem { id = -1, nengli = new List<int>(new int[leixing.Length]) };
    }
    /// <summary>
    /// 权重转成累计区间(权重0的跳过, id=下标), 两端都含; 最后一个的scope_max是总权重,
    /// 调用方在[0,scope_max)里取随机数, 所以每个id正好占自己的权重.
    /// </summary>
    public List<Gai> Gailv1(int[] _gl)
    {
        List<Gai> gai = new List<Gai>();
        int min = 0;
        for (int i = 0; i < _gl.Length; i++)
        {
            if (_gl[i] <= 0) continue;
            gai.Add(new Gai { id = i, scope_min = min, scope_max = min + _gl[i] - 1 });
            min += _gl[i];
        }
        if (gai.Count > 0)
        {
            Gai g = gai[gai.Count - 1];
            g.scope_max = min;
            gai[gai.Count - 1] = g;
        }
        return gai;
    }
}
