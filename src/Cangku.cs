/*
 * Runs the warehouse shop. At Awake it parses a comma-separated item table into cangkuDict, then
 * fills the list under cos with one row per item of the selected tab and marks rows whose level is
 * above the town level. Btn switches tabs, rebuilding the list and recolouring the tab buttons.
 * Buy charges for the item in id and then closes the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Cangku : MonoBehaviour
{
    /// <summary>
    /// The last instance whose Awake ran.
    /// </summary>
    public static Cangku _in;
    public int type;//tabs类型
    public int id;//adimini id
    public GameObject item;//放置
    public Transform cos;//父物体
    public List<Image> btnlist;
    /// <summary>
    /// Collects each shown row's Yingcang handler; Creat keeps one subscription per row.
    /// </summary>
    public System.Action myAction;
    public TextAsset itemInfoText;
    public Dictionary<int, Cangkulei> cangkuDict = new Dictionary<int, Cangkulei>();
    public struct Cangkulei
    {
        public int id;
        public string name;
        public int type;
        public int money;
        public int stars;
        public int volum;
        public int lv;
    }
    private void Awake()
    {
        _in = this;
        InitItemInfoDict();
        Creat();
        BtnState();
        gameObject.SetActive(false);
    }
    private void OnEnable()
    {

        Creat();
    }
    //根据 id 获取 物品信息
    public Cangkulei GetItemInfoById(int id)
    {
        // An unknown id leaves info at its default: zero numbers and a null name.
        Cangkulei info;
        cangkuDict.TryGetValue(id, out info);
        return info;
    }
    //读取 创建 物品字典
    private void InitItemInfoDict()
    {
        // Each line holds id,name,type,money,stars,volum,lv. Lines that are empty, a lone '\r', or
        // start with '/' are skipped.
        string[] lineArray = itemInfoText.text.Split(new char[] { '\n' });

        foreach (var line in lineArray)
        {
            if (string.IsNullOrEmpty(line)) continue;
            if (line.Substring(0, 1) == "/") continue;
            if (line == "\r") continue;
            string[] fieldArray = line.Split(new char[] { ',' });
            //一行代表-> 1个物品
            Cangkulei info = new Cangkulei();

            // The id is parsed outside the try, so a non-number id throws out of this method; a
            // bad later field or a repeated id only logs the id and skips that line.
            info.id = int.Parse(fieldArray[0]);
            try
            {
                info.name = fieldArray[1];
                info.type = int.Parse(fieldArray[2]);
                info.money = int.Parse(fieldArray[3]);
                info.stars = int.Parse(fieldArray[4]);
                info.volum = int.Parse(fieldArray[5]);
                // int.Parse accepts a trailing '\r' from Windows line ends, because its default
                // style allows trailing white space.
                info.lv = int.Parse(fieldArray[6]);
                cangkuDict.Add(info.id, info);
            }
            catch
            {
                Debug.Log(info.id);
            }
         
        }
    }
    /// <summary>
    /// 界面创建
    /// </summary>
    public void Creat()
    {
        // Walks cangkuDict in its enumeration order; num counts the rows filled so far and is also
        // the child index of the current row.
        int num = 0;
        //创建
        foreach (int key in cangkuDict.Keys)
        {
            if (cangkuDict[key].type==type)
            {
                // Reuses existing rows by position and appends new ones at index num, so
                // GetChild(num) below always finds this item's row. A reused row's handler is
                // taken off before it is added, so each row is subscribed once.
                if (cos.childCount > num)
                {
                    cos.GetChild(num).gameObject.SetActive(true);
                    cos.GetChild(num).GetComponent<Aitem>().Star(key,cangkuDict[key].money,cangkuDict[key].name);
                    myAction -= cos.GetChild(num).GetComponent<Aitem>().Yingcang;
                    myAction += cos.GetChild(num).GetComponent<Aitem>().Yingcang;
                }
                else
                {
                    GameObject go = Instantiate(item);
                    go.transform.SetParent(cos, false);
                    go.GetComponent<Aitem>().Star(key, cangkuDict[key].money, cangkuDict[key].name);
                    myAction += go.GetComponent<Aitem>().Yingcang;
                }
                // Child 4 of a row is the overlay shown while the item's level is above the town
                // level.
                if (cangkuDict[key].lv > SaveGame._instance.mb.lv)
                {
                    cos.GetChild(num).GetChild(4).gameObject.SetActive(true);
                }
                else
                {
                    cos.GetChild(num).GetChild(4).gameObject.SetActive(false);
                }
                num++;
            }
        } 
        // Rows left over from a longer earlier list are hidden rather than destroyed, so they can
        // be reused.
        if (cos.childCount > num)
        {
            for (; num < cos.childCount; num++)
            {
                cos.GetChild(num).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 改变类型
    /// </summary>
    public void Btn(int _type)
    {
        type = _type;
        Creat();
        BtnState();

    }
    public void BtnState()
    {
        //选取按钮
        for (int i = 0; i < btnlist.Count; i++)
        {
            // Tabs are numbered from 1: type 1 highlights btnlist[0] in the darker colour.
            if (i == type - 1)
            {
                btnlist[i].color = new Color(0.1882353f, 0.12156863f, 0.05490196f, 1f);
            }
            else
            {
                btnlist[i].color = new Color(0.5568628f, 0.39215687f, 0.21568628f, 1f);
            }
        }
    }
    public void Buy()
    {
        // id must be a key of cangkuDict, since the indexer throws otherwise. The level check runs
        // before any money is taken.
        if (cangkuDict[id].lv <= SaveGame._instance.mb.lv)
        {
            if (GameManager._instance.Moneychange(-cangkuDict[id].money))
            {
                SpriteItemManager._in.IconShow(id);
                UiManager._instance.CangkuShow(false);
           }
            else {
                Xinxi_ui._instance.TextShow("金币不足~", 3);
            }
        }
        else
        {
            Xinxi_ui._instance.TextShow("小镇等级不足~", 3);
        }
    }
}
