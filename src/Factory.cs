/*
 * Drives one factory row. Fuzhi fills its id, level and name. ShenjiShow opens the upgrade panel,
 * shows costs scaled by the next level and registers this row as fm.fy. Shenji parses those shown
 * costs, charges them through GameManager and raises the level. Because Shenji reads the cost
 * texts, ShenjiShow must run first for the same factory.
 */
using UnityEngine;
using UnityEngine.UI;

public class Factory : MonoBehaviour
{
    public int id;//0日常用品制造厂，1菜园，2造书厂，3玩具制造厂，4.电器制造厂
    public int lv;
    public Text txt_name, txt_lv, txt_money, txt_stars;
    public GameObject sj;
    public FactoryManager fm;

    /// <summary>
    /// Ids outside 0–4 leave txt_name unchanged, but the level text is still set.
    /// </summary>
    public void Fuzhi(int _id,int _lv)
    {
        id = _id;
        lv = _lv;
        switch(id)
        {
            case 0:
                txt_name.text = "日常用品制造厂";
                break;
            case 1:
                txt_name.text = "菜园";
                break;
            case 2:
                txt_name.text = "造书厂";
                break;
            case 3:
                txt_name.text = "玩具制造厂";
                break;
            case 4:
                txt_name.text = "电器制造厂";
                break;
        }
        txt_lv.text = "等级:" + lv;
    }
    public void ShenjiShow()
    {
        sj.SetActive(true);
        fm.fy = this;
        switch (id)
        {
            case 0:
                // Cost grows linearly with the next level: an id 0 factory at level 2 costs 250000
                // × 3 = 750000 coins and 25 × 3 = 75 stars.
                txt_money.text = (250000f * (lv + 1)).ToString("0");
                txt_stars.text = (25f * (lv + 1)).ToString("0");
                break;
            case 1:
                txt_money.text = (400000f * (lv + 1)).ToString("0");
                txt_stars.text = (50f * (lv + 1)).ToString("0");
                break;
            case 2:
                txt_money.text = (750000f * (lv + 1)).ToString("0");
                txt_stars.text = (80f * (lv + 1)).ToString("0");
                break;
            case 3:
                txt_money.text = (2000000f * (lv + 1)).ToString("0");
                txt_stars.text = (150f * (lv + 1)).ToString("0");
                break;
            case 4:
                txt_money.text = (5000000f * (lv + 1)).ToString("0");
                txt_stars.text = (500f * (lv + 1)).ToString("0");
                break;
        }
    }
    public void Shenji()
    {
        // Stars are charged first, and the coin charge only runs once the star charge reports
        // success.
        if (GameManager._instance.Starschange(-int.Parse(txt_stars.text)))
        {
            if (GameManager._instance.Moneychange((-int.Parse(txt_money.text)), false))
            {
                lv++;
                // Writes back through the sibling index, so this object's position under its
                // parent must match its entry in fm.list_Myfactory; the time field carries the
                // level.
                fm.list_Myfactory[transform.GetSiblingIndex()] = new chenhao1 { id = id, time = lv };
                txt_lv.text = "等级:" + lv;
                sj.SetActive(false);
            }
            else
            {
                // Coins failed after stars succeeded, so the same star amount is added back before
                // the message.
                GameManager._instance.Starschange(int.Parse(txt_stars.text));
                Xinxi_ui._instance.TextShow("金币/蓝星不足！", 3);
            }
        }
        else
        {
            Xinxi_ui._instance.TextShow("金币/蓝星不足！", 3);
        }
    }
}
