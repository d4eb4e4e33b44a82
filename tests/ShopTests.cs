// Stall upgrades, staff, shops, decorations, factories, truck orders.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises stall and shop upgrades, staff hiring, restocking and payouts, decoration edits,
/// factories and truck orders by driving the game through World.Do commands and reading results
/// back through World.Text and the singleton accessors. Each test begins with World.Start(0). Build
/// buys a warehouse item and places it. Select then makes a placed object the target of the later
/// VitemXinxi commands, so it must come before any of them. Shop chains money, Build, a bag grant,
/// Select and a restock into one ready noodle shop. Money checks work from the 1000 coins a fresh
/// start holds.
/// </summary>
public class ShopTests
{
    static GameManager Gm => GameManager._instance;
    static TudiBuju Tb => TudiBuju._in;
    static VitemXinxi Vx => VitemXinxi._in;
    static YonrenScManager Ym => YonrenScManager._in;
    static string Msg => World.Text("Game/Xinxi_ui/text");
    static string Vx_(string f) => World.Text("Game/world/VitemXinxi/" + f);
    /// <summary>
    /// Sums across every bag stack with the id, so split stacks count as one total and an absent id
    /// gives 0.
    /// </summary>
    static int Bag(int id) => BagManager._in.baglist.Where(b => b.id == id).Sum(b => b.num);
    /// <summary>
    /// Indexes placed objects by child order under vitemcos, so V(0) is the first one placed in the
    /// test.
    /// </summary>
    static Vitem V(int i) => LomList._instance.vitemcos.GetChild(i).GetComponent<Vitem>();
    /// <summary>
    /// Single throws when the saved list holds no entry or two entries for the id, so every use
    /// also checks that the id appears exactly once.
    /// </summary>
    static Vitemx Entry(int id) => Tb.vitemlist.Single(x => x.id == id);

    /// <summary>Buys warehouse item number `row` of tab `tab` and places it on the plot.</summary>
    static void Build(int tab, int row, int plot)
    {
        // Each step sends one UI event in order: open the warehouse, pick the tab, pick the row,
        // buy, then place on the plot; Fangzhi only has something to place after Buy.
        World.Do("Game/world/GameManager/btn_cos/仓库 onClick");
        World.Do("Cangku Btn " + tab);
        World.Do("Game/world/Cangku/cos/" + row + " Btn");
        World.Do("Cangku Buy");
        World.Do("SpriteItemManager Fangzhi " + plot);
    }

    static void Select(int i)
    {
        // Clicking the object first makes it the selected one, so the business-centre button opens
        // the panel for that object.
        World.Do("Game/world/vitemcos/" + i + " OnMouseDown");
        World.Do("Game/world/GameManager/down/营业中心 onClick");
    }

    /// <summary>A noodle shop (id 9: goods 21, 22, 23) on plot 2, stocked with n of item 21 from the bag.</summary>
    static void Shop(int n)
    {
        World.Do("GameManager Moneychange 10000");
        Build(2, 0, 2);
        World.Do("BagManager Bagnum 21 " + n);
        // Relies on the shop just placed being the last child of vitemcos.
        Select(LomList._instance.vitemcos.childCount - 1);
        // Restocks the shop from the bag; the restock test shows it moves at most 100 of item 21
        // and leaves the rest in the bag.
        World.Do("VitemXinxi BuChong");
    }

    /// <summary>
    /// Looks up the object's goods row in district 0's booth list through its index_booth,
    /// returning the live cell array.
    /// </summary>
    static ItemMoney[] Row(Vitem v) => BoothManager._in.boothlist[0].bc[v.index_booth].Boothindex;
    /// <summary>
    /// Reads the fill of the progress image under the i-th customer-type row of the panel.
    /// </summary>
    static float Bar(int i) => Vx.ker_cos.GetChild(i).GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount;

    [Fact]
    public void StallLevelCapacityAndQueueUpgrades()
    {
        World.Start(0);
        World.Do("GameManager Moneychange 10000");
        Build(1, 0, 0);
        Select(0);
        // A fresh stall starts at level 0, and its next level is priced at 2000.
        Assert.Equal("等级:0", Vx_("txt_boothlv"));
        Assert.Equal("2000", Vx_("txt_boothlvmoney"));
        World.Do("VitemXinxi LvUp");
        World.Do("VitemXinxi GridUp");
        World.Do("VitemXinxi LineUp");
        // Starts with 1000 + 10000 = 11000. The stall costs 500 and the level-up 2000, so the grid
        // and queue upgrades together account for the remaining 600.
        Assert.Equal(11000 - 500 - 2000 - 600, Gm.money);
        Assert.Equal("等级:1", Vx_("txt_boothlv"));
        Assert.Equal("每格可容数量:30", Vx_("txt_gridnum"));
        Assert.Equal("摊前位置:4", Vx_("txt_linenum"));
        var x = Entry(1);
        // The saved entry must carry the same values the panel shows: level 1, 30 per cell and 4
        // queue places.
        Assert.Equal((1, 30, 4), (x.lv, x.gridnum, x.Linenum));
        // After these upgrades the stall's goods row holds 12 cells.
        Assert.Equal(12, Row(V(0)).Length);
        // The queue upgrade also resizes the stall's position array in poslist to 4 slots.
        Assert.Equal(4, Gm.poslist[x.index].pos.Length);
    }

    [Fact]
    public void HireThroughTheDispatchDialogAndFire()
    {
        World.Start(0);
        Build(1, 0, 0);
        Select(0);
        World.Do("VitemXinxi Guyon");
        Assert.StartsWith("人才1", World.Text("Game/world/YonrenScManager/yrcos/yr0"));
        // Keeps candidate 1's skill array so the hired worker can be compared with it after the
        // dispatch dialog.
        var skills = Ym.yrlist[1].nengli;
        World.Do("YonrenScManager Xuanze 1");
        Assert.Equal("调派至", World.Text("Game/world/Diaopai/title"));
        World.Do("Diaopai BtnDown");
        Assert.Equal("雇用成功", Msg);
        Assert.Equal("解雇", Vx_("txt_yongrenBtn"));
        Assert.Equal("已雇用:1人", World.Text("Game/world/YonrenScManager/myyrtxt"));
        // The stall entry records the hired worker as id 0, not as the candidate's list index 1.
        Assert.Equal(0, Entry(1).yongrenid);
        Assert.Equal(skills, Ym.Setshux(V(0).yongrenid).nengli);
        // Hiring removes the chosen candidate from the list, leaving 2.
        Assert.Equal(2, Ym.yrlist.Count);

        // The same command now fires, because the button has switched to the fire label.
        World.Do("VitemXinxi Guyon");
        Assert.Equal("已解雇", Msg);
        Assert.Equal("招聘", Vx_("txt_yongrenBtn"));
        Assert.Equal(-1, Entry(1).yongrenid);
        // After firing, looking up the stall's worker id gives a record with a negative id.
        Assert.True(Ym.Setshux(V(0).yongrenid).id < 0);
    }

    [Fact]
    public void ShopRestocksServesAndPaysOut()
    {
        World.Start(0);
        Shop(150);
        // Shop(150) puts 150 in the bag, and the restock fills the cell only to 100, leaving 50.
        Assert.Equal("100/100", Vx_("building/shangp_cos/sp0/num"));
        Assert.Equal(50, Bag(21));
        // Each customer type's bar shows the time of its own queue slot.
        var q = Gm.poslist[V(0).index_booth];
        (q.pos[0], q.time[0], q.pos[1], q.time[1]) = (1, 12, 2, 3);
        World.Do("VitemXinxi Show1_1");
        // Each bar is the slot time over 15: 12/15 = 0.8 and 3/15 = 0.2.
        Assert.Equal((12f / 15, 3f / 15), (Bar(0), Bar(1)));
        World.Wait(200);
        var v = V(0);
        Assert.True(v.money > 0);
        // Earnings are mirrored on the saved entry for id 9 while they wait to be collected.
        Assert.Equal(v.money, Entry(9).money);
        float before = Gm.money, got = v.money;
        // Clicking the coin child under the placed object collects its earnings.
        World.Do("Game/world/vitemcos/0/mons OnMouseDown");
        // Compared to 3 decimals because money is a float.
        Assert.Equal(before + got, Gm.money, 3);
        Assert.StartsWith("摊位收益:(" + got + ")金币", Msg);
        Assert.Equal(0, Entry(9).money);
    }

    [Fact]
    public void ShopStaffSkillRaisesEachSale()
    {
        World.Start(0);
        Shop(100);
        // Refreshes the candidate list up to 50 times until at least one candidate has a nonzero
        // nengli[1].
        for (int i = 0; i < 50 && Ym.yrlist.All(y => y.nengli[1] == 0); i++) World.Do("YonrenScManager Shuax1");    // the nightly refresh
        // Takes the index of the candidate with the highest nengli[1], ties going to the lower
        // index.
        int best = Enumerable.Range(0, Ym.yrlist.Count).OrderByDescending(i => Ym.yrlist[i].nengli[1]).First();
        int veg = Ym.yrlist[best].nengli[1];
        Assert.True(veg > 0);
        World.Do("VitemXinxi Guyon");
        World.Do("YonrenScManager Xuanze " + best);
        World.Do("Diaopai BtnDown");
        // The panel's first staff line ends in the hired worker's value after its colon.
        Assert.Equal(veg + "", Vx_("building/yrtxt_cos_jz/t0").Split(':').Last());
        World.Wait(200);
        // Shop(100) stocked exactly 100, so whatever is missing from the row was sold.
        int sold = 100 - Row(V(0)).Sum(c => c.num);
        Assert.True(sold > 0);
        // Each sale pays 2.4, raised by 5% per point of the skill. For example, 10 sold with skill
        // 4 gives 10 × 2.4 × 1.2 = 28.8.
        Assert.Equal(sold * 2.4f * (1 + veg * 0.05f), V(0).money, 2);
        World.Do("VitemXinxi Guyon");
        // Firing the worker clears the staff line to an empty string.
        Assert.Equal("", Vx_("building/yrtxt_cos_jz/t0"));
    }

    [Fact]
    public void DecorationLayerRotationAndSizeAreKept()
    {
        // Keeps the save data returned by the start so the same game can be reloaded below.
        var data = World.Start(0);
        Build(3, 0, 3);
        Build(3, 1, 5);
        // Selects the second decoration, placed on plot 5.
        Select(1);
        foreach (var (f, v) in new[] { ("ifd_layer", "5"), ("ifd_rotate", "30"), ("ifd_sizeX", "2"), ("ifd_sizeY", "3") })
        {
            // Sets each field's text and then fires its end-edit event.
            World.Do("Game/world/VitemXinxi/decoration/" + f + " set_text " + v);
            World.Do("Game/world/VitemXinxi/decoration/" + f + " onEndEdit " + v);
        }
        // The slider is set after the rotate field's 30, and the asserts expect its 90.
        World.Do("Game/world/VitemXinxi/decoration/sd_rotate set_value 90");
        var d = V(1);
        // The sprite's sorting order, the rotation and the scale all follow the edits; scale z is
        // 0.
        Assert.Equal((5, 90, new Vector3(2, 3, 0)), (d.spr.sortingOrder, d.rotate, d.transform.localScale));
        var t = Tb.garniturelist[1];
        // Row 1 of tab 3 is id 56; the saved entry keeps layer, rotation and a 2×3 size.
        Assert.Equal((56, 5, 90, new Vector2(2, 3)), (t.id, t.layer, t.rotate, t.size));
        Select(0);
        World.Do("Game/world/VitemXinxi/decoration/ifd_layer set_text 4");
        World.Do("Game/world/VitemXinxi/decoration/ifd_layer onEndEdit 4");
        // Editing the first decoration, id 57, changes only its own entry's layer.
        Assert.Equal((57, 4), (Tb.garniturelist[0].id, Tb.garniturelist[0].layer));

        World.Do("GameManager SaveReturn");
        // One wait tick lets the save-and-return finish before the restart.
        World.Wait(1);
        // Restarts with the saved data so the checks below read loaded values.
        World.Start(0, true, data);
        Assert.Equal(4, Tb.garniturelist[0].layer);
        Assert.Equal((5, 90, new Vector2(2, 3)), (Tb.garniturelist[1].layer, Tb.garniturelist[1].rotate, Tb.garniturelist[1].size));
        // The reloaded placed object carries layer and rotation back from the save.
        Assert.Equal((5, 90), (V(1).layer, V(1).rotate));
    }

    [Fact]
    public void BuildEnterProduceCollectAndUpgradeAFactory()
    {
        World.Start(0);
        World.Do("GameManager Moneychange 500000");
        World.Do("GameManager Starschange 100");
        World.Do("UiManager GongchangShow true");
        World.Do("FactoryManager Jianzao 1");
        // 500000 + 1000 = 501000, less 100000 for factory 1, leaves 401000 coins, and 70 stars
        // remain.
        Assert.Equal((401000f, 70), (Gm.money, Gm.stars));
        World.Do("FactoryManager Show 1");
        const string f = "Game/world/Gongchang/obj_gclb/factorycos/0";
        Assert.Equal("菜园", World.Text(f + "/txt_name"));
        World.Do("FactoryManager GotoGongchang " + f);
        const string c = "Game/world/Gongchang/obj_myfactory/citemcos/0";
        Assert.Equal("2000", World.Text(c + "/txt_money"));
        // Starting production charges the 2000 shown, so money falls from 401000 to 399000.
        World.Do(c + " Shenchan");
        Assert.Equal("已开启该物品的生产线", Msg);
        World.Wait(30);
        int made = FactoryManagerCitem().num;
        Assert.True(made > 0);
        Assert.True(made >= 10, "made " + made);                       // a 2 s item at x1.2 over 30 one-second ticks
        World.Do(c + " Shouqu");
        // Collecting moves the count made so far into the bag as item 21 and resets the counter to
        // 0.
        Assert.Equal("收取了" + made + "个", Msg);
        Assert.Equal(made, Bag(21));
        Assert.Equal(0, FactoryManagerCitem().num);

        World.Do("FactoryManager Show 1");
        World.Do(f + " ShenjiShow");
        Assert.Equal("400000", World.Text(f + "/txt_money"));
        World.Do("FactoryManager Shenji");
        // The upgrade needs 400000 and only 399000 is held, so it is refused and money, stars and
        // level are unchanged.
        Assert.Equal("金币/蓝星不足！", Msg);
        Assert.Equal((399000f, 70, "等级:0"), (Gm.money, Gm.stars, World.Text(f + "/txt_lv")));
        World.Do("GameManager Moneychange 1000");
        World.Do("FactoryManager Shenji");
        // With 400000 the upgrade takes all the coins and 50 stars, from 70 down to 20.
        Assert.Equal((0f, 20), (Gm.money, Gm.stars));
        Assert.Equal("等级:1", World.Text(f + "/txt_lv"));
        // After the upgrade the single owned-factory entry must equal one with id 1 and time 1.
        Assert.Equal(new chenhao1 { id = 1, time = 1 }, Fm.list_Myfactory.Single());

        World.Do("GameManager Moneychange 50000");                      // a second factory, listed in another order than shown
        World.Do("FactoryManager Jianzao 0");
        World.Do("FactoryManager Show 1");
        // Reversing the owned list before showing again checks the display does not depend on list
        // order.
        Fm.list_Myfactory.Reverse();
        World.Do("FactoryManager Show 1");
        var shown = Enumerable.Range(0, LomList._instance.factorycos.childCount).Select(i => LomList._instance.factorycos.GetChild(i).GetComponent<Factory>().id);
        // Sorting the shown ids makes the check order-free, so each factory must appear exactly
        // once.
        Assert.Equal(new[] { 0, 1 }, shown.OrderBy(x => x));
    }

    static FactoryManager Fm => Object.FindObjectOfType<FactoryManager>();
    static LeiCitem FactoryManagerCitem() => Fm.list_citem[0].citem[0];

    [Fact]
    public void TruckOrderIsPaidAndUnloadedIntoTheBag()
    {
        World.Start(0);
        World.Do("GameManager Moneychange 5000");
        World.Do("Game/world/GameManager/btn_cos/货车 onClick");
        World.Do("Huoche HuowulanShow");
        World.Do("Game/world/Huolala/Huoche/cos/0 onClick");
        World.Do("Huolala BtnChoose 2");
        World.Do("Game/world/Huolala/obj_stop/ifd_num set_text 20");
        World.Do("Game/world/Huolala/obj_stop/store_cos/0 onClick");
        Assert.Equal("20", World.Text("Game/world/Huolala/Huoche/cos/0/moneytxt"));
        World.Do("Game/world/Huolala/Huoche/cos/1 onClick");
        World.Do("Huolala BtnChoose 1");
        World.Do("Game/world/Huolala/obj_stop/ifd_num set_text 5");
        World.Do("Game/world/Huolala/obj_stop/store_cos/4 onClick");
        World.Do("Huoche ShouHuo");
        // 1000 + 5000 = 6000, less a 1000 charge, 20 of the first good at 2 and 5 of the second at
        // 12, leaves 4900.
        Assert.Equal(6000 - 1000 - 20 * 2 - 5 * 12, Gm.money);
        Assert.Equal((20, 5), (Bag(21), Bag(5)));
        Assert.Contains("购买了20个白菜", World.Text("Game/world/Huolala/Huoche/xinxi"));

        World.Do("GameManager Moneychange 100");                        // a full bag: the cabbages are not charged
        World.Do("BagManager Bagnum 21 -20");
        // Together with the held item 5, these stacks fill the bag before the second unloading.
        foreach (var id in new[] { 1, 2, 3, 4, 6, 7, 8, 9, 10 }) World.Do("BagManager Bagnum " + id + " 1");
        World.Do("Huoche ShouHuo");
        Assert.Contains("仓库已满", World.Text("Game/world/Huolala/Huoche/xinxi"));
        // Money goes from 5000 to 4000, the same 1000 charged before, with nothing taken per item,
        // and no cabbages arrive.
        Assert.Equal((4000f, 0), (Gm.money, Bag(21)));
    }

    [Fact]
    public void UpgradesKeepEachItemOnItsOwnSavedEntry()
    {
        World.Start(0);
        World.Do("GameManager Moneychange 10000");
        Build(1, 0, 0);
        // Adds the noodle shop after the stall, so V(0) is the stall and V(1) is the shop.
        Shop(100);
        Select(0);
        World.Do("VitemXinxi LvUp");
        World.Do("VitemXinxi GridUp");
        // The entries stay in placement order, one per placed item.
        Assert.Equal(new[] { 1, 9 }, Tb.vitemlist.Select(x => x.id));
        Assert.Equal((1, 30), (Entry(1).lv, Entry(1).gridnum));
        World.Wait(200);
        Assert.True(V(1).money > 0);
        // Earnings land only on the shop's entry; the stall's entry stays at 0.
        Assert.Equal((0f, V(1).money), (Entry(1).money, Entry(9).money));
        World.Do("Game/world/vitemcos/1 OnMouseDown");
        // Collecting through the bottom-bar button also clears the shop's saved earnings.
        World.Do("Game/world/GameManager/down/收钱 onClick");
        Assert.Equal(0, Entry(9).money);
    }

    [Fact]
    public void RefusedUpgradesHiresAndBuildsChangeNothing()
    {
        World.Start(0);
        World.Do("GameManager Moneychange 12100");
        Build(1, 0, 0);
        Select(0);
        World.Do("VitemXinxi LvUp");
        World.Do("VitemXinxi LvUp");
        World.Do("VitemXinxi GridUp");
        // 12100 + 1000 - 500 = 12600. The two level-ups and the grid upgrade take 6000 of that,
        // leaving 6600 coins and 5 stars.
        Assert.Equal((6600f, 5), (Gm.money, Gm.stars));
        World.Do("VitemXinxi LvUp");
        // The third level-up is refused for stars.
        Assert.Equal("蓝星不足~", Msg);
        World.Do("VitemXinxi GridUp");
        // The grid upgrade is also refused, and neither coins nor stars move.
        Assert.Equal((6600f, 5), (Gm.money, Gm.stars));
        // Brings money down to 500 so the queue upgrade fails on coins.
        World.Do("GameManager Moneychange -6100");
        World.Do("VitemXinxi LineUp");
        Assert.Equal("金币不足~", Msg);
        Assert.Equal((500f, 5), (Gm.money, Gm.stars));
        // The entry keeps level 2 and 30 per cell, and the queue stays at 3.
        Assert.Equal((2, 30, 3), (Entry(1).lv, Entry(1).gridnum, Entry(1).Linenum));
        Assert.Equal("等级:2", Vx_("txt_boothlv"));

        World.Do("VitemXinxi Guyon");
        // Confirming with no candidate chosen is refused, so no worker is recorded and all 3
        // candidates stay listed.
        World.Do("YonrenScManager OnGuyon1");
        Assert.Equal("请先选择一名人才", Msg);
        Assert.Equal((-1, 3), (Entry(1).yongrenid, Ym.yrlist.Count));

        World.Do("GameManager Starschange 100");
        World.Do("FactoryManager Jianzao 0");
        // Factory 0 is refused with 500 coins and 105 stars, and nothing is charged.
        Assert.Equal("金币/蓝星不足！^-^", Msg);
        Assert.Equal((500f, 105), (Gm.money, Gm.stars));
        Assert.Empty(Fm.list_Myfactory);
    }

    [Fact]
    public void ShopRefillsOnlyTheSoldGoodsSlot()
    {
        World.Start(0);
        Shop(1);
        World.Do("BagManager Bagnum 21 30");
        // Polls up to 60 short waits until the single stocked item has sold.
        for (int i = 0; i < 60 && V(0).money == 0; i++) World.Wait(10);
        var row = Row(V(0));
        // The sold slot refills with item 21 from the 30 just put in the bag, taking all of them.
        Assert.Equal((21, true, 0), (row[0].itemid, row[0].num > 1, Bag(21)));
        World.Do("BagManager Bagnum 21 20");
        float m = V(0).money;
        // Waits for a further sale after putting 20 more in the bag.
        for (int i = 0; i < 60 && V(0).money == m; i++) World.Wait(10);
        World.Wait(60);
        Assert.True(V(0).money > m);
        // No refill happens this time, so the 20 stay in the bag.
        Assert.Equal(20, Bag(21));
        // The row has three cells; the two after the first stay empty, as pairs of item id and
        // count.
        Assert.Equal(new[] { 0, 0, 0, 0 }, Row(V(0)).Skip(1).SelectMany(c => new[] { c.itemid, c.num }));
    }

    [Fact]
    public void SoldOutShopServesAgainAfterRestock()
    {
        World.Start(0);
        Shop(2);
        World.Wait(300);
        float m = V(0).money;
        Assert.True(m > 0);
        // Exactly the 2 goods stocked are sold ($2.4 each); the slot ends at 0.
        Assert.Equal(0, Row(V(0))[0].num);
        Assert.Equal(2 * 2.4f, m, 2);
        World.Do("BagManager Bagnum 21 10");
        World.Do("VitemXinxi BuChong");
        // Polls up to 60 short waits for a sale after the restock; without one the money stays at
        // the sold-out total.
        for (int i = 0; i < 60 && V(0).money == m; i++) World.Wait(10);
        Assert.True(V(0).money > m);
    }
}
