// The objects of scene 0: the menu and every manager, panel and pool template of the world.
// Only what the generic Wire() cannot guess is made here: objects shared by several fields, child
// order that the scripts index, and objects nested where the scripts reach a field's parent.
using System.Collections.Generic;
using System.Linq;
using BtjjAndServer;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static partial class Scene
{
    static void BuildMenu(GameObject root, GameObject world)
    {
        var g = root.AddComponent<Game>();
        g.world = world;
        g.menu = Go("menu", root);
        Txt(g.menu, "title", "摆摊");
        // The buttons' persistent calls: a mode, the tutorial toggle, new game, continue.
        Btn(g.menu, "putong", "普通模式", () => g.Moshi(0));
        g.tiaozhanBtntxt = Btn(g.menu, "tiaozhan", "挑战模式", () => g.Moshi(1));
        Btn(g.menu, "shengcun", "生存模式", () => g.Moshi(2));
        g.moshitxt = Txt(g.menu, "moshitxt");
        var xs = Go("xsjc", g.menu).AddComponent<Toggle>();
        xs.isOn = g.xsjc;
        xs.onValueChanged.AddListener(g.Xsjc);
        Txt(xs.gameObject, "Label", "新手教程");
        Btn(g.menu, "xinyouxi", "新游戏", g.Xinyouxi);
        Btn(g.menu, "jixu", "继续游戏", g.Jixu);
        g.ppp = new[] { Blank<PostProcessProfile>("早上"), Blank<PostProcessProfile>("傍晚"), Blank<PostProcessProfile>("晚上") };

        // Saving and login live beside the menu: the menu asks SaveGame for a save, and logs in.
        Obj<SaveGame>(root).txtname1 = "cundang";
        Obj<PhotonEngine>(root).serverAddress = Server;
        var lg = Obj<LogingRequest>(g.menu, "Loging");
        lg.Opcode = OperationCode.Register;     // starts in Register, so Request.Start routes both codes to it
        lg.zhanghao = Obj<InputField>(lg.gameObject, "zhanghao");
        lg.mima = Obj<InputField>(lg.gameObject, "mima");
        lg.nicheng = Obj<InputField>(lg.gameObject, "nicheng");
        lg.txt_btn = Btn(lg.gameObject, "btn", "注册", lg.Loging);
        lg.txt_btn1 = Btn(lg.gameObject, "btn1", "已有帐号,点此去登录", lg.Qiehuan);
        var xx = Obj<Xinxi_ui>(root);
        xx.gameObject.Add<Image>();
        xx.gameObject.Add<Animator>();
    }

    static void BuildWorld(GameObject w)
    {
        // Order = Awake order: the item table and the singletons that later Awakes/OnEnables read first.
        Obj<ItemTxtinfo>(w).itemInfoText = Table("Item.txt");
        var gmo = Go("GameManager", w);
        var gm = gmo.AddComponent<GameManager>();
        var um = gmo.AddComponent<UiManager>();
        var sim = Obj<SpriteItemManager>(w);
        var lom = Obj<LomList>(w);
        var parking = Go("cos", lom.gameObject, false);
        lom.cos = parking.transform;

        // The land: 18 plots one unit apart from x = -9, the last two kept for the sign post.
        var tb = Obj<TudiBuju>(w);
        tb.tu_cos = Go("tu_cos", tb.gameObject).transform;
        tb.tu_cos.position = new Vector3(-9, 0, 0);
        var tu = Tpl("tu", parking);
        tu.Add<SpriteRenderer>();
        tb.tu = lom.tu = tu;
        lom.tucos = tb.tu_cos;
        for (int i = 0; i < 18; i++) Go("tu" + i, tb.tu_cos).transform.localPosition = new Vector3(i, 0, 0);
        tb.mupai = Go("mupai", tb.gameObject);
        tb.mupai.transform.position = new Vector3(7.9f, 0.5f, 0);

        var bgm = Obj<BackGroundManager>(w);
        var yun = Tpl("yun", parking);
        yun.AddComponent<LiuYun>().spr = yun.AddComponent<SpriteRenderer>();
        bgm.yun = yun;

        var sc = Obj<ShichangManager>(w);
        sc.scitem = Tpl("scitem", parking);
        sc.scitem.AddComponent<Shichangitem>();
        sc.scitem.AddComponent<Button>();
        var cy = Obj<CiteyXinxi>(w);
        cy.obj = Tpl("obj", parking);
        cy.obj.SetActive(true);     // Show never activates its rows: the prefab itself is active (parking keeps it asleep)
        cy.obj.AddComponent<Text>();
        cy.obj.AddComponent<Button>();
        Obj<ChenhaoManager>(w);
        var ym = Obj<YonrenScManager>(w);
        ym.yrcos = Go("yrcos", ym.gameObject).transform;
        Kids(ym.yrcos.gameObject, 3, (c, i) => c.AddComponent<Text>(), "yr");
        var mb = Obj<Mianban>(w);
        var yh = Obj<Yinhang>(w, null, false);
        var mm = Obj<MaijiaManager>(w);
        Renwuxinxi(Obj<Renwuxinxi>(w, null, false));
        Obj<NetworkTime>(w);
        var sm = Obj<StoreManager>(w);
        sm.store = Go("Store", w, false);
        sm.store_cos = Go("store_cos", sm.store).transform;
        Obj<SoundManager>(w);
        Obj<UnityAdsHelper>(w);
        var tm = Obj<TaskManager>(w);
        var renwulan = Go("Renwulan", w, false);
        tm.taskcos = Go("taskcos", renwulan).transform;
        tm.taskitem = Tpl("taskitem", parking);
        var ti = tm.taskitem.AddComponent<TaskItem>();
        ti.btn = Go("btn", tm.taskitem);
        ti.btn.AddComponent<Button>();
        ti.btnTxt = Txt(ti.btn, "Text");
        ti.btn.GetComponent<Button>().onClick.AddListener(ti.Btn_down);

        // Factories: the manager keeps producing while its panel (Gongchang) is closed.
        var fm = Obj<FactoryManager>(w);
        var gongchang = Go("Gongchang", w, false);
        fm.obj_jianzao = Go("obj_jianzao", gongchang);
        fm.obj_gclb = Go("obj_gclb", gongchang, false);
        fm.obj_myfactory = Go("obj_myfactory", gongchang, false);
        fm.btnlist = N(3, i => Obj<Image>(gongchang, "btn" + i));
        lom.factorycos = Go("factorycos", fm.obj_gclb).transform;
        lom.citemcos = Go("citemcos", fm.obj_myfactory).transform;
        lom.factory = Tpl("factory", parking);
        lom.factory.AddComponent<Factory>();
        lom.factory.AddComponent<Button>();
        lom.citem = Tpl("citem", parking);
        lom.citem.AddComponent<Citem>();

        // Ad campaigns: the panel starts open so each campaign's Awake finds its texts; Yanchi closes it.
        var gg = Obj<GuanggaoManager>(w);
        gg.gameObject.AddComponent<Animator>();
        gg.obj = Go("obj", gg.gameObject);
        gg.cos = Go("cos", gg.obj).transform;
        var camp = new[] { ("传单", 100, 0, 10, 0f), ("报纸", 500, 0, 30, 0.1f), ("电视", 2000, 5, 100, 0.3f) };
        for (int i = 0; i < camp.Length; i++)
        {
            var c = Go(camp[i].Item1, gg.cos);
            Txt(c, "name");
            var field = Obj<InputField>(c, "InputField");
            Txt(c, "adsbase"); Txt(c, "money"); Txt(c, "stars");
            var it = c.AddComponent<GuanggaoItem>();
            field.onValueChanged.AddListener(_ => it.Num());     // the scene wires each day field to Num
            it.id = i + 1; it.money = camp[i].Item2; it.stars = camp[i].Item3; it.add = camp[i].Item4; it.bs = camp[i].Item5;
        }

        // Events: the side list is ShijianManager's object; the event dialog and the fight are inside it.
        var sj = Obj<ShijianManager>(w);
        sj.Shijian = Go("Shijian", sj.gameObject, false);
        sj.txt_btn1 = Btn(sj.Shijian, "btn1", "");
        sj.txt_btn2 = Btn(sj.Shijian, "btn2", "");
        sj.cos = Go("cos", sj.Shijian).transform;
        lom.sitemcos = Go("sitemcos", sj.gameObject).transform;
        lom.sitem = Tpl("sitem", parking);
        lom.sitem.AddComponent<Sitem>();
        lom.sitem.AddComponent<Button>();
        var dd = Obj<DadouManager>(sj.gameObject, null, false);
        dd.player = Obj<Boby>(dd.gameObject, "player");
        dd.enemy = Obj<Boby>(dd.gameObject, "enemy");
        dd.player.enemy = dd.enemy; dd.enemy.enemy = dd.player;
        Fighter(dd.player); Fighter(dd.enemy);
        dd.player.hp = dd.player.hp_old = dd.player.hp_max = 100; dd.player.damage = 12;
        dd.enemy.hp = dd.enemy.hp_old = dd.enemy.hp_max = 80; dd.enemy.damage = 8;
        Obj<MoneyYu>(w);
        Obj<Guyuan>(w);

        // Truck orders: one truck with six cargo rows.
        var hl = Obj<Huolala>(w, null, false);
        hl.btnlist = N(6, i => Obj<Image>(hl.gameObject, "btn" + i));
        Obj<Huoche>(hl.gameObject).index = 0;
        lom.HItem = Tpl("HItem", parking);
        Item(lom.HItem);
        lom.HItem.GetComponent<Button>().onClick.AddListener(lom.HItem.GetComponent<Item>().BtnDown);
        lom.HItem.GetComponent<Button>().onClick.AddListener(hl.WupinShow);
        // The picker: a type tab (BtnChoose) lists goods in store_cos; a pick fills the clicked cargo row.
        hl.obj_stop = Go("obj_stop", hl.gameObject, false);
        hl.store_cos = Go("store_cos", hl.obj_stop).transform;
        var hw = lom.HItem.AddComponent<Huowu>();
        hw.ifd_num = Obj<InputField>(hl.obj_stop, "ifd_num");
        hw.ifd_num.text = "10";
        lom.HItem.GetComponent<Button>().onClick.AddListener(hw.Xuanze);

        // Map: areas are the children of one object in area order; the vehicle panel beside them.
        var map = Obj<MapManager>(w, "Map", false);
        var areas = Go("areas", map.gameObject);
        var vehs = Go("vehicles", map.gameObject, false);
        var vlist = N(6, i => Obj<VehicleItem>(vehs, "vehicle" + i));
        for (int i = 0; i < 8; i++)
        {
            var a = Obj<MapItem>(areas, "area" + i);
            a.type = i;
            a.transform.localPosition = new Vector3(0.5f * i, 0, 0);
            a.vi = vlist;
            a.obj_suo = Go("obj_suo", a.gameObject, i != 0);
        }

        // Warehouse: needs SaveGame (menu) and SpriteItemManager awake; its tab 1 lists the stalls.
        var ck = Obj<Cangku>(w);
        ck.itemInfoText = Table("Cangku.txt");
        ck.type = 1;
        ck.btnlist = N(3, i => Obj<Image>(ck.gameObject, "tab" + (i + 1)));
        ck.item = Tpl("aitem", parking);
        var ai = ck.item.AddComponent<Aitem>();
        ai.img = Obj<Image>(ck.item, "img");
        ai.moenytxt = Txt(ck.item, "money");
        ai.nametxt = Txt(ck.item, "name");
        ai.state = Go("state", ck.item, false);
        Go("suo", ck.item, false);

        var bm = Obj<BoothManager>(w, "Booth");
        bm.booth_cos = Go("booth_cos", bm.gameObject).transform;
        bm.boothbtn_cos = Go("boothbtn_cos", bm.gameObject).transform;
        var bg = Obj<BagManager>(w, "Bag");
        bg.dn = Obj<Dropdown>(bg.gameObject, "dn");
        var bs = Obj<BoothShichang>(w, "BoothSc", false);
        lom.boothitem = Tpl("boothitem", parking);
        lom.boothitem.AddComponent<BoothItem>();
        lom.boothitem.AddComponent<Button>();

        var vx = Obj<VitemXinxi>(w);
        VitemXinxi(vx);
        Obj<Goumai_Panel>(w);
        Obj<ChooseManager>(w);
        var cj = Obj<Choujiang>(w);
        cj.ChoujiangitemText = Table("Choujiang.txt");
        cj.gameObject.AddComponent<Animator>();
        cj.txtlist = L(Txt(cj.gameObject, "txt0"), Txt(cj.gameObject, "txt1"));
        cj.Jilu = Go("Jilu", cj.gameObject, false);
        cj.cos = Go("cos", cj.Jilu).transform;
        Kids(cj.cos.gameObject, 10, (c, i) => { Txt(c, "Text"); Go("lingqu", c); }, "jl");
        Obj<Diaopai>(w, null, false);
        var js = Obj<Meirijiesuan>(w, "Jiesuan", false);
        js.btn = Go("btn", js.gameObject, false);
        js.btn.Add<Button>().onClick.AddListener(js.GameCq);     // 继续挑战 / 重新挑战
        js.btntxt = Txt(js.btn, "Text");

        // Settings: child 0 is the game speed slider and child 1 the quick-panel toggle (Shezhi.Start).
        var sz = Obj<Shezhi>(w);
        sz.gs_sd = Obj<Slider>(sz.gameObject, "gs_sd");
        sz.gs_sd.minValue = 0.5f; sz.gs_sd.maxValue = 1.5f; sz.gs_sd.value = 1;
        Obj<Toggle>(sz.gameObject, "texiao");
        sz.bgm_sd = Obj<Slider>(sz.gameObject, "bgm_sd");
        sz.bgs_sd = Obj<Slider>(sz.gameObject, "bgs_sd");
        sz.bgm_sd.value = sz.bgs_sd.value = sz.bgm_volum = sz.bgs_volum = 1;
        sz.tl = Obj<Toggle>(sz.gameObject, "tl");
        Obj<Image>(sz.tl.gameObject, "Image");
        sz.tl_luoye = Obj<Toggle>(sz.gameObject, "tl_luoye");
        sz.tl_yhc = Obj<Toggle>(sz.gameObject, "tl_yhc");
        sz.luoye = Go("luoye", w);                  // the effects sit in the world, shown while their toggle is on
        sz.yinghuochong = Go("yinghuochong", w);
        sz.tl_luoye.isOn = sz.tl_yhc.isOn = true;
        sz.gsmax = 1.5f;

        Obj<DealXinxi>(w, "DealXinxi");
        var icon = Obj<ItemIcon>(w);
        Obj<Item_xinxi>(w);
        Obj<Loading>(w);
        var nb = Obj<Newbieguide>(w);
        nb.bzcos = Go("bzcos", nb.gameObject).transform;
        foreach (var s in new[] { "欢迎来到小镇!先在仓库买一个摊位吧", "把摊位放到空地上", "从批发商店拖货物到背包", "把货物上架, 点营业", "打开地图去别的地方看看" })
            Txt(Go("bz", nb.bzcos), "Text", s);
        var yg = Obj<Yaogan>(w);
        Go("bg", yg.gameObject);
        Go("handle", yg.transform.GetChild(0)).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        Obj<EquipmentScene>(w);
        var wj = Obj<Wenjianchuanshu>(w);
        wj.Opcode = OperationCode.Wenjianchuanshu;

        // Panels the UiManager slides; the customer-type cards of RenwuSc.
        var renwusc = Go("RenwuSc", w, false);
        for (int i = 0; i < 4; i++)
        {
            var rd = Obj<RenwuDate>(renwusc, "renwu" + i);
            rd.id = i;
            rd.obj_shengji = Go("obj_shengji", rd.gameObject, false);
            Txt(rd.obj_shengji, "txt"); Obj<Image>(rd.obj_shengji, "img");
            rd.suo = Go("suo", rd.gameObject);
            rd.suo.AddComponent<Image>();
            rd.splist = N(4, k => Blank<Sprite>("sp" + k));
        }
        um.Booth = bm.gameObject; um.BoothSc = bs.gameObject; um.Bag = bg.gameObject; um.Map = map.gameObject;
        um.Store = sm.store; um.Yinhangobj = yh.gameObject; um.Mianban = mb.gameObject; um.Jiesuan = js.gameObject;
        um.Renwulan = renwulan; um.Shezhimianban = sz.gameObject; um.RencaiSc = ym.gameObject; um.Sctiaokong = sc.gameObject;
        um.DealXinxi = w.transform.Find("DealXinxi").gameObject; um.RenwuSc = renwusc;
        um.RenwuXinxi = w.transform.Find("Renwuxinxi").gameObject; um.Chenhao = w.transform.Find("ChenhaoManager").gameObject;
        um.Gongchang = gongchang; um.Cangku = ck.gameObject; um.CityXinxi = cy.gameObject; um.Shijian = sj.gameObject;
        um.tiaozhantxt = Txt(Go("tiaozhan", gmo), "Text");
        um.btn_cos = Go("btn_cos", gmo).transform;
        var main = new UnityEngine.Events.UnityAction[] { um.MapShow, um.CangkuShow, () => um.BagShow(true), () => um.Boothshow(true), gm.Boothup, () => um.ShezhiShow(true) };
        var names = new[] { "地图", "仓库", "背包", "摊位", "营业", "设置" };
        for (int i = 0; i < names.Length; i++) Btn(um.btn_cos.gameObject, names[i], names[i], main[i]);
        // The truck panel opens by its button (an inspector SetActive call).
        Btn(um.btn_cos.gameObject, "货车", "货车", () => hl.gameObject.SetActive(true));
        um.down = Go("down", gmo).transform;
        // The bottom bar acts on the selected placed item (TudiBuju.vitem).
        var down = new UnityEngine.Events.UnityAction[] { um.Boothshow1, vx.Show, tb.VitemMove, vx.Shouqian };
        names = new[] { "摊位货架", "营业中心", "移动", "收钱" };
        for (int i = 0; i < names.Length; i++) Btn(um.down.gameObject, names[i], names[i], down[i]);
        um.down.GetChild(1).gameObject.SetActive(false);     // the bottom bar starts closed (DownMove reads child 1)
        gm.Boothbtntxt = Btn(gmo, "Boothbtn", "休业中");

        // Pool templates: store/bag/stall cells, stall buttons, customers and their wishes, placed items.
        lom.Item = Tpl("Item", parking);
        Item(lom.Item);
        lom.boothbtn = Tpl("boothbtn", parking);
        lom.boothbtn.AddComponent<Button>().onClick.AddListener(bm.Booth_zhihuan);
        Txt(lom.boothbtn, "Text");
        lom.Dialogcos = Go("Dialogcos", w).transform;
        lom.Dialog = N(4, i =>
        {
            var d = Tpl("Dialog" + i, parking);
            d.AddComponent<SpriteRenderer>();
            d.AddComponent<Animator>();
            var dl = d.AddComponent<Dialog>();
            dl.id = i;
            dl.dialog = Obj<SpriteRenderer>(d, "dialog");
            dl.timeimg = Obj<SpriteRenderer>(dl.dialog.gameObject, "timeimg");
            return d;
        });
        lom.Demand = Tpl("Demand", parking);
        lom.Demand.AddComponent<SpriteRenderer>();
        lom.Demand.AddComponent<Animator>();
        lom.Demand.AddComponent<BoxCollider2D>();
        lom.Demand.AddComponent<Demand>();
        lom.vitemcos = Go("vitemcos", w).transform;
        lom.vitem = Tpl("vitem", parking);
        var vi = lom.vitem.AddComponent<Vitem>();
        vi.spr = lom.vitem.AddComponent<SpriteRenderer>();
        vi.bxcdr = lom.vitem.AddComponent<BoxCollider2D>();
        lom.vitem.AddComponent<ParticleSystem>();
        vi.mons = Go("mons", lom.vitem);
        vi.mons.AddComponent<BoxCollider2D>();
        vi.mons.AddComponent<Shouqian>();
        lom.dian = Tpl("dian", parking);
        lom.yritem = Tpl("yritem", parking);
        lom.money = Tpl("money", parking);
        lom.maxCount = 100;
    }

    /// <summary>A store/bag/stall cell: the item, its picture and its count or price label.</summary>
    static void Item(GameObject go)
    {
        var it = go.AddComponent<Item>();
        go.AddComponent<Button>();
        it.img = Obj<Image>(go, "img");
        it.moneytxt = Txt(go, "moneytxt");
    }

    /// <summary>Each field sits in its own row, which Show hides when that stat cannot be raised.</summary>
    static void Renwuxinxi(Renwuxinxi rx)
    {
        rx.txt_speed = Obj<InputField>(Go("speed", rx.gameObject), "txt_speed");
        rx.txt_multiple = Obj<InputField>(Go("multiple", rx.gameObject), "txt_multiple");
        rx.txt_add = Obj<InputField>(Go("add", rx.gameObject), "txt_add");
        rx.txt_stars = Obj<InputField>(Go("stars", rx.gameObject), "txt_stars");
        rx.lv = L(0, 0, 0, 0);
    }

    /// <summary>Children 0, 1, 2 are the stall, building and decoration pages.</summary>
    static void VitemXinxi(VitemXinxi vx)
    {
        var p0 = Go("booth", vx.gameObject, false);
        var p1 = Go("building", vx.gameObject, false);
        var p2 = Go("decoration", vx.gameObject, false);
        vx.ifd_layer = Obj<InputField>(p2, "ifd_layer");
        vx.ifd_rotate = Obj<InputField>(p2, "ifd_rotate");
        vx.ifd_sizeX = Obj<InputField>(p2, "ifd_sizeX");
        vx.ifd_sizeY = Obj<InputField>(p2, "ifd_sizeY");
        vx.sd_rotate = Obj<Slider>(p2, "sd_rotate");
        vx.sd_rotate.maxValue = 360;
        vx.yrtxt_cos = Go("yrtxt_cos", p0).transform;
        Kids(vx.yrtxt_cos.gameObject, 7, (c, i) => c.AddComponent<Text>(), "t");
        vx.yrtxt_cos_jz = Go("yrtxt_cos_jz", p1).transform;
        Kids(vx.yrtxt_cos_jz.gameObject, 7, (c, i) => c.AddComponent<Text>(), "t");
        vx.ker_cos = Go("ker_cos", p1).transform;
        Kids(vx.ker_cos.gameObject, 4, (c, i) =>
        {
            c.AddComponent<Image>();
            Txt(c, "num");
            Obj<Image>(Go("bar", c), "fill");
        }, "ker");
        vx.shangp_cos = Go("shangp_cos", p1).transform;
        Kids(vx.shangp_cos.gameObject, 6, (c, i) =>
        {
            Obj<Image>(Go("icon", c), "img");
            Txt(c, "num");
            Txt(c, "xuqiu");
        }, "sp");
        vx.sprlist = L(Blank<Sprite>("招聘"), Blank<Sprite>("解雇"));
    }
}
