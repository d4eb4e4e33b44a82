// Inspector values of scene 0: our own plain numbers and names (the art is blank placeholders).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    const int Areas = 8;        // map areas 0..7 (5, 6 stores, 7 bank); every per-area list has one entry each
    const int Customers = 4;    // customer types 0..3 (LomList.Dialog templates by the same ids)

    /// <summary>
    /// Returns the first T found among w and all its descendants, inactive ones included. If there
    /// is none, the [0] index throws, so every component fetched below must exist under w.
    /// </summary>
    static T C<T>(GameObject w) where T : Component => w.GetComponentsInChildren<T>(true)[0];

    static void Data(GameObject w)
    {
        // The item count is the number of lines in the item info text that are not blank and do
        // not start with '/'; for "a\n\n/c\nb" it is 2. It sets the size of itemimglist and
        // itemradio.
        int items = C<ItemTxtinfo>(w).itemInfoText.text.Split('\n').Count(l => l.Trim().Length > 0 && l[0] != '/');

        var gm = C<GameManager>(w);
        gm.money = 1000; gm.stars = 10; gm.beishu = 1; gm.kllist = 1; gm.guoke_times = 3; gm.tiaozhanstate = -1;
        gm.kladd = 10;     // the +10 flow of title 0 (chstate 0), worn before any other title
        gm.ex = N(Areas, i => 0f); gm.ex_max = N(Areas, i => 10f); gm.lv = N(Areas, i => 0);
        gm.BoothState = N(Areas, i => false);
        // Six vehicle flags with the first three unlocked. Their order and count match the veh
        // table below, whose first three prices are 0.
        gm.vehicle = L(true, true, true, false, false, false);
        // Challenge i gets time 7+3i and money 5000(i+1)²; for i = 2 that is 13 and 45000.
        gm.tiaozhanlist = N(5, i => new Tiaozhan { id = i, time = 7 + 3 * i, money = 5000 * (i + 1) * (i + 1) });
        gm.itemtypegailvlist1 = new[] { 100, 80, 30, 10, 40, 40, 10 };
        gm.itemimglist = N(items, i => new item_img { id = i + 1, CardFaceArtwork = Blank<Sprite>("item" + (i + 1)) });

        var um = C<UiManager>(w);
        // The clock starts at 6:00 on day 1 of month 1, year 1, with xinqi 1 matching the weekday
        // text 星期一.
        um.time_speed = 3; um.hours = 6; um.day = 1; um.month = 1; um.years = 1; um.xinqi = 1;
        um.tianqi = "晴"; um.xingqitx = "星期一"; um.rlllist = 20;

        C<SpriteItemManager>(w).sprlist = N(121, i => Blank<Sprite>("vitem" + (i + 1)));
        C<TudiBuju>(w).tulist = N(18, i => i >= 16 ? 33 : 0);
        C<LiuYun>(w).sprtypelist = N(3, i => new LiuYun.Yunimg { spr = L(Blank<Sprite>("yun"), Blank<Sprite>("yun")) });
        C<ShichangManager>(w).itemradio = N(items, i => 0f);

        // Shops 9..26: Dianpuxinxi[id-9], each selling three goods with a demand bonus.
        var shops = new[] { "面馆", "包子铺", "饺子馆", "馄饨店", "烧饼铺", "粥铺", "豆腐坊", "烤串摊", "煎饼铺", "米粉店", "小吃店", "糖水铺", "奶茶店", "凉茶铺", "卤味店", "炸鸡店", "火锅店", "饭馆" };
        var cy = C<CiteyXinxi>(w);
        cy.Dianpuxinxi = N(shops.Length, i => new Dianpu
        {
            id = i, name = shops[i], gailv = 10,
            pos = N(3, k => new Gailv { id = 21 + (i * 3 + k) % 20, num = 5 + 5 * k })
        });

        var names = new[] { "小有名气", "新晋摊主", "日用品新手", "日用品能手", "日用品大王", "书香新手", "书香能手", "书香大王",
            "玩具新手", "玩具能手", "玩具大王", "电器新手", "电器能手", "电器大王" };
        C<ChenhaoManager>(w).chlist_zong = N(names.Length, i => new chenhao { id = i, name = names[i] });
        C<Mianban>(w).lvmoney = L(5000f, 20000f, 60000f, 150000f);

        // Customers: type 0 comes from the start; 1 unlocks with gold, 2 with stars, 3 with ads.
        var mm = C<MaijiaManager>(w);
        mm.rdlist = N(Areas, a => new renwuDatalist { renwuData = N(Customers, Customer) });
        mm.rwgllist = N(Areas, a => new postype1 { pos = new[] { 10, 0, 0, 0 } });
        mm.lvlist = N(Customers, i => new postype1 { pos = new int[4] });
        // For customer type i, entry s and level l, the value is id 200(l+1)(i+1) and num l/3.
        // Type 1 at l = 4 gives id 2000 and num 1, because l/3 is integer division.
        mm.lvmoney = N(Customers, i => new pos1 { pos = N(4, s => new pos2 { pos = N(10, l => new Gailv { id = 200 * (l + 1) * (i + 1), num = l / 3 }) }) });

        var sd = C<SoundManager>(w);
        // The clip indices follow this name order, from 点击 at 0 to 金币 at 4.
        sd.audioClipArray = new[] { "点击", "出售", "叮咚", "撞击", "金币" }.Select(n => Blank<AudioClip>(n)).ToArray();

        // Each tuple holds name, condition text, reward text, then two ints that task.Get receives
        // as its sixth and eighth arguments.
        var tasks = new (string, string, string, int, int)[]
        {
            ("每日签到", "登录游戏", "500金币", 0, 1), ("观看广告", "观看广告", "1000金币", 1, 1), ("幸运蓝星", "观看广告", "随机蓝星", 1, 1),
            ("日用品新手", "出售日用品", "称号", 50, 1), ("日用品能手", "出售日用品", "称号", 200, 1), ("日用品大王", "出售日用品", "称号", 1000, 1),
            ("书香新手", "出售书籍", "称号", 50, 1), ("书香能手", "出售书籍", "称号", 200, 1), ("书香大王", "出售书籍", "称号", 1000, 1),
            ("玩具新手", "出售玩具", "称号", 50, 1), ("玩具能手", "出售玩具", "称号", 200, 1), ("玩具大王", "出售玩具", "称号", 1000, 1),
            ("电器新手", "出售家电", "称号", 50, 1), ("电器能手", "出售家电", "称号", 200, 1), ("电器大王", "出售家电", "称号", 1000, 1),
            ("客流推广", "观看广告", "客流+1~3", 2, 3), ("人流推广", "观看广告", "人流+1~9", 2, 3),
        };
        var tm = C<TaskManager>(w);
        tm.tasklist = N(tasks.Length, i =>
        {
            var t = new task();
            t.Get(i, tasks[i].Item1, tasks[i].Item2, tasks[i].Item3, 0, tasks[i].Item4, 0, tasks[i].Item5, 0);
            return t;
        });
        // These indices pick 每日签到, 观看广告, 幸运蓝星, 客流推广 and 人流推广 from tasks, the entries that do not
        // reward a title.
        tm.taskczlist = L(0, 1, 2, 15, 16);

        // Factory i costs 50000(i+1) gold and 20(i+1) stars; the fifth factory costs 250000 and
        // 100.
        C<FactoryManager>(w).list_money = N(5, i => new Leimoney { money = 50000 * (i + 1), stars = 20 * (i + 1) });
        var gg = C<GuanggaoManager>(w);
        gg.state = N(Areas, i => 0); gg.time = N(Areas, i => 0f);
        C<Huolala>(w).list_huoche = L(new struct_Huoche { state = 0, huowu = N(6, i => new Tiaozhan()) });

        var map = C<MapManager>(w);
        // Each entry is (state, stars, money) for one area. Areas 0, 5, 6 and 7 start unlocked, 1
        // and 2 cost 5000 and 20000 gold, and 3 and 4 cost 50 and 150 stars. ChooseManager charges
        // gold when stars is 0.
        var lock_ = new[] { (1, 0, 0), (0, 0, 5000), (0, 0, 20000), (0, 50, 0), (0, 150, 0), (1, 0, 0), (1, 0, 0), (1, 0, 0) };
        map.list_mapxx = lock_.Select(x => new MapXinxi { state = x.Item1, stars = x.Item2, money = x.Item3 }).ToList();
        var veh = new[] { (3f, 0f), (10f, 0f), (6f, 0f), (5f, 300f), (8f, 1500f), (15f, 20000f) };    // speed, unlock price
        foreach (var v in w.GetComponentsInChildren<VehicleItem>(true))
        {
            // A vehicle's id is its sibling index, so VehicleItem objects must sit in the same
            // order as veh and gm.vehicle. More than six of them would run past the end of veh.
            v.id = v.transform.GetSiblingIndex();
            v.speed = veh[v.id].Item1;
            v.money = veh[v.id].Item2;
        }

        C<BoothManager>(w).boothlist = N(Areas, i => new A { bc = new List<BoothClass>() });
        var bg = C<BagManager>(w);
        bg.baglist = N(10, i => new BagClass { id = 0, gudong = "", num = 0 });
        bg.dn.options = new[] { "全部", "日常用品", "蔬菜", "家电", "奢侈品", "书籍", "玩具", "古玩" }.Select(s => new Dropdown.OptionData { text = s }).ToList();
        var bs = C<BoothShichang>(w);
        bs.boothlist = L(1, 2, 3, 4, 5);
        bs.bimlist = N(Areas, a => new BoothitemMoney { zumoney = L(50f, 90f, 130f, 170f, 210f), buymoney = L(2000f, 4000f, 6000f, 8000f, 10000f) });
        // Level l of row i has id 1000(l+1)(i+1) and time 5l; row 2, level 3 gives 12000 and 15.
        C<VitemXinxi>(w).boothLvlist = N(9, i => new BoothLv { booth = N(5, l => new chenhao1 { id = 1000 * (l + 1) * (i + 1), time = 5 * l }) });
        C<Shezhi>(w).splist = L(Blank<Sprite>("开"), Blank<Sprite>("关"));

        // The persistent calls of the value controls, as the inspector would set them.
        bg.dn.onValueChanged.AddListener(v => bg.BoothCreat());
        var ch = C<ChenhaoManager>(w);
        ch.chdd.onValueChanged.AddListener(v => ch.ChenhaoShow2(-1));
        gm.shtg.onValueChanged.AddListener(v => gm.Onshezhi(1));
        gm.smtg.onValueChanged.AddListener(v => gm.Onshezhi(2));
        var sz = C<Shezhi>(w);
        sz.bgm_sd.onValueChanged.AddListener(v => sz.SoundUpdate());
        sz.bgs_sd.onValueChanged.AddListener(v => sz.SoundUpdate());
        sz.tl.onValueChanged.AddListener(v => sz.BannnerShow());
        sz.tl_luoye.onValueChanged.AddListener(v => sz.Skill_Open(0));
        sz.tl_yhc.onValueChanged.AddListener(v => sz.Skill_Open(1));
        var vx = C<VitemXinxi>(w);
        vx.ifd_layer.onEndEdit.AddListener(v => vx.Setshuxing(0));
        vx.ifd_rotate.onEndEdit.AddListener(v => vx.Setshuxing(1));
        vx.ifd_sizeX.onEndEdit.AddListener(v => vx.Setshuxing(2));
        vx.ifd_sizeY.onEndEdit.AddListener(v => vx.Setshuxing(3));
        vx.sd_rotate.onValueChanged.AddListener(v => vx.Setshuxing(4));

        // Dropdowns show their value in a caption text.
        foreach (var d in w.transform.parent.GetComponentsInChildren<Dropdown>(true))
            if (d.captionText == null) d.captionText = Txt(d.gameObject, "Label");
    }

    /// <summary>
    /// Type 1 unlocks for 3000 gold, type 2 for 30 stars and type 3 after 3 ads. Speed is 2 + 0.5i
    /// (3.5 for type 3), and money_multiple is 1 + 0.1i (1.2 for type 2).
    /// </summary>
    static renwuData Customer(int i) => new renwuData
    {
        lv = 0, ex = 0, ex_max = 10, ads_num = i == 3 ? 3 : 0, stars_num = i == 2 ? 30 : 0, money = i == 1 ? 3000 : 0,
        gailv_up = 5, speed = 2 + 0.5f * i, speed_up = 0.2f, money_multiple = 1 + 0.1f * i, money_multiple_up = 0.05f,
        money_add = i, money_add_up = 1, stars_gl = 5 + i, stars_gl_up = 1,
    };
}
