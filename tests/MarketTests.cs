// Trade, the bag, merchant events and travel: driven by typed commands as the player would.
using System.Linq;
using Xunit;

public class MarketTests
{
    const string Msg = "Game/Xinxi_ui/text";
    static GameManager Gm => GameManager._instance;

    static void Do(params string[] lines)
    {
        foreach (var l in lines) World.Do(l);
    }

    /// <summary>Map → area → vehicle, then waits out the loading fade.</summary>
    static void Travel(int area, int vehicle)
    {
        Do("Game/world/GameManager/btn_cos/地图 onClick", "Game/world/Map/areas/" + area + " Type", "Game/world/Map/vehicles/" + vehicle + " Choose");
        World.Wait(3);
    }

    /// <summary>Rents a 6-cell stall and places it, buys two goods in the store (area 6), comes home and shelves them.</summary>
    static void StockedStall()
    {
        Do("UiManager BothScShow 1", "BoothShichang BoothitemCreat 1", "Game/world/BoothSc/boothitemcos/0 Choose",
            "BoothShichang Zuling", "SpriteItemManager Fangzhi 2");
        Travel(6, 1);
        for (int i = 0; i < 2; i++)
            Do("Game/world/Store/store_cos/" + i + " OnBeginDrag", "Game/world/Bag/bag_cos/" + i + " OnPointerEnter",
                "Game/world/Store/store_cos/" + i + " OnEndDrag", "Goumai_Panel Max", "Goumai_Panel Queren");
        Travel(0, 1);
        Do("Game/world/GameManager/btn_cos/摊位 onClick");
        World.Wait(1);
        for (int i = 0; i < 2; i++)
            Do("Game/world/Bag/bag_cos/" + i + " OnBeginDrag", "Game/world/Booth/booth_cos/" + i + " OnPointerEnter",
                "Game/world/Bag/bag_cos/" + i + " OnEndDrag", "Goumai_Panel Queren");
    }

    static int Stock() => BoothManager._in.boothlist[0].bc[0].Boothindex.Sum(c => c.itemid > 0 ? c.num : 0);

    [Fact]
    public void CustomersBuyFromTheOpenStall()
    {
        World.Start(0);
        StockedStall();
        int stock = Stock();
        Assert.True(stock > 0);
        // Customers already come from the start; the button closes, then opens again.
        Do("Game/world/GameManager/btn_cos/营业 onClick");
        World.Wait(0.1f);
        Assert.Equal("休业中", World.Text("Game/world/GameManager/Boothbtn/Text"));
        Do("GameManager Boothup");
        World.Wait(0.1f);
        Assert.Equal("营业中", World.Text("Game/world/GameManager/Boothbtn/Text"));
        float money = Gm.money;
        World.Wait(90);
        int sold = DealXinxi._in.strlist.Count;
        Assert.True(sold > 0);
        Assert.True(Gm.money > money);
        Assert.Equal(stock - sold, Stock());
        Assert.Equal(sold, Mianban.ytlist[0].num);
        Assert.True(Mianban.ytlist[0].money > 0);
        // Served customers walk on (state 3) or wander (4); none is left standing at the stall.
        Assert.DoesNotContain(LomList._instance.Dialogcos.GetComponentsInChildren<Dialog>(), d => d.state == 2);
        // A shopper that left, served or not, starts its next wait with full patience.
        var patience = typeof(Dialog).GetField("time", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.All(LomList._instance.Dialogcos.GetComponentsInChildren<Dialog>().Where(d => d.state != 1), d => Assert.Equal(0f, (float)patience.GetValue(d)));
        Do("UiManager DealXinxiShow 1");
        Assert.Contains(sold + "、你于", World.Text("Game/world/DealXinxi/xinxi_txt"));
        Assert.Equal(((int)Gm.money).ToString(), World.Text("Game/world/GameManager/moneytxt"));
        var asked = Enumerable.Range(0, 20000).Select(k => Gm.Gailv1(Gm.tylist)).ToList();   // the last row of the goods table is asked for too
        Assert.Contains((int)Gm.tylist.Last().typeid, asked);
    }

    [Fact]
    public void BagExpandsFiltersSwapsAndShowsTheCard()
    {
        World.Start(0);
        Do("BagManager Bagnum 5 20", "BagManager Bagnum 30 7", "Game/world/GameManager/btn_cos/背包 onClick");
        World.Wait(1);
        Assert.Equal("扩容$1000", World.Text("Game/world/Bag/Kuorongtxt"));
        Do("BagManager Kuorong");
        Assert.Equal(15, BagManager._in.baglist.Count);
        Assert.Equal(0, Gm.money);
        Assert.Equal("扩容$1500", World.Text("Game/world/Bag/Kuorongtxt"));
        // Filter "蔬菜": only the ginger (type 2) and the empty cells are shown.
        Do("Game/world/Bag/dn set_value 2");
        Assert.Equal(14, BagManager._in.bag_cos.childCount);
        Assert.Equal(30, BagManager._in.bag_cos.GetChild(0).GetComponent<Item>().id);
        Do("Game/world/Bag/dn set_value 0");
        Assert.Equal(15, BagManager._in.bag_cos.childCount);
        // Drag cell 0 onto cell 1: the two stacks swap.
        Do("Game/world/Bag/bag_cos/0 OnBeginDrag", "Game/world/Bag/bag_cos/1 OnPointerEnter", "Game/world/Bag/bag_cos/0 OnEndDrag");
        Assert.Equal(30, BagManager._in.baglist[0].id);
        Assert.Equal(7, BagManager._in.baglist[0].num);
        Assert.Equal(5, BagManager._in.baglist[1].id);
        Assert.Equal(20, BagManager._in.baglist[1].num);
        Do("Game/world/Bag/bag_cos/1 OnPointerEnter");
        Assert.Equal("洗发水", World.Text("Game/world/Item_xinxi/nametxt"));
        Assert.Equal("日常用品", World.Text("Game/world/Item_xinxi/typetxt"));
        Do("Game/world/Bag/bag_cos/1 OnPointerExit");
        Assert.False(Item_xinxi._instance.gameObject.activeSelf);
        // Expanding again without the money is refused.
        Do("BagManager Kuorong");
        Assert.Equal("金币不足", World.Text(Msg));
        Assert.Equal(15, BagManager._in.baglist.Count);
        // Under the "蔬菜" filter: a refresh keeps each shown slot on its own entry, a new cabbage takes
        // the first shown empty slot, and the hidden shampoo sold to zero leaves an empty entry.
        Do("Game/world/Bag/dn set_value 2", "BagManager BagShuaxin");
        Assert.Equal(0, BagManager._in.bag_cos.GetChild(1).GetComponent<Item>().id);
        Do("BagManager Bagnum 21 3");
        Assert.Equal(21, BagManager._in.bag_cos.GetChild(1).GetComponent<Item>().id);
        Do("BagManager Bagnum 5 -20");
        Assert.Equal(0, BagManager._in.baglist[1].id);
    }

    /// <summary>Opens the buyer's dialog and gives the bag what it asks for, times k.</summary>
    static (int id, int n) Buyer(int cell, int k)
    {
        Do("Game/world/ShijianManager/sitemcos/" + cell + " Chakan");
        string t = World.Text("Game/world/ShijianManager/txt_base");
        string name = t.Split(new[] { "批量进一批" }, 0)[1].Split(',')[0];
        int n = int.Parse(t.Split(new[] { "需求数量:" }, 0)[1].Split('(')[0]);
        int id = ItemTxtinfo._instance.IteminfoDict.Values.First(v => v.itemname == name).id;
        if (k > 0) Do("BagManager Bagnum " + id + " " + k * n);
        return (id, n);
    }

    [Fact]
    public void MerchantEventsSellBuyAndExpire()
    {
        World.Start(0);
        var sj = ShijianManager._in;
        Do("ShijianManager Creat 2", "ShijianManager Creat 2", "ShijianManager Creat 0", "ShijianManager Show");
        Assert.Equal("事\n件\n3", World.Text("Game/world/ShijianManager/txt_anniu"));
        // The second wholesale buyer takes exactly what he asked for, once; the dialog closes.
        var (id, n) = Buyer(1, 2);
        Do("ShijianManager Choose_true");
        float paid = Gm.money;
        Assert.True(paid > 1000);
        Assert.Equal(n, BagManager._in.baglist.First(b => b.id == id).num);
        Assert.False(sj.Shijian.activeSelf);
        World.Wait(1.5f);
        Assert.Equal(2, sj.sjlist.Count);
        // The antique merchant moved up to cell 1 and still shows his goods.
        Do("Game/world/ShijianManager/sitemcos/1 Chakan", "ShijianManager Choose_true");
        Assert.Equal(sj.stolist[0].itemmoney.Count, sj.cos.childCount);
        var cell = sj.cos.GetChild(0).GetComponent<Item>();
        int left = cell.num;
        Do("Game/world/ShijianManager/Shijian/cos/0 onClick");
        Assert.Equal("买入", World.Text("Game/world/Goumai_Panel/txt_title"));
        Do("Goumai_Panel Queren");
        Assert.Equal(paid - cell.pifa_money, Gm.money, 1);
        Assert.Equal(left - 1, sj.stolist[0].itemmoney[0].num);
        Assert.Contains(BagManager._in.baglist, b => b.id == cell.id && b.num == 1);
        Do("ShijianManager Choose_false");
        // A later merchant's goods, opened twice, show once each; they are open when the antique merchant
        // expires, and a purchase lowers this merchant's own stock.
        Do("GameManager Moneychange 100000", "ShijianManager Creat 1");
        for (int i = 0; i < 2; i++) Do("Game/world/ShijianManager/sitemcos/2 Chakan", "ShijianManager Choose_true");
        Assert.Equal(sj.stolist[1].itemmoney.Count, sj.cos.childCount);
        World.Wait(60);
        Assert.Single(sj.stolist);
        (cell, left, paid) = (sj.cos.GetChild(0).GetComponent<Item>(), sj.stolist[0].itemmoney[0].num, Gm.money);
        Do("Game/world/ShijianManager/Shijian/cos/0 onClick", "Goumai_Panel Queren", "Game/world/ShijianManager/Shijian/cos/0 onClick");
        Assert.Equal(left - 1, sj.stolist[0].itemmoney[0].num);
        Assert.Equal(paid - cell.pifa_money, Gm.money, 1);
        // His own expiry closes his dialog, and the purchase still open takes no money.
        World.Wait(2);
        Do("Goumai_Panel Queren");
        Assert.Equal(paid - cell.pifa_money, Gm.money, 1);
        Assert.False(sj.Shijian.activeSelf);
        // 180 minutes of event time at 3 per second: all gone after a minute.
        World.Wait(1);
        Assert.Empty(sj.sjlist);
        Assert.Empty(sj.stolist);
        Assert.Equal(0, LomList._instance.sitemcos.childCount);
    }

    [Fact]
    public void TravelChargesTheFareTakesTimeAndOpensTheStore()
    {
        World.Start(0);
        var um = UiManager._instance;
        int h = um.hours, m = (int)um.minutes;
        Do("Game/world/GameManager/btn_cos/地图 onClick", "Game/world/Map/areas/6 Type");
        Assert.Equal("54分", World.Text("Game/world/Map/vehicles/vehicle1/timetxt"));
        Assert.Equal("$28", World.Text("Game/world/Map/vehicles/vehicle1/moneytxt"));
        Do("Game/world/Map/vehicles/1 Choose");
        Assert.Equal(972, Gm.money);
        World.Wait(3);
        Assert.True(um.Store.activeSelf && um.Bag.activeSelf);
        Assert.False(um.Map.activeSelf);
        Assert.InRange(um.hours * 60 + um.minutes - (h * 60 + m), 54, 54 + 15);     // the trip plus the loading fade
        // Unlock the bicycle (vehicle 3) for $300.
        Do("Game/world/GameManager/btn_cos/地图 onClick", "Game/world/Map/areas/0 Type", "Game/world/Map/vehicles/3 Choose");
        Assert.Equal("是否解锁自行车，这将花费$300", World.Text("Game/world/ChooseManager/txt_base"));
        Do("ChooseManager Yes");
        Assert.True(Gm.vehicle[3]);
        Assert.Equal(672, Gm.money);
        // Unlock area 1 for 5000 gold.
        Gm.money = 6000;
        Do("Game/world/Map/areas/1 Type");
        Assert.Equal("是否解锁该区域，需要花费5000金币", World.Text("Game/world/ChooseManager/txt_base"));
        Do("ChooseManager Yes");
        Assert.Equal(1, MapItemState(1));
        Assert.Equal(1000, Gm.money);
        // The night market (area 5) opens its store from 20:00.
        Do("UiManager MapShow");
        um.hours = 20;
        Travel(5, 2);
        Assert.True(um.Store.activeSelf);
        // A plane ticket home: no travel time and no lateness check.
        Gm.chepiao = 1;
        um.hours = 21;
        Do("Game/world/GameManager/btn_cos/地图 onClick", "Game/world/Map/areas/0 Type", "Game/world/Map/vehicles/0 Choose");
        Assert.Equal("是否使用1秒速到飞机票?", World.Text("Game/world/ChooseManager/txt_base"));
        Do("ChooseManager Yes");
        World.Wait(3);
        Assert.Equal(0, Gm.chepiao);
        Assert.Equal(21, um.hours);
        Assert.False(um.Store.activeSelf);
    }

    static int MapItemState(int area)
    {
        Program.Find("MapManager", out var map);
        return ((MapManager)map).list_mapxx[area].state;
    }

    [Fact]
    public void RefusalsChangeNothing()
    {
        World.Start(0);
        var um = UiManager._instance;
        // No stall here: the trade button refuses and customers keep coming as before.
        var cor = Gm.corlist[0];
        Do("GameManager Boothup");
        Assert.Equal("请先在此地租赁或购买一个摊位", World.Text(Msg));
        Assert.Same(cor, Gm.corlist[0]);
        // Locked areas cost more than we have.
        Do("Game/world/GameManager/btn_cos/地图 onClick", "Game/world/Map/areas/3 Type", "ChooseManager Yes");
        Assert.Equal("蓝星不足", World.Text(Msg));
        Do("Game/world/Map/areas/2 Type", "ChooseManager Yes");
        Assert.Equal("金币不足", World.Text(Msg));
        Assert.Equal(0, MapItemState(2));
        Assert.Equal(0, MapItemState(3));
        Assert.Equal(1000, Gm.money);
        Assert.Equal(10, Gm.stars);
        // Too late for a trip without a ticket.
        um.hours = 21;
        Do("Game/world/Map/areas/6 Type", "Game/world/Map/vehicles/0 Choose");
        Assert.Equal("时间太晚了，明日再去吧。", World.Text(Msg));
        Assert.False(Loading._in.gameObject.activeSelf);
        // A ticket on the bus whose fare cannot be paid: no trip, the ticket and the travel time stay.
        Gm.money = 10;
        Gm.chepiao = 1;
        var bus = Program.Find("Game/world/Map/vehicles/1", out _).GetComponent<VehicleItem>();
        float time = bus.time;
        Do("Game/world/Map/vehicles/1 Choose", "ChooseManager Yes");
        Assert.Equal("车费不足~", World.Text(Msg));
        Assert.Equal(1, Gm.chepiao);
        Assert.Equal(time, bus.time);
        Assert.Equal(10, Gm.money);
        Assert.False(Loading._in.gameObject.activeSelf);
        // A wholesale buyer asking for goods we lack.
        Do("ShijianManager Creat 2");
        Buyer(0, 0);
        Do("ShijianManager Choose_true");
        Assert.Equal("货物不足", World.Text(Msg));
        Assert.Equal(10, Gm.money);
        Assert.Single(ShijianManager._in.sjlist);
        // A merchant's goods we cannot pay for.
        Do("ShijianManager Creat 1", "Game/world/ShijianManager/sitemcos/1 Chakan", "ShijianManager Choose_true",
            "Game/world/ShijianManager/Shijian/cos/0 onClick");
        int stock = ShijianManager._in.stolist[0].itemmoney[0].num;
        Do("Goumai_Panel Queren");
        Assert.Equal("金币不足", World.Text(Msg));
        Assert.Equal(stock, ShijianManager._in.stolist[0].itemmoney[0].num);
        Assert.Equal(10, Gm.money);
        Assert.All(BagManager._in.baglist, b => Assert.Equal(0, b.id));
    }
}
