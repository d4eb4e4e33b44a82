/*
 * Runs one play session: Start takes the chosen difficulty and save mode, adds a new-game or
 * load-game setup to the loading screen's action, and starts customer spawning at once. Tylist
 * turns per-type weights into cumulative ranges that Gailv1 samples. On each tick MaijiaCreat uses
 * that sample to pick a wanted item, find a row of bm.boothlist[0] that stocks it, and seat a
 * customer in a free poslist slot. Fanmai settles a sale: it pays through Moneychange, may award a
 * star through suiji, adds experience and frees the seat. YijianShangjia moves bag goods onto
 * empty booth slots. The shared state is the static _instance, corlist[0] acting as the running
 * flag, and the poslist occupancy codes.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts can reach it only after this object has awoken.
    /// </summary>
    public static GameManager _instance;          // 单例

    public int tiaozhanstate;                     //挑战难度
    public int difficulty;                        //简单难度
    public int gmspeed;                           //顾客生成速度
    public float money;                           // 钱
    public float stars;                           // 星星
    public float moneybei;                        //卖出价格倍数
    public float moneyadd;                        //卖出价格加值
    public float keliulang;                       //顾客流量

    public List<float> ex;                        //贸易公司经验
    public List<float> ex_max;                    //贸易公司升级经验上限
    public List<int> lv;                          //贸易公司等级
    public int chepiao;                           //车票数量
    public int beishu;                            //倍数
    public bool quanbu;                           //全部货物自动上架
    public bool shanghuo;                         //货物价格自动上架
    public bool shoumai;                          //自动出售货物
    public float kllist;                          //科睿兰递增数
    public float klbs;                            //科睿兰倍数
    public int rladd;                             //Ex额外
    public int kladd;

    public Text moneytxt;                         //金钱文字
    public Text starstxt;                         // 星星文字
    public Toggle shtg;                           // 商品价格
    public Toggle smtg;                           // 商品贩卖
    public Transform guokecos;                    //过客砂浆
    [Header("摊位")]
    public List<bool> BoothState;                 //当前摊位是否在经营
    public Text Boothbtntxt;                      //经营还是休业


    private List<typegailv> gl = new List<typegailv>();
    public List<typegailv> tylist;                //物品概率表
    /// <summary>
    /// Weight per item type, where index k holds the weight of type k+1. Tylist reads at least
    /// indices 0 to 6, so the array needs seven or more entries.
    /// </summary>
    public int[] itemtypegailvlist1;        //编辑器可视
    /// <summary>
    /// Built by Tylist as cumulative [min, max) ranges per enabled type. For example, weights 3, 0,
    /// 5 give type 1 the range 0–3 and type 3 the range 3–8.
    /// </summary>
    public List<typegailv> itemtypegailvlist; //实际使用的
    public List<item_img> itemimglist= new List<item_img>();
    public Transform trapos;                      //正在交易坐标

    /// <summary>
    /// Each pos array holds 0 for a free customer spot, or dialog.id + 1 (positive or negated) for
    /// a taken one.
    /// </summary>
    public List<postype> poslist;                 //贸易公司坐标列表
    public List<bool> vehicle;                    //贸易公司车辆运行状态
    public BoothManager bm;                       //摊位管理器*
    public BagManager bg;                         //背包管理器

    public System.Action myAction;                //事件
    public Animator anim_money;                   //金钱动画

    /// <summary>
    /// Only element 0 is used. It holds the MaijiaCreat handle and is reset to null when that
    /// coroutine is stopped, so a null entry means spawning is off.
    /// </summary>
    public Coroutine[] corlist = new Coroutine[1];       //0生成顾客 
    public int guoke_times;                       //过客时常变量
    public string time_str;                       //时间
    public List<Tiaozhan> tiaozhanlist;           //挑战任务列表
    public MaijiaManager mm;
    public StoreManager sm;                       //商家管理
    public Coroutine coroutines;
    UiManager um;
    /// <summary>
    /// A scratch field that every item lookup method overwrites. Read it right after the call that
    /// filled it, not later.
    /// </summary>
    Items iteminfo;                               //循环数据
    private void Awake() {
        _instance = this;
        Application.runInBackground = true;
        um = GetComponent<UiManager>();
        // Five contiguous bands covering 0–170, each paired with a multiplier in typeid.
        gl.Add(new typegailv() { typeid = 0.8f, min = 0, max = 60 });
        gl.Add(new typegailv() { typeid = 1.0f, min = 60, max = 110 });
        gl.Add(new typegailv() { typeid = 1.3f, min = 110, max = 140 });
        gl.Add(new typegailv() { typeid = 1.5f, min = 140, max = 160 });
        gl.Add(new typegailv() { typeid = 1.8f, min = 160, max = 170 });
    }
    private void Start() {
        Star(Game._in.difficulty, Game._in.cundangstate);
    }
    /// <summary>
    /// Both branches start MaijiaCreat right away, before the loading screen runs Yanchi or
    /// Yanchi1. The same handle goes into coroutines and corlist[0]; StopCoroutine later uses the
    /// first, and the null checks use the second.
    /// </summary>
    public void Star(int _id, int _cundang) {
        difficulty = _id;
        if (_cundang == 0) {                    //生成新存档
            // On a new game at difficulty 2, beishu starts at 2. Yanchi1 instead derives it from
            // the day count when loading.
            if (_id == 2) {
                beishu = 2;
            }
            Loading._in.myAction += Yanchi;
            Loading._in.gameObject.SetActive(true);
        } else {                                //加载存档
            Loading._in.myAction += Yanchi1;
            Loading._in.gameObject.SetActive(true);
        }
        coroutines = StartCoroutine(MaijiaCreat());
        corlist[0] = coroutines;
    }


    private void Update() {
        // Refreshes the label every frame from the running flag, so it follows Boothup, Boothend
        // and BoothStart without any extra calls.
        if (corlist[0] == null) {
            Boothbtntxt.text = "休业中";
        } else {
            Boothbtntxt.text = "营业中";
        }
    }

    private void Yanchi() {             // 新存档
        // Called through Loading's action on a new game. Booths are created before the
        // difficulty-specific task UI and the merchant booths.
        um.Star(true);
        bm.Star();                      //创建摊位
        if (difficulty == 1) {
            tiaozhanstate = SaveGame._instance.Tiaozhan();
            um.TiaozhanShow(false);
        } else if (difficulty == 2) {
            um.TiaozhanShow(false);
        } else {
            um.tiaozhantxt.transform.parent.gameObject.SetActive(false);
        }
        YonrenScManager._in.Shuaxin();
        sm.BoothCreat();            //创建商家摊位
        GuanggaoManager._in.obj.SetActive(false);  //关闭广告
        Cangku._in.gameObject.SetActive(false);
    }
    private void Yanchi1() {            //读取存档时
        SaveGame._instance.LoadGame(difficulty);
        um.Star(false);
        bm.Star();      //创建摊位
        GuanggaoManager._in.Guanggao(); //开启广告
        Cangku._in.gameObject.SetActive(false);
        if (difficulty == 2) {
            // Integer division: scday 3 gives (3+2)/2 = 2, and scday 4 gives 3.
            beishu = (um.scday + 2) / 2;
        }
        if (difficulty == 1 || difficulty == 2) {
            um.TiaozhanShow(false);
        } else {
            um.tiaozhantxt.text = "";
            um.tiaozhantxt.transform.parent.gameObject.SetActive(false);
        }
    }

    private void OnApplicationPause(bool focus) {   // 应用程序暂停
    }


    /// <summary>
    /// Id 1 copies the shtg toggle into quanbu, id 2 copies smtg into shoumai, and any other id
    /// does nothing.
    /// </summary>
    public void Onshezhi(int _id) {
        switch (_id) {
            case 1:
                quanbu = shtg.isOn;
                break;
            case 2:
                shoumai = smtg.isOn;
                break;
        }
    }
    public void SaveReturn() {
        // Saves before the scene switch, while this object and its state still exist.
        SaveGame._instance.SavesGame();
        SceneManager.LoadScene(0);
    }
    public void YijianShangjia() {          //一键上架
        int boothcount = 0;           //空格子数量
        int firstEmpty = -1;            //第一个空格子下标
        int bagsj = 0;               //空格子对应背包实际数量
        int bagnum = 0;               //背包物品体积
        int hasnum;
        // The first pass counts empty slots (itemid 0) in the current booth's slot array.
        for (var i = 0; i < bm.boothlist[bm.type].bc[bm.Boothindex].Boothindex.Length; i++) {
            if (bm.boothlist[bm.type].bc[bm.Boothindex].Boothindex[i].itemid == 0) {
                boothcount++;
                if (firstEmpty == -1) {
                    // firstEmpty ends up as the index of the first empty slot. The search for each good starts there.
                    firstEmpty = i;
                }
            }
        }
        // Adds bag entries in order while their total volume fits the empty count; empty bag
        // entries add 0. With 4 empty slots and volumes 2, 1, 3, the sum reaches 6 at the third
        // entry, so bagnum stays 2.
        for (int i = 0; i < bg.baglist.Count; i++) {
            bagsj += bg.baglist[i].id == 0 ? 0 : SetVolume(bg.baglist[i].id);
            if (bagsj > boothcount) break;
            bagnum++;
        }
        hasnum = 0;
        for (int i = 0; i < bagnum; i++) {
            if (bg.baglist[i].id == 0) continue;
            int k = firstEmpty;          //volume个连续空格子之后的下标
            // Scans from the first empty slot for a run of `volume` empty slots, resetting hasnum
            // at each filled one. For volume 2 over empty, filled, empty, empty, hasnum goes 1, 0,
            // 1, 2 and k stops one past the run, so k - hasnum is the run's start.
            for (hasnum = 0; hasnum < SetVolume(bg.baglist[i].id) && k < bm.boothlist[bm.type].bc[bm.Boothindex].Boothindex.Length; k++) {
                hasnum = bm.boothlist[bm.type].bc[bm.Boothindex].Boothindex[k].itemid == 0 ? hasnum + 1 : 0;
            }
            // Fragmented free space can leave no long enough run even though the volume check
            // passed. That item is then skipped.
            if (hasnum < SetVolume(bg.baglist[i].id)) continue;
            // The head slot gets the positive id and the price. Num is capped at 1, so each
            // placement puts at most one unit on the booth.
            bm.boothlist[bm.type].bc[bm.Boothindex].Boothindex[k - hasnum] = new ItemMoney { itemid = bg.baglist[i].id, money = SetMoney(bg.baglist[i].id, bg.baglist[i].gudong), gudong = bg.baglist[i].gudong, num = Mathf.Min(1, bg.baglist[i].num) };
            for (int a = 1; a <= SetVolume(bg.baglist[i].id) - 1; a++) {
                // Each further cell a multi-volume item covers gets the negated id and money 0.
                // Later scans see these cells as filled, because itemid is not 0.
                bm.boothlist[bm.type].bc[bm.Boothindex].Boothindex[k - hasnum + a] = new ItemMoney { itemid = -bg.baglist[i].id, money = 0, gudong = bg.baglist[i].gudong, num = Mathf.Min(1, bg.baglist[i].num) };

            }
            bg.Bagnum(bg.baglist[i].id, -1, bg.baglist[i].gudong);
        }

        // Rebuilds the booth display after all slot writes.
        bm.BoothCreat(0, bm.type);
    }
    private int SetVolume(int _id) {
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if (iteminfo == null) {
            // Unknown ids count as volume 1.
            return 1;
        }
        return iteminfo.volume;
    }
    private float SetMoney(int _id,string gudong) {             //商品价格
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if (iteminfo == null) {
            return 0;
        }
        float bl = 0;                                    //固冬判断倍率
        // With no label, the coefficient bl comes from the item type. Type 7 draws a grade:
        // Random.Range(0, 8) gives 0–7, so 6 of 8 draws take -0.8. Otherwise a draw of 0–15 splits
        // 6/4/3/2/1 across the five other grades.
        if (gudong == "") {                               //若无固冬 则随机生成  判断固冬
            switch (iteminfo.itemtype) {                 //判断物品类别 系数
                case 1:
                    bl = 0.2f;
                    break;
                case 2:
                    bl = 0.4f;
                    break;
                case 3:
                    bl = 0.6f;
                    break;
                case 4:
                    bl = 0.8f;
                    break;
                case 5:
                    bl = 0.3f;
                    break;
                case 6:
                    bl = 0.5f;
                    break;
                case 7:
                    bl = Random.Range(0, 8);
                    if (bl < 6) {
                        bl = -0.8f;
                        // Only bl feeds the returned price; gudong is a parameter, so this
                        // assignment stays inside the method.
                        gudong = "(假)";
                    } else {
                        bl = Random.Range(0, 16);
                        if (bl < 6) {
                            bl = -0.3f;
                            gudong = "(碎片)";
                        } else if (bl >= 6 && bl < 10) {
                            bl = 0.5f;
                            gudong = "(残缺)";
                        } else if (bl >= 10 && bl < 13) {
                            bl = 1.5f;
                            gudong = "(瑕疵)";
                        } else if (bl >= 13 && bl < 15) {
                            bl = 3f;
                            gudong = "(姣好)";
                        } else if (bl == 15) {
                            bl = 6f;
                            gudong = "(完美)";
                        }
                    }
                    break;
                default:
                    break;
            }
        } else {
            // An existing label maps back to the same coefficients the random branch uses; an
            // unknown label keeps bl at 0.
            switch (gudong) {                       //有固冬则读取固冬系数
                case "(假)":
                    bl = -0.8f;
                    break;
                case "(碎片)":
                    bl = -0.3f;
                    break;
                case "(残缺)":
                    bl = 0.5f;
                    break;
                case "(瑕疵)":
                    bl = 1.5f;
                    break;
                case "(姣好)":
                    bl = 3;
                    break;
                case "(完美)":
                    bl = 6;
                    break;
                default:
                    break;
            }
        }
        // A shichang_money of -1 means the price is derived: wholesale 10, ratio 0.1 and bl 0.5
        // give 10 + 10 × 0.6 = 16, rounded to cents. Any other value is returned as a fixed price,
        // ignoring bl.
        if (iteminfo.shichang_money == -1) {
            return (float)System.Math.Round((iteminfo.pifa_money + iteminfo.pifa_money * (bl + iteminfo.ratio)), 2);   // 随机出物品的市场价
        } else {
            return iteminfo.shichang_money;
        }
    }

    public void Boothup() {                             //摆摊操作
        // Acts as a toggle, but only if the current booth type has at least one booth.
        if (bm.boothlist[bm.type].bc != null && bm.boothlist[bm.type].bc.Count > 0) {    //摆摊操作
            if (corlist[0] == null) {
                // Starting clears the deal messages and hides the booth and bag panels. Stopping
                // only marks the type closed and stops spawning.
                DealXinxi._in.Clear();
                um.Boothshow(false);
                um.BagShow(false);
                coroutines = StartCoroutine(MaijiaCreat());         //开始生成顾客
                corlist[0] = coroutines;
                BoothState[bm.type] = true;
            } else {
                BoothState[bm.type] = false;
                StopCoroutine(coroutines);
                corlist[0] = null;
            }
        } else {
            Xinxi_ui._instance.TextShow("请先在此地租赁或购买一个摊位", 3);
        }
    }
    public void Boothend() {                        //休业开店
        // The null check keeps repeated calls harmless.
        if (corlist[0] != null) {
            StopCoroutine(coroutines);
            corlist[0] = null;
        }
    }
    public void BoothStart() {
        // Starts spawning only when it is not already running, so two spawn loops never run at
        // once.
        if (corlist[0] == null) {
            coroutines = StartCoroutine(MaijiaCreat());
            corlist[0] = coroutines;

        }
    }
    public bool Moneychange(float num, bool ql = false) {                      //金钱改变
        // The amount is applied first and undone if the balance would drop below zero, and false
        // is returned without a display update. With ql, a successful change then resets the
        // balance to 0.
        money += num;
        if (money < 0) {
            money -= num;
            return false;
        }
        if (ql) {
            money = 0;
        }
        // Values of 10000 or more show whole ten-thousands plus a suffix character: 25000 shows as
        // 2.
        moneytxt.text = money >= 10000 ? ((int)money / 10000).ToString() + "万" : ((int)money).ToString();
        return true;
    }

    public bool Starschange(int num) {                      //星星改变
        // Same rule as Moneychange: a change that would make stars negative is undone and reported
        // as false.
        stars += num;
        if (stars < 0) {
            stars -= num;
            return false;
        }
        starstxt.text = stars.ToString();
        return true;
    }
    public void Guoke(bool bol) {
    }

    public void Tylist() {      //概率表
        int lvmin = 0;          //每个体积 最小概率
        int lvmax = 0;          //每个体积 最大概率
        tylist = new List<typegailv>();
        itemtypegailvlist = new List<typegailv>();

        // Builds nothing unless at least one of the first seven type weights is positive.
        // Otherwise both tables stay empty, and MaijiaCreat spawns nobody.
        if (itemtypegailvlist1[0] > 0 || itemtypegailvlist1[1] > 0 || itemtypegailvlist1[2] > 0 || itemtypegailvlist1[3] > 0 || itemtypegailvlist1[4] > 0 || itemtypegailvlist1[5] > 0 || itemtypegailvlist1[6] > 0) {  //检测物品是否都购买了
            for (int _tfs = 1; _tfs <= itemtypegailvlist1.Length; _tfs++) {       //循环7种物品
                if (itemtypegailvlist1[_tfs - 1] > 0) {       //若不为0 则
                    itemtypegailvlist.Add(new typegailv { typeid = _tfs, min = lvmax, max = lvmax + itemtypegailvlist1[_tfs - 1] });
                    lvmax += itemtypegailvlist1[_tfs - 1];
                    // Assumes the item dictionary keys run from 1 to Count. Items of this type
                    // with base gailv above 0 get a range as wide as Xuqiulv, laid end to end
                    // across all types.
                    for (int _tid = 1; _tid <= ItemTxtinfo._instance.IteminfoDict.Count; _tid++) {    //循环物品数量
                        if (ItemTxtinfo._instance.IteminfoDict[_tid].itemtype == _tfs && ItemTxtinfo._instance.IteminfoDict[_tid].gailv > 0) {
                            tylist.Add(new typegailv { typeid = ItemTxtinfo._instance.IteminfoDict[_tid].id, min = lvmin, max = lvmin + Xuqiulv(_tid) });
                            lvmin += Xuqiulv(_tid);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The weight is base gailv, plus any market addition, plus the num of every shop position
    /// naming this item. Only vitems with ids 9 to 26 are counted, and each maps to Dianpuxinxi
    /// entry id - 9, that is 0 to 17.
    /// </summary>
    public int Xuqiulv(int _tid) {              //需求概率中，取出vitem物品对应需求概率
        int dianpuAdd = 0;
        for (int i = 0; i < TudiBuju._in.vitemlist.Count; i++) {
            if (TudiBuju._in.vitemlist[i].id > 8 && TudiBuju._in.vitemlist[i].id < 27) {
                for (int j = 0; j < CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitemlist[i].id - 9].pos.Count; j++) {
                    if (CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitemlist[i].id - 9].pos[j].id == _tid) {
                        dianpuAdd += CiteyXinxi._in.Dianpuxinxi[TudiBuju._in.vitemlist[i].id - 9].pos[j].num;
                    }
                }
            }
        }
        return ItemTxtinfo._instance.IteminfoDict[_tid].gailv + (ShichangManager._in.itemAdditionDic.ContainsKey(_tid) ? ShichangManager._in.itemAdditionDic[_tid].num : 0) + dianpuAdd;
    }

    IEnumerator GuokeCreat() {
        while (true) {
            // Waits whole seconds from guoke_times, then pops an object under guokecos without
            // keeping its world position and reorders it by height.
            yield return new WaitForSeconds(guoke_times);
            GameObject guoke = LomList._instance.GuokePop();
            guoke.transform.SetParent(guokecos, false);
            guoke.GetComponent<Dialog>().Guoke();
            guoke.transform.SetSiblingIndex(SiblingIndexByY(guoke.transform));
        }
    }

    IEnumerator MaijiaCreat() {                 //顾客生成
        int row = 0;                      //物品在摊位中，的编号
        int tyid = 0;                   //物品id
        List<int> ib = new List<int>();
        while (true) {
            // Delay = gmspeed ÷ (max(traffic term, 1) × speed slider). For gmspeed 10,
            // rlllist+rladd 2, kllist 1, klbs 0.5 and kladd 0, the term is 3, so a customer is
            // tried about every 3.3 s at slider 1. Raising kllist shortens the wait.
            yield return new WaitForSeconds(gmspeed / ((Mathf.Max(((um.rlllist + rladd) * (kllist * (1 + klbs))) + kladd, 1) * Shezhi._in.gs_sd.value)));
            if (tylist.Count > 0) {        //需求表里还得有商品
                row = -1;
                tyid = Gailv1(tylist);        //根据概率生成物品编号
                // Only booth type 0 is searched. Rows are tried in order, and the first row that
                // stocks the item and has a free spot gets the customer.
                for (int j = 0; j < bm.boothlist[0].bc.Count; j++) {         //将第几排摊位的物品和排位翻译出来
                    ib = Panduan(j, tyid, 0);
                    if (ib.Count > 0) {                                                        //TyId在摊位存在
                        for (int y = 0; y < poslist[j].pos.Length; y++) {                //判断顾客有16个位置 ，判断顾客是否已经满了
                            if (poslist[j].pos[y] == 0) {                           //此位置为空
                                // A 1-in-80 chance per seated customer of also creating one of
                                // three events and playing a sound.
                                if (Random.Range(0, 80) == 0) {
                                    ShijianManager._in.Creat(Random.Range(0, 3));
                                    SoundManager._in.Play("叮咚");
                                }
                                Dialog dialog = LomList._instance.DialogPop(0, -1).GetComponent<Dialog>();
                                // The customer stands at the x position of the row's vitem, at a
                                // fixed height of 0.6.
                                dialog.pos = new Vector2(LomList._instance.vitemcos.GetChild(ib[0]).position.x, 0.6f);
                                if (dialog.dmlist.Count != 0) {
                                    dialog.DimClear();
                                }
                                GameObject demandGo = LomList._instance.DemandPop();
                                demandGo.transform.SetParent(dialog.dialog.transform, false);
                                Demand demand = demandGo.GetComponent<Demand>();
                                demand.Initialize(tyid, new Vector2(j, y), dialog.id, LomList._instance.vitemcos.GetChild(ib[0]).GetComponent<Vitem>());
                                row = j;
                                dialog.Star(row, ib.Count > 0, demand);
                                // The +1 offset keeps dialog id 0 from reading as free, since 0
                                // marks an empty spot. The sign records the vitem kind, and
                                // negative entries also store their spot index in xpos.
                                if (demand.vitem.id < 9) {       //以判断是什么类型的物品来标记是人型还是其他型物品 ，例如 40是其他 ，58是怪型 编 1到8是人型
                                    poslist[j].pos[y] = dialog.id + 1;
                                } else {
                                    poslist[j].pos[y] = -(dialog.id + 1);
                                    dialog.xpos = y;
                                }
                                break;
                            }
                        }
                        // Once a customer is seated, the row search ends, so each tick seats at
                        // most one customer.
                        if (row != -1) break;
                    }
                }
                row = -1;
            }
        }
    }

    IEnumerator Fanmai(float _time, int id, int bmtype, int dialog, int posy, int i, int n) {       //售卖倒计时启动
        // Real-time wait, so the timer ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(_time);
        // Pays only if the slot still holds the same item id; if the item was removed meanwhile,
        // only the seat is freed.
        if (bm.boothlist[bmtype].bc[i].Boothindex[n].itemid == id) {
            yritem item = YonrenScManager._in.Setshux(bmtype);
            renwuData _rd = mm.rdlist[bmtype].renwuData[dialog];    //任务数据结构
            _rd.ex += 1;
            mm.rdlist[bmtype].renwuData[dialog] = _rd;
            ex[bmtype] += 1;
            // Levelling up multiplies the cap by the new level: cap 10 going from level 1 to 2
            // becomes 30. It also raises kllist by 0.1, which speeds up customer spawning.
            if (ex[bmtype] >= ex_max[bmtype]) {
                lv[bmtype] += 1;
                ex_max[bmtype] *= 1 + lv[bmtype];
                ex[bmtype] = 0;
                kllist += 0.1f;
                Xinxi_ui._instance.TextShow("摊铺等级提升！", 3);
            }
            // Threshold = stars_gl × 10 out of 1001 outcomes, so stars_gl 5 gives 50/1001, about
            // 5%.
            suiji(mm.rdlist[bmtype].renwuData[dialog].stars_gl * 10);
            float chuShouret;
            if (item.id >= 0) {                                                 // 拿到摊位人员数据  id>=0
                // With staff data, the price rises 5% per skill point for the item's type. Price
                // 20 with skill 4 gives 24; × multiple 1.5 gives 36; + add 2 gives 38.
                chuShouret = bm.boothlist[bmtype].bc[i].Boothindex[n].money * (1 + item.nengli[SetType(id) - 1] * 0.05f) * _rd.money_multiple + _rd.money_add;           //金钱计算
                Moneychange(chuShouret);
                DealXinxi._in.Show(id.ToString(), chuShouret.ToString());                                                               //顾客购买提醒
            } else {
                chuShouret = bm.boothlist[bmtype].bc[i].Boothindex[n].money *  _rd.money_multiple + _rd.money_add;           //金钱计算
                Moneychange(chuShouret);
                DealXinxi._in.Show(id.ToString(), chuShouret.ToString());                                                               //顾客购买提醒
            }
            // Adds the profit (sale minus SetPifajia of the same item) and one sale to this booth
            // type's running totals.
            Mianban.ytlist[bmtype] = new Yltype{money = Mianban.ytlist[bmtype].money + chuShouret - SetPifajia(bm.boothlist[bmtype].bc[i].Boothindex[n].itemid), num= Mianban.ytlist[bmtype].num + 1 };
            // The slot entry is copied out, changed and written back. One unit is removed, and at
            // zero units the head slot is reset to empty values.
            ItemMoney im = bm.boothlist[bmtype].bc[i].Boothindex[n];
            im.num--;
            if (im.num <= 0) {
                im.itemid = 0;
                im.money = 0;
                im.gudong = "";
                im.num = 0;
            }
            bm.boothlist[bmtype].bc[i].Boothindex[n] = im;
        }
        // Runs whether or not a sale happened, so the customer spot is always released.
        poslist[i].pos[posy] = 0;  //顾客位置消除

    }
    public void suiji(float threshold) {
        int rd = Random.Range(0, 1001);
        // Random.Range(0, 1001) returns 0 to 1000, so the star chance is threshold/1001.
        if (rd < threshold) {
            Starschange(1);
        }
    }

    private int SiblingIndexByY(Transform tf) {          //按纵坐标排序，取得层级
        List<Transform> tflist = new List<Transform>();
        for (int i = 0; i < guokecos.childCount; i++) {
            tflist.Add(guokecos.GetChild(i).transform);
        }
        // Sorts by local y, highest first, so objects lower on screen get later sibling indices
        // and are drawn in front.
        tflist.Sort((x, y) => y.localPosition.y.CompareTo(x.localPosition.y));
        foreach (Transform t in tflist) {
            System.Console.WriteLine((bool)t);
        }
        return tflist.IndexOf(tf);
    }

    public List<int> Panduan(int i, int id, int _bt) {          //判断物品是否在该排摊位中，返回对应摊位编号
        List<int> ib = new List<int>();
        // Returns at most one index: the first vitemcos child whose index_booth equals row i,
        // found once any slot in that row holds the id with num above 0. Otherwise the list is
        // empty.
        for (int n = 0; n < bm.boothlist[_bt].bc[i].Boothindex.Length; n++) {
            if (bm.boothlist[_bt].bc[i].Boothindex[n].itemid == id && bm.boothlist[_bt].bc[i].Boothindex[n].num > 0) {
                for (int c = 0; c < LomList._instance.vitemcos.childCount; c++) {
                    if (LomList._instance.vitemcos.GetChild(c).GetComponent<Vitem>().index_booth == i) {
                        ib.Add(c);
                        return ib;
                    }
                }
            }
        }
        return ib;
    }

    public List<int> ItemidCreat(int _bt) {          //摊位物品id列表
        List<int> idlist = new List<int>();
        // Flattens every slot id row by row, including 0 for empty cells and negated ids for extra
        // cells.
        for (int i = 0; i < bm.boothlist[_bt].bc.Count; i++) {
            for (int n = 0; n < bm.boothlist[_bt].bc[i].Boothindex.Length; n++) {
                idlist.Add(bm.boothlist[_bt].bc[i].Boothindex[n].itemid);
            }
        }
        return idlist;
    }

    public int Gailv1(List<typegailv> tl) {          //根据概率取出物品id
        if (tl.Count == 0) {
            return -1;
        }
        int rd = 0;
        int low = 0;
        int high = tl.Count - 1;
        // First picks a type from the per-type ranges. A boundary value matches the earlier entry,
        // because both ends are checked inclusively: 3 with ranges 0–3 and 3–8 gives the first
        // type.
        int type = Random.Range(itemtypegailvlist[0].min, itemtypegailvlist[itemtypegailvlist.Count - 1].max);
        for (int n = 0; n < itemtypegailvlist.Count; n++) {
            if (type >= itemtypegailvlist[n].min && type <= itemtypegailvlist[n].max) {
                type = (int)itemtypegailvlist[n].typeid;
                break;
            }
        }
        do {
            low = 0;
            high = tl.Count - 1;
            rd = Random.Range(0, tl[tl.Count - 1].max);
            // A binary search over the cumulative mins: the entry whose [min, max) holds rd. With
            // mins 0, 5, 12: rd 5 or 7 gives entry 1, rd 12 or more entry 2.
            do {
                if (rd >= tl[(high - low) / 2 + low].min) {
                    low = (high - low) / 2 + low;
                } else {
                    high = (high - low) / 2 + low;
                }
            } while (high - low > 1);
            // After the search, high wins if rd reaches its min, otherwise low. A single-entry
            // table ends with entry 0.
            rd = (int)tl[rd >= tl[high].min ? high : low].typeid;
        } while (SetType(rd) != type);
        return rd;
    }

    public int SetType(int id) {             //物品类别
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(id);
        // Unknown ids give type 0.
        if (iteminfo == null) {
            return 0;
        }
        return iteminfo.itemtype;
    }

    public float SetPifajia(int _id) {          //批发价
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if (iteminfo == null) {
            return 0;
        }
        // A market addition moves the wholesale price by half its deviation from 1: money 1.4
        // gives × 1.2, so 50 becomes 60. Without an entry the price is unchanged. The result is
        // rounded to cents.
        return (float)System.Math.Round(iteminfo.pifa_money * (ShichangManager._in.itemAdditionDic.ContainsKey(_id) ? (ShichangManager._in.itemAdditionDic[_id].money - 1f) / 2f + 1f : 1f), 2);
    }
}
