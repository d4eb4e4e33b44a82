/*
 * Keeps market data for each item: a sales count per id, a quality ratio per item and a price
 * record per id, and lists one row per key of itemAdditionDic in the panel. Star seeds a zero
 * count for every id in the item text, and SaveGame replaces these collections when a save loads.
 * StateShow fills the upgrade panel for a chosen row. Tishen then charges the money and stars that
 * panel shows and raises that item's ratio by 0.1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShichangManager : MonoBehaviour {
    public static ShichangManager _in;
    /// <summary>
    /// Sales count per item id, seeded with 0 for every id in the item text so SetValue always adds
    /// to an existing key.
    /// </summary>
    public Dictionary<int, int> itemAddDic = new Dictionary<int, int>();
    public Dictionary<int, Leimoney> itemAddDic1 = new Dictionary<int, Leimoney>();
    public Dictionary<int, Yltype> itemAdditionDic = new Dictionary<int, Yltype>();
    /// <summary>
    /// Indexed by item id minus one, so ids are taken as starting at 1 and the list needs an entry
    /// for every id shown.
    /// </summary>
    public List<float> itemradio;
    public GameObject scitem;
    public Transform cos;
    public GameObject mianban;
    public Text txt_money;
    public Text txt_stars;
    public Text txt_liruimin;
    public Text txt_liruimax;
    public Shichangitem sitem;
    void Awake() {
        _in = this;
    }
    // Start is called before the first frame update
    void Start() {
        Star();
        this.gameObject.SetActive(false);
    }

    void OnEnable() {
        Show();
    }
    /// <summary>
    /// Reuses the children of cos in order and only instantiates scitem when they run out; num + 1
    /// is the index of the current key. Children past the number of keys keep their current active
    /// state. OnEnable calls this, so the list refreshes each time the panel opens.
    /// </summary>
    private void Show() {
        int num = -1;
        foreach (int id in itemAdditionDic.Keys) {

            if (cos.childCount > num + 1) {
                cos.GetChild(num + 1).GetComponent<Shichangitem>().Star(id);
                cos.GetChild(num + 1).gameObject.SetActive(true);
            } else {
                GameObject go = Instantiate(scitem);
                go.SetActive(true);
                go.transform.SetParent(cos, false);
                go.GetComponent<Shichangitem>().Star(id);
            }

            num++;
        }
    }
    /// <summary>
    /// 记录物品数据初始化
    /// </summary>
    private void Star() {
        // Skips empty lines, lines starting with "/" and lone carriage returns; the first comma
        // field is the id. An id that fails to parse or is already present throws and is only
        // logged, so the first occurrence wins.
        foreach (string line in ItemTxtinfo._instance.itemInfoText.text.Split('\n')) {
            if (line.Length > 0 && line.Substring(0, 1) != "/" && line != "\r") {
                string[] fields = line.Split(',');
                try {
                    itemAddDic.Add(int.Parse(fields[0]), 0);
                }
                catch {
                    Debug.Log(fields[0]);
                }
            }
        }
    }
    /// <summary>
    /// 统计销售物品
    /// </summary>
    public void SetValue(int _id, int _num = 1) {
        // The id must already be a key, otherwise the indexer throws KeyNotFoundException; _num
        // defaults to a single sale.
        itemAddDic[_id] += _num;
    }

    public void StateShow(Shichangitem sci) {
        mianban.SetActive(true);
        sitem = sci;
        Items item = ItemTxtinfo._instance.GetItemInfoById(sci.id);
        // Each item type has a base offset (0.15 to 0.4, 0 for type 7) added to the item's ratio
        // to give s. Money cost is pifa_money × (1 + s) × 100; star cost is pifa_money × (1 + s) ×
        // 10 once s reaches 2, else 0. The last two texts show s now and after one more 0.1. Type
        // 7, pifa_money 3, ratio 0.5: cost 450, stars 0, 0.5 and 0.6; at ratio 2: cost 900, stars
        // 90. Other types leave the texts as they were.
        switch (item.itemtype) {
            case 1:
                txt_money.text = ((int)(item.pifa_money * (1.15f + itemradio[item.id - 1]) * 100)).ToString();
                txt_stars.text = ((0.15f + itemradio[item.id - 1]) >= 2 ? ((int)(item.pifa_money * (1.15f + itemradio[item.id - 1]) * 10)).ToString() : "0");

                txt_liruimin.text = (0.15f + itemradio[item.id - 1]).ToString();
                txt_liruimax.text = (System.Math.Round((0.15f + itemradio[item.id - 1]) + 0.1, 2)).ToString();
                break;
            case 2:
                txt_money.text = ((int)(item.pifa_money * (1.2f + itemradio[item.id - 1]) * 100)).ToString();
                txt_stars.text = ((0.2f + itemradio[item.id - 1]) >= 2 ? ((int)(item.pifa_money * (1.2f + itemradio[item.id - 1]) * 10)).ToString() : "0");
                txt_liruimin.text = (0.2f + itemradio[item.id - 1]).ToString();
                txt_liruimax.text = (System.Math.Round((0.2f + itemradio[item.id - 1]) + 0.1, 2)).ToString();
                break;
            case 3:
                txt_money.text = ((int)(item.pifa_money * (1.35f + itemradio[item.id - 1]) * 100)).ToString();
                txt_stars.text = ((0.35f + itemradio[item.id - 1]) >= 2 ? ((int)(item.pifa_money * (1.35f + itemradio[item.id - 1]) * 10)).ToString() : "0");
                txt_liruimin.text = (0.35f + itemradio[item.id - 1]).ToString();
                txt_liruimax.text = (System.Math.Round((0.35f + itemradio[item.id - 1]) + 0.1, 2)).ToString();
                break;
            case 4:
                txt_money.text = ((int)(item.pifa_money * (1.4f + itemradio[item.id - 1]) * 100)).ToString();
                txt_stars.text = ((0.4f + itemradio[item.id - 1]) >= 2 ? ((int)(item.pifa_money * (1.4f + itemradio[item.id - 1]) * 10)).ToString() : "0");
                txt_liruimin.text = (0.4f + itemradio[item.id - 1]).ToString();
                txt_liruimax.text = (System.Math.Round((0.4f + itemradio[item.id - 1]) + 0.1, 2)).ToString();
                break;
            case 5:
                txt_money.text = ((int)(item.pifa_money * (1.25f + itemradio[item.id - 1]) * 100)).ToString();
                txt_stars.text = ((0.25f + itemradio[item.id - 1]) >= 2 ? ((int)(item.pifa_money * (1.25f + itemradio[item.id - 1]) * 10)).ToString() : "0");
                txt_liruimin.text = (0.25f + itemradio[item.id - 1]).ToString();
                txt_liruimax.text = (System.Math.Round((0.25f + itemradio[item.id - 1]) + 0.1, 2)).ToString();
                break;
            case 6:
                txt_money.text = ((int)(item.pifa_money * (1.3f + itemradio[item.id - 1]) * 100)).ToString();
                txt_stars.text = ((0.3f + itemradio[item.id - 1]) >= 2 ? ((int)(item.pifa_money * (1.3f + itemradio[item.id - 1]) * 10)).ToString() : "0");
                txt_liruimin.text = (0.3f + itemradio[item.id - 1]).ToString();
                txt_liruimax.text = (System.Math.Round((0.3f + itemradio[item.id - 1]) + 0.1, 2)).ToString();
                break;
            case 7:
                txt_money.text = ((int)(item.pifa_money * (1 + itemradio[item.id - 1]) * 100)).ToString();
                txt_stars.text = (itemradio[item.id - 1] >= 2 ? ((int)(item.pifa_money * (1 + itemradio[item.id - 1]) * 10)).ToString() : "0");
                txt_liruimin.text = itemradio[item.id - 1].ToString();
                txt_liruimax.text = (System.Math.Round(itemradio[item.id - 1] + 0.1, 2)).ToString();
                break;
        }

    }

    /// <summary>
    /// 提升品质
    /// </summary>
    public void Tishen() {
        // Money is taken first; if the stars then fall short, the same amount is given back, so
        // nothing is charged. Both costs are parsed from the texts StateShow wrote, so StateShow
        // must already have run for sitem.
        if (GameManager._instance.Moneychange(-int.Parse(txt_money.text), false)) {
            if (GameManager._instance.Starschange(-int.Parse(txt_stars.text))) {
            // Once both are paid the ratio rises by 0.1, and the panel and the row are redrawn
            // from the new value.
            itemradio[sitem.id - 1] = (itemradio[sitem.id - 1] + 0.1f);
            StateShow(sitem);
            sitem.Star(sitem.id);
            Xinxi_ui._instance.TextShow("提升成功!", 3);
            } else {
                GameManager._instance.Moneychange(int.Parse(txt_money.text), false);
                Xinxi_ui._instance.TextShow("蓝星不足", 3);
            }
        } else {
            Xinxi_ui._instance.TextShow("金币不足", 3);
        }

    }


}
