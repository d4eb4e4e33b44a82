// Stall market, store trade, stocking a stall, land and building.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Covers the stall market (renting, buying, letting out, reclaiming, selling and cancelling),
/// wholesale buying and selling at the store, putting goods on and taking them off a stall, land
/// expansion and placing and moving buildings. All of it is driven through World.Do commands and
/// checked through displayed text and the game's singletons. Market opens the market list and
/// toggles it into the wanted view before choosing a row. Drag sends begin-drag, pointer-enter on
/// the target, then end-drag on the source. RentAndPlace and BuyFromStore chain these with
/// placement or the quantity dialog. Money checks start from 1000 coins.
/// </summary>
public class TradeTests
{
    static GameManager Gm => GameManager._instance;
    static BoothManager Bm => BoothManager._in;
    static TudiBuju Tb => TudiBuju._in;
    /// <summary>
    /// Placement is in progress while the SpriteItemManager object is active; several checks use
    /// this to see whether a placement was offered.
    /// </summary>
    static bool Placing => SpriteItemManager._in.gameObject.activeSelf;
    static string Msg => World.Text("Game/Xinxi_ui/text");
    static int Bag(int id) => BagManager._in.baglist.Where(b => b.id == id).Sum(b => b.num);
    static Item StoreCell(int i) => Gm.sm.store_cos.GetChild(i).GetComponent<Item>();
    /// <summary>
    /// Formats one booth row as space-separated id×count pairs, with 0x0 for an empty cell.
    /// </summary>
    static string Cells(int row) => string.Join(" ", Bm.boothlist[0].bc[row].Boothindex.Select(c => c.itemid + "x" + c.num));

    /// <summary>Opens the market on its list ("摊位市场") or the player's own ("我的摊位") and picks a row.</summary>
    static void Market(string view, int row)
    {
        World.Do("UiManager BothScShow true");
        // Toggles the list at most twice until its type label shows the wanted view, so either
        // starting view ends on the one asked for.
        for (int i = 0; i < 2 && World.Text("Game/world/BoothSc/typetxt") != view; i++) World.Do("BoothShichang BoothitemCreat true");
        World.Do("Game/world/BoothSc/boothitemcos/" + row + " Choose");
    }

    static void Drag(string from, string to)
    {
        // The drop target is the cell entered between begin and end; end-drag goes to the source.
        World.Do(from + " OnBeginDrag");
        World.Do(to + " OnPointerEnter");
        World.Do(from + " OnEndDrag");
    }

    /// <summary>Rents the stall of the given market row and places it on a plot.</summary>
    static void RentAndPlace(int row, int plot)
    {
        Market("摊位市场", row);
        World.Do("BoothShichang Zuling");
        World.Do("SpriteItemManager Fangzhi " + plot);
    }

    /// <summary>Buys n of the store cell into the bag.</summary>
    static void BuyFromStore(int cell, int n)
    {
        World.Do("UiManager Storeshow true");
        // One wait tick before dragging lets the store finish showing its cells.
        World.Wait(1);
        Drag("Game/world/Store/store_cos/" + cell, "Game/world/Bag/bag_cos/0");
        // The dialog starts at 1, so Add n-1 makes the amount n.
        if (n > 1) World.Do("Goumai_Panel Add " + (n - 1));
        World.Do("Goumai_Panel Queren");
    }

    [Fact]
    public void RentBuyLetOutReclaimSellAndCancelStalls()
    {
        World.Start(0);
        RentAndPlace(0, 2);
        // Renting row 0 costs 50 of the starting 1000.
        Assert.Equal(950, Gm.money);
        // A rented stall comes with six empty cells in district 0's row.
        Assert.Equal("0x0 0x0 0x0 0x0 0x0 0x0", Cells(0));
        Assert.Equal(1, Tb.vitemlist.Single().id);
        Assert.False(Placing);

        World.Do("GameManager Moneychange 10000");
        Market("我的摊位", 0);
        Assert.Equal("已租赁", World.Text("Game/world/BoothSc/boothitemcos/0/stateTxt"));
        Assert.Equal("取消租赁", World.Text("Game/world/BoothSc/zutxt"));
        World.Do("BoothShichang Buy");
        // Buying the rented stall costs 2000, taking 10950 down to 8950, and sets its state to 2.
        Assert.Equal(8950, Gm.money);
        Assert.Equal(2, Bm.bs.Myboothlist.Single().state);
        Assert.False(Placing);

        Market("我的摊位", 0);
        Assert.Equal("出租", World.Text("Game/world/BoothSc/zutxt"));
        World.Do("BoothShichang Zuling");                   // let out: its cells go
        Assert.Equal(3, Bm.bs.Myboothlist.Single().state);
        // Letting the stall out removes its row from district 0's booth list.
        Assert.Empty(Bm.boothlist[0].bc);
        Market("我的摊位", 0);
        World.Do("BoothShichang Zuling");                   // reclaim: cells back, placement offered
        Assert.Equal(2, Bm.bs.Myboothlist.Single().state);
        Assert.Single(Bm.boothlist[0].bc);
        Assert.True(Placing);
        World.Do("SpriteItemManager Quxiao");
        Market("我的摊位", 0);
        World.Do("BoothShichang Buy");                      // sell: full price back
        // Selling refunds the 2000, so money returns to 10950 and the stall leaves both lists.
        Assert.Equal(10950, Gm.money);
        Assert.Empty(Bm.bs.Myboothlist);
        Assert.Empty(Bm.boothlist[0].bc);

        Market("摊位市场", 1);
        World.Do("BoothShichang Zuling");
        World.Do("SpriteItemManager Quxiao");
        // Row 1 rents for 90: 10950 - 90 = 10860.
        Assert.Equal(10860, Gm.money);
        Market("我的摊位", 0);
        World.Do("BoothShichang Zuling");                   // cancel the rent
        Assert.Empty(Bm.bs.Myboothlist);
        Assert.Empty(Bm.boothlist[0].bc);
        // Cancelling removes the stall and its row without offering a placement.
        Assert.False(Placing);

        RentAndPlace(0, 5);                                 // the stall on plot 2 still holds row 0
        Assert.Single(Bm.boothlist[0].bc);
        Market("我的摊位", 0);
        World.Do("BoothShichang Zuling");
        // Cancelling the second rental removes its row, so the list is empty again.
        Assert.Empty(Bm.boothlist[0].bc);

        World.Do("BoothManager BoothCreat 0 1");            // a 12-cell stall in district 1, listed first
        Market("摊位市场", 1);
        World.Do("BoothShichang Zuling");
        World.Do("SpriteItemManager Quxiao");
        World.Do("BoothManager BoothCreat 0 0");
        Market("摊位市场", 0);
        World.Do("BoothShichang Zuling");
        World.Do("SpriteItemManager Quxiao");
        Market("我的摊位", 0);                               // only this district's stalls are listed
        // The six-cell listing shows only stalls of this district, although a 12-cell one from
        // district 1 is also held.
        Assert.Equal("规格:      6格", World.Text("Game/world/BoothSc/boothitemcos/0/voluemTxt"));
        World.Do("BoothShichang Buy");
        Market("我的摊位", 0);
        World.Do("BoothShichang Zuling");                   // let out: the chosen stall changes
        // The list keeps entries in rental order: stall 2 is held in state 1 with type 1, and
        // stall 1 is let out in state 3 with type 0.
        Assert.Equal(new[] { "2 1 1", "1 3 0" }, Bm.bs.Myboothlist.Select(s => s.id + " " + s.state + " " + s.type));

        for (int i = 0; i < 8; i++)
        {
            Market("摊位市场", 0);
            World.Do("BoothShichang Zuling");
            World.Do("SpriteItemManager Quxiao");
        }
        Market("我的摊位", 1);
        World.Do("BoothShichang Buy");                      // at the cap of 8 a rented stall bought takes no new place
        // The bought stall's state becomes 2, and district 0's booth list stays at the 8 rows
        // already there.
        Assert.Equal(new[] { 1, 3, 2, 1, 1, 1, 1, 1, 1, 1 }, Bm.bs.Myboothlist.Select(s => s.state));
        Assert.Equal(8, Bm.boothlist[0].bc.Count);
    }

    [Fact]
    public void RefusalsChangeNothingAndOfferNoPlacement()
    {
        World.Start(0);
        Market("摊位市场", 0);
        World.Do("BoothShichang Buy");                      // 2000 with 1000
        Assert.Equal("金币不足,无法进行购买", Msg);
        Assert.Equal(1000, Gm.money);
        Assert.Empty(Bm.bs.Myboothlist);
        Assert.False(Placing);
        World.Do("SpriteItemManager Fangzhi 2");            // no free stall from a refusal
        // Placing after a refused purchase adds nothing to the plot list or the booth rows.
        Assert.Empty(Tb.vitemlist);
        Assert.Empty(Bm.boothlist[0].bc);

        RentAndPlace(0, 2);
        BuyFromStore(0, 3);
        World.Do("UiManager Boothshow true");
        World.Do("GameManager YijianShangjia");
        Market("我的摊位", 0);
        World.Do("BoothShichang Zuling");                   // cancel with goods on it
        // A stall with goods on it cannot be cancelled, and it stays listed.
        Assert.Equal("请先将该摊位上的商品下架", Msg);
        Assert.Single(Bm.bs.Myboothlist);
        Assert.False(Placing);
        Market("我的摊位", 0);
        World.Do("BoothShichang Zuling");
        // Buying for 2000 with less than 1000 left is refused, and the stall stays in state 1.
        World.Do("BoothShichang Buy");                      // 2000 with less: stays rented
        Assert.Equal(1, Bm.bs.Myboothlist.Single().state);
        Assert.False(Placing);
    }

    [Fact]
    public void BuyWholesaleFromTheStore()
    {
        World.Start(0);
        World.Do("UiManager Storeshow true");
        World.Wait(1);
        var cell = StoreCell(0);
        // Reads the cell's id, stock and wholesale price before the purchase changes them.
        int id = cell.id, stock = cell.num;
        float price = cell.pifa_money;
        Drag("Game/world/Store/store_cos/0", "Game/world/Bag/bag_cos/0");
        Assert.Equal("买入", World.Text("Game/world/Goumai_Panel/txt_title"));
        // The buy dialog starts at 1 of the whole stock; Add 4 raises it to 5.
        Assert.Equal("1/" + stock, World.Text("Game/world/Goumai_Panel/txt_num"));
        World.Do("Goumai_Panel Add 4");
        World.Do("Goumai_Panel Queren");
        Assert.Equal(1000 - 5 * price, Gm.money, 2);
        Assert.Equal(5, Bag(id));
        // The store's backing list entry, found through the cell's two indexes, drops by 5, and so
        // does the cell's label.
        Assert.Equal(stock - 5, Gm.sm.storelist[cell.storeindex][cell.storeindex1].num);
        Assert.Equal((stock - 5).ToString(), cell.moneytxt.text);

        // Too dear: the whole stock of the dearest cell is refused and nothing changes.
        var all = Gm.sm.store_cos.GetComponentsInChildren<Item>();
        // Picks the first coin-priced cell whose whole stock costs more than the money held.
        int k = System.Array.FindIndex(all, c => c.pifa_money * c.num > Gm.money && c.lanxing == 0);
        int before = all[k].num;
        Drag("Game/world/Store/store_cos/" + k, "Game/world/Bag/bag_cos/1");
        // Max sets the amount to the full stock so the total cost exceeds the money.
        World.Do("Goumai_Panel Max");
        World.Do("Goumai_Panel Queren");
        Assert.Equal("金币不足", Msg);
        Assert.Equal(1000 - 5 * price, Gm.money, 2);
        Assert.Equal(before, all[k].num);
        Assert.Equal(0, Bag(all[k].id));
    }

    [Fact]
    public void StoreRestocksEachMorning()
    {
        World.Start(0);
        BuyFromStore(0, 5);
        var lists = Gm.sm.storelist;
        World.Do("UiManager TiJiesuan");                     // the morning step
        // The morning step builds new store lists instead of editing the old ones.
        Assert.NotSame(lists, Gm.sm.storelist);
        // Every restocked entry holds between 20 and 100.
        Assert.All(Gm.sm.storelist.SelectMany(l => l), e => Assert.InRange(e.num, 20, 100));
        // The first cell's label is refreshed to match the new first entry.
        Assert.Equal(Gm.sm.storelist[0][0].num.ToString(), StoreCell(0).moneytxt.text);
    }

    [Fact]
    public void SellToTheStore()
    {
        World.Start(0);
        BuyFromStore(0, 5);
        var cell = StoreCell(0);
        int stock = cell.num;
        float money = Gm.money;
        Drag("Game/world/Bag/bag_cos/0", "Game/world/Store/store_cos/3");
        Assert.Equal("卖出", World.Text("Game/world/Goumai_Panel/txt_title"));
        // Selling from the bag starts at the full stack of 5; Jian 3 lowers it to 2.
        Assert.Equal("5/5", World.Text("Game/world/Goumai_Panel/txt_num"));
        World.Do("Goumai_Panel Jian 3");
        World.Do("Goumai_Panel Queren");
        // The 2 are sold back at the cell's wholesale price, and the store cell's stock grows by
        // 2.
        Assert.Equal(money + 2 * cell.pifa_money, Gm.money, 2);
        Assert.Equal(3, Bag(cell.id));
        Assert.Equal(stock + 2, cell.num);
        // Dragged over a store cell and off it again, then dropped on empty space: no dialog opens.
        World.Do("Game/world/Bag/bag_cos/0 OnBeginDrag");
        World.Do("Game/world/Store/store_cos/3 OnPointerEnter");
        World.Do("Game/world/Store/store_cos/3 OnPointerExit");
        World.Do("Game/world/Bag/bag_cos/0 OnEndDrag");
        // Pointer-exit clears the target, so ending the drag opens no dialog.
        Assert.False(Goumai_Panel._instance.gameObject.activeSelf);
    }

    [Fact]
    public void StockTakeBackUnloadAndSwitchStalls()
    {
        World.Start(0);
        RentAndPlace(0, 2);
        RentAndPlace(1, 5);
        BuyFromStore(0, 10);
        BuyFromStore(3, 10);
        // The first two bag slots hold the two purchases in buying order.
        int a = BagManager._in.baglist[0].id, b = BagManager._in.baglist[1].id;
        World.Do("UiManager Boothshow true");
        // The booth panel opens on the first rented stall.
        Assert.Equal("通用摊位1", World.Text("Game/world/Booth/txt_boothName"));
        World.Do("GameManager YijianShangjia");
        // One click puts one of each bag item into the empty cells in order, leaving 9 of a.
        Assert.Equal($"{a}x1 {b}x1 0x0 0x0 0x0 0x0", Cells(0));
        Assert.Equal(9, Bag(a));

        Drag("Game/world/Bag/bag_cos/1", "Game/world/Booth/booth_cos/3");
        Assert.Equal("上架", World.Text("Game/world/Goumai_Panel/txt_title"));
        World.Do("Goumai_Panel Jian 5");
        World.Do("Goumai_Panel Queren");
        // The shelving dialog starts at the 9 of b left in the bag; Jian 5 moves 4, and 5 stay in
        // the bag.
        Assert.Equal($"{a}x1 {b}x1 0x0 {b}x4 0x0 0x0", Cells(0));
        Assert.Equal(5, Bag(b));
        Drag("Game/world/Booth/booth_cos/3", "Game/world/Bag/bag_cos/5");
        Assert.Equal("下架", World.Text("Game/world/Goumai_Panel/txt_title"));
        World.Do("Goumai_Panel Jian 2");
        World.Do("Goumai_Panel Queren");
        // The take-back dialog starts at the cell's 4; Jian 2 takes back 2 and leaves 2.
        Assert.Equal($"{a}x1 {b}x1 0x0 {b}x2 0x0 0x0", Cells(0));
        World.Do("BoothManager XieHuo");
        // Unloading empties every cell and returns everything, so both items are back at 10.
        Assert.Equal("0x0 0x0 0x0 0x0 0x0 0x0", Cells(0));
        Assert.Equal(10, Bag(a));
        Assert.Equal(10, Bag(b));

        BuyFromStore(16, 1);                                  // volume 2, into bag slot 2
        int c = BagManager._in.baglist[2].id;
        World.Do("UiManager Boothshow true");
        Drag("Game/world/Bag/bag_cos/0", "Game/world/Booth/booth_cos/2");
        World.Do("Goumai_Panel Queren");                      // all of a: bag slot 0 empty
        World.Do("GameManager YijianShangjia");               // empty cells only, 2 in a row for c
        // Cell 2 holds all of a, so one click places b in cell 0. Cell 1 alone cannot fit c, which
        // takes 2 cells, so c fills cells 3 and 4, the second marked with -c.
        Assert.Equal($"{b}x1 0x0 {a}x10 {c}x1 {-c}x1 0x0", Cells(0));
        World.Do("BoothManager XieHuo");
        Assert.Equal(new[] { 10, 10, 1 }, new[] { Bag(a), Bag(b), Bag(c) });

        World.Do("Game/world/Booth/boothbtn_cos/1 onClick");
        Assert.Equal("通用摊位2", World.Text("Game/world/Booth/txt_boothName"));
        World.Do("Game/world/Booth/boothbtn_cos/0 onClick");
        World.Do("Game/world/vitemcos/1 OnMouseDown");     // the stall on plot 5
        World.Do("TudiBuju BoothOpen");
        // Opening the booth from the selected object switches the panel to that stall's index, 1.
        Assert.Equal(1, Bm.Boothindex);
        Assert.Equal("通用摊位2", World.Text("Game/world/Booth/txt_boothName"));
        World.Do("Game/world/Booth/boothbtn_cos/0 onClick");
        World.Do("Game/world/GameManager/down/摊位货架 onClick");
        // The bottom-bar shelf button keeps the stall chosen by the last selection.
        Assert.Equal("通用摊位2", World.Text("Game/world/Booth/txt_boothName"));
    }

    [Fact]
    public void OneClickShelvesWhatCustomersBuy()
    {
        World.Start(0);
        RentAndPlace(0, 2);
        BuyFromStore(0, 1);                                   // a stack of one
        int id = BagManager._in.baglist[0].id;
        World.Do("UiManager Boothshow true");
        World.Do("GameManager YijianShangjia");
        Assert.Equal($"{id}x1 0x0 0x0 0x0 0x0 0x0", Cells(0));
        Assert.Equal(0, Bag(id));
        float money = Gm.money;
        // Polls up to 30 short waits until the first cell is empty again, meaning a customer
        // bought the single item.
        for (int i = 0; i < 30 && Cells(0)[0] != '0'; i++) World.Wait(10);
        Assert.Equal("0x0 0x0 0x0 0x0 0x0 0x0", Cells(0));
        Assert.True(Gm.money > money);
    }

    [Fact]
    public void ExpandTheLand()
    {
        World.Start(0);
        World.Do("TudiBuju Kuozhang");
        Assert.Equal("扩张当前地区需要<color=yellow>金币500</color>", World.Text("Game/world/ChooseManager/txt_base"));
        World.Do("ChooseManager No");
        // Declining leaves the 18 land tiles.
        Assert.Equal(18, Tb.tu_cos.childCount);
        World.Do("TudiBuju Kuozhang");
        World.Do("ChooseManager Yes");
        Assert.Equal(500, Gm.money);
        Assert.Equal(21, Tb.tu_cos.childCount);
        // Expanding adds 3 tiles for 500 and appends 0, 33 and 33 to the tile list.
        Assert.Equal(new[] { 0, 33, 33 }, Tb.tulist.Skip(18));
        World.Do("TudiBuju Kuozhang");                        // 1000 now, with 500
        World.Do("ChooseManager Yes");
        Assert.Equal("金币不足", Msg);
        Assert.Equal(500, Gm.money);
        // The refused expansion adds no tiles.
        Assert.Equal(21, Tb.tu_cos.childCount);
    }

    [Fact]
    public void BuildPlaceSelectAndMove()
    {
        World.Start(0);
        World.Do("UiManager CangkuShow true");
        World.Do("Cangku Btn 3");
        World.Do("Game/world/Cangku/cos/0 Btn");             // the bench
        World.Do("Cangku Buy");
        Assert.True(Placing);
        World.Do("SpriteItemManager Fangzhi 4");
        Assert.False(Placing);
        Assert.Equal(57, Tb.garniturelist.Single().id);
        // The bench costs 200, leaving 800, and its placement adds a decoration with id 57.
        Assert.Equal(800, Gm.money);

        World.Do("Cangku Btn 1");
        World.Do("Game/world/Cangku/cos/1 Btn");             // 日用品摊 800: bought, then cancelled
        World.Do("Cangku Buy");
        Assert.Equal(0, Gm.money);
        World.Do("SpriteItemManager Quxiao");
        // Cancelling a bought placement refunds the full 800.
        Assert.Equal(800, Gm.money);
        World.Do("Game/world/Cangku/cos/0 Btn");             // 杂货摊 500
        World.Do("Cangku Buy");
        World.Do("SpriteItemManager Fangzhi 16");             // the sign post's plot
        Assert.Equal("该位置无法放置", Msg);
        World.Do("SpriteItemManager Fangzhi 3");
        // The stall's plot is marked 1 in the tile list once placed.
        Assert.Equal(1, Tb.tulist[3]);
        World.Do("UiManager CangkuShow false");
        World.Wait(1);

        World.Do("Game/world/vitemcos/1 OnMouseDown");
        World.Wait(2);
        // After two wait ticks the clicked object is the selected one with id 1, and the second
        // bottom-bar button is shown.
        Assert.Equal(1, Tb.vitem.id);
        Assert.True(UiManager._instance.down.GetChild(1).gameObject.activeSelf);
        World.Do("Game/world/GameManager/down/移动 onClick");
        Assert.True(Placing);
        World.Do("SpriteItemManager Fangzhi 8");
        Assert.Equal(0, Tb.tulist[3]);
        Assert.Equal(1, Tb.tulist[8]);
        // Moving frees plot 3, marks plot 8 and records 8 as the entry's only position value.
        Assert.Equal(new[] { 8f }, Tb.vitemlist.Single().v4);
        // The moved object's transform x is -0.5, compared to 3 decimals.
        Assert.Equal(-0.5f, LomList._instance.vitemcos.GetChild(1).position.x, 3);
    }
}
