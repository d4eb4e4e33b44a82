/*
 * Holds one snapshot of the game state as public fields, grouped by the manager they come from,
 * and has no logic of its own. BinaryFormatter can write it only while every field type is also
 * marked serializable.
 */
using System.Collections.Generic;

/// <summary>
/// 存档: SaveGame.CreateSaveGo fills it, SetGame reads it back; written with BinaryFormatter.
/// </summary>
[System.Serializable]
public class Save
{
    // GameManager
    public int tiaozhanstate;
    /// <summary>
    /// Holds the yyyyMMdd date that NetworkTime.Star stores, or "0".
    /// </summary>
    public string time_str;
    public int difficulty;
    public float money;
    public float stars;
    /// <summary>
    /// Per-area lists, with eight entries each at the start of a game.
    /// </summary>
    public List<int> lv;
    public List<float> ex;
    public List<float> ex_max;
    public List<bool> vehicle;
    public float kllist1;
    public int rladd1;
    public int kladd1;
    public float klbs;
    public List<Tiaozhan> tiaozhanlist;
    public List<typegailv> tylist;
    public int[] itemtypegailvlist1;
    public List<postype> poslist;
    // ChenhaoManager
    public List<chenhao1> chlist;
    public int chstate;
    // UiManager
    public float minutes;
    public int hours;
    public int month;
    public int day;
    public int years;
    public string tianqi;
    public int xinqi;
    public int scday;
    // BoothManager, BoothShichang, BagManager
    public List<A> boothlist;
    public List<Boothstate> Myboothlist;
    public List<BagClass> baglist;
    // Mianban
    public List<Yltype> ytlist;
    public List<Gailv> yinlilist;
    /// <summary>
    /// Each day's record from Mianban.Lishixinxi_Cunchu: profit, items sold, wages, turnover and
    /// number of transactions.
    /// </summary>
    public List<List<float>> lsjllist;
    /// <summary>
    /// Mianban.lv, the town level.
    /// </summary>
    public int mb_lv;
    // Yinhang
    public float qkmoney;
    public float qkmoneyMax;
    public float yh_ex;
    public float yh_exmax;
    public int xinyonLv;
    // YonrenScManager
    public List<yritem> yrlist;
    /// <summary>
    /// Keeps vacancies whose id is below 0, so the yongrenid indices stored in vitemlist still
    /// point at the right employee after loading.
    /// </summary>
    public List<yritem> myyrlist;
    public int ym_num;
    // MaijiaManager
    public List<renwuDatalist> rdlist;
    public List<postype1> rwgllist;
    public List<postype1> lvlist;
    // Shezhi
    public float bgm_volum;
    public float bgs_volum;
    public float gsmax;
    // TaskManager
    public List<task> tasklist;
    // MapManager
    public List<MapXinxi> list_mapxx;
    // FactoryManager
    public List<LeiFactory> list_citem;
    public List<chenhao1> list_Myfactory;
    // StoreManager
    public List<List<ItemMoney>> storelist;
    // ShichangManager
    public List<float> itemradio;
    public Dictionary<int, int> itemAddDic;
    public Dictionary<int, Leimoney> itemAddDic1;
    public Dictionary<int, Yltype> itemAdditionDic;
    // TudiBuju, CiteyXinxi
    public List<int> tulist;
    public List<Vitemx> vitemlist;
    public List<TuVector> garniturelist;
    public List<Tiaozhan> dptimelist;
    // GuanggaoManager
    public List<int> gg_state;
    public List<float> gg_time;
    // Choujiang
    public List<ItemMoney> cjjllist;
    /// <summary>
    /// Lottery tickets; ChooseManager type 4 adds to the live count on SaveGame.cj.
    /// </summary>
    public int cjjuan;
}
