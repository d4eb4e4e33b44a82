/*
 * Sets up and runs one placed map item. Star stores a saved record and calls Star1, which picks
 * the sprite, sort order, layer, collider fit and world position from the item id and its
 * placement values. Star2 applies a saved sort order, rotation and scale. Lamps, torches and
 * stalls subscribe DengOpen to BackGroundManager's myAction so that their lights follow the
 * in-game hour. Stalls (ids 9 to 26) run a coroutine that sells goods to waiting customers once a
 * second and adds the takings to money and stars, which are mirrored into TudiBuju's vitemlist
 * until Shouqian pays them out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.EventSystems;

public class Vitem : MonoBehaviour
{
    /// <summary>
    /// Item id. It is a 1-based index into sim.sprlist, and its ranges (below 27, 9 to 26, 99, 120,
    /// 121, above 55) choose the layer, animation, lighting, sort order and selling.
    /// </summary>
    public int id;
    /// <summary>
    /// Index of this stall's customer slots in GameManager.poslist and of its stock in
    /// BoothManager's bc array.
    /// </summary>
    public int index_booth;
    /// <summary>
    /// Index of this item's saved entry in TudiBuju.vitemlist, which receives every change to money
    /// and stars.
    /// </summary>
    public int index_vitem;
    public int lv;
    public int gridnum;
    public int linenum;
    /// <summary>
    /// Set only for ids below 27: ids 2 to 8 map in a fixed order to 1 to 7, and other ids below 27
    /// map to 0.
    /// </summary>
    public int type;  //种类
    /// <summary>
    /// A value of 0 or above shows yonrenspr. It is passed to YonrenScManager.Setshux when a sale
    /// is priced.
    /// </summary>
    public int yongrenid;
    public int layer;
    public int rotate;
    public Vector2 size;
    /// <summary>
    /// Takings not yet collected. Sales increase it, and Shouqian pays it out and sets it back to
    /// 0.
    /// </summary>
    public float money;
    public int stars;
    public SpriteRenderer spr;
    public GameObject yonrenspr;
    public BoxCollider2D bxcdr;
    /// <summary>
    /// Placement values. tu[0] is an x start. For type 1 and 2 items the last element is the x end,
    /// and for other items tu[1] is the y.
    /// </summary>
    public float[] tu;
    public int xtime;
    public SpriteItemManager sim;
    public Animation anims;
    public GameObject deng;
    public Light2D light;
    public Material ml;

    public GameObject mons; 
    public GameObject huo;   

    #region 顾客id可修改
    /// <summary>
    /// Star replaces this array with the caller's array, so the default 10 entries are used only if
    /// Star is never called.
    /// </summary>
    public int[] krid = new int[10];
    #endregion
    /// <summary>
    /// Both arrays are stored by reference, so later changes the caller makes to them show here
    /// too. Star1 must run after the fields are set, because it reads id and tu.
    /// </summary>
    public void Star(int _id, int _indexv, int _indexb, float[] _tu, int _lv, int _gridnum, int _linenum, int _yonrenid, float _money, int _stars, int[] _krlis)
    {
        id = _id;
        lv = _lv;
        gridnum = _gridnum;
        linenum = _linenum;
        index_vitem = _indexv;
        index_booth = _indexb;
        tu = _tu;
        yongrenid = _yonrenid;
        krid = _krlis;
        money = _money;
        stars = _stars;
        xtime = 15;
        Star1();
    }
    /// <summary>
    /// If this runs after Star, its sort order replaces the one Star1 chose. A later call to Star
    /// sets the Star1 order again.
    /// </summary>
    public void Star2(int _layer, int _rotate, Vector2 _size)
    {
        layer = _layer;
        rotate = _rotate;
        size = _size;

        spr.sortingOrder = layer;
        transform.rotation = Quaternion.Euler(0, 0, rotate);
        transform.localScale = size;
    }
    void Star1()
    {
        // The default order is 1. Below, ids 120 and 121 get 0, and ids above 55 that are neither
        // lights nor stalls get 2.
        spr.sortingOrder = 1;
        Anima_play();
        spr.material = ml;

        // Ids below 27 go on the Water layer and get a type. Ids 27 and above keep their previous
        // type value.
        if (id < 27)
        {
            gameObject.layer = LayerMask.NameToLayer("Water");
            switch (id)
            {
                case 2: type = 1; break;
                case 3: type = 2; break;
                case 4: type = 5; break;
                case 5: type = 6; break;
                case 6: type = 3; break;
                case 7: type = 4; break;
                case 8: type = 7; break;
                default: type = 0; break;
            }
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Default");
        }

        // Street lamps, torches and stalls follow the time of day, so DengOpen is added to
        // myAction for them.
        if (id == 120 || id == 121 || id == 99 || (id > 8 && id < 27))
        {
            BackGroundManager._in.myAction += DengOpen;
            if (id == 120 || id == 121)
            {
                spr.sortingOrder = 0;
            }
        }
        else
        {
            // Removing a handler that was never added does nothing, so this only undoes a
            // subscription made by an earlier Star1 call.
            BackGroundManager._in.myAction -= DengOpen;
            if (id > 55)
            {
                spr.sortingOrder = 2;
            }
        }
        // Applies the current hour at once instead of waiting for myAction to fire.
        DengOpen();
        float tu1;
        // Gives the x end. For tu = {3} it is 4, and for tu = {3, 7} it is 7.
        if (tu.Length == 1) tu1 = tu[0] + 1; else tu1 = tu[tu.Length - 1];
        spr.sprite = sim.sprlist[id - 1];
        // The collider is fitted first because the position formula for types 1 and 2 reads its
        // offset, size and bounds.
        BoxShiying();
        if (Cangku._in.GetItemInfoById(id).type == 1 || Cangku._in.GetItemInfoById(id).type == 2)
        {
            // Centres the item between tu[0] and tu1, moved 9 units left. For tu = {3, 7} and an
            // offset x of 0, x = 2 + 3 - 9 = -4. The y places the collider's base relative to 0.5.
            transform.position = new Vector2((tu1 - tu[0]) * 0.5f + tu[0] - 9 - bxcdr.offset.x, 0.5f + (bxcdr.size.y - bxcdr.bounds.extents.y - bxcdr.offset.y));
        }
        else
        {
            transform.position = new Vector2(tu[0], tu[1]);
        }

        // Items with a volum above 1 move half a unit to the right.
        if (Cangku._in.GetItemInfoById(id).volum > 1)
        {
            transform.position += new Vector3(0.5f, 0, 0);
        }

        if (sim.vitem == null)
        {
            UiManager._instance.CangkuShow();
        }
        YonrenShow();
        ShouShow();
        // Stops any TimeUpdate left over from an earlier Star1 call, so a re-initialised stall
        // never runs two selling loops.
        StopAllCoroutines();
        if (id > 8 && id < 27)
        {
            StartCoroutine("TimeUpdate");
        }
    }

    public void ShouShow()
    {

    }

    public void YonrenShow()
    {
        if (yongrenid >= 0)
        {
            yonrenspr.SetActive(true);
        }
        else
        {
            yonrenspr.SetActive(false);
        }
    }

    /// <summary>
    /// Night means hours of 19 or more, so hours 0 to 18 count as day. Lamps (120, 99) turn on
    /// particles and light at night. The torch (121) shows huo. Stalls show deng. Every other item
    /// turns all of these off. All branches need a ParticleSystem on this object.
    /// </summary>
    public void DengOpen()
    {
        ParticleSystem.EmissionModule emission;
        if (id == 120 || id == 99)  //路灯
        {
            emission = GetComponent<ParticleSystem>().emission;
            if (UiManager._instance.hours >= 19)
            {
                emission.enabled = true;
                light.enabled = true;
            }
            else
            {
                emission.enabled = false;
                light.enabled = false;
            }
            deng.SetActive(false);
            huo.SetActive(false);
        }
        else if (id == 121)  //火把
        {
            emission = GetComponent<ParticleSystem>().emission;
            if (UiManager._instance.hours >= 19)
            {
                emission.enabled = false;
                light.enabled = false;
                huo.SetActive(true);
            }
            else
            {
                emission.enabled = false;
                light.enabled = false;
                huo.SetActive(false);
            }
            deng.SetActive(false);
        }
        else if (id > 8 && id < 27)  //饭摊
        {
            emission = GetComponent<ParticleSystem>().emission;
            emission.enabled = false;
            light.enabled = false;
            huo.SetActive(false);
            if (UiManager._instance.hours >= 19)
            {
                deng.SetActive(true);
            }
            else
            {
                deng.SetActive(false);
            }
        }
        else
        {
            deng.SetActive(false);
            huo.SetActive(false);
            emission = GetComponent<ParticleSystem>().emission;
            emission.enabled = false;
            light.enabled = false;
        }
    }

    #region 碰撞盒
    public void BoxShiying()   //碰撞盒适应
    {
        // Gives the collider the sprite's bounds. The offset is the bounds centre relative to the
        // transform, so the collider covers the drawn sprite.
        bxcdr.offset = new Vector2(spr.bounds.center.x - transform.position.x, spr.bounds.center.y - transform.position.y);
        bxcdr.size = new Vector2(spr.bounds.size.x , spr.bounds.size.y );
    }
    #endregion

    #region 摊位点击
    public void OnMouseDown()
    {
        // IsClickUI returns the number of raycast hits under the pointer. The click is handled
        // only when there is exactly one hit, so it is ignored when there are none or several.
        if (IsClickUI() == 1)
        {
            // Goes ahead when this item is already TudiBuju's current vitem or when the
            // SpriteItemManager object is hidden.
            if (TudiBuju._in.vitem == this || SpriteItemManager._in.gameObject.activeInHierarchy == false)
            {
                TudiBuju._in.VitemQiehuan(this);
                Anima_play();
            }
        }
    }
    #endregion

    #region 出售开始
    void Anima_play()
    {
        // Ids below 27 use the Vitem_Creat1 clip, and all other ids use Vitem_Creat.
        if (id < 27)
        {
            anims.Play("Vitem_Creat1");
        }
        else
        {
            anims.Play("Vitem_Creat");
        }
    }
    #endregion

    #region ueui
    /// <summary>
    /// Rolls an integer from 0 to 100, so there are 101 outcomes. With gailv = 30, rolls 0 to 29
    /// return 1, which is 30 in 101. A gailv of 0 never returns 1, and a gailv above 100 always
    /// does.
    /// </summary>
    public int suiji(float gailv)
    {
        int roll = UnityEngine.Random.Range(0, 101);
        if (roll >= 0 && roll < gailv)
        {
            return 1;
        }
        return 0;
    }

    public void Shouqian()
    {
        SoundManager._in.Play("金币");
        GameManager._instance.Moneychange(money);
        GameManager._instance.Starschange(stars);
        Xinxi_ui._instance.TextShow("摊位收益:" + "(" + money + ")" + "金币|" + "(" + stars + ")" + "蓝星", 3);
        // The entry is read, changed and stored back, so that the saved list holds zero as well.
        Vitemx vitemx = TudiBuju._in.vitemlist[index_vitem];
        money = vitemx.money = 0;
        stars = vitemx.stars = 0;
        TudiBuju._in.vitemlist[index_vitem] = vitemx;
        ShouShow();
    }
    #endregion


    /// <summary>
    /// Runs only for stalls. Every second it lowers the timer of each occupied customer slot. When
    /// a timer runs out, it shows the customer's dialog, sells up to cs units from the stall and
    /// refills emptied slots from the bag.
    /// </summary>
    IEnumerator TimeUpdate()
    {
        while (true)
        {
            // WaitForSeconds uses scaled time, so the loop pauses while Time.timeScale is 0.
            yield return new WaitForSeconds(1);

            for (int i = 0; i < GameManager._instance.poslist[index_booth].time.Length; i++)
            {
                if (GameManager._instance.poslist[index_booth].pos[i] > 0)
                {
                    // Each tick removes the game-speed setting, cut to an int. With time 3 and
                    // speed 2, the timer goes 3, 1, -1, so the sale happens on the third tick.
                    GameManager._instance.poslist[index_booth].time[i] -= (int)SaveGame._instance.sz.gs_sd.value;
                    if (GameManager._instance.poslist[index_booth].time[i] <= -1)  //卖出
                    {
                        // Number of units this customer tries to buy, from 1 up to the count of
                        // pos entries in Dianpuxinxi[id - 9]. Stall ids 9 to 26 map to entries 0
                        // to 17.
                        int cs = UnityEngine.Random.Range(1, CiteyXinxi._in.Dianpuxinxi[id - 9].pos.Count + 1);
                        // The dialog index is |pos[i] - 1|, so a slot value of 1 gives 0 and a
                        // value of 3 gives 2.
                        Dialog dialog = LomList._instance.DialogPop(0, Mathf.Abs(GameManager._instance.poslist[index_booth].pos[i] - 1)).GetComponent<Dialog>();
                        dialog.pos = new Vector2(TudiBuju._in.tu_cos.GetChild(TudiBuju._in.tu_cos.childCount - 1).position.x, 0.6f);
                        dialog.Star1(new Vector2(transform.position.x + 1, 0.6f));

                        // Frees the slot so that the next tick skips it.
                        GameManager._instance.poslist[index_booth].pos[i] = 0;
                        renwuData renwu = GameManager._instance.mm.rdlist[0].renwuData[dialog.id];
                        renwu.ex++;
                        GameManager._instance.mm.rdlist[0].renwuData[dialog.id] = renwu;
                        // One roll for the whole customer: star is either 0 or cs.
                        int star = suiji(GameManager._instance.mm.rdlist[0].renwuData[dialog.id].stars_gl) * cs;
                        int pick = 0;
                        // wj holds a copy of the slot counts taken once per customer. It is
                        // lowered as units are taken in the loop below.
                        List<ItemMoney> wj = new List<ItemMoney>();
                        for (int k = 0; k < BoothManager._in.boothlist[0].bc[index_booth].Boothindex.Length; k++)
                        {
                            wj.Add(new ItemMoney { itemid = BoothManager._in.boothlist[0].bc[index_booth].Boothindex[k].itemid, num = BoothManager._in.boothlist[0].bc[index_booth].Boothindex[k].num });
                        }
                        for (int k = 0; k < cs; k++)
                        {
                            pick = UnityEngine.Random.Range(0, wj.Count);
                            int itemid = 0;
                            // Empty slots are dropped until a stocked one is found. If none
                            // remain, Range(0, 0) returns 0, the loop ends, itemid stays 0 and
                            // the customer buys nothing more.
                            while (itemid == 0 && wj.Count > 0)
                            {
                                if (wj[pick].num > 0)
                                {
                                    itemid = wj[pick].itemid;
                                }
                                else
                                {
                                    wj.RemoveAt(pick);
                                    pick = UnityEngine.Random.Range(0, wj.Count);
                                }
                            }
                            if (itemid == 0) break;
                            wj[pick] = new ItemMoney { itemid = itemid, num = wj[pick].num - 1 };
                            // Counts one unit of this item in ShichangManager's market tallies
                            // where the item has an entry.
                            if (ShichangManager._in.itemAddDic.ContainsKey(itemid))
                            {
                                ShichangManager._in.SetValue(itemid, 1);
                            }

                            if (ShichangManager._in.itemAddDic1.ContainsKey(itemid))
                            {
                                ShichangManager._in.itemAddDic1[itemid] = new Leimoney
                                {
                                    money = ShichangManager._in.itemAddDic1[itemid].money + 1,
                                    stars = ShichangManager._in.itemAddDic1[itemid].stars
                                };
                            }

                            float ams;
                            yritem yr = YonrenScManager._in.Setshux(yongrenid);
                            Items info = ItemTxtinfo._instance.GetItemInfoById(itemid);
                            float scfpj = 0; int leixing = info.itemtype;
                            // Each category adds a markup from 0.15 to 0.4. Item types other than
                            // 1 to 6 add nothing.
                            switch (leixing)
                            {
                                case 1:
                                    scfpj = 0.15f;
                                    break;
                                case 2:
                                    scfpj = 0.2f;
                                    break;
                                case 3:
                                    scfpj = 0.35f;
                                    break;
                                case 4:
                                    scfpj = 0.4f;
                                    break;
                                case 5:
                                    scfpj = 0.25f;
                                    break;
                                case 6:
                                    scfpj = 0.3f;
                                    break;
                            }
                            // Base price rounded to 2 places. With pifa_money 10, an addition
                            // money of 3 (factor 2), type 3 (0.35) and a ratio of 0.1, it is 10 *
                            // 2 * 1.45 = 29. A staff ability of 4 then gives 34.8 before the
                            // customer multiplier.
                            float dpxpj = (float)System.Math.Round(info.pifa_money * (ShichangManager._in.itemAdditionDic.ContainsKey(itemid) ? (ShichangManager._in.itemAdditionDic[itemid].money - 1) / 2 + 1 : 1) * (1 + (scfpj + info.ratio)), 2);
                            if (yr.id >= 0)
                            {
                                // With staff assigned (yr.id >= 0), each ability point for the
                                // item's category adds 5% before the customer multiplier and flat
                                // bonus.
                                ams = dpxpj * (1 + yr.nengli[GameManager._instance.SetType(itemid) - 1] * 0.05f) * GameManager._instance.mm.rdlist[0].renwuData[dialog.id].money_multiple + GameManager._instance.mm.rdlist[0].renwuData[dialog.id].money_add;
                            }
                            else
                            {
                                // Without staff, only the customer's multiplier and flat bonus
                                // apply.
                                ams = dpxpj * GameManager._instance.mm.rdlist[0].renwuData[dialog.id].money_multiple + GameManager._instance.mm.rdlist[0].renwuData[dialog.id].money_add;
                            }
                            money += ams;

                            // Added once for each unit sold, so a successful star roll gives star
                            // times the number of units bought.
                            stars += star;

                            // Saves the running totals after each unit, so vitemlist stays equal
                            // to money and stars.
                            Vitemx tgbsc = TudiBuju._in.vitemlist[index_vitem];
                            tgbsc.money = money;
                            tgbsc.stars = stars;
                            TudiBuju._in.vitemlist[index_vitem] = tgbsc;

                            //剔除柜台商品
                            for (int j = 0; j < BoothManager._in.boothlist[0].bc[index_booth].Boothindex.Length; j++)
                            {
                                // Every slot that holds this item id loses one unit, not only the
                                // slot that wj picked.
                                if (BoothManager._in.boothlist[0].bc[index_booth].Boothindex[j].itemid == itemid)
                                {
                                    BoothManager._in.boothlist[0].bc[index_booth].Boothindex[j].num -= 1;
                                }
                                // The sold item's slot, at zero or below, is topped up, at most 100
                                // units, from the first bag entry of that item. The slot's new
                                // count is then taken from the bag.
                                if (BoothManager._in.boothlist[0].bc[index_booth].Boothindex[j].itemid == itemid && BoothManager._in.boothlist[0].bc[index_booth].Boothindex[j].num <= 0)
                                {

                                    for (int h = 0; h < BagManager._in.baglist.Count; h++)
                                    {

                                        if (BagManager._in.baglist[h].id == itemid)
                                        {
                                            BoothManager._in.boothlist[0].bc[index_booth].Boothindex[j].num += BagManager._in.baglist[h].num >= 100 ? 100 : BagManager._in.baglist[h].num;
                                            BagManager._in.Bagnum(itemid, -BoothManager._in.boothlist[0].bc[index_booth].Boothindex[j].num);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            // Refreshes the info panel once per tick while its second child is shown, so the
            // counts on screen follow the sales.
            if (VitemXinxi._in.transform.GetChild(1).gameObject.activeInHierarchy)   //更新界面
            {
                VitemXinxi._in.Show1_1();
            }
        }
    }

    /// <summary>
    /// Returns the number of EventSystem raycast hits at the mouse position, or 0 when there is no
    /// EventSystem. Subclasses can override it.
    /// </summary>
    protected virtual int IsClickUI()
    {
        if (EventSystem.current != null)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            return results.Count;
        }
        return 0;
    }
}
