/*
 * Plays whole game features through World's text commands, then asserts on the state of the
 * singleton managers: customer types and their stats, the market report, the stats panel and town
 * level, the bank, the town shop list, fights, tasks, titles, the lottery, ad campaigns and
 * rewarded ads. OpenStall, Sell and Night build the common preconditions: a stocked stall with
 * extra customer flow, n more items sold today, and the day rolling over. Each test first calls
 * World.Start(0), because the managers are reached through static instance fields. The asserted
 * amounts follow from game 0's starting 1000 money and 10 stars.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RewardTests
{
    static GameManager Gm => GameManager._instance;
    static string Msg => Xinxi_ui._instance.text.text;

    /// <summary>A stall with toothbrushes on it; the customer flow raised so buyers come quickly.</summary>
    static void OpenStall()
    {
        // Each command gets 0.3 s of world time, so a panel opened by one step exists before the
        // next step reaches it by path.
        foreach (var c in new[] { "UiManager CangkuShow 1", "Cangku Btn 1", "Game/world/Cangku/cos/0 Btn", "Cangku Buy", "SpriteItemManager Fangzhi 0",
            "UiManager Storeshow 1", "Game/world/Store/store_cos/0 OnBeginDrag", "Game/world/Bag/bag_cos/0 OnPointerEnter",
            "Game/world/Store/store_cos/0 OnEndDrag", "Goumai_Panel Max", "Goumai_Panel Queren", "GameManager YijianShangjia" })
        { World.Do(c); World.Wait(0.3f); }
        // The kladd bonus shortens Sell's loop; the tests that assert on kladd do not call
        // OpenStall.
        Gm.kladd += 3000;
    }

    /// <summary>Clicks customers' wishes (the sale) until n more items are sold today.</summary>
    static void Sell(int n)
    {
        // ytlist[0].num is today's sold count. The loop allows at most 3000 passes of 0.2 s, about
        // 600 s of world time, before the "no sale" assertion fails.
        int goal = Mianban.ytlist[0].num + n;
        for (int k = 0; k < 3000 && Mianban.ytlist[0].num < goal; k++)
        {
            World.Wait(0.2f);
            // A wish counts as shown when its SpriteRenderer is enabled; the first one found is
            // clicked through its path.
            var d = UnityEngine.Object.FindObjectsOfType<Demand>().FirstOrDefault(x => x.GetComponent<SpriteRenderer>().enabled);
            if (d != null) World.Do(Program.PathOf(d.transform) + " OnMouseDown");
        }
        Assert.True(Mianban.ytlist[0].num >= goal, "no sale");
    }

    /// <summary>The clock to 23:59, then midnight settlement, sleep and the next morning.</summary>
    static void Night()
    {
        int day = UiManager._instance.day;
        UiManager._instance.hours = 23;
        UiManager._instance.minutes = 59;
        // Seven seconds of world time must cover the last minute, the midnight settlement and the
        // sleep; if they do not, the day check fails here rather than in the caller.
        World.Wait(7);
        Assert.Equal(day + 1, UiManager._instance.day);
    }

    static GameObject Obj(string path) => Program.Find(path, out _);
    static string TaskBtn(int id) => Program.PathOf(Task(id).btn.transform);
    /// <summary>
    /// First throws when no TaskItem under taskcos has the id.
    /// </summary>
    static TaskItem Task(int id) => SaveGame._instance.tm.taskcos.GetComponentsInChildren<TaskItem>().First(t => t.id == id);

    [Fact]
    public void CustomerTypeUnlocksLevelsUpAndBuysAStat()
    {
        World.Start(0);
        // Town level 3 and 10000 money let renwu1 be unlocked; the refusal test shows it is locked
        // below level 1 and costs more than 1000.
        Gm.money = 10000; SaveGame._instance.mb.lv = 3;
        World.Do("UiManager RenwuScShow 1");
        World.Wait(1);
        var rd = Obj("Game/world/RenwuSc/renwu1").GetComponent<RenwuDate>();
        Assert.Equal("3000", rd.txt_money.text);
        World.Do("Game/world/RenwuSc/renwu1 BtnDown_Money");
        // 10000 − 3000 = 7000, and the unlock sets pos[1] from 0 to 5.
        Assert.Equal(7000, Gm.money);
        Assert.False(rd.suo.activeSelf);
        Assert.Equal(5, Gm.mm.rwgllist[0].pos[1]);

        var r = Gm.mm.rdlist[0].renwuData[1]; r.ex = r.ex_max; Gm.mm.rdlist[0].renwuData[1] = r;   // ten sales to this type
        // Closing and reopening the panel rebuilds its rows, so the level-up price appears once ex
        // reaches ex_max.
        World.Do("UiManager RenwuScShow 0"); World.Wait(1);
        World.Do("UiManager RenwuScShow 1"); World.Wait(1);
        Assert.Equal("300", rd.txt_lvmoney.text);
        World.Do("Game/world/RenwuSc/renwu1 Shengji");
        Assert.Equal("Lv.1", rd.txt_dengji.text);
        // 7000 − 300 for the level-up leaves 6700.
        Assert.Equal(6700, Gm.money);

        World.Do("Game/world/RenwuSc/renwu1 Choose");
        World.Do("Renwuxinxi Add 0");
        // The second Add goes past the level the type may reach, so it is refused with the message
        // and the price stays at one step.
        World.Do("Renwuxinxi Add 0");
        Assert.Equal("已达该角色目前可提升最大等级", Msg);
        Assert.Equal("400", World.Text("Game/world/Renwuxinxi/txt_speed_money"));
        World.Do("Renwuxinxi Queren 0");
        // 6700 − 400 = 6300.
        Assert.Equal(6300, Gm.money);
        Assert.Equal(2.5f + 0.2f + 0.2f, Gm.mm.rdlist[0].renwuData[1].speed, 3);   // level-up step plus the bought step
        Assert.Equal(1, Gm.mm.lvlist[1].pos[0]);
        World.Do("Renwuxinxi Jian 0");
        Assert.Equal("无法降级", Msg);
        World.Do("Renwuxinxi Queren 0");                                // a second confirm charges nothing
        Assert.Equal(6300, Gm.money);

        r = Gm.mm.rdlist[0].renwuData[1]; r.ex = r.ex_max; Gm.mm.rdlist[0].renwuData[1] = r;   // lv 2, one stat level bought
        World.Do("UiManager RenwuScShow 0"); World.Wait(1);
        World.Do("UiManager RenwuScShow 1"); World.Wait(1);
        World.Do("Game/world/RenwuSc/renwu1 Shengji");
        World.Do("Game/world/RenwuSc/renwu1 Choose");
        World.Do("Renwuxinxi Add 0");
        // The preview text is read before confirming, then compared with the speed that was
        // actually stored.
        string preview = Gm.mm.rx.txt_speed.text;
        World.Do("Renwuxinxi Queren 0");
        Assert.Equal(Gm.mm.rdlist[0].renwuData[1].speed.ToString(), preview);   // the preview is what is bought
    }

    [Fact]
    public void CustomerTypeRefusalsAndStarPricedLevelUp()
    {
        World.Start(0);
        World.Do("UiManager RenwuScShow 1");
        World.Wait(1);
        Assert.Equal("地区等级LV.1解锁", World.Text("Game/world/RenwuSc/renwu1/txt_money"));
        World.Do("Game/world/RenwuSc/renwu1 BtnDown_Money");
        // At town level 0 the unlock is refused and pos[1] stays 0.
        Assert.Equal(0, Gm.mm.rwgllist[0].pos[1]);
        SaveGame._instance.mb.lv = 3;
        World.Do("Game/world/RenwuSc/renwu1 BtnDown_Money");
        // With the level met, 1000 money is short of the 3000 price.
        Assert.Equal("金币不足！！", Msg);
        World.Do("Game/world/RenwuSc/renwu2 BtnDown_Money");
        Assert.Equal("蓝星不足！！", Msg);
        // Neither refusal spends money or stars, and renwu2 stays locked.
        Assert.Equal(1000, Gm.money);
        Assert.Equal(10, Gm.stars);
        Assert.Equal(0, Gm.mm.rwgllist[0].pos[2]);

        Gm.stars = 100;                                                // a star-priced type levels up for stars
        World.Do("Game/world/RenwuSc/renwu2 BtnDown_Money");
        var r = Gm.mm.rdlist[0].renwuData[2]; r.ex = r.ex_max; Gm.mm.rdlist[0].renwuData[2] = r;
        World.Do("UiManager RenwuScShow 0"); World.Wait(1);
        World.Do("UiManager RenwuScShow 1"); World.Wait(1);
        Assert.Equal("3", Obj("Game/world/RenwuSc/renwu2").GetComponent<RenwuDate>().txt_lvmoney.text);
        World.Do("Game/world/RenwuSc/renwu2 Shengji");
        // 100 − 67 = 33 stars, of which 3 are the level-up shown above, so the unlock took 30
        // stars and no money.
        Assert.Equal(67, Gm.stars);
        Assert.Equal(1000, Gm.money);
        Assert.Equal(1, Gm.mm.rdlist[0].renwuData[2].lv);
    }

    [Fact]
    public void MarketReportAndQualityUpgrade()
    {
        World.Start(0);
        OpenStall();
        // Six sales on one day and one the next, each followed by a night, give the market report
        // two days of history for the toothbrush row.
        Sell(6);
        Night();
        Sell(1);
        Night();
        Gm.money = 100;
        World.Do("UiManager SctiaokongShow 1");
        World.Wait(1);
        var row = ShichangManager._in.cos.GetChild(0);
        Assert.Equal("牙刷", row.GetComponent<Shichangitem>().txt_name.text);
        Assert.Equal("利润:0.15", row.GetComponent<Shichangitem>().txt_radio.text);
        World.Do(Program.PathOf(row) + " Choose");
        Assert.Equal("230", ShichangManager._in.txt_money.text);     // 2 * 1.15 * 100
        World.Do("ShichangManager Tishen");
        Assert.Equal("金币不足", Msg);
        // The refused upgrade leaves itemradio at 0.
        Assert.Equal(0f, ShichangManager._in.itemradio[0]);
        Gm.money = 100000;
        World.Do("ShichangManager Tishen");
        Assert.Equal("提升成功!", Msg);
        Assert.Equal(100000 - 230, Gm.money, 1);
        // The paid upgrade costs exactly the shown 230 and raises itemradio by 0.1.
        Assert.Equal(0.1f, ShichangManager._in.itemradio[0], 3);

        // An item sold far past its share raises its price by the excess (capped at stars x 2.9).
        int k = ShichangManager._in.itemAddDic1.Keys.First();
        // A huge sold amount for one key goes into itemAddDic1 before the night, so the night's
        // settlement raises that item's price addition.
        ShichangManager._in.itemAddDic1[k] = new Leimoney { money = 100000 };
        Night();
        Assert.Equal(2.45f, ShichangManager._in.itemAdditionDic[k].money, 2);
        Assert.Equal("利润:0.25", row.GetComponent<Shichangitem>().txt_radio.text);
    }

    [Fact]
    public void StatsPanelAndTownLevel()
    {
        World.Start(0);
        OpenStall();
        Sell(2);
        World.Do("UiManager MianBanShow");
        Assert.StartsWith("今日盈利:", World.Text("Game/world/Mianban/jinritxt"));
        Assert.Contains("今日售出:" + Mianban.ytlist[0].num, World.Text("Game/world/Mianban/jinritxt"));
        // Before any night the town is level 0 with 0 of the 5000 profit needed.
        Assert.Equal("小镇等级:LV.0\n累计盈利:0/5000", World.Text("Game/world/Mianban/lvtxt"));
        World.Do("UiManager MianBanShow");
        int sold = Mianban.ytlist[0].num;
        Mianban.ytlist[0] = new Yltype { money = Mianban.ytlist[0].money + 5000, num = sold };   // a good day
        Night();
        // The added 5000 lets the night's settlement reach the 5000 threshold, so the town goes up
        // to level 1.
        Assert.Equal(1, SaveGame._instance.mb.lv);
        World.Do("UiManager MianBanShow");
        Assert.StartsWith("小镇等级:LV.1", World.Text("Game/world/Mianban/lvtxt"));
        Assert.StartsWith("第1天  盈利:50", World.Text("Game/world/Mianban/lishitxt"));
        // The history row shows the sold count from before the night and no wages.
        Assert.Contains("售出:" + sold + "  工资:0", World.Text("Game/world/Mianban/lishitxt"));
    }

    [Fact]
    public void BankOpensInAreaSeven()
    {
        World.Start(0);
        World.Do("UiManager MapShow");
        World.Do("Game/world/Map/areas/area7 Type");
        World.Do("Game/world/Map/vehicles/vehicle0 Choose");
        // Four seconds of world time cover the trip to area 7 by vehicle0.
        World.Wait(4);
        Assert.True(SaveGame._instance.yh.gameObject.activeSelf);
        Assert.False(UiManager._instance.btn_cos.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void TownListShowsShopsBuildingThenOpen()
    {
        World.Start(0);
        var cy = CiteyXinxi._in;
        bool built = false, open = false;
        // Up to ten nights, stopping once both a building shop (money 0) and an open shop (money
        // 1) have been seen.
        for (int d = 0; d < 10 && !(built && open); d++)
        {
            Night();
            World.Do("UiManager CityShow 1");
            World.Wait(1);
            var ids = cy.dptimelist.Select(t => t.id).Distinct().ToList();
            // Rows follow the order of first appearance in dptimelist, because Distinct keeps
            // first occurrences; each kind takes one row.
            var rows = Enumerable.Range(0, ids.Count).Select(i => cy.cos.GetChild(i)).ToList();
            Assert.All(rows, r => Assert.True(r.gameObject.activeSelf));
            Assert.Equal(ids.Select(id => cy.Dianpuxinxi[id].name + "     营业中:" + cy.dptimelist.Count(t => t.id == id && t.money == 1)
                + "     建造中:" + cy.dptimelist.Count(t => t.id == id && t.money == 0)), rows.Select(r => r.GetComponent<UnityEngine.UI.Text>().text));
            built |= cy.dptimelist.Any(t => t.money == 0);
            open |= cy.dptimelist.Any(t => t.money == 1);
            World.Do("UiManager CityShow 0");
        }
        Assert.True(built && open);
        var kinds = new int[cy.Dianpuxinxi.Count];                     // each kind, the last (饭馆) too, built about as often
        // 1500 rounds of clearing the list and calling Creat count how often each kind is built.
        for (int k = 0; k < 1500; k++) { cy.dptimelist.Clear(); cy.Creat(); cy.dptimelist.ForEach(t => kinds[t.id]++); }
        // With integer division, a total of 3600 builds allows each kind between 100 and 300.
        Assert.All(kinds, n => Assert.InRange(n, kinds.Sum() / 36, kinds.Sum() / 12));
    }

    [Fact]
    public void TownListReopenedListsEachKindOnceAndDropsClosedShops()
    {
        World.Start(0);
        var cy = CiteyXinxi._in;
        // Only active rows count, so rows left over from an earlier opening but hidden are
        // ignored.
        Func<string[]> rows = () => Enumerable.Range(0, cy.cos.childCount).Select(i => cy.cos.GetChild(i)).Where(r => r.gameObject.activeSelf)
            .Select(r => r.GetComponent<UnityEngine.UI.Text>().text).ToArray();
        // Kind 0 has one open shop and one building with time 2 (money defaults to 0); kind 6 has
        // one open shop.
        cy.dptimelist.AddRange(new[] { new Tiaozhan { id = 0, money = 1 }, new Tiaozhan { id = 0, time = 2 }, new Tiaozhan { id = 6, money = 1 } });
        // Opening and closing twice checks that a second opening does not add rows again.
        for (int k = 0; k < 2; k++) { World.Do("UiManager CityShow 1"); World.Wait(1); World.Do("UiManager CityShow 0"); World.Wait(1); }
        Assert.Equal(new[] { "面馆     营业中:1     建造中:1", "豆腐坊     营业中:1     建造中:0" }, rows());
        cy.dptimelist.RemoveAt(2);                                     // closed: Creat drops open shops at random
        World.Do("UiManager CityShow 1"); World.Wait(1);
        // The kind 6 row is gone once its only shop has been removed.
        Assert.Equal(new[] { "面馆     营业中:1     建造中:1" }, rows());
        cy.dptimelist.Clear();                                         // a night: each shop building counts down, also one after a shop that closed
        // Thirty pairs, each an open kind 0 shop followed by a kind 1 shop building with time 3.
        for (int k = 0; k < 30; k++) cy.dptimelist.AddRange(new[] { new Tiaozhan { id = 0, money = 1 }, new Tiaozhan { id = 1, time = 3 } });
        cy.Creat();
        // Every shop still building after Creat has counted down from 3 to 2.
        Assert.All(cy.dptimelist.Where(t => t.money == 0), t => Assert.Equal(2, t.time));
    }

    [Fact]
    public void FightRunsUntilOneFalls()
    {
        World.Start(0);
        World.Do("DadouManager Star");
        var dd = UnityEngine.Object.FindObjectOfType<DadouManager>();
        Assert.Equal("生命值100", dd.txt_player_hp.text);
        // Three seconds of world time reach the fight phase, and ten more let it end.
        World.Wait(3);
        Assert.Equal("战斗", dd.txt_1.text);
        World.Wait(10);
        Assert.True(dd.enemy.hp <= 0);
        Assert.True(dd.player.hp > 0);
        Assert.False(dd.player.anim.GetBool("Attack"));
        // The enemy bar has dropped below half; fillAmount is clamped to 0..1, so a depleted bar
        // reads 0.
        Assert.True(dd.enemy.img_hp.fillAmount < 0.5f);
    }

    [Fact]
    public void TasksAdvanceClaimAndResetDaily()
    {
        World.Start(0);
        World.Do("UiManager RenwulanShow");
        World.Do("TaskManager StateShow");
        Assert.Equal("领取", Task(0).btnTxt.text);
        World.Do(TaskBtn(0) + " onClick");
        // Claiming task 0 adds 500 to the starting 1000.
        Assert.Equal(1500, Gm.money);
        Assert.Equal("已完成", Task(0).btnTxt.text);
        // A second click on the finished task's button makes World.Do throw.
        Assert.ThrowsAny<Exception>(() => World.Do(TaskBtn(0) + " onClick"));

        World.Do("UiManager RenwulanShow");
        OpenStall();
        Sell(2);
        World.Do("UiManager RenwulanShow");
        World.Do("TaskManager StateShow");
        // ob counts the items sold, so it is at least the two that Sell added.
        int ob = SaveGame._instance.tm.tasklist[3].ob;
        Assert.True(ob >= 2);
        Assert.Equal("出售日用品(" + ob + "/50)", Task(3).taskbaseTxt.text);

        var t = SaveGame._instance.tm.tasklist[3]; t.ob = 50; SaveGame._instance.tm.tasklist[3] = t;   // 50 sold
        World.Do("TaskManager StateShow");
        World.Do(TaskBtn(3) + " onClick");
        // Claiming task 3 grants the title with id 2.
        Assert.Contains(ChenhaoManager._in.chlist, c => c.id == 2);
        Assert.Equal("已完成", Task(3).btnTxt.text);

        Gm.time_str = "20000101";                                      // the save is from an earlier day
        // With an older saved date, Star resets the daily tasks: task 0 can be claimed again, task
        // 3 keeps state 2, and time_str becomes today.
        World.Do("NetworkTime Star");
        World.Do("TaskManager StateShow");
        Assert.Equal("领取", Task(0).btnTxt.text);
        Assert.Equal(2, SaveGame._instance.tm.tasklist[3].state);
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), Gm.time_str);
    }

    [Fact]
    public void TitlesGainSwitchAndExpire()
    {
        World.Start(0);
        var ch = ChenhaoManager._in;
        Assert.Equal("新晋摊主(3天)", UiManager._instance.chenhaotxt.text);
        // Game 0 starts wearing 新晋摊主, which comes with kladd 100.
        Assert.Equal(100, Gm.kladd);
        var t = SaveGame._instance.tm.tasklist[3]; t.ob = 50; SaveGame._instance.tm.tasklist[3] = t;
        World.Do("UiManager RenwulanShow");
        World.Do("TaskManager StateShow");
        World.Do(TaskBtn(3) + " onClick");
        World.Do("UiManager ChenhaoShow 1");
        // Claiming task 3 adds 日用品新手 as the second title option.
        Assert.Equal(2, ch.chdd.options.Count);
        int daily = Gm.itemtypegailvlist1[0];
        World.Do("Game/world/ChenhaoManager/chdd set_value 1");
        Assert.Equal("日用品新手", UiManager._instance.chenhaotxt.text);
        // Switching titles takes back the first title's kladd 100 and adds 30 to the chance in
        // itemtypegailvlist1[0]; switching back reverses both.
        Assert.Equal(0, Gm.kladd);
        Assert.Equal(daily + 30, Gm.itemtypegailvlist1[0]);
        World.Do("Game/world/ChenhaoManager/chdd set_value 0");
        Assert.Equal(100, Gm.kladd);
        Assert.Equal(daily, Gm.itemtypegailvlist1[0]);
        Night(); Night();
        // Two nights take 新晋摊主 from 3 days down to 1.
        Assert.Contains(ch.chlist, c => c.id == 1 && c.time == 1);
        Assert.Equal("新晋摊主(1天)", ch.chdd.options[0].text);
        // 日用品新手 is worn before the night on which 新晋摊主 expires.
        World.Do("Game/world/ChenhaoManager/chdd set_value 1");
        Night();                                                       // 新晋摊主 expires; the worn 日用品新手 stays
        Assert.DoesNotContain(ch.chlist, c => c.id == 1);
        Assert.Contains(ch.chlist, c => c.id == 2);
        Assert.Equal("日用品新手", UiManager._instance.chenhaotxt.text);
        Assert.Equal(0, Gm.kladd);
        Assert.Equal(new[] { "日用品新手" }, ch.chdd.options.Select(o => o.text));
        World.Do("Game/world/ChenhaoManager Chenhaoadd 2 -1 false");  // the worn, only title taken away: its bonus goes too
        Assert.Equal(daily, Gm.itemtypegailvlist1[0]);
        Assert.Equal(10, Gm.kladd);
        Assert.Equal("", UiManager._instance.chenhaotxt.text);
    }

    [Fact]
    public void LotteryBuysTicketsDrawsAndClaimsRecords()
    {
        // The data folder is kept so the game can be restarted from its own save further down.
        string data = World.Start(0);
        var cj = SaveGame._instance.cj;
        World.Do("Game/world/Choujiang SetActive 1");
        World.Do("Choujiang ButtonDown 1");
        Assert.Equal("花费<color=red>$1000</color>购买1张抽奖券?", World.Text("Game/world/ChooseManager/txt_base"));
        World.Do("ChooseManager Yes");
        // One ticket costs the whole starting 1000.
        Assert.Equal(0, Gm.money);
        Assert.Equal(1, cj.cjjuan);
        World.Do("Choujiang ButtonDown 10");
        World.Do("ChooseManager Yes");
        Assert.Equal("金币不足", Msg);
        // Ten tickets are refused at 0 money, and the ticket count stays 1.
        Assert.Equal(1, cj.cjjuan);
        World.Do("Choujiang ButtonDown 1");
        // ButtonDown 1 with a ticket in hand spends it on a draw.
        Assert.Equal(0, cj.cjjuan);
        World.Wait(1);
        World.Do("Choujiang Lingqu 0");
        // One second into the draw, claiming a record is refused.
        Assert.Equal("正在抽奖中,无法领取", Msg);
        World.Wait(8);
        Assert.Equal(0, cj.state);
        Assert.Equal(0, cj.cjjllist.Single().money);                   // paid when shown

        Gm.money = 10000;
        World.Do("Choujiang ButtonDown 10");
        // 10000 buys ten tickets, and the next ButtonDown 10 spends them on a draw.
        World.Do("ChooseManager Yes");
        World.Do("Choujiang ButtonDown 10");
        World.Wait(2);
        World.Do("GameManager SaveReturn");                            // leave mid-draw: the records stay unclaimed
        World.Wait(1);
        // Restarting from the saved data shows that the ten unfinished records were saved as
        // unclaimed (money 1).
        World.Start(0, true, data);
        cj = SaveGame._instance.cj;
        World.Do("Game/world/Choujiang SetActive 1");
        World.Do("Choujiang CjjlShow");
        Assert.Equal(10, cj.cjjllist.Count(r => r.money == 1));
        for (int i = 0; i < 10; i++)
        {
            // Record i sits in row jl(9 − i), so the newest record is at the top; its second child
            // shows until that record is claimed.
            Assert.True(Obj("Game/world/Choujiang/Jilu/cos/jl" + (9 - i)).transform.GetChild(1).gameObject.activeSelf);
            World.Do("Choujiang Lingqu " + i);
            Assert.False(Obj("Game/world/Choujiang/Jilu/cos/jl" + (9 - i)).transform.GetChild(1).gameObject.activeSelf);
        }
        Assert.All(cj.cjjllist, r => Assert.Equal(0, r.money));
        do cj.ButtonDown1(1); while (cj.cjjllist.Last().gudong == "");  // the last draw leaves an amount ("*n" or ":n") behind
        cj.cjjllist[0] = new ItemMoney { itemid = 117, num = 1, money = 1, gudong = "" };      // 客流+2
        cj.cjjllist[1] = new ItemMoney { itemid = 125, num = 7, money = 1, gudong = ":7" };    // 幸运人流+1:7
        int kl = Gm.kladd, rl = Gm.rladd;
        World.Do("Choujiang Lingqu 0");
        World.Do("Choujiang Lingqu 1");
        World.Do("Choujiang Panduan 1");
        Assert.Equal(kl + 2, Gm.kladd);
        // The ":7" record adds 7 on Lingqu 1 and 7 again on Panduan 1, 14 in all.
        Assert.Equal(rl + 14, Gm.rladd);                               // the amount shown, each time
        int last = 0;                                                  // 7,000 draws: the last prize row (星箱) comes too
        // Each round draws 10, and the counts of itemid 165 are summed over the rounds.
        for (int k = 0; k < 700; k++) { cj.ButtonDown1(10); last += cj.cjjllist.Count(r => r.itemid == 165); }
        Assert.True(last > 0);
    }

    [Fact]
    public void AdCampaignAddsCustomersForItsDays()
    {
        World.Start(0);
        int kl = Gm.kladd;
        World.Do("Game/world/GuanggaoManager/obj SetActive 1");
        World.Do("Game/world/GuanggaoManager/obj/cos/传单 NumAdd 2");
        World.Do("Game/world/GuanggaoManager/obj/cos/传单 Toufang");
        // Two days of 传单 cost 200: 1000 − 200 = 800.
        Assert.Equal(800, Gm.money);
        Assert.Equal("传单\n客流量+10\n2天", World.Text("Game/world/GuanggaoManager/txt_ads"));
        Assert.Equal(kl + 10, Gm.kladd);
        World.Do("Game/world/GuanggaoManager/obj SetActive 1");
        World.Do("Game/world/GuanggaoManager/obj/cos/报纸 Toufang");
        // 报纸 with no days set is refused.
        Assert.Equal("投放天数不正确,请重新输入", Msg);
        World.Do("Game/world/GuanggaoManager/obj/cos/报纸 NumAdd 1");
        World.Do("Game/world/GuanggaoManager/obj/cos/报纸 Toufang");
        // With a day set, 报纸 is still refused while this area's 传单 runs.
        Assert.Equal("当前地区已投放广告", Msg);
        World.Do("Game/world/GuanggaoManager/obj/cos/报纸/InputField set_text \"\"");   // a cleared day field
        World.Do("Game/world/GuanggaoManager/obj/cos/报纸 Toufang");
        Assert.Equal("投放天数不正确,请重新输入", Msg);
        World.Do("Game/world/GuanggaoManager/obj/cos/报纸 NumAdd 1");
        // NumAdd on the cleared field counts up from empty to one day, priced 500.
        Assert.Equal("500", World.Text("Game/world/GuanggaoManager/obj/cos/报纸/money"));
        Night();
        Assert.Equal("传单\n客流量+10\n1天", World.Text("Game/world/GuanggaoManager/txt_ads"));
        Assert.Equal(kl + 10, Gm.kladd);
        Night();
        Assert.Equal("投放广告\n(增加客流量)", World.Text("Game/world/GuanggaoManager/txt_ads"));
        Assert.Equal(kl, Gm.kladd);
        // The ad ends after its two nights, its kladd 10 is taken back, and no money changes
        // hands.
        Assert.Equal(800, Gm.money);
        World.Do("BoothManager BoothCreat 0 1");                      // another area keeps its own ad
        World.Do("Game/world/GuanggaoManager/obj SetActive 1");
        World.Do("Game/world/GuanggaoManager/obj/cos/传单 Toufang");
        // The 传单 field still holds 2 days, so the new area's ad costs 200 again (800 → 600) and
        // shows 1天 after one night.
        Assert.Equal(600, Gm.money);
        Night();
        Assert.Equal("传单\n客流量+10\n1天", World.Text("Game/world/GuanggaoManager/txt_ads"));
    }

    [Fact]
    public void AdsNotLoadedThenEachRewardWhenReady()
    {
        World.Start(0);
        SaveGame._instance.mb.lv = 3;
        World.Do("UiManager RenwulanShow");
        World.Do("TaskManager StateShow");
        World.Do(TaskBtn(1) + " onClick");
        // Ads are not ready at first, so the task click only shows the message and gsmax stays
        // 1.5.
        Assert.Equal("广告未加载成功，请检查网络并等待一会儿", Msg);
        Assert.Equal(1.5f, SaveGame._instance.sz.gsmax);
        try
        {
            Advertisement.StandInReady = true;
            Advertisement.StandInResult = ShowResult.Finished;
            // The first click plays the ad and makes task 1 claimable; the second claim adds 1000
            // to the starting 1000.
            World.Do(TaskBtn(1) + " onClick");
            Assert.StartsWith("感谢观看", Msg);
            Assert.Equal("领取", Task(1).btnTxt.text);
            World.Do(TaskBtn(1) + " onClick");
            Assert.Equal(2000, Gm.money);
            Assert.Equal("已完成", Task(1).btnTxt.text);
            World.Do(TaskBtn(2) + " onClick");
            World.Do(TaskBtn(2) + " onClick");
            Assert.Matches("^获得[0-9]+个蓝星$", Msg);
            Assert.True(Gm.stars > 10);
            World.Do("Shezhi GsDown");
            // A finished ad raises gsmax to 2, and the slider's maximum follows.
            Assert.Equal(2f, SaveGame._instance.sz.gsmax);
            Assert.Equal(2f, SaveGame._instance.sz.gs_sd.maxValue);
            World.Do("UiManager RenwuScShow 1");
            World.Wait(1);
            // Three ad clicks unlock renwu3, setting pos[3] to 5 as a paid unlock does.
            for (int i = 0; i < 3; i++) World.Do("Game/world/RenwuSc/renwu3 BtnDown_Money");
            Assert.Equal(5, Gm.mm.rwgllist[0].pos[3]);
            Assert.False(Obj("Game/world/RenwuSc/renwu3").GetComponent<RenwuDate>().suo.activeSelf);
            Advertisement.StandInResult = ShowResult.Skipped;
            // A skipped ad grants nothing, so gsmax stays 2.
            World.Do("Shezhi GsDown");
            Assert.Equal(2f, SaveGame._instance.sz.gsmax);
            Advertisement.StandInResult = ShowResult.Finished;
            World.Do("UnityAdsHelper ChayeShow");                        // an interstitial repeats no earlier reward
            Assert.Equal(2f, SaveGame._instance.sz.gsmax);
        }
        finally { Advertisement.StandInReady = false; Advertisement.StandInResult = ShowResult.Finished; }
    }
}
