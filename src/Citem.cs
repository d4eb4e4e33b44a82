/*
 * Drives one product cell on a factory screen. Fuzhi binds the cell to an item and a factory,
 * finds that item's record in the shared FactoryManager list and sets the price of a new
 * production line. Shenchan charges that price, and Shenchan1 adds a line timer to the record,
 * creating the record if needed. Shouqu moves the finished count into the bag, and while the cell
 * is enabled a coroutine polls the record twice a second to update its buttons and progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Citem : MonoBehaviour
{
    //用于工厂生产物品格子

    public int id;
    public Factory fy;
    /// <summary>
    /// Position in fm.list_citem of this factory's entry, or -1 until found.
    /// </summary>
    public int index;
    /// <summary>
    /// Position of this item's record inside that entry's citem list, or -1 until found.
    /// </summary>
    public int index1;
    public float money;
    public Image img;
    public Text txt_money;
    public Text txt_shenchan;
    public Image img_shenchan;
    public GameObject btn_shouqu;
    public GameObject btn_shengchan;
    public FactoryManager fm;
    public BagManager bg;
    public void Fuzhi(int _id, float _money, Factory _fy)
    {
        index = -1;
        index1 = -1;
        id = _id;
        fy = _fy;
        // Item ids start at 1, so id 1 uses sprite 0.
        img.sprite = GameManager._instance.itemimglist[id - 1].CardFaceArtwork;
        btn_shouqu.SetActive(false);
        txt_shenchan.text = "0";
        img_shenchan.fillAmount = 0;

        for (int i = 0; i < fm.list_citem.Count; i++)
        {
            // A factory's entry is matched by the factory's sibling index.
            if (fm.list_citem[i].id == fy.transform.GetSiblingIndex())
            {
                index = i;
                for (int j = 0; j < fm.list_citem[i].citem.Count; j++)
                {
                    if (fm.list_citem[i].citem[j].id == id)
                    {
                        index1 = j;
                        break;
                    }
                }
            }
        }
        // With a line already running the price is half of _money, otherwise a thousand times it:
        // _money 4 costs 2 or 4000.
        if (index1 != -1)
        {
            if (fm.list_citem[index].citem[index1].time.Count > 0)
            {
                money = _money / 2;
                txt_money.text = money.ToString();
                return;
            }
        }
        money = _money * 1000;
        txt_money.text = money.ToString();

    }
    public void Shenchan()//开启生产线
    {
        SoundManager._in.Play("点击");
        // Moneychange gets the negative price and returns whether it was paid.
        if (GameManager._instance.Moneychange(-money, false))
        {
            Shenchan1();
            Xinxi_ui._instance.TextShow("已开启该物品的生产线", 3);
        }
        else
            Xinxi_ui._instance.TextShow("金币不足", 3);

    }

    public void Shenchan1()//开启生产线
    {
        bool Isfg = false;
        for (int j = 0; j < fm.list_citem[index].citem.Count; j++)
        {
            if (fm.list_citem[index].citem[j].id == id)
            {
                index1 = j;
                Isfg = true;
                break;
            }
        }
        // Each production line is one timer in time, starting at 0; a new record starts with one
        // timer.
        if (Isfg)
        {
            fm.list_citem[index].citem[index1].time.Add(0);
        }
        else
        {
            fm.list_citem[index].citem.Add(new LeiCitem { id = id, time = new List<float>() { 0 } });
        }
        // Looks the record up again so index1 points at it even when it was just appended.
        for (int i = 0; i < fm.list_citem.Count; i++)
        {
            if (fm.list_citem[i].id == fy.transform.GetSiblingIndex())
            {
                index = i;
                for (int j = 0; j < fm.list_citem[i].citem.Count; j++)
                {
                    if (fm.list_citem[i].citem[j].id == id)
                    {
                        index1 = j;
                        break;
                    }
                }
            }
        }
    }
    public void Shouqu()//收取
    {
        SoundManager._in.Play("点击");
        if (index != -1 && index1 != -1)
        {
            // The count is cleared and reported only when the bag takes all of it.
            if (bg.Bagnum(id, fm.list_citem[index].citem[index1].num))
            {
                try
                {
                    // The changed record is written back into the list.
                    LeiCitem leicitem = fm.list_citem[index].citem[index1];
                    Xinxi_ui._instance.TextShow("收取了" + leicitem.num + "个", 3);
                    leicitem.num = 0;
                    fm.list_citem[index].citem[index1] = leicitem;
                }
                catch { }
            }
        }
    }
    private void OnEnable()
    {
        // Polling runs only while the cell is shown.
        StartCoroutine("Fuzhi2");
    }
    private void OnDisable()
    {
        StopAllCoroutines();
    }
    IEnumerator Fuzhi2()
    {

        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (index != -1)
            {
                if (index1 != -1)
                {
                    // Only records with running lines are drawn; inside this branch time.Count is
                    // above zero, so the produce button is always hidden here.
                    if (fm.list_citem[index].citem[index1].time.Count > 0)
                    {
                        btn_shouqu.SetActive(fm.list_citem[index].citem[index1].num > 0);
                        btn_shengchan.SetActive(fm.list_citem[index].citem[index1].time.Count <= 0);
                        txt_shenchan.text = fm.list_citem[index].citem[index1].num + "/" + fm.list_citem[index].citem[index1].num;
                        // Progress is the first line's timer over its full time from Settime: 15
                        // of 60 fills a quarter.
                        img_shenchan.fillAmount = fm.list_citem[index].citem[index1].time[0] / fm.Settime(fm.list_citem[index].citem[index1].id);
                    }
                }
            }
        }

    }

}
