/*
 * Keeps a list of a town's shops and shows one row per shop kind. Each entry is a Tiaozhan where
 * id is the shop kind, time is a countdown and money is the state, 0 building and 1 open. The
 * public Creat step may add shops picked by weight, then ages every shop so that a building shop
 * opens when its countdown ends and an open one may close. Gailv1 turns each kind's gailv into a
 * range for the weighted pick, and Show rebuilds the rows whenever the panel is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CiteyXinxi : MonoBehaviour
{
    //用于生成小城列表
    public static CiteyXinxi _in;
    public List<Dianpu> Dianpuxinxi;
    public List<typegailv> tv;
    public List<Tiaozhan> dptimelist;
    public Transform cos;
    public GameObject obj;
    void Start()
    {
        // Sets the static handle to this list, then builds the ranges and hides the panel.
        _in = this;
        Gailv1();
        gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        Show();
    }
    void Show()
    {
        int n = 0;      //行号: 跳过重复的店铺时不占行
        for (int i = 0; i < dptimelist.Count; i++)
        {
            // Only the first entry of each shop id gets a row: ids 2, 5, 2 give two rows, and the
            // row for 2 counts both entries.
            if (i > 0)
            {
                List<int> idlist = dptimelist.GetRange(0, i).Select(t => t.id).ToList();
                if (idlist.Contains(dptimelist[i].id)) continue;
            }
            // Existing child rows are reused in order; new rows are made from obj only after those
            // run out.
            if (cos.childCount > n++)
            {
                GameObject go = cos.GetChild(n - 1).gameObject;
                go.SetActive(true);
                // The shop id is stored in scale.z, and Btn reads it back from there. A reused row's
                // listener is taken off before it is added again.
                go.transform.localScale = new Vector3(1, 1, dptimelist[i].id);
                go.GetComponent<Button>().onClick.RemoveAllListeners();
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                  
                    Btn(go);
                });
                // Dianpuxinxi is indexed by shop id; the two counts are open entries (money 1) and
                // building entries (money 0).
                go.GetComponent<Text>().text = Dianpuxinxi[dptimelist[i].id].name + "     营业中:" + ForNum(dptimelist, dptimelist[i].id, 1) + "     建造中:" + ForNum(dptimelist, dptimelist[i].id, 0);
            }
            else
            {
                // The scale is set before SetParent, and worldPositionStays false keeps that local
                // scale, so the id in z survives.
                GameObject go = Instantiate(obj);
                go.transform.localScale = new Vector3(1, 1, dptimelist[i].id);
                go.transform.SetParent(cos, false);
                go.GetComponent<Button>().onClick.AddListener(() =>
                {

                    Btn(go);
                });
                go.GetComponent<Text>().text = Dianpuxinxi[dptimelist[i].id].name + "     营业中:" + ForNum(dptimelist, dptimelist[i].id, 1) + "     建造中:" + ForNum(dptimelist, dptimelist[i].id, 0);
            }
        }
        for (; n < cos.childCount; n++) cos.GetChild(n).gameObject.SetActive(false);     //已关闭的店铺不再显示
    }
    int ForNum(List<Tiaozhan> list, int _id, int _state)//找出对应城市是否有商店数量
    {
        // Counts the entries with this id whose money equals _state.
        int num = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == _id && list[i].money == _state)
            {
                num += 1;
            }
        }
        return num;
    }
    public void Btn(GameObject go)
    {
        for (int i = 0; i < Dianpuxinxi[(int)go.transform.localScale.z].pos.Count; i++)
        {
        }

    }
    public void Creat()//创造城市
    {
        int random;
        int itemid = 0;
        // Each pass raises i and adds a shop with chance 1/i, stopping at the first miss: one shop
        // with chance 1/2, a second with 1/6 overall, and so on.
        int i = 1;
        do
        {
            i++;
            random = Random.Range(0, i);
            if (random == 0)
            {
                // The same weighted pick and binary search as the draw: a roll in [0, total) lands
                // in the last range whose min is at or below it.
                itemid = Random.Range(0, tv[tv.Count - 1].max);
                int left;//最左
                int right;//最右
                left = 0;
                right = tv.Count - 1;
                //常量二分查找法
                do
                {
                    if (itemid >= tv[((right - left) / 2) + left].min)
                    {
                        left = ((right - left) / 2) + left;
                    }
                    else
                    {
                        right = ((right - left) / 2) + left;
                    }
                } while (right - left > 1);//间隔为1时退出查找
                itemid = (int)tv[itemid >= tv[right].min ? right : left].typeid;
                // A new shop starts building with countdown 3. The loop below already counts it
                // down once, so it opens on the third call, counting this one.
                dptimelist.Add(new Tiaozhan { id = itemid, time = 3, money = 0 });
            }
        } while (random == 0);
        // Each call counts building shops down by one and opens them at 0. An open shop closes
        // with chance 1/3, and after a RemoveAt the shifted entry at j is visited next.
        for (int j = 0; j < dptimelist.Count; j++)
        {

            if (dptimelist[j].time > 0)
            {
                Tiaozhan tiaozhan = dptimelist[j];
                tiaozhan.time--;
                if (tiaozhan.time <= 0)
                {
                    tiaozhan.money = 1;
                }
                dptimelist[j] = tiaozhan;
            }
            if (dptimelist[j].money == 1)
            {


                random = Random.Range(0, 3);
                if (random == 0)
                {
                    dptimelist.RemoveAt(j--);
                }

            }
        }

    }
    public void Gailv1()//概率生成
    {
        int min = 0;
        for (int i = 0; i < Dianpuxinxi.Count; i++)
        {
            // Ranges are laid end to end: gailv 5 and 3 give [0,5) and [5,8). tv is appended to,
            // not cleared.
            tv.Add(new typegailv { typeid = Dianpuxinxi[i].id, min = min, max = Dianpuxinxi[i].gailv + min });
            min += Dianpuxinxi[i].gailv;
        }
    }

}
