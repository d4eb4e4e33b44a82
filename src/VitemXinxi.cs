/*
 * Runs the info panel for the selected item in TudiBuju._in.vitem. Show picks one of three child
 * pages by the item's id. Buttons on those pages spend gold or stars through GameManager to raise
 * booth level, customer slots or grid capacity, restock shop goods from the bag, or edit layer,
 * rotation and size. Each upgrade changes both the live vitem and its entry in
 * TudiBuju._in.vitemlist, then redraws the page. The panel stays hidden from Awake until Show, and
 * of the methods that read the selected item only Show and Show1_1 check for none.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class VitemXinxi : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach the panel while it is still inactive.
    /// </summary>
    public static VitemXinxi _in;

    /// <summary>
    /// Upgrade table indexed first by the item's id and then by its current level. An entry's id is
    /// the gold price and its time the star price of the next level, as LvUp charges them.
    /// </summary>
    public List<BoothLv> boothLvlist;
    [Header("摊位")]
    public Text txt_boothlv;//摊位等级
    public Text txt_boothlvmoney;//摊位等级升级费用
    public Text txt_boothlvstars;//摊位等级升级需求
    public Text txt_gridnum;//摊位容量等级
    public Text txt_gridnummoney;//摊位容量等级升级花费
    public Text txt_gridnumstars;//摊位容量等级升级需求
    public Text txt_linenum;//摊前位置等级
    public Text txt_linenummoney;//摊前位置等级升级花费
    public Text txt_linenumstars;//摊前位置等级升级需求
    public Text txt_yongrenBtn;
    public Image img_yonren;
    /// <summary>
    /// sprlist[0] is used when no one is hired and sprlist[1] when someone is.
    /// </summary>
    public List<Sprite> sprlist;
    /// <summary>
    /// Text children filled in order with the hired employee's positive abilities; unused ones are
    /// left empty.
    /// </summary>
    public Transform yrtxt_cos;
    [Header("建筑")]
    public Text txt_kerongl;
    public Text txt_yinyejin;
    public Text txt_yongrenBtn_jz;
    /// <summary>
    /// Earnings shown from vitem.money and vitem.stars by Show1_1.
    /// </summary>
    public Text txt_money;
    public Text txt_stars;
    public Image img_yonren_jz;
    public Transform yrtxt_cos_jz;
    /// <summary>
    /// One child per customer type; child i stands for the value i + 1 in the booth's customer slot
    /// array.
    /// </summary>
    public Transform ker_cos;
    /// <summary>
    /// One child per goods slot; child i matches entry i of the shop's goods list and of the
    /// booth's Boothindex.
    /// </summary>
    public Transform shangp_cos;
    /// <summary>
    /// Inputs and slider of the layout page, which Setshuxing reads by _id.
    /// </summary>
    public InputField ifd_layer;//层
    public InputField ifd_rotate;//旋转
    public InputField ifd_sizeX;//宽度
    public InputField ifd_sizeY;//深度
    public Slider sd_rotate;
    private void Awake()
    {
        // _in is set before the object is deactivated, so Show can still be reached while the
        // panel is hidden.
        _in = this;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 打开营业中心
    /// </summary>
    public void Show()
    {
        // Nothing opens when no item is selected. Ids below 9 use the booth page, 9 to 26 the
        // building page, and 27 and above the layout page; for example, id 12 opens Show1.
        if (TudiBuju._in.vitem)
        {
            this.gameObject.SetActive(true);
            if (TudiBuju._in.vitem.id < 9)
            {
                Show0();
            }
            else if (TudiBuju._in.vitem.id < 27)
            {
                Show1();
            }
            else
            {
                Show2();
            }
        }
    }
    /// <summary>
    /// 摊位页面
    /// </summary>
    public void Show0()
    {
        // Only one of the three child pages is active at a time.
        this.transform.GetChild(0).gameObject.SetActive(true);
        this.transform.GetChild(1).gameObject.SetActive(false);
        this.transform.GetChild(2).gameObject.SetActive(false);
        if (TudiBuju._in.vitem.id < 9)
        {
            this.transform.GetChild(0).gameObject.SetActive(true);
            //boothlist
            txt_boothlv.text = "等级:" + TudiBuju._in.vitem.lv;
            // The prices shown are read at the current level index, so with lv 2 the entry
            // booth[2] is shown, which is what LvUp will charge.
            txt_boothlvmoney.text = boothLvlist[TudiBuju._in.vitem.id].booth[TudiBuju._in.vitem.lv].id + "";
            txt_boothlvstars.text = boothLvlist[TudiBuju._in.vitem.id].booth[TudiBuju._in.vitem.lv].time + "";
            //grid
            txt_gridnum.text = "每格可容数量:" + TudiBuju._in.vitem.gridnum;
            txt_gridnummoney.text = "0";
            // Capacity upgrades cost no gold and (gridnum - 20) * 3 stars, the same formula GridUp
            // charges; at 40 this shows 60.
            txt_gridnumstars.text = ((TudiBuju._in.vitem.gridnum - 20) * 3) + "";
            //line
            txt_linenum.text = "摊前位置:" + TudiBuju._in.vitem.linenum;
            // Up to 10 positions, the next one costs linenum * 200 gold; from 11 on it costs
            // linenum * 10 stars, matching LineUp. The other field shows 0. For 4 positions this
            // shows 800 gold, for 12 it shows 120 stars.
            txt_linenummoney.text = (TudiBuju._in.vitem.linenum < 11 ? TudiBuju._in.vitem.linenum * 200 : 0) + "";
            txt_linenumstars.text = (TudiBuju._in.vitem.linenum > 10 ? TudiBuju._in.vitem.linenum * 10 : 0) + "";
            //雇用
            for (int i = 0; i < yrtxt_cos.childCount; i++)
            {
                yrtxt_cos.GetChild(i).GetComponent<Text>().text = "";
            }
            // A negative yongrenid means no one is hired, so the button offers hiring; otherwise
            // it offers dismissal.
            if (TudiBuju._in.vitem.yongrenid < 0)
            {
                txt_yongrenBtn.text = "招聘";
                img_yonren.sprite = sprlist[0];
            }
            else
            {
                txt_yongrenBtn.text = "解雇";
                img_yonren.sprite = sprlist[1];

                // num is the next free text child. Each positive ability writes its label to child
                // num, and the value is then appended to that same child at num - 1. With nengli
                // {0, 5, 0, 3}, the first child reads 蔬菜:5 and the second 奢侈品:3.
                int num = 0;
                for (int i = 0; i < YonrenScManager._in.myyrlist[TudiBuju._in.vitem.yongrenid].nengli.Count; i++)
                {
                    if (YonrenScManager._in.myyrlist[TudiBuju._in.vitem.yongrenid].nengli[i] > 0)
                    {
                        switch (i)
                        {
                            case 0:
                                yrtxt_cos.GetChild(num).GetComponent<Text>().text = "日常用品:";
                                num++;
                                break;
                            case 1:
                                yrtxt_cos.GetChild(num).GetComponent<Text>().text = "蔬菜:";
                                num++;
                                break;
                            case 2:
                                yrtxt_cos.GetChild(num).GetComponent<Text>().text = "家电:";
                                num++;
                                break;
                            case 3:
                                yrtxt_cos.GetChild(num).GetComponent<Text>().text = "奢侈品:";
                                num++;
                                break;
                            case 4:
                                yrtxt_cos.GetChild(num).GetComponent<Text>().text = "书籍:";
                                num++;
                                break;
                            case 5:
                                yrtxt_cos.GetChild(num).GetComponent<Text>().text = "玩具:";
                                num++;
                                break;
                            case 6:
                                yrtxt_cos.GetChild(num).GetComponent<Text>().text = "古董:";
                                num++;
                                break;
                        }
                        yrtxt_cos.GetChild(num - 1).GetComponent<Text>().text += YonrenScManager._in.myyrlist[TudiBuju._in.vitem.yongrenid].nengli[i];
                    }
                }
            }
        }
    }
    /// <summary>
    /// 升级
    /// </summary>
    public void LvUp()
    {
        // Only levels 0 to 3 can still rise, so a booth stops at level 4.
        if (TudiBuju._in.vitem.lv > 3)
        {
            Xinxi_ui._instance.TextShow("摊位已达最大等级", 3f);
            return;
        }
        // Gold is checked before stars. If the gold charge succeeds but the star charge fails, the
        // gold is given back.
        if (GameManager._instance.Moneychange(-boothLvlist[TudiBuju._in.vitem.id].booth[TudiBuju._in.vitem.lv].id, false))
        {
            if (GameManager._instance.Starschange(-boothLvlist[TudiBuju._in.vitem.id].booth[TudiBuju._in.vitem.lv].time))
            {
                // The matching entry is found by index_booth and written back at the same
                // position, so the stored copy holds the new level and index_vitem stays right.
                Vitemx temp = TudiBuju._in.vitemlist.Where(c => c.index == TudiBuju._in.vitem.index_booth).FirstOrDefault();
                int index_v = TudiBuju._in.vitemlist.IndexOf(temp);
                temp.lv++;
                // The live vitem is raised as well, since Show0 below reads its level for the next
                // prices.
                TudiBuju._in.vitem.lv++;
                TudiBuju._in.vitemlist[index_v] = temp;
                // Each level grows this booth's Boothindex array by six entries, so a booth with
                // 12 goods slots gets 18.
                BoothClass bc = BoothManager._in.boothlist[0].bc[temp.index];
                bc.Boothindex = new ItemMoney[BoothManager._in.boothlist[0].bc[temp.index].Boothindex.Length + 6];
                System.Array.Copy(BoothManager._in.boothlist[0].bc[temp.index].Boothindex, 0, bc.Boothindex, 0, BoothManager._in.boothlist[0].bc[temp.index].Boothindex.Length);
                BoothManager._in.boothlist[0].bc[temp.index] = bc;
                Show0();
            }
            else
            {
                GameManager._instance.Moneychange(boothLvlist[TudiBuju._in.vitem.id].booth[TudiBuju._in.vitem.lv].id);
                Xinxi_ui._instance.TextShow("蓝星不足~");
            }
        }
        else
        {
            Xinxi_ui._instance.TextShow("金币不足~");
        }
    }
    /// <summary>
    /// 增加摊前位置
    /// </summary>
    public void LineUp()
    {
        // Past 10 positions the next one costs linenum * 10 stars, for example 110 at 11;
        // otherwise it costs linenum * 200 gold. Both branches then grow the customer slot arrays
        // in the same way.
        if (TudiBuju._in.vitem.linenum > 10)
        {
            if (GameManager._instance.Starschange(-TudiBuju._in.vitem.linenum * 10))
            {
                Vitemx temp = TudiBuju._in.vitemlist.Where(c => c.index == TudiBuju._in.vitem.index_booth).FirstOrDefault();
                // The entry is written back at the same position, so the list order stays the same.
                int index_v = TudiBuju._in.vitemlist.IndexOf(temp);
                temp.Linenum++;
                TudiBuju._in.vitem.linenum++;
                TudiBuju._in.vitemlist[index_v] = temp;

                // The old position and time pairs are saved, the booth's postype is rebuilt with
                // arrays of the new Linenum length, and the pairs are copied back to the front.
                // Existing entries keep their index, and the added slot starts at 0, which Show1_1
                // does not count as occupied.
                List<chenhao1> lc = new List<chenhao1>();
                for (int i = 0; i < GameManager._instance.poslist[temp.index].pos.Length; i++)
                {
                    lc.Add(new chenhao1() { id = GameManager._instance.poslist[temp.index].pos[i], time = GameManager._instance.poslist[temp.index].time[i] });
                }
                GameManager._instance.poslist[temp.index] = new postype() { pos = new int[temp.Linenum], time = new int[temp.Linenum] };
                for (int i = 0; i < lc.Count; i++)
                {
                    GameManager._instance.poslist[temp.index].pos[i] = lc[i].id;
                    GameManager._instance.poslist[temp.index].time[i] = lc[i].time;
                }

                // The page is redrawn by kind: ids below 9 use Show0, others Show1.
                if (temp.id < 9)
                {
                    Show0();
                }
                else
                {
                    Show1();
                }
            }
            else
            {
                Xinxi_ui._instance.TextShow("蓝星不足~");
            }
        }
        else
        {
            if (GameManager._instance.Moneychange(-TudiBuju._in.vitem.linenum * 200, false))
            {
                Vitemx temp = TudiBuju._in.vitemlist.Where(c => c.index == TudiBuju._in.vitem.index_booth).FirstOrDefault();
                int index_v = TudiBuju._in.vitemlist.IndexOf(temp);
                temp.Linenum++;
                TudiBuju._in.vitem.linenum++;
                TudiBuju._in.vitemlist[index_v] = temp;

                // Same rebuild of the slot arrays as in the star branch.
                List<chenhao1> lc = new List<chenhao1>();
                for (int i = 0; i < GameManager._instance.poslist[temp.index].pos.Length; i++)
                {
                    lc.Add(new chenhao1() { id = GameManager._instance.poslist[temp.index].pos[i], time = GameManager._instance.poslist[temp.index].time[i] });
                }
                GameManager._instance.poslist[temp.index] = new postype() { pos = new int[temp.Linenum], time = new int[temp.Linenum] };
                for (int i = 0; i < lc.Count; i++)
                {
                    GameManager._instance.poslist[temp.index].pos[i] = lc[i].id;
                    GameManager._instance.poslist[temp.index].time[i] = lc[i].time;
                }

                if (temp.id < 9)
                {
                    Show0();
                }
                else
                {
                    Show1();
                }
            }
            else
            {
                Xinxi_ui._instance.TextShow("金币不足~");
            }
        }
    }
    /// <summary>
    /// 增加格子容量
    /// </summary>
    public void GridUp()
    {
        // Each purchase adds 10 to the grid capacity at (gridnum - 20) * 3 stars, so going from 40
        // to 50 costs 60 stars and from 20 costs 0.
        if (GameManager._instance.Starschange(-(TudiBuju._in.vitem.gridnum - 20) * 3))
        {
            Vitemx temp = TudiBuju._in.vitemlist.Where(c => c.index == TudiBuju._in.vitem.index_booth).FirstOrDefault();
            int index_v = TudiBuju._in.vitemlist.IndexOf(temp);
            temp.gridnum += 10;
            TudiBuju._in.vitem.gridnum += 10;
            TudiBuju._in.vitemlist[index_v] = temp;
            // Only the booth page is redrawn here, since capacity appears only on Show0.
            Show0();
        }
        else
        {
            Xinxi_ui._instance.TextShow("蓝星不足~");
        }
    }
    /// <summary>
    /// 雇用
    /// </summary>
    public void Guyon()
    {
        // With no employee the recruitment screen opens; otherwise the call is passed to
        // YonrenScManager.OnGuyon1.
        if (TudiBuju._in.vitem.yongrenid < 0)
        {
            UiManager._instance.RencaiScShow(true);
        }
        else
        {
            YonrenScManager._in.OnGuyon1();
        }
    }
    /// <summary>
    /// 打开营业中心
    /// </summary>
    private void Show1()
    {
        this.transform.GetChild(0).gameObject.SetActive(false);
        this.transform.GetChild(2).gameObject.SetActive(false);
        this.transform.GetChild(1).gameObject.SetActive(true);

        #region 上架情况
        // Slots beyond the shop's goods count are hidden when more slots than goods are shown.
        if (Setactv(shangp_cos) > CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitem.id - 9].pos.Count)
        {
            for (int i = CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitem.id - 9].pos.Count; i < shangp_cos.childCount; i++)
            {
                shangp_cos.GetChild(i).gameObject.SetActive(false);
            }
        }
        // The shop's goods list comes from Dianpuxinxi at id - 9, so id 9 reads entry 0. Each slot
        // shows the item's picture from itemimglist at item id - 1, its stock out of 100 from
        // Boothindex at the same index, and its demand.
        for (int i = 0; i < CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitem.id - 9].pos.Count; i++)
        {
            shangp_cos.GetChild(i).gameObject.SetActive(true);
            shangp_cos.GetChild(i).GetChild(0).GetChild(0).GetComponent<Image>().sprite = GameManager._instance.itemimglist[CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitem.id - 9].pos[i].id - 1].CardFaceArtwork;
            shangp_cos.GetChild(i).GetChild(1).GetComponent<Text>().text = BoothManager._in.boothlist[BoothManager._in.type].bc[TudiBuju._in.vitem.index_booth].Boothindex[i].num + "/100";
            shangp_cos.GetChild(i).GetChild(2).GetComponent<Text>().text = "需求+" + CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitem.id - 9].pos[i].num;
        }
        #endregion

        #region 雇用
        // Same ability listing as the booth page, written to this page's own text children.
        for (int i = 0; i < yrtxt_cos_jz.childCount; i++)
        {
            yrtxt_cos_jz.GetChild(i).GetComponent<Text>().text = "";
        }
        if (TudiBuju._in.vitem.yongrenid < 0)
        {
            txt_yongrenBtn_jz.text = "招聘";
            img_yonren_jz.sprite = sprlist[0];
        }
        else
        {
            txt_yongrenBtn_jz.text = "解雇";
            img_yonren_jz.sprite = sprlist[1];

            int num = 0;
            for (int i = 0; i < YonrenScManager._in.myyrlist[TudiBuju._in.vitem.yongrenid].nengli.Count; i++)
            {
                if (YonrenScManager._in.myyrlist[TudiBuju._in.vitem.yongrenid].nengli[i] > 0)
                {
                    switch (i)
                    {
                        case 0:
                            yrtxt_cos_jz.GetChild(num).GetComponent<Text>().text = "日常用品:";
                            num++;
                            break;
                        case 1:
                            yrtxt_cos_jz.GetChild(num).GetComponent<Text>().text = "蔬菜:";
                            num++;
                            break;
                        case 2:
                            yrtxt_cos_jz.GetChild(num).GetComponent<Text>().text = "家电:";
                            num++;
                            break;
                        case 3:
                            yrtxt_cos_jz.GetChild(num).GetComponent<Text>().text = "奢侈品:";
                            num++;
                            break;
                        case 4:
                            yrtxt_cos_jz.GetChild(num).GetComponent<Text>().text = "书籍:";
                            num++;
                            break;
                        case 5:
                            yrtxt_cos_jz.GetChild(num).GetComponent<Text>().text = "玩具:";
                            num++;
                            break;
                        case 6:
                            yrtxt_cos_jz.GetChild(num).GetComponent<Text>().text = "古董:";
                            num++;
                            break;
                    }
                    yrtxt_cos_jz.GetChild(num - 1).GetComponent<Text>().text += YonrenScManager._in.myyrlist[TudiBuju._in.vitem.yongrenid].nengli[i];
                }
            }
        }

        #endregion

        // The customer and earnings part is filled by Show1_1, which can also be called alone to
        // refresh it.
        Show1_1();
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    public void Show1_1()
    {
        // Returns early when no item is selected, so callers need not check first.
        if (!TudiBuju._in.vitem) return;
        for (int i = 0; i < ker_cos.childCount; i++)
        {
            // num counts the customer slots holding type i + 1. With pos {1, 0, 1, 2}, child 0
            // shows x2, child 1 shows x1 and child 2 is dimmed.
            int num = GameManager._instance.poslist[TudiBuju._in.vitem.index_booth].pos.Where(s => s == i + 1).Count();
            if (num > 0)
            {
                ker_cos.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                ker_cos.GetChild(i).GetChild(0).GetComponent<Text>().text = "x" + num;
                // Every slot of this type overwrites the same bar, so the bar ends up showing the
                // time of the last slot of this type, divided by xtime.
                for (int j = 0; j < GameManager._instance.poslist[TudiBuju._in.vitem.index_booth].pos.Length; j++)
                {
                    if (GameManager._instance.poslist[TudiBuju._in.vitem.index_booth].pos[j] == i + 1)
                    {
                        ker_cos.GetChild(i).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = (float)GameManager._instance.poslist[TudiBuju._in.vitem.index_booth].time[j] / TudiBuju._in.vitem.xtime;
                    }
                }
            }
            else
            {
                // Types absent from the slots are drawn at half opacity with no count.
                ker_cos.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                ker_cos.GetChild(i).GetChild(0).GetComponent<Text>().text = "";
            }
        }
        txt_money.text = TudiBuju._in.vitem.money + "";
        txt_stars.text = TudiBuju._in.vitem.stars + "";
        // Occupied slots are those above 0, shown against linenum; with pos {1, 0, 1, 2} and
        // linenum 4 this reads 3/4.
        txt_kerongl.text = "客容量:" + GameManager._instance.poslist[TudiBuju._in.vitem.index_booth].pos.Where(s => s > 0).Count() + "/" + TudiBuju._in.vitem.linenum;
    }
    /// <summary>
    /// 收钱
    /// </summary>
    public void Shouqian()
    {
        // Collection is done by the selected item itself; the panel only forwards the button.
        TudiBuju._in.vitem.Shouqian();
    }
    /// <summary>
    /// Each goods slot is topped up from the bag to at most 100. For example, with 70 stocked and
    /// 50 in the bag, 30 are moved. Goods missing from the bag give the default BagClass, whose
    /// num of 0 moves nothing.
    /// </summary>
    public void BuChong()
    {
        for (int i = 0; i < CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitem.id - 9].pos.Count; i++)
        {
            ItemMoney im = BoothManager._in.boothlist[BoothManager._in.type].bc[TudiBuju._in.vitem.index_booth].Boothindex[i];
            // The slot's itemid is set from the shop's goods list before the bag lookup, so each
            // slot is filled with the item configured at the same index.
            im.itemid = CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitem.id - 9].pos[i].id;
            int num = BagManager._in.baglist.Where(c => c.id == im.itemid).FirstOrDefault().num > 100 - im.num ?
                100 - im.num : BagManager._in.baglist.Where(c => c.id == im.itemid).FirstOrDefault().num;
            // Slot, bag and stored entry change only when at least one unit moves.
            if (num > 0)
            {
                im.num += num;
                BagManager._in.Bagnum(im.itemid, -num);
                BoothManager._in.boothlist[BoothManager._in.type].bc[TudiBuju._in.vitem.index_booth].Boothindex[i] = im;
            }
        }
        // Show1 redraws the stock counts afterwards.
        Show1();
    }
    /// <summary>
    /// 打开营业中心2
    /// </summary>
    public void Show2()
    {
        this.transform.GetChild(0).gameObject.SetActive(false);
        this.transform.GetChild(1).gameObject.SetActive(false);
        this.transform.GetChild(2).gameObject.SetActive(true);
        // The inputs get the item's current layer, rotation and size, which Setshuxing later reads
        // back.
        ifd_layer.text = TudiBuju._in.vitem.layer.ToString();
        ifd_rotate.text = TudiBuju._in.vitem.rotate.ToString();
        ifd_sizeX.text = TudiBuju._in.vitem.size.x.ToString();
        ifd_sizeY.text = TudiBuju._in.vitem.size.y.ToString();
    }
    /// <summary>
    /// 修改属性
    /// </summary>
    public void Setshuxing(int _id)
    {
        // Typed text that is not a number changes nothing.
        if (_id < 4 && !int.TryParse(new[] { ifd_layer, ifd_rotate, ifd_sizeX, ifd_sizeY }[_id].text, out _))
        {
            return;
        }
        if (_id == 0)
        {
            // Each _id selects one field: 0 is layer, 1 is the rotation typed in, 2 is width, 3 is
            // depth, and 4 is the rotation from the slider.
            TudiBuju._in.vitem.Star2(int.Parse(ifd_layer.text), TudiBuju._in.vitem.rotate, TudiBuju._in.vitem.size);
            // Ids below 56 are stored in vitemlist and the rest in garniturelist, both at the
            // item's index_vitem.
            if (TudiBuju._in.vitem.id < 56)
            {
                Vitemx vitem = TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem];
                vitem.layer = int.Parse(ifd_layer.text);
                TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
            else
            {
                TuVector vitem = TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem];
                vitem.layer = int.Parse(ifd_layer.text);
                TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
        }
        else if (_id == 1)
        {
            TudiBuju._in.vitem.Star2(TudiBuju._in.vitem.layer, int.Parse(ifd_rotate.text), TudiBuju._in.vitem.size);
            if (TudiBuju._in.vitem.id < 56)
            {
                Vitemx vitem = TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem];
                vitem.rotate = int.Parse(ifd_rotate.text);
                TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
            else
            {
                TuVector vitem = TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem];
                vitem.rotate = int.Parse(ifd_rotate.text);
                TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
        }
        else if (_id == 2)
        {
            // Star2 gets the new width with the current depth, and the stored size is then read
            // back from vitem.size after Star2, so whatever Star2 leaves there is saved. Width 3
            // typed over a size of (2, 4) passes (3, 4).
            TudiBuju._in.vitem.Star2(TudiBuju._in.vitem.layer, TudiBuju._in.vitem.rotate, new Vector2(int.Parse(ifd_sizeX.text), TudiBuju._in.vitem.size.y));
            if (TudiBuju._in.vitem.id < 56)
            {
                Vitemx vitem = TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem];
                vitem.size = TudiBuju._in.vitem.size;
                TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
            else
            {
                TuVector vitem = TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem];
                vitem.size = TudiBuju._in.vitem.size;
                TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
        }
        else if (_id == 3)
        {
            TudiBuju._in.vitem.Star2(TudiBuju._in.vitem.layer, TudiBuju._in.vitem.rotate, new Vector2(TudiBuju._in.vitem.size.x, int.Parse(ifd_sizeY.text)));;
            if (TudiBuju._in.vitem.id < 56)
            {
                Vitemx vitem = TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem];
                vitem.size = TudiBuju._in.vitem.size;
                TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
            else
            {
                TuVector vitem = TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem];
                vitem.size = TudiBuju._in.vitem.size;
                TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
        }
        else if (_id == 4)
        {
            // The slider value is truncated to an int, so 45.7 becomes 45. This branch skips the
            // text check, and an _id above 4 changes nothing.
            TudiBuju._in.vitem.Star2(TudiBuju._in.vitem.layer, (int)sd_rotate.value, TudiBuju._in.vitem.size);
            if (TudiBuju._in.vitem.id < 56)
            {
                Vitemx vitem = TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem];
                vitem.rotate = (int)sd_rotate.value;
                TudiBuju._in.vitemlist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
            else
            {
                TuVector vitem = TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem];
                vitem.rotate = (int)sd_rotate.value;
                TudiBuju._in.garniturelist[TudiBuju._in.vitem.index_vitem] = vitem;
            }
        }
    }
    #region 工具
    /// <summary>
    /// Counts the children of trans whose activeInHierarchy equals _tr, by default the active ones.
    /// Since activeInHierarchy also depends on every parent, children under an inactive parent
    /// count as inactive.
    /// </summary>
    public int Setactv(Transform trans, bool _tr = true)
    {
        int num = 0;
        for (int i = 0; i < trans.childCount; i++)
        {
            if (trans.GetChild(i).gameObject.activeInHierarchy == _tr)
            {
                num++;
            }
        }
        return num;
    }
    #endregion
}
