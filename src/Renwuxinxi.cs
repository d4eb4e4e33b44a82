/*
 * Shows a detail panel for the character card chosen in RenwuDate.Choose. The panel lets the
 * player buy levels in four stats, indexed 0 speed, 1 money multiple, 2 money add and 3 star rate.
 * Show fills the stat fields and copies the already bought level of each stat from mm.lvlist into
 * lv. Add and Jian move the previewed level up or down one step at a time and keep running gold
 * and star totals in the cost labels. Each step costs the entry for that level in mm.lvmoney, with
 * id as the gold cost and num as the star cost. Queren charges both totals for one stat, raises
 * the stat by its step times the levels added, and records the new bought level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Renwuxinxi : MonoBehaviour
{
    public InputField txt_speed;
    public InputField txt_multiple;
    public InputField txt_add;
    public InputField txt_stars;

    public Text txt_speed_money;
    public Text txt_speed_stars;
    public Text txt_multiple_money;
    public Text txt_multiple_stars;
    public Text txt_add_money;
    public Text txt_add_stars;
    public Text txt_stars_money;
    public Text txt_stars_stars;

    /// <summary>
    /// lv holds the previewed level for each stat index. lv starts at the bought level and may run
    /// ahead of it until Queren pays.
    /// </summary>
    public List<int> lv;
    /// <summary>
    /// rd is the card passed to Show, and every other method reads its data through it.
    /// </summary>
    private RenwuDate rd;
    private int state=0;

    public void Show(RenwuDate _rd)
    {
        rd = _rd;
        UiManager._instance.RenwuXinxiShow(true);
        txt_speed.text = rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].speed.ToString();
        txt_multiple.text = rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_multiple.ToString();
        txt_add.text = rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_add.ToString();
        txt_stars.text = rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].stars_gl.ToString();
        // The cost labels start at 0 because Add and Jian parse them and adjust them by one
        // level's cost at a time.
        txt_speed_money.text = "0";
        txt_speed_stars.text = "0";
        txt_multiple_money.text = "0";
        txt_multiple_stars.text = "0";
        txt_add_money.text = "0";
        txt_add_stars.text = "0";
        txt_stars_money.text = "0";
        txt_stars_stars.text = "0";
        txt_speed.transform.parent.gameObject.SetActive(true);
        txt_multiple.transform.parent.gameObject.SetActive(true);
        txt_add.transform.parent.gameObject.SetActive(true);
        txt_stars.transform.parent.gameObject.SetActive(true);
        // A stat whose step is zero has its row hidden, since buying levels would not change its
        // value.
        if (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].speed_up == 0)
        {
            txt_speed.transform.parent.gameObject.SetActive(false);
        }
        if (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_add_up == 0)
        {
            txt_add.transform.parent.gameObject.SetActive(false);
        }
        if (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_multiple_up == 0)
        {
            txt_multiple.transform.parent.gameObject.SetActive(false);
            
        }
        if (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].stars_gl_up == 0)
        {
            txt_stars.transform.parent.gameObject.SetActive(false);
        }
        // The previews are seeded from the bought levels. lv.Count must not exceed the length of
        // mm.lvlist[rd.id].pos.
        for (int i = 0; i < lv.Count; i++)
        {
            lv[i] = rd.mm.lvlist[rd.id].pos[i];
        }
    }

    public void Queren(int _ind)
    {
        // The entry and the bought-level record are changed inside the switch and are stored back
        // together after it.
        renwuData rw = rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id];
        postype1 lvpos = rd.mm.lvlist[rd.id];
        switch (_ind)
        {
            case 0:
                // Gold is charged first and then stars. If the star charge fails, the gold is
                // refunded, so a failed purchase leaves both balances unchanged.
                if (GameManager._instance.Moneychange(-int.Parse(txt_speed_money.text)))
                {
                    if (GameManager._instance.Starschange(-int.Parse(txt_speed_stars.text)))
                    {
                        // The stat rises by its step times the levels newly bought. For example,
                        // bought 2, previewed 5 and step 3 gives +9. Setting the bought level to
                        // the preview afterwards makes further previews start from here.
                        rw.speed += rw.speed_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind]);
                        lvpos.pos[_ind] = lv[_ind];
                        // The cost labels are reset because these costs have now been paid.
                        txt_speed_money.text = "0";
                        txt_speed_stars.text = "0";
                    }
                    else
                    {
                        GameManager._instance.Moneychange(int.Parse(txt_speed_money.text));
                        Xinxi_ui._instance.TextShow("蓝星不足", 3f);
                    }
                }
                else
                {
                    // When gold is short, nothing is charged and the preview and its totals stay,
                    // so the player can lower them with Jian.
                    Xinxi_ui._instance.TextShow("金币不足", 3f);
                }
                break;
            case 1:
                if (GameManager._instance.Moneychange(-int.Parse(txt_multiple_money.text)))
                {
                    if (GameManager._instance.Starschange(-int.Parse(txt_multiple_stars.text)))
                    {
                        rw.money_multiple += rw.money_multiple_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind]);
                        lvpos.pos[_ind] = lv[_ind];
                        txt_multiple_money.text = "0";
                        txt_multiple_stars.text = "0";
                    }
                    else
                    {
                        GameManager._instance.Moneychange(int.Parse(txt_multiple_money.text));
                        Xinxi_ui._instance.TextShow("蓝星不足", 3f);
                    }
                }
                else
                {
                    Xinxi_ui._instance.TextShow("金币不足", 3f);
                }
                break;
            case 2:
                if (GameManager._instance.Moneychange(-int.Parse(txt_add_money.text)))
                {
                    if (GameManager._instance.Starschange(-int.Parse(txt_add_stars.text)))
                    {
                        rw.money_add += rw.money_add_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind]);
                        lvpos.pos[_ind] = lv[_ind];
                        txt_add_money.text = "0";
                        txt_add_stars.text = "0";
                    }
                    else
                    {
                        GameManager._instance.Moneychange(int.Parse(txt_add_money.text));
                        Xinxi_ui._instance.TextShow("蓝星不足", 3f);
                    }
                }
                else
                {
                    Xinxi_ui._instance.TextShow("金币不足", 3f);
                }
                break;
            case 3:
                if (GameManager._instance.Moneychange(-int.Parse(txt_stars_money.text)))
                {
                    if (GameManager._instance.Starschange(-int.Parse(txt_stars_stars.text)))
                    {
                        rw.stars_gl += rw.stars_gl_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind]);
                        lvpos.pos[_ind] = lv[_ind];
                        txt_stars_money.text = "0";
                        txt_stars_stars.text = "0";
                    }
                    else
                    {
                        GameManager._instance.Moneychange(int.Parse(txt_stars_money.text));
                        Xinxi_ui._instance.TextShow("蓝星不足", 3f);
                    }
                }
                else
                {
                    Xinxi_ui._instance.TextShow("金币不足", 3f);
                }
                break;
        }
        // The write-back also runs after a failed charge, and it then stores the values unchanged.
        rd.mm.lvlist[rd.id] = lvpos;
        rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id] = rw;
    }
    public void Add(int _ind)
    {
        // Previews are capped at the character's current level, read from its entry in rdlist[0].
        if (lv[_ind] < rd.mm.rdlist[0].renwuData[rd.id].lv)
        {
            lv[_ind]++;
            switch (_ind)
            {
                case 0:
                    // Moving the preview to level L adds cost entry L-1. For example, going 2→3
                    // adds entry [2].
                    txt_speed_money.text = (int.Parse(txt_speed_money.text)+rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]-1].id).ToString();
                    txt_speed_stars.text = (int.Parse(txt_speed_stars.text)+rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]-1].num).ToString();
                    // The preview shows the stored value, which already holds the bought levels,
                    // plus step times the levels previewed beyond them.
                    txt_speed.text = (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].speed + rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].speed_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind])).ToString();
                    break;
                case 1:
                    txt_multiple_money.text = (int.Parse(txt_multiple_money.text) + rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind] - 1].id).ToString();
                    txt_multiple_stars.text = (int.Parse(txt_multiple_stars.text) + rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind] - 1].num).ToString();
                    txt_multiple.text = (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_multiple + rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_multiple_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind])).ToString();
                    break;
                case 2:
                    txt_add_money.text = (int.Parse(txt_add_money.text) + rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind] - 1].id).ToString();
                    txt_add_stars.text = (int.Parse(txt_add_stars.text) + rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind] - 1].num).ToString();
                    txt_add.text = (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_add + rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_add_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind])).ToString();
                    break;
                case 3:
                    txt_stars_money.text = (int.Parse(txt_stars_money.text) + rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind] - 1].id).ToString();
                    txt_stars_stars.text = (int.Parse(txt_stars_stars.text) + rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind] - 1].num).ToString();
                    txt_stars.text = (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].stars_gl + rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].stars_gl_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind])).ToString();
                    break;
            }
        }
        else
        {
            Xinxi_ui._instance.TextShow("已达该角色目前可提升最大等级", 3f);
        }
    }
    public void Jian(int _ind)
    {
        // The preview cannot drop below the bought level, so paid levels can never be undone here.
        if (lv[_ind] > rd.mm.lvlist[rd.id].pos[_ind])
        {
            lv[_ind]--;
            switch (_ind)
            {
                case 0:
                    // After the decrement, lv indexes the same cost entry that Add added when it
                    // moved to lv+1, so this subtraction exactly undoes that step. For example,
                    // 3→2 removes entry [2].
                    txt_speed_money.text = (int.Parse(txt_speed_money.text) - rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]].id).ToString();
                    txt_speed_stars.text = (int.Parse(txt_speed_stars.text) - rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]].num).ToString();
                    // The preview value is recomputed from the stored stat rather than stepped
                    // down, so it always matches the new previewed level.
                    txt_speed.text = (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].speed + rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].speed_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind])).ToString();
                    break;
                case 1:
                    txt_multiple_money.text = (int.Parse(txt_multiple_money.text) - rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]].id).ToString();
                    txt_multiple_stars.text = (int.Parse(txt_multiple_stars.text) - rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]].num).ToString();
                    txt_multiple.text = (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_multiple + rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_multiple_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind])).ToString();
                    break;
                case 2:
                    txt_add_money.text = (int.Parse(txt_add_money.text) - rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]].id).ToString();
                    txt_add_stars.text = (int.Parse(txt_add_stars.text) - rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]].num).ToString();
                    txt_add.text = (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_add + rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].money_add_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind])).ToString();
                    break;
                case 3:
                    txt_stars_money.text = (int.Parse(txt_stars_money.text) - rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]].id).ToString();
                    txt_stars_stars.text = (int.Parse(txt_stars_stars.text) - rd.mm.lvmoney[rd.id].pos[_ind].pos[lv[_ind]].num).ToString();
                    txt_stars.text = (rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].stars_gl + rd.mm.rdlist[BoothManager._in.type].renwuData[rd.id].stars_gl_up * (lv[_ind] - rd.mm.lvlist[rd.id].pos[_ind])).ToString();
                    break;
            }
        }
        else
        {
            Xinxi_ui._instance.TextShow("无法降级", 3f);
        }
    }
}
