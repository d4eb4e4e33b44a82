/*
 * Manages the player's titles. chlist holds owned title ids with their remaining days, chlist_zong
 * is the catalog of names, and chstate is the title being worn. Each worn title adds a fixed bonus
 * to GameManager fields. A switch subtracts the old title's bonus before setting chstate and then
 * adds the new one, so only one title's bonus is added per switch. The dropdown chdd mirrors
 * chlist, and SetChid turns its display text back into an id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text.RegularExpressions;
public class ChenhaoManager : MonoBehaviour
{
    public static ChenhaoManager _in;
    public List<chenhao> chlist_zong;
    public List<chenhao1> chlist;
    /// <summary>
    /// Id of the worn title, which is also the value ChenhaoShow1 switches on.
    /// </summary>
    public int chstate;//select value
    public Dropdown chdd;//title
    public Text txt_base;
    private void Awake()
    {
        _in = this;
        gameObject.SetActive(false);
       
    }
    //添加
    public void Chenhaoadd(int _id, int _time = -1, bool add = true)
    {
        // Removal needs the same id and time as the stored entry. A worn title no longer owned is
        // changed to the first one left (0 if none). Chstart(false) then removes and re-applies the
        // current title's bonus.
        if (add)
        {
            chlist.Add(new chenhao1() { id = _id, time = _time });
        }
        else
        {
            chlist.Remove(new chenhao1() { id = _id, time = _time });
            if (_id == chstate && SetChname(_id) == "") ChenhaoShow(chlist.Count > 0 ? chlist[0].id : 0);
        }
        Chstart(false);
    }
    /// <summary>
    /// Rebuilds the dropdown from chlist and selects the row of the worn title. With the default
    /// true only the labels change; false also swaps the bonus.
    /// </summary>
    public void Chstart(bool _bo = true)
    {
        GameManager._instance.Tylist();
        chdd.options.Clear();
        for (int i = 0; i < chlist.Count; i++)
        {
            chdd.options.Add(new Dropdown.OptionData { text = SetChname(chlist[i].id) });
            if (chlist[i].id == chstate) chdd.value = i;
        }
        ChenhaoShow(chstate, _bo);

    }
    //时间显示
    public string SetChname(int _id)
    {
        for (int i = 0; i < chlist_zong.Count; i++)
        {
            if (_id == chlist_zong[i].id)
            {
                for (int j = 0; j < chlist.Count; j++)
                {
                    if (chlist[j].id == _id)
                    {
                        // A time above 0 is shown as days in brackets, so name A with time 3 gives
                        // "A(3天)"; 0 or -1 shows the bare name.
                        if (chlist[j].time > 0)
                        {
                            return chlist_zong[i].name + "(" + chlist[j].time + "天)";
                        }
                        else
                        {
                            return chlist_zong[i].name;
                        }
                    }
                }
            }
        }
        // Empty when the id is not in the catalog or is not owned; Chenhaoadd relies on this.
        return "";
    }
    /// <summary>
    /// 切换
    /// </summary>
    public void ChenhaoShow2(int _id)
    {
        // Takes off the current title's bonus while chstate still holds the old id, so this has to
        // run before chstate changes.
        ChenhaoShow1(-1);
        // -1 means the choice is read from the dropdown's selected text.
        if (_id == -1)
        {
            _id = SetChid(chdd.options[chdd.value].text);
        }
        chstate = _id;
        UiManager._instance.chenhaotxt.text = SetChname(chstate);
        ChenhaoShow1(1);
        // Unlike ChenhaoShow, this calls Tylist after the swap.
        GameManager._instance.Tylist();
    }
    public void ChenhaoShow(int _id, bool _load = false)
    {
        // _load true skips both bonus steps and only sets chstate and the labels.
        if (!_load)
        {
            ChenhaoShow1(-1);
        }
        if (_id == -1)
        {
            _id = SetChid(chdd.options[chdd.value].text);
        }
        chstate = _id;
        chdd.RefreshShownValue();
        UiManager._instance.chenhaotxt.text = SetChname(chstate);
        if (!_load)
        {
            ChenhaoShow1(1);
        }
    }
    /// <summary>
    /// 称号资源  _ddnum=1 加，-1 减
    /// </summary>
    public void ChenhaoShow1(int _ddnum = 1)
    {
        // Adds the worn title's bonus when _ddnum is 1 and subtracts it when _ddnum is -1, and
        // sets its description. Example: switching from title 1 to title 0 gives kladd -100 and
        // then +10. Ids outside 0 to 13 change nothing, not even the description.
        switch (chstate)
        {
            case 0://客流+10
                GameManager._instance.kladd += 10 * _ddnum;
                txt_base.text = "描述:增加10点客流量";
                break;
            case 1://客流+100
                GameManager._instance.kladd += 100 * _ddnum;
                txt_base.text = "描述:增加100点客流量";
                break;
            case 2://日用品+30
                // itemtypegailvlist1 is indexed by kind of goods: 0 daily goods, 2 appliances, 4
                // books, 5 toys.
                GameManager._instance.itemtypegailvlist1[0] += 30 * _ddnum;
                txt_base.text = "描述:提高30点日常用品出售率";
                break;
            case 3://日用品+60
                GameManager._instance.itemtypegailvlist1[0] += 60 * _ddnum;
                txt_base.text = "描述:提高60点日常用品出售率";
                break;
            case 4://日用品+100
                GameManager._instance.itemtypegailvlist1[0] += 100 * _ddnum;
                txt_base.text = "描述:提高100点日常用品出售率";
                break;
            case 5://书+30
                GameManager._instance.itemtypegailvlist1[4] += 30 * _ddnum;
                txt_base.text = "描述:提高30点书籍出售率";
                break;
            case 6://书+60
                GameManager._instance.itemtypegailvlist1[4] += 60 * _ddnum;
                txt_base.text = "描述:提高60点书籍出售率";
                break;
            case 7://书+100
                GameManager._instance.itemtypegailvlist1[4] += 100 * _ddnum;
                txt_base.text = "描述:提高100点书籍出售率";
                break;
            case 8://玩具+30
                GameManager._instance.itemtypegailvlist1[5] += 30 * _ddnum;
                txt_base.text = "描述:提高30点玩具出售率";
                break;
            case 9://玩具+60
                GameManager._instance.itemtypegailvlist1[5] += 60 * _ddnum;
                txt_base.text = "描述:提高60点玩具出售率";
                break;
            case 10://玩具+100
                GameManager._instance.itemtypegailvlist1[5] += 100 * _ddnum;
                txt_base.text = "描述:提高100点玩具出售率";
                break;
            case 11://电器+30
                GameManager._instance.itemtypegailvlist1[2] += 30 * _ddnum;
                txt_base.text = "描述:提高30点电器出售率";
                break;
            case 12://电器+60
                GameManager._instance.itemtypegailvlist1[2] += 60 * _ddnum;
                txt_base.text = "描述:提高60点电器出售率";
                break;
            case 13://电器+100
                GameManager._instance.itemtypegailvlist1[2] += 100 * _ddnum;
                txt_base.text = "描述:提高100点电器出售率";
                break;
        }
    }
    /// <summary>
    /// 称号id
    /// </summary>
    public int SetChid(string _name)
    {
        // The greedy pattern keeps the text inside the last bracket pair, so "A(3天)" gives "3天".
        // Text without brackets does not match and comes back unchanged.
        string chnum = Regex.Replace(_name, @"(.*\()(.*)(\).*)", "$2");//括号里数
        if (chnum == _name)
        {
            // A bare name is turned into a form that can still be compared: "A" becomes "A(A)",
            // which matches the catalog name "A" plus "(A)".
            _name += "(" + chnum + ")";
        }
        for (int i = 0; i < chlist_zong.Count; i++)
        {
            if (_name == chlist_zong[i].name + "(" + chnum + ")")
            {
                return chlist_zong[i].id;
            }
        }
        // 0 when no catalog name matches.
        return 0;

    }

}
