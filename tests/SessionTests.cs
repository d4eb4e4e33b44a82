// Menu, saves, settings, sounds; the day cycle, challenge and survival, the camera: typed commands.
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Drives whole play sessions through World, which builds the scene, runs typed commands and
/// advances time, and checks the results through the singletons and UI text paths. Each test starts
/// or builds its own world and reuses the data folder that World returns when it needs to reload a
/// save. The helpers chain commands in order: Place buys an item in Cangku and puts it on a plot,
/// Rent leases the first booth onto plot 2, and Before jumps the clock so that hour-based events
/// can be reached.
/// </summary>
public class SessionTests
{
    const string Msg = "Game/Xinxi_ui/text";
    const string Clock = "Game/world/GameManager/timetxt";
    const string Goal = "Game/world/GameManager/tiaozhan/Text";
    /// <summary>
    /// Expression-bodied, so each access reads the current instance again and picks up the one a
    /// restart leaves behind.
    /// </summary>
    static GameManager Gm => GameManager._instance;
    static UiManager Um => UiManager._instance;

    static void Do(params string[] lines)
    {
        // Runs commands strictly in order, so each line sees the state that the previous ones
        // left.
        foreach (var l in lines) World.Do(l);
    }
    static string T(string path) => World.Text(path);
    /// <summary>Skips the clock to just before the given hour (the waits would be minutes long).</summary>
    static void Before(int hour)
    {
        // With the clock at 59.5 minutes past the previous hour, the half-second wait lets the
        // game's own update roll it into the target hour, so whatever runs at that hour fires as
        // it would in play.
        Um.hours = hour - 1;
        Um.minutes = 59.5f;
        World.Wait(0.5f);
    }
    /// <summary>
    /// Opens Cangku, picks the tab and the row, buys, and then places the bought item with Fangzhi
    /// on the given plot index.
    /// </summary>
    static void Place(int tab, int row, int plot) =>
        Do("UiManager CangkuShow 1", "Cangku Btn " + tab, "Game/world/Cangku/cos/" + row + " Btn", "Cangku Buy", "SpriteItemManager Fangzhi " + plot);
    /// <summary>
    /// Leases the first listed booth with Zuling and places it on plot 2, which leaves one rented
    /// stall whose rent is charged at settlement.
    /// </summary>
    static void Rent() =>
        Do("UiManager BothScShow 1", "BoothShichang BoothitemCreat 1", "Game/world/BoothSc/boothitemcos/0 Choose",
            "BoothShichang Zuling", "SpriteItemManager Fangzhi 2");

    [Fact]
    public void NewGameInEachModeStartsItsWorld()
    {
        // Mode 0 starts at six in the morning with the guide hidden.
        World.Start(0);
        Assert.Equal(0, Gm.difficulty);
        Assert.NotEmpty(Gm.sm.storelist);
        Assert.StartsWith("06: 1", T(Clock));
        Assert.False(Newbieguide._instance.gameObject.activeSelf);

        World.Start(1);
        Assert.Equal("挑战0:资金达到5000金币\n剩余时间:7", T(Goal));
        Assert.NotEmpty(Gm.sm.storelist);
        Assert.False(Cangku._in.gameObject.activeSelf);     // Yanchi ran to its end

        // Survival is reached from the menu with the xsjc toggle on, which is what brings up the
        // Newbieguide panels.
        World.Build();
        Do("Game/menu/shengcun onClick", "Game/menu/xsjc set_isOn 1", "Game/menu/xinyouxi onClick");
        World.Wait(5);
        Assert.Equal("生存天数:0\n 每日需缴纳金币:60\n摊位价格:2倍", T(Goal));
        Assert.Equal("欢迎来到小镇!先在仓库买一个摊位吧", T("Game/world/Newbieguide/bzcos/0/Text"));
        // After four Next steps the guide's state drops to -1 and its fifth panel is shown;
        // opening the map then hides the guide.
        for (int i = 0; i < 4; i++) Do("Newbieguide Next");
        World.Wait(0.1f);
        Assert.Equal(-1, Newbieguide._instance.state);
        Assert.True(Newbieguide._instance.bzcos.GetChild(4).gameObject.activeSelf);
        Do("UiManager MapShow");
        Assert.False(Newbieguide._instance.gameObject.activeSelf);
    }

    [Fact]
    public void ContinueRestoresTheSavedGameAndRefusesWithoutOne()
    {
        // A freshly built world has no save, so continuing leaves the menu up and the world
        // hidden.
        var data = World.Build();
        Do("Game/menu/jixu onClick");
        Assert.Equal("未发现存档！", T(Msg));
        Assert.True(Game._in.menu.activeSelf);
        Assert.False(Game._in.world.activeSelf);

        World.Start(0, data: data);
        Place(1, 0, 3);
        Assert.Equal(500, Gm.money);
        Do("GameManager SaveReturn");
        World.Wait(0.5f);
        Assert.True(Game._in.menu.activeSelf);
        Do("Game/menu/jixu onClick");
        World.Wait(5);
        Assert.Equal("500", T("Game/world/GameManager/moneytxt"));
        Assert.Single(TudiBuju._in.vitemlist);
        Assert.Equal(1, TudiBuju._in.tulist[3]);
        Assert.Equal(1, LomList._instance.vitemcos.childCount);
        // Reloading must replace the position rows rather than append to them, so the count stays
        // the same.
        int rows = Gm.poslist.Count;
        Do("SaveGame LoadGame 0");                                       // loading again replaces the rows
        Assert.Equal(rows, Gm.poslist.Count);
    }

    [Fact]
    public void SaveShowsAndCopiesItsPathAndReturnsToTheMenu()
    {
        var data = World.Start(2);
        // Slot 2 reports no save until SavesGame writes cundang2.txt under the data folder's
        // Resources. After that it shows the path and puts it on the clipboard.
        Do("SaveGame GetCundang 2");
        Assert.Equal("未发现存档", T(Msg));
        Do("SaveGame SavesGame");
        Assert.Equal("保存成功", T(Msg));
        string path = data + "/Resources/cundang2.txt";
        Assert.True(File.Exists(path));
        Do("SaveGame GetCundang 2");
        Assert.Equal(path, T(Msg));
        Assert.Equal(path, GUIUtility.systemCopyBuffer);
        // The file is deleted so that SaveReturn has to write it again. Reloading then gives 1234,
        // the 234 added on top of the 1000 that the reload implies the game had.
        File.Delete(path);
        Gm.Moneychange(234);
        Do("GameManager SaveReturn");
        World.Wait(0.5f);
        Assert.True(Game._in.menu.activeSelf);
        Assert.True(SaveGame._instance.CundangNum(2));
        World.Start(2, true, data);
        Assert.Equal(1234, Gm.money);
    }

    [Fact]
    public void SettingsChangeVolumeSpeedEffectsAndRepairTheStalls()
    {
        var data = World.Start(0);
        // SoundUpdate copies the slider values to the sources. The sliders are read back after the
        // reload at the end, which shows that they are saved.
        Do("Game/world/GameManager/btn_cos/设置 onClick", "Game/world/Shezhi/bgm_sd set_value 0.3", "Game/world/Shezhi/bgs_sd set_value 0.7", "Shezhi SoundUpdate");
        Assert.Equal(0.3f, Shezhi._in.as_bgm.volume);
        Do("Game/world/Shezhi/gs_sd set_value 1.5");
        Um.minutes = 0;
        World.Wait(2);
        // At speed 1.5, two seconds should move the clock 9 minutes, which is 4.5 game minutes per
        // second.
        Assert.Equal(9f, Um.minutes, 0);

        Assert.Equal(1.5f, Shezhi._in.gs_sd.maxValue);
        // The flag lives on the static Advertisement class, so finally resets it even when GsDown
        // throws; otherwise later tests would still see it set. GsDown raises the speed cap from
        // 1.5 to 2.
        Advertisement.StandInReady = true;
        try { Do("Shezhi GsDown"); }
        finally { Advertisement.StandInReady = false; }
        Assert.Equal(2f, Shezhi._in.gs_sd.maxValue);
        Assert.Equal("2", T("Game/world/Shezhi/txt_gsmax"));

        Do("Game/world/Shezhi/tl_luoye set_isOn 0", "Game/world/Shezhi/tl_yhc set_isOn 0");
        Assert.False(Shezhi._in.luoye.activeSelf || Shezhi._in.yinghuochong.activeSelf);
        Do("Game/world/Shezhi/texiao set_isOn 1", "UiManager BagShow 1");
        // With texiao on, the bag's x position matches Right1_pos straight after BagShow.
        Assert.Equal(Um.Right1_pos.position.x, Um.Bag.transform.position.x);
        Do("Game/world/Shezhi/tl set_isOn 0");
        Assert.Equal("关", Shezhi._in.tl.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name);

        Rent();
        var bc = BoothManager._in.boothlist[0].bc;
        bc[0].Boothindex[0] = new ItemMoney { itemid = 1, money = 10, num = 2 };
        // After Yes is confirmed, BoothChongzhi reports completion, drops the extra layout, and
        // clears the item that was placed in the real stall's slot.
        bc.Add(new BoothClass { Boothindex = new ItemMoney[3] });       // a layout with no stall behind it
        Do("Shezhi BoothChongzhi", "ChooseManager Yes");
        Assert.Equal("修复完成", T(Msg));
        Assert.Single(bc);
        Assert.Equal(0, bc[0].Boothindex[0].itemid);

        Do("SaveGame SavesGame");
        World.Start(0, true, data);
        Assert.Equal(0.3f, Shezhi._in.bgm_sd.value);
        Assert.Equal(0.7f, Shezhi._in.bgs_sd.value);
        Assert.Equal(2f, Shezhi._in.gs_sd.maxValue);
    }

    [Fact]
    public void SoundsPlayByNameOnTheirPaths()
    {
        World.Start(0);
        var src = SoundManager._in.audioSource;
        Do("UiManager MapShow", "Game/world/Map/areas/1 Type");
        // Both a map area click and Jianzao play the same named one-shot. With isQuiet set,
        // nothing is played.
        Assert.Equal("点击", src.StandInOneShot.name);
        src.StandInOneShot = null;
        Do("FactoryManager Jianzao 0");
        Assert.Equal("点击", src.StandInOneShot.name);
        SoundManager._in.isQuiet = true;
        src.StandInOneShot = null;
        Do("Game/world/Map/areas/1 Type");
        Assert.Null(src.StandInOneShot);
    }

    [Fact]
    public void DayRunsItsPhasesToTheSettlementAndTheNextMorning()
    {
        var data = World.Start(0);
        Rent();
        Place(3, 2, 6);                                                  // 路灯
        var lamp = LomList._instance.vitemcos.GetChild(1).GetComponent<Vitem>();
        Assert.Equal(99, lamp.id);
        // Reaching 16:00 moves the background to state 1. At 19:00 the lamp is still dark, and 16
        // seconds later night (state 2) has switched the post-processing profile, dimmed objlight
        // and turned the lamp on.
        Before(16);
        Assert.StartsWith("16: 0", T(Clock));
        Assert.Equal(1, BackGroundManager._in.state);
        Before(19);
        Assert.False(lamp.light.enabled);
        World.Wait(16);
        Assert.Equal(2, BackGroundManager._in.state);
        Assert.Same(Game._in.ppp[2], Game._in.ppv.profile);
        Assert.True(Game._in.objlight.color.r < 0.9f);
        Assert.True(lamp.light.enabled);

        // The midnight settlement reports these sales, charges the 50 rent for the stall from
        // Rent, and resets the sold count to 0.
        Mianban.ytlist[0] = new Yltype { money = 120, num = 3 };      // the day's sales
        float money = Gm.money;
        Before(24);
        Assert.Equal("物品出售总盈利:$ 120", T("Game/world/Jiesuan/yinglitxt"));
        Assert.Equal("总销售数:3", T("Game/world/Jiesuan/shouetxt"));
        Assert.Equal("员工工资:0", T("Game/world/Jiesuan/yrmoenytxt"));
        Assert.Equal(money - 50, Gm.money);                             // the rented stall's rent
        Assert.Equal(0, Mianban.ytlist[0].num);
        // The save is deleted so that its reappearance proves the next morning (06:00, next
        // weekday) saved again.
        File.Delete(data + "/Resources/cundang0.txt");
        World.Wait(3.5f);
        Assert.StartsWith("06: 0", T(Clock));
        Assert.EndsWith("星期二", T(Clock));
        Assert.Equal("保存成功", T(Msg));
        Assert.True(File.Exists(data + "/Resources/cundang0.txt"));
        Assert.Equal(0, BackGroundManager._in.state);
    }

    [Fact]
    public void ChallengeWonGoesToTheNextAndLostRetries()
    {
        var data = World.Start(1);
        Place(1, 0, 3);                                  // the save then holds a Vector2 (Vitemx.size)
        // Meeting the 5000 goal at midnight wins challenge 0. Continuing opens challenge 1 from
        // the menu with money back at 1000.
        Gm.Moneychange(5000);
        Gm.tiaozhanlist[0] = new Tiaozhan { id = 0, time = 1, money = 5000 };
        Before(24);
        Assert.Equal("挑战成功！", T("Game/world/Jiesuan/Titiletxt"));
        World.Wait(2);
        Assert.True(Um.Jiesuan.activeSelf && Um.Jiesuan.transform.Find("btn").gameObject.activeSelf);    // waits for the player
        Assert.StartsWith("24: 00", T(Clock));                          // the game is paused meanwhile
        Assert.Equal("继续挑战", T("Game/world/Jiesuan/btn/Text"));
        Do("Game/world/Jiesuan/btn onClick");
        World.Wait(0.5f);
        Assert.Equal("挑战模式 :1", T("Game/menu/tiaozhan/Text"));
        Do("Game/menu/tiaozhan onClick", "Game/menu/xinyouxi onClick");
        World.Wait(5);
        Assert.Equal("挑战1:资金达到20000金币\n剩余时间:10", T(Goal));
        Assert.Equal(1000, Gm.money);

        Gm.tiaozhanlist[1] = new Tiaozhan { id = 1, time = 1, money = 20000 };
        Before(24);
        Assert.Equal("挑战失败！", T("Game/world/Jiesuan/Titiletxt"));
        // Money added after the loss does not change the result, since the day is judged only
        // once.
        Gm.Moneychange(20000);
        World.Wait(20);
        Assert.Equal("挑战失败！", T("Game/world/Jiesuan/Titiletxt"));   // not judged again
        Assert.Equal("重新挑战", T("Game/world/Jiesuan/btn/Text"));
        Do("Game/world/Jiesuan/btn onClick");
        World.Wait(0.5f);
        Do("Game/menu/tiaozhan onClick", "Game/menu/xinyouxi onClick");
        World.Wait(5);
        Assert.Equal("挑战1:资金达到20000金币\n剩余时间:10", T(Goal));
    }

    [Fact]
    public void SurvivalChargesItsFeeEachMidnightAndAnUnpaidFeeBankrupts()
    {
        World.Start(2);
        // At midnight the fee of 60 is charged, leaving 1000 - 60 = 940, and the next day's fee
        // becomes 70. Cutting money to 940 - 900 = 40, below 70, means the next midnight cannot be
        // paid and the game returns to the menu.
        Before(24);
        Assert.Equal(940, Gm.money);
        World.Wait(4);
        Assert.Equal("生存天数:1\n 每日需缴纳金币:70\n摊位价格:1倍", T(Goal));
        Gm.Moneychange(-900);
        Before(24);
        World.Wait(0.5f);
        Assert.True(Game._in.menu.activeSelf);
        Assert.False(Game._in.world.activeSelf);
    }

    [Fact]
    public void JoystickPansAndTheEdgeScrollsOnlyWhilePlacing()
    {
        World.Start(0);
        var cam = Camera.main.transform;
        // Three drags 100 pixels to the right move the camera left by 0.18 each time, to -0.54.
        Do("mouse 200 200", "Yaogan OnPointerDown pointer", "mouse 300 200");
        for (int i = 0; i < 3; i++) Do("Yaogan OnDrag pointer");
        Do("Yaogan OnPointerUp pointer");
        Assert.Equal(-0.54f, cam.position.x, 3);
        cam.position = new Vector3(0, cam.position.y, cam.position.z);
        // Without anything being placed, edge scrolling leaves the camera where it is.
        Do("UiManager OnPointerEnter 0");
        World.Wait(1);
        Assert.Equal(0f, cam.position.x);
        // Once an item is bought and waiting to be placed, entering edge 0 scrolls the camera
        // until it reaches -0.2. Edge 1 then does not move it, and the zoom stays at 5.
        Do("UiManager CangkuShow 1", "Cangku Btn 1", "Game/world/Cangku/cos/0 Btn", "Cangku Buy", "UiManager OnPointerEnter 0");
        World.Wait(1);
        Assert.Equal(-0.2f, cam.position.x, 3);                         // stops once the first plot shows
        Do("UiManager OnPointerExit 0", "UiManager OnPointerEnter 1");
        World.Wait(1);
        Assert.Equal(-0.2f, cam.position.x, 3);                         // the last plot is already in view
        Assert.Equal(5f, Camera.main.orthographicSize);
    }
}
