/*
 * Keeps a log of at most 100 sale lines and shows it newest-first in one Text. Awake publishes the
 * instance and hides the object, so Show usually only adds to the list; the text is rebuilt when
 * Show runs while visible, or in OnEnable when the panel is shown again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DealXinxi : MonoBehaviour
{
    public static DealXinxi _in;
    /// <summary>
    /// 文本
    /// </summary>
    public Text xinxi_txt;
    /// <summary>
    /// Sale counter shown at the start of each line; only Clear resets it, so numbers keep climbing
    /// after old lines are dropped.
    /// </summary>
    private int index;
    Items iteminfo;
    public List<string> strlist;
    private void Awake()
    {
        _in = this;
        gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        xinxi_txt.text = "";
        // Reads from the end of the list, so the newest line comes first: with 3 entries, i = 1..3
        // reads indices 2, 1, 0.
        for (int i = 1; i <= strlist.Count; i++)
        {
            if (xinxi_txt.text != "")
            {
                xinxi_txt.text += "\n";
            }
            xinxi_txt.text += strlist[strlist.Count - i];
        }
    }
    public void Show(string _tx,string _money)
    {
        // _tx must be a numeric item id string, or int.Parse throws.
        _tx = SetType(int.Parse(_tx));
        // At 100 entries the oldest line is dropped before the new one is added.
        if (strlist.Count >= 100)
        {
            strlist.RemoveAt(0);
        }
        index++;
        strlist.Add(index + "、你于"+ UiManager._instance.hours+":"+ (int)UiManager._instance.minutes + "  售卖<color=red>"+_tx+ "</color>  获得$<color=yellow>"+_money+"</color>");
        if (gameObject.activeInHierarchy)
        {
            xinxi_txt.text = "";
            for (int i = 1; i <= strlist.Count; i++)
            {
                if(xinxi_txt.text != "")
                {
                    xinxi_txt.text += "\n";
                }
                xinxi_txt.text += strlist[strlist.Count - i];
            }
        }
    }
    public void Clear()
    {
        index = 0;
        xinxi_txt.text = "";
        strlist.Clear();
    }
    /// <summary>物品类型</summary>
    private string SetType(int _id)
    {
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if(iteminfo == null)
        {
            return "未知品";
        }
        return iteminfo.itemname;
    }
}
