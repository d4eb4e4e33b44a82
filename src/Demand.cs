/*
 * A buyer's demand card for one item. Initialize sets the price and volume from the item table and
 * picks the card art. After each enable, a coroutine checks once a second whether the assigned
 * booth holds the item. A match, or OnMouseDown, which Unity may also call on a click, does the
 * sale: progress for the dialog entry, the sale amount, the log line, money and stars, and the
 * booth stock. A sale sets state and stops the coroutines, so each enable sells at most once.
 */
using System.Collections;
using System.Collections.Generic;
using FfManager;
using UnityEngine;

public class Demand : MonoBehaviour
{
    /// <summary>
    /// Booth slots holding -id are treated as the extra cells of this item when volume is above 1.
    /// </summary>
    public int id;
    public int dialog;
    public string gudong;
    public Vector2 v2;
    public int volume;
    public float money;
    public SpriteRenderer sp;
    public SpriteRenderer sp1;
    /// <summary>售出状态</summary>
    public bool state;
    public Transform moneyimg_cos;
    public Animator anim_mjtktishi;
    public GameManager gm;
    public BoothManager bm;
    public BagManager bg;
    public MaijiaManager mm;
    public TaskManager tm;
    public Mianban mb;
    public Guyuan gy;
    Items iteminfo;
    Animator anim;
    public Vitem vitem;
    private void Awake()
    {
        anim = GetComponent<Animator>();
    }
    private void OnEnable()
    {
        // Reset on every enable so a re-enabled card starts unsold and scanning again.
        state = false;
        sp = GetComponent<SpriteRenderer>();
        sp.sortingLayerName = (25).ToString();
        transform.localScale = new Vector3(0.78f,0.78f,1);
        transform.localPosition = new Vector3(0,0.1f,0);
        // Stops any iTween still running on this object so it cannot move the card after the scale
        // and position reset above.
        if (GetComponent<iTween>())
        {
            iTween.Stop(gameObject);
        }
        // Started by name; StopAllCoroutines in OnMouseDown ends it after a sale.
        StartCoroutine("Panduan");
    }
    /// <summary>初始化</summary>
    public void Initialize(int sid,Vector2 _v2,int _digid,Vitem _vitem)
    {
        id = sid;
        v2 = _v2;
        dialog = _digid;
        vitem = _vitem;
        // Setid needs id set first; cardimg writes through sp, which OnEnable fetches.
        Setid();
        cardimg();
    }
    /// <summary>设置物品</summary>
    private void Setid()
    {
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            // An unknown id leaves money and volume as they were.
            return;
        }
        // Item types without a case here keep a factor of 0.
        float gailv1 = 0;
        switch (iteminfo.itemtype)
        {
            case 1:
                gailv1 = 0.2f;
                break;
            case 2:
                gailv1 = 0.4f;
                break;
            case 3:
                gailv1 = 0.6f;
                break;
            case 4:
                gailv1 = 0.8f;
                break;
            case 5:
                gailv1 = 0.3f;
                break;
            case 6:
                gailv1 = 0.5f;
                break;
            case 7:
                // Range(0, 8) gives 0..7, so 6 of 8 rolls get -0.8. The rest roll 0..15, giving
                // 6/16, 4/16, 3/16, 2/16 and 1/16 for the five grades; the 6f grade comes up 1
                // time in 64 overall.
                int suiji = Random.Range(0, 8);
                if (suiji < 6)
                {
                    gailv1 = -0.8f;
                    gudong = "(假)";
                }
                else
                {
                    suiji = Random.Range(0, 16);
                    if (suiji < 6)
                    {
                        gailv1 = -0.3f;
                        gudong = "(碎片)";
                    }
                    else if (suiji >= 6 && suiji < 10)
                    {
                        gailv1 = 0.5f;
                        gudong = "(残缺)";
                    }
                    else if (suiji >= 10 && suiji < 13)
                    {
                        gailv1 = 1.5f;
                        gudong = "(瑕疵)";
                    }
                    else if (suiji >= 13 && suiji < 15)
                    {
                        gailv1 = 3f;
                        gudong = "(姣好)";
                    }
                    else if (suiji == 15)
                    {
                        gailv1 = 6f;
                        gudong = "(完美)";
                    }
                }
                break;
        }
        // A market price of exactly 100 makes the price computed rather than fixed. With
        // pifa_money 10, type 2 (0.4), gailv 30 and ratio 1: 10 + (10 × (0.4 + 20/100) + 1) = 17.
        // Mathf.Min caps gailv at 50, so that term never goes below 0.
        if (iteminfo.shichang_money == 100f)
        {
            money = iteminfo.pifa_money + (iteminfo.pifa_money * (gailv1 + (50 - Mathf.Min(iteminfo.gailv, 50)) / 100f) + iteminfo.ratio);
        }else
        {
            money = iteminfo.shichang_money;
        }
        money = (float)System.Math.Round(money, 2);
        volume = iteminfo.volume;
    }
    /// <summary>物品类型</summary>
    private int SetType(int _id)
    {
        // Returns 0 for an unknown id; OnMouseDown uses this value minus 1 as an index into
        // nengli.
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if (iteminfo == null)
        {
            return 0;
        }
        return iteminfo.itemtype;
    }
    private void cardimg()
    {
        // Id 0 drops the sp reference and leaves the sprite as it was. Other ids are matched by
        // absolute value, and the first list entry is the fallback art.
        if (id != 0)
        {
            for (int i = 0; i < gm.itemimglist.Count; i++)
            {
                if (gm.itemimglist[i].id == FfManager.FfManager.Abs(id))
                {
                    sp.sprite = gm.itemimglist[i].CardFaceArtwork;
                    return;
                }
            }

            sp.sprite = gm.itemimglist[0].CardFaceArtwork;
        }
        else
        {
            sp = null;
        }
    }
    /// <summary>检测摊位是否有该物品</summary>
    IEnumerator Panduan()
    {
        while (true)
        {
            // The first check comes one second after enable; the loop only ends through
            // StopAllCoroutines after a sale.
            yield return new WaitForSeconds(1);
            for (int i = 0; i < bm.boothlist[0].bc[vitem.index_booth].Boothindex.Length; i++)
            {
                if (bm.boothlist[0].bc[vitem.index_booth].Boothindex[i].itemid == id)
                {
                    OnMouseDown();
                    break;
                }
            }
        }
    }
    /// <summary>动画执行完毕</summary>
    public void OnMoveEnd()
    {
        // Fires the Jihuo trigger, then passes this object to LomList.DemandPush.
        gm.anim_money.SetTrigger("Jihuo");
        LomList._instance.DemandPush(this.gameObject);
    }
    /// <summary>卖出</summary>
    public void OnMouseDown()
    {
        // Acts only on the first slot in booth vitem.index_booth of boothlist[0] whose itemid
        // equals id.
        for (int j = 0; j < bm.boothlist[0].bc[vitem.index_booth].Boothindex.Length; j++)
        {
            if(bm.boothlist[0].bc[vitem.index_booth].Boothindex[j].itemid == id)
            {
                ItemMoney item = BoothManager._in.boothlist[BoothManager._in.type].bc[vitem.index_booth].Boothindex[j];
                yritem itemyr = YonrenScManager._in.Setshux(vitem.yongrenid);
                // Sound, task progress and reparenting run only while the card is visible; the
                // bookkeeping below runs either way.
                if (transform.GetComponent<SpriteRenderer>().enabled)
                {
                    SoundManager._in.Play("出售");
                    tm.taskxiechen(SetType(id));
                    transform.parent = transform.parent.parent;
                    OnMoveEnd();
                }
                // Progress is read, changed and stored back into the same entry. At level 10
                // experience keeps growing but no more levels come.
                renwuData renwu = mm.rdlist[0].renwuData[dialog];
                renwu.ex += 1;
                if (renwu.ex >= renwu.ex_max && renwu.lv < 10)
                {
                    renwu.lv++;
                    // Runs after lv++: from lv 1 with ex_max 10, lv becomes 2 and ex_max becomes
                    // 10 × 3 = 30.
                    renwu.ex_max *= renwu.lv + 1;
                    renwu.ex = 0;
                    mm.rwgllist[BoothManager._in.type].pos[dialog] += renwu.gailv_up;
                }
                mm.rdlist[0].renwuData[dialog] = renwu;
                // Range(0, 101) yields 0 to 100, so a star appears with chance gailv out of 101.
                int star = suiji(mm.rdlist[0].renwuData[dialog].stars_gl);//星星出现概率
                if (ShichangManager._in.itemAddDic.ContainsKey(id))
                {
                    ShichangManager._in.SetValue(id, 1);
                }
                if (ShichangManager._in.itemAddDic1.ContainsKey(id))
                {
                    // Adds 1 to money and keeps stars.
                    ShichangManager._in.itemAddDic1[id] = new Leimoney { money = ShichangManager._in.itemAddDic1[id].money + 1, stars = ShichangManager._in.itemAddDic1[id].stars };
                }
                float saleMoney;
                // With a valid hire, the price gets 5% per nengli point for this item type. Slot
                // money 20, nengli 2, money_multiple 1.5, money_add 2 gives 20 × 1.1 × 1.5 + 2 =
                // 35.
                if (itemyr.id >= 0)
                {
                    saleMoney = bm.boothlist[0].bc[vitem.index_booth].Boothindex[j].money * (1 + itemyr.nengli[SetType(id) - 1] * 0.05f) * mm.rdlist[0].renwuData[dialog].money_multiple + mm.rdlist[0].renwuData[dialog].money_add;
                    DealXinxi._in.Show(id.ToString(), saleMoney.ToString());
                }
                else
                {
                    saleMoney = bm.boothlist[0].bc[vitem.index_booth].Boothindex[j].money * mm.rdlist[0].renwuData[dialog].money_multiple + mm.rdlist[0].renwuData[dialog].money_add;
                    DealXinxi._in.Show(id.ToString(), saleMoney.ToString());
                }
                GameManager._instance.Moneychange(saleMoney, false);
                GameManager._instance.Starschange(star);
                // The last yinlielist entry sums sale money, cut to an int, in id and counts sales
                // in num.
                Gailv yl = mb.yinlielist[mb.yinlielist.Count - 1];
                yl.id += (int)saleMoney;
                yl.num++;
                mb.yinlielist[mb.yinlielist.Count - 1] = yl;
                // Adds the margin (sale minus SetPifajia for the item) and one sale to ytlist[0].
                Mianban.ytlist[0] = new Yltype { money = Mianban.ytlist[0].money + saleMoney - GameManager._instance.SetPifajia(bm.boothlist[0].bc[vitem.index_booth].Boothindex[j].itemid), num = Mianban.ytlist[0].num + 1 };
                ItemMoney itemm = bm.boothlist[0].bc[vitem.index_booth].Boothindex[j];
                itemm.num--;
                // An emptied slot takes at most 30 units from the first bag entry with the same id
                // and gudong, and they are removed from the bag. With 45 in the bag the slot gets
                // 30 and the bag keeps 15. With no match the slot is cleared.
                if (itemm.num <= 0)
                {
                    bool notInBag = true;
                    for (int i = 0; i < bg.baglist.Count; i++)
                    {
                        if (bg.baglist[i].id == itemm.itemid && bg.baglist[i].gudong == itemm.gudong)
                        {
                            itemm.num += bg.baglist[i].num >= 30 ? 30 : bg.baglist[i].num;
                            bg.Bagnum(itemm.itemid, -itemm.num, itemm.gudong);
                            notInBag = false;
                            break;
                        }
                    }
                    if (notInBag)
                    {
                        itemm.itemid = 0;
                        itemm.money = 0;
                        itemm.gudong = "";
                        itemm.num = 0;
                    }
                }
                bm.boothlist[0].bc[vitem.index_booth].Boothindex[j] = itemm;
                // At most volume - 1 marker slots are decremented and cleared at zero; volume 1
                // skips this.
                for (int k = 0; k < volume - 1; k++)
                {
                    for (int z = 0; z < bm.boothlist[0].bc[vitem.index_booth].Boothindex.Length && k < volume - 1; z++)
                    {
                        if (bm.boothlist[0].bc[vitem.index_booth].Boothindex[z].itemid == -id)
                        {
                            ItemMoney marker = bm.boothlist[0].bc[vitem.index_booth].Boothindex[z];
                            marker.num--;
                            if (marker.num <= 0)
                            {
                                marker.itemid = 0;
                                marker.money = 0;
                                marker.gudong = "";
                                marker.num = 0;
                            }
                            bm.boothlist[0].bc[vitem.index_booth].Boothindex[z] = marker;
                            k++;
                        }
                    }
                }
                // The booth view is rebuilt only while it is visible.
                if (UiManager._instance.Booth.activeInHierarchy)
                {
                    bm.BoothCreat(0, bm.type);
                }
                state = true;
                StopAllCoroutines();
                break;
            }
        }
    }

    /// <summary>按概率随机返回1或0</summary> 
    public int suiji(float gailv)
    {
        // A gailv of 0 or less never returns 1, and one above 100 always does.
        int roll = Random.Range(0, 101);
        if (roll >= 0 && roll < gailv)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}
