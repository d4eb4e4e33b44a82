/*
 * Drives one character card, picked by id, for the booth type in BoothManager._in.type. The card
 * reads its entry from mm.rdlist and its unlock weight from mm.rwgllist. Show runs on enable and
 * sets the experience bar, level label, level-up button and lock overlay. The lock overlay carries
 * the region-level gate or the unlock price. BtnDown_Money and Ads unlock the character by gold,
 * blue stars or ad views, and Shengji buys a level once experience is full. Choose highlights this
 * card and opens the Renwuxinxi detail panel for it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RenwuDate : MonoBehaviour
{
    public int id;
    public Image img_jinyan;
    public Image img_money;
    public Image img_lvmoney;
    public Text txt_dengji;
    public Text txt_money;
    public Text txt_lvmoney;
    public GameObject suo;
    public GameObject obj_shengji;
    public GameObject chooseimg;
    public List<Sprite> splist;

    public MaijiaManager mm;
    private void OnEnable()
    {
        Show();
    }

    private void Awake()
    {
        // Awake caches the level-up price icon, the second child of obj_shengji. Awake runs before
        // OnEnable, so Show can set this icon's sprite.
        img_lvmoney = obj_shengji.transform.GetChild(1).GetComponent<Image>();
    }

    private void Show()
    {
        // Level-up is offered only when experience has reached ex_max and the level is below 10.
        // Shengji repeats this same test before it applies the level.
        if (mm.rdlist[BoothManager._in.type].renwuData[id].ex >= mm.rdlist[BoothManager._in.type].renwuData[id].ex_max &&mm.rdlist[BoothManager._in.type].renwuData[id].lv<10)
        {
            obj_shengji.SetActive(true);
            // The level-up price is one tenth of the unlock price times (2·lv+1), in stars if the
            // character was priced in stars, else in gold. For example, a money price of 500 at lv
            // 3 gives 500/10·7 = 350.
            txt_lvmoney.text = (mm.rdlist[BoothManager._in.type].renwuData[id].stars_num == 0 ? mm.rdlist[BoothManager._in.type].renwuData[id].money/10 * (mm.rdlist[BoothManager._in.type].renwuData[id].lv * 2 + 1) : mm.rdlist[BoothManager._in.type].renwuData[id].stars_num / 10 * (mm.rdlist[BoothManager._in.type].renwuData[id].lv * 2 + 1)).ToString();
            // splist is indexed 0 for ads, 1 for blue stars, 2 for gold and 3 for the lock
            // backdrop, as used throughout this class.
            img_lvmoney.sprite = (mm.rdlist[BoothManager._in.type].renwuData[id].stars_num == 0 ? splist[2] : splist[1]);
        }
        else
        {
            obj_shengji.SetActive(false);
        }
        img_jinyan.fillAmount = mm.rdlist[BoothManager._in.type].renwuData[id].ex / mm.rdlist[BoothManager._in.type].renwuData[id].ex_max;
        txt_dengji.text = "Lv." + mm.rdlist[BoothManager._in.type].renwuData[id].lv.ToString();
        // A card whose id exceeds the region level mb.lv stays locked with a region-level message
        // and no price. Show returns early here.
        if (SaveGame._instance.mb.lv < id)
        {
            suo.SetActive(true);
            txt_money.text = "地区等级LV." + id + "解锁";
            img_money.gameObject.SetActive(false);
            return;
        }
        else if(mm.rwgllist[BoothManager._in.type].pos[id] == 0)
        {
            img_money.gameObject.SetActive(true);
            suo.GetComponent<Image>().sprite = splist[3];
            if (mm.rdlist[BoothManager._in.type].renwuData[id].ads_num>0)
            {
                txt_money.text = mm.rdlist[BoothManager._in.type].renwuData[id].ads_num + "次解锁";
                img_money.sprite = splist[0];
            }
            else if (mm.rdlist[BoothManager._in.type].renwuData[id].stars_num > 0)
            {
                txt_money.text = mm.rdlist[BoothManager._in.type].renwuData[id].stars_num.ToString();
                img_money.sprite = splist[1];
            }
            else
            {
                txt_money.text = mm.rdlist[BoothManager._in.type].renwuData[id].money.ToString();
                img_money.sprite = splist[2];
            }
        }
        else
        {
            suo.SetActive(false);
        }
    }

    private void Update()
    {
        // Only the experience bar refreshes every frame. The other labels change only when Show or
        // Shengji runs.
        img_jinyan.fillAmount = mm.rdlist[BoothManager._in.type].renwuData[id].ex / mm.rdlist[BoothManager._in.type].renwuData[id].ex_max;
    }

    public void BtnDown_Money()
    {
        // The same region-level gate as Show applies here, so locked-by-region cards ignore taps.
        if (SaveGame._instance.mb.lv<id) {
            return;
        }
        SoundManager._in.Play("点击");
        if (mm.rdlist[BoothManager._in.type].renwuData[id].ads_num>0)
        {
            // Ad-priced characters are not charged here. Ads, below, counts a view down and
            // unlocks when the count reaches zero.
            UnityAdsHelper._instance.ShowRewardedVideo(0,this);
        }
        else if (mm.rdlist[BoothManager._in.type].renwuData[id].stars_num>0)
        {
            if (GameManager._instance.Starschange(-mm.rdlist[BoothManager._in.type].renwuData[id].stars_num))
            {
                // Unlocking adds gailv_up to the character's weight. When gailv_up is positive,
                // this makes pos[id] nonzero, so Show treats the card as unlocked.
                mm.rwgllist[BoothManager._in.type].pos[id] += mm.rdlist[BoothManager._in.type].renwuData[id].gailv_up;
                suo.SetActive(false);
            }
            else
            {
                Xinxi_ui._instance.TextShow("蓝星不足！！", 3);
            }
        }
        else
        {
            if (GameManager._instance.Moneychange(-mm.rdlist[BoothManager._in.type].renwuData[id].money))
            {
                mm.rwgllist[BoothManager._in.type].pos[id] += mm.rdlist[BoothManager._in.type].renwuData[id].gailv_up;
                suo.SetActive(false);
            }
            else
            {
                Xinxi_ui._instance.TextShow("金币不足！！", 3);
            }
        }
    }

    public void Ads()
    {
        renwuData rw = mm.rdlist[BoothManager._in.type].renwuData[id];
        rw.ads_num--;
        // The decremented ad count is stored back into the list so later calls see the lower
        // count.
        mm.rdlist[BoothManager._in.type].renwuData[id] = rw;
        // The character unlocks only once the remaining ad count reaches zero. Until then, Show
        // refreshes the label with the views still needed.
        if (rw.ads_num <= 0)
        {
            mm.rwgllist[BoothManager._in.type].pos[id] += mm.rdlist[BoothManager._in.type].renwuData[id].gailv_up;
            suo.SetActive(false);
        }
        Show();
    }

    public void Choose()
    {
        SoundManager._in.Play("点击");
        // Every sibling's highlight is cleared before this one is set. Each sibling under the
        // parent must carry a RenwuDate.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            transform.parent.GetChild(i).GetComponent<RenwuDate>().chooseimg.SetActive(false);
        }
        mm.rx.Show(this);
        chooseimg.SetActive(true);
    }
    /// <summary>
    /// The price is read back from the label that Show filled in, so Show must run first. It is
    /// charged in the currency Show priced it in: stars for a star character, else gold.
    /// </summary>
    public void Shengji()
    {
        if (mm.rdlist[BoothManager._in.type].renwuData[id].stars_num == 0 ? GameManager._instance.Moneychange(-int.Parse(txt_lvmoney.text)) : GameManager._instance.Starschange(-int.Parse(txt_lvmoney.text)))
        {
            renwuData rw = mm.rdlist[BoothManager._in.type].renwuData[id];
            if (rw.ex >= rw.ex_max && rw.lv < 10)
            {
                rw.lv++;
                // ex_max is multiplied by the new level plus one. For example, lv 1→2 with ex_max
                // 100 gives 100·3 = 300.
                rw.ex_max *= rw.lv+1;
                rw.ex = 0;
                rw.speed += rw.speed_up;
                rw.money_multiple += rw.money_multiple_up;
                rw.money_add += rw.money_add_up;
                rw.stars_gl += rw.stars_gl_up;
                // A level-up also raises the character's weight in mm.rwgllist by gailv_up, like
                // unlocking does.
                mm.rwgllist[BoothManager._in.type].pos[id] += rw.gailv_up;
            }
            // The changed entry is stored back into the list.
            mm.rdlist[BoothManager._in.type].renwuData[id] = rw;
            obj_shengji.SetActive(false);
            txt_dengji.text = "Lv." + mm.rdlist[BoothManager._in.type].renwuData[id].lv.ToString();
            // The Jihuo flag on the level-up hint animator is cleared after a successful purchase.
            mm.anim_mjtktishi.SetBool("Jihuo",false);
        }
        else
        {
            Xinxi_ui._instance.TextShow("金币/蓝星不足！^0^", 3f);
        }
        SoundManager._in.Play("点击");
    }
}
