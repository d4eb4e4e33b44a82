/*
 * Gathers state from many manager components into one serializable Save, writes it with
 * BinaryFormatter to a .txt file for each difficulty, and reads such files back into the managers.
 * Each file name is txtname1 plus a slot number. On Android it lives in persistentDataPath,
 * elsewhere in the Resources folder under dataPath. Saving runs CreateSaveGo, serializes the
 * result and passes the written bytes to wjcs. Loading deserializes through SaveBinder and the
 * Vector2 surrogate, then SetGame pushes every field back and reruns each manager's refresh. At
 * start, Tiaozhan reads slot 1 only to label the challenge button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveGame : MonoBehaviour {
    /// <summary>
    /// Set in Awake so other scripts can reach this component as one shared instance; the last
    /// SaveGame to wake is the one kept.
    /// </summary>
    public static SaveGame _instance;

    /// <summary>
    /// Prefix of every save file name; the slot or difficulty number and ".txt" are appended, so
    /// prefix "s" with difficulty 2 gives "s2.txt".
    /// </summary>
    public string txtname1;
    public Time time;
    /// <summary>
    /// These references are used both ways: CreateSaveGo reads from them and SetGame writes back
    /// into them, so each must be assigned before a save or load.
    /// </summary>
    public GameManager gm;
    public UiManager um;
    public BagManager bg;
    public BoothManager bm;
    public BoothShichang bs;
    public Yinhang yh;
    public Mianban mb;
    public YonrenScManager ym;
    public MaijiaManager mm;
    public Wenjianchuanshu wjcs;
    public Shezhi sz;
    public TaskManager tm;

    public MapManager map;

    public Goumai_Panel gp;
    public FactoryManager fm;
    public StoreManager stm;
    public ShichangManager scm;
    public TudiBuju tb;
    public CiteyXinxi cy;
    public GuanggaoManager ggm;
    public Choujiang cj;

    private void Awake() {
        _instance = this;
    }
    private void Start() {
        Tiaozhan();
    }
    /// <summary>
    /// Returns true when a file named txtname1 + _id + ".txt" exists anywhere under the save
    /// folder, subfolders included, because the search is recursive; returns false when the folder
    /// is missing or no name matches exactly.
    /// </summary>
    public bool CundangNum(int _id) {

        string folderPath = "";
        if (Application.platform == RuntimePlatform.Android) {
            folderPath = Application.persistentDataPath;
        } else {
            // Off Android this is the same Resources folder the save, load and existence checks
            // use.
            folderPath = Application.dataPath + "/Resources";
        }
        if (Directory.Exists(folderPath)) {

            DirectoryInfo folder = new DirectoryInfo(folderPath);
            FileInfo[] files = folder.GetFiles("*", SearchOption.AllDirectories);

            for (int i = 0; i < files.Length; i++) {
                if (files[i].Name.EndsWith(".txt")) {
                    if (txtname1  + _id+ ".txt" == files[i].Name) { //获取文件后缀与想要的对比
                        return true;
                    }
                }
            }

        }
        return false;
    }



    /// <summary>
    /// Builds the snapshot by assigning each manager's current fields one by one; no collection is
    /// rebuilt here, each is taken straight from its manager.
    /// </summary>
    private Save CreateSaveGo() {
        Save _save = new Save {
            tiaozhanstate = gm.tiaozhanstate,

            time_str= gm.time_str,
            difficulty = gm.difficulty,

            money = gm.money,
            stars = gm.stars,
            lv = gm.lv,
            ex = gm.ex,
            ex_max = gm.ex_max,
            vehicle = gm.vehicle,
            kllist1 = gm.kllist,
            rladd1 = gm.rladd,
            kladd1 = gm.kladd,
            klbs = gm.klbs,
            tiaozhanlist = gm.tiaozhanlist,
            tylist = gm.tylist,
            itemtypegailvlist1 = gm.itemtypegailvlist1,

            chlist = ChenhaoManager._in.chlist,
            chstate =ChenhaoManager._in.chstate,
        };
        _save.poslist = gm.poslist;

        _save.minutes = um.minutes;
        _save.hours = um.hours;
        _save.month = um.month;
        _save.day = um.day;
        _save.years = um.years;
        _save.tianqi = um.tianqi;
        _save.xinqi = um.xinqi;
        _save.scday = um.scday;

        _save.boothlist = bm.boothlist;
        _save.Myboothlist = bs.Myboothlist;

        _save.baglist = bg.baglist;


        // ytlist is read through the Mianban type as a static member, while the next fields come
        // from the mb instance.
        _save.ytlist = Mianban.ytlist;

        _save.yinlilist = mb.yinlilist;
        _save.lsjllist = mb.lsjllist;
        _save.mb_lv = mb.lv;

        _save.qkmoney = yh.qkmoney;
        _save.qkmoneyMax = yh.qkmoneyMax;
        _save.yh_ex = yh.yh_ex;
        _save.yh_exmax = yh.yh_exmax;
        _save.xinyonLv = yh.xinyonLv;


        _save.yrlist = ym.yrlist;
        _save.myyrlist = ym.myyrlist;
        _save.ym_num = ym.num;

        _save.rdlist = mm.rdlist;
        _save.rwgllist = mm.rwgllist;
        _save.lvlist = mm.lvlist;

        // Volumes come from the sliders' current values rather than from sz's stored volume
        // fields, so a slider change that was never applied is still captured.
        _save.bgm_volum = sz.bgm_sd.value;
        _save.bgs_volum = sz.bgs_sd.value;
        _save.gsmax = sz.gsmax;

        _save.tasklist = tm.tasklist;

        _save.list_mapxx = map.list_mapxx;

        _save.list_citem = fm.list_citem;
        _save.list_Myfactory = fm.list_Myfactory;

        _save.storelist = stm.storelist;

        _save.itemradio = scm.itemradio;
        _save.itemAddDic = scm.itemAddDic;
        _save.itemAddDic1 = scm.itemAddDic1;
        _save.itemAdditionDic = scm.itemAdditionDic;

        _save.tulist = tb.tulist;
        _save.vitemlist = tb.vitemlist;
        _save.garniturelist = tb.garniturelist;
        _save.dptimelist = cy.dptimelist;

        _save.gg_state = ggm.state;
        _save.gg_time = ggm.time;

        _save.cjjllist =cj.cjjllist;
        _save.cjjuan=cj.cjjuan;

        return _save;
    }
    /// <summary>
    /// 保存游戏
    /// </summary>
    public void SavesGame() {

        // Any exception from building, serializing, writing or the upload hand-off lands in the
        // catch and is shown in the message panel instead of propagating.
        try {
            SaveByBin();
            Xinxi_ui._instance.TextShow("保存成功",3);

        } catch (Exception e) {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "存档时出错:" + e.Message;
        }
    }
    /// <summary>
    /// Reads the slot-1 save only for challenge progress. A tiaozhanstate of zero or more is
    /// written on the button and returned; otherwise the plain label is set and 0 returned. With no
    /// file it returns 0 and leaves the label alone. Start calls it, so the button reflects slot 1
    /// once the scene begins.
    /// </summary>
    public int Tiaozhan() {
        BinaryFormatter bf = new BinaryFormatter();
        // Surrogate and binder match the ones LoadByBin uses, since this reads the same file
        // format.
        SurrogateSelector ss = new SurrogateSelector();
        StreamingContext sc = new StreamingContext(StreamingContextStates.All);
        ss.AddSurrogate(typeof(Vector2), sc, new Vector2SerializationSurrogate());
        bf.SurrogateSelector = ss;//添加解析规则
        // The binder limits which types the reader may build; a disallowed type throws
        // SerializationException inside the try below.
        bf.Binder = new SaveBinder();
        Save save;
        if (Application.platform == RuntimePlatform.Android) {
            if (File.Exists(Application.persistentDataPath + "/" + txtname1 +1+ ".txt")) {
                FileStream file = File.Open(Application.persistentDataPath + "/" + txtname1 + 1 + ".txt", FileMode.Open);
                try {
                    save = (Save)bf.Deserialize(file);
                    file.Close();
                    // A negative tiaozhanstate counts as no challenge: the label is reset and 0 is
                    // returned after the branch.
                    if (save.tiaozhanstate >= 0) {
                        Game._in.tiaozhanBtntxt.text = "挑战模式 :" + save.tiaozhanstate;
                        return save.tiaozhanstate;
                    } 
                    Game._in.tiaozhanBtntxt.text = "挑战模式";
                } catch {
                    // On Android an unreadable slot-1 file is closed and deleted, so the next
                    // start finds no file; the method then falls through to return 0.
                    file.Close();
                    File.Delete(Application.persistentDataPath + "/" + txtname1 + 1 + ".txt");
                }
            }
        } else {
            if (File.Exists(Application.dataPath + "/Resources/" + txtname1  + 1 + ".txt")) {


                FileStream file = File.Open(Application.dataPath + "/Resources/" + txtname1 + 1 + ".txt", FileMode.Open);
                try {
                    save = (Save)bf.Deserialize(file);
                } catch {
                    // Off Android a failed read keeps the file and returns 0 without touching the
                    // button label.
                    file.Close();
                    return 0;
                }
                file.Close();
                if (save.tiaozhanstate >= 0) {
                    Game._in.tiaozhanBtntxt.text = "挑战模式 :" + save.tiaozhanstate;
                    return save.tiaozhanstate;
                } 
                Game._in.tiaozhanBtntxt.text = "挑战模式";

            }
        }
        return 0;
    }
    /// <summary>
    /// Returns true when no save file exists for _difficulty and false when one is already there;
    /// it only checks existence and reads nothing.
    /// </summary>
    public bool Cundang_shifou(int _difficulty) {

        if (Application.platform == RuntimePlatform.Android) {
            if (File.Exists(Application.persistentDataPath + "/" + txtname1 + _difficulty + ".txt")) {

                return false;
            }
        } else {
            if (File.Exists(Application.dataPath + "/Resources/" + txtname1 + _difficulty + ".txt")) {

                return false;
            }
        }
        return true;

    }
    /// <summary>
    /// 选择存档
    /// </summary>
    public void LoadGame(int _difficulty) {
        // A missing slot file shows a not-found message and stops; otherwise LoadByBin gets only
        // the file name and picks the folder from the platform itself.
        if (Application.platform == RuntimePlatform.Android) {
            if (!File.Exists(Application.persistentDataPath + "/" + txtname1 + _difficulty + ".txt")) {
                Xinxi_ui._instance.gameObject.SetActive(true);
                Xinxi_ui._instance.text.text = "未发现存档！";
                return;
            }
            LoadByBin(txtname1 + _difficulty + ".txt");
        }
        else {
            if (!File.Exists(Application.dataPath + "/Resources/" + txtname1 + _difficulty + ".txt")) {
                Xinxi_ui._instance.gameObject.SetActive(true);
                Xinxi_ui._instance.text.text = "未发现存档！";
                return;
            }
            LoadByBin(txtname1 + _difficulty + ".txt");
        }
    }
    /// <summary>
    /// Puts str on the system clipboard through a TextEditor by selecting its whole text and
    /// copying it.
    /// </summary>
    void CopyString(string str)
    {
        TextEditor editor = new TextEditor();
        editor.text = str;
        editor.SelectAll();
        editor.Copy();
    }
    /// <summary>
    /// The passed _difficulty is overwritten with gm.difficulty, so the current game's slot is
    /// always used. If its file exists, the full path is shown in the message panel and copied to
    /// the clipboard; otherwise a not-found message appears.
    /// </summary>
    public void GetCundang(int _difficulty) {

        _difficulty = gm.difficulty;
        if (Application.platform == RuntimePlatform.Android) {
            if (File.Exists(Application.persistentDataPath + "/" + txtname1 + _difficulty + ".txt")) {
                Xinxi_ui._instance.TextShow(Application.persistentDataPath + "/" + txtname1 + _difficulty + ".txt",3);
                
                CopyString(Application.persistentDataPath + "/" + txtname1 + _difficulty + ".txt");
                return;
            }
        } else {
            if (File.Exists(Application.dataPath + "/Resources/" + txtname1 + _difficulty + ".txt")) {
                Xinxi_ui._instance.TextShow( Application.dataPath + "/Resources/" + txtname1 + _difficulty + ".txt",3);
                CopyString(Application.dataPath + "/Resources/" + txtname1 + _difficulty + ".txt");
                return;
            }
        }
        Xinxi_ui._instance.TextShow("未发现存档",3);

    }

   
    ///   <summary>
    ///   从存档对象中加载数据
    ///   </summary>
    void SetGame(Save save) {
        // Fields guarded by null or empty checks keep the manager's current value when the save
        // lacks them, so such a file still loads with the defaults; unguarded fields are
        // overwritten, null included.
        gm.tiaozhanstate = save.tiaozhanstate;

        // A null or empty time_str keeps the current one.
        if (save.time_str != null && save.time_str != "") {
            gm.time_str = save.time_str;
        }
        gm.difficulty = save.difficulty;
        gm.money = save.money;
        gm.stars = save.stars;
        gm.lv = save.lv;
        // ex and ex_max are taken only when non-empty; an empty list in the save leaves the
        // current one in place.
        if (save.ex.Count != 0) {
            gm.ex = save.ex;
        }
        if (save.ex_max.Count != 0) {
            gm.ex_max = save.ex_max;
        }
        gm.vehicle = save.vehicle;
        // poslist gets one entry per saved entry, each with pos and time arrays as long as the
        // saved pos array but filled with zeros; the saved numbers are not copied. A saved pos of
        // 3 elements yields pos and time of length 3, all 0.
        gm.poslist.Clear();
        for (int i = 0; i < save.poslist.Count; i++) {
            gm.poslist.Add(new postype { pos = new int[save.poslist[i].pos.Length], time = new int[save.poslist[i].pos.Length] });
        }
        gm.kllist = save.kllist1;
        gm.rladd = save.rladd1;
        gm.klbs = save.klbs;
        gm.kladd = save.kladd1;
        if (save.tiaozhanlist != null) {
            gm.tiaozhanlist = save.tiaozhanlist;
        }
        if (save.itemtypegailvlist1 != null) {
            gm.itemtypegailvlist1 = save.itemtypegailvlist1;
        }

        if (save.tylist != null) {
            gm.tylist = save.tylist;
        }

        ChenhaoManager._in.chlist = save.chlist;
        ChenhaoManager._in.chstate = save.chstate;
        um.hours = save.hours;
        um.minutes = save.minutes;
        // Any time after 21:55 is pulled back to 21:55, so 21:58 loads as 21:55; other hours pass
        // unchanged.
        if (um.hours == 21 && um.minutes > 55f) {//解决9:55分存档读取出错
            um.minutes = 55f;
        }
        um.day = save.day;
        um.month = save.month;
        um.years = save.years;
        um.xinqi = save.xinqi;
        um.tianqi = save.tianqi;
        um.scday = save.scday;

        bm.boothlist = save.boothlist;
        bs.Myboothlist = save.Myboothlist;
        bg.baglist = save.baglist;
        // ytlist is static on Mianban, so this one write is seen by every Mianban instance.
        Mianban.ytlist = save.ytlist;
        mb.yinlilist = save.yinlilist;
        mb.lv = save.mb_lv;
        if (save.lsjllist != null) {
            mb.lsjllist = save.lsjllist;
        }


        yh.qkmoney = save.qkmoney;
        yh.qkmoneyMax = save.qkmoneyMax;
        yh.yh_ex = save.yh_ex;
        yh.yh_exmax = save.yh_exmax;
        yh.xinyonLv = save.xinyonLv;


        ym.yrlist = save.yrlist;
        ym.myyrlist = save.myyrlist;
        ym.num = save.ym_num;


        mm.rdlist = save.rdlist;
        mm.rwgllist = save.rwgllist;
        mm.lvlist = save.lvlist;


        // Only the stored volumes are set here; SoundUpdate(true) at the end pushes them into the
        // sliders and audio sources, so these must be assigned before that call.
        sz.bgm_volum = save.bgm_volum;
        sz.bgs_volum = save.bgs_volum;
        sz.gsmax = save.gsmax;

        tm.tasklist = save.tasklist;

        if (save.list_mapxx != null) {
            map.list_mapxx = save.list_mapxx;
        }
        if (save.list_Myfactory != null) {
            fm.list_Myfactory = save.list_Myfactory;
        }
        if (save.list_citem != null) {
            fm.list_citem = save.list_citem;
        }


        // A save without a store list makes the store manager build a new one through BoothCreat
        // instead of keeping its current list.
        if (save.storelist != null) {
            stm.storelist = save.storelist;
        } else {
            stm.BoothCreat();
        }

        if (save.itemradio != null) {
            scm.itemradio = save.itemradio;
        }
        if (save.itemAddDic != null) {
            scm.itemAddDic = save.itemAddDic;
        }
        if (save.itemAddDic1 != null) {
            scm.itemAddDic1 = save.itemAddDic1;
        }

        if (save.itemAdditionDic != null) {
            scm.itemAdditionDic = save.itemAdditionDic;
        }

        if (save.tulist != null) {
            tb.tulist = save.tulist;
        }

        tb.vitemlist = save.vitemlist;
        tb.garniturelist = save.garniturelist;
        if (save.dptimelist != null) {
            cy.dptimelist = save.dptimelist;
        }

        if (save.gg_state != null) {
            ggm.state = save.gg_state;
        }
        if (save.gg_time != null) {
            ggm.time = save.gg_time;
        }

        cj.cjjllist = save.cjjllist;
        cj.cjjuan = save.cjjuan;


        // tb.Star, gm.Starschange(0), sz.SoundUpdate(true) and Chstart(true) run last so each
        // works from the loaded data rather than from the previous state.
        tb.Star();
        gm.Starschange(0);
        sz.SoundUpdate(true);

        ChenhaoManager._in.Chstart(true);
    }
    /// <summary>
    /// 二进制保存
    /// </summary>
    void SaveByBin() {
        // Writes the snapshot to the file for the current gm.difficulty; File.Create truncates, so
        // an earlier save in that slot is replaced. No binder is set for writing; only reading is
        // restricted.
        Save save = CreateSaveGo();
        BinaryFormatter bf = new BinaryFormatter();

        SurrogateSelector ss = new SurrogateSelector();
        StreamingContext sc = new StreamingContext(StreamingContextStates.All);
        // Unity's Vector2 is not marked serializable, so the surrogate writes it as its x and y
        // floats; the readers register the same surrogate.
        ss.AddSurrogate(typeof(Vector2), sc, new Vector2SerializationSurrogate());
        bf.SurrogateSelector = ss;//添加解析规则
        FileStream file;
        if (Application.platform == RuntimePlatform.Android) {
            file = File.Create(Application.persistentDataPath + "/" + txtname1 + gm.difficulty + ".txt");
        } else {
            file = File.Create(Application.dataPath + "/Resources/" + txtname1 + gm.difficulty + ".txt");
        }
        bf.Serialize(file, save);
        file.Close();
        // The file is read back after closing, so the bytes handed to wjcs are exactly what was
        // written; file.Name still holds the full path after Close.
        wjcs.save = File.ReadAllBytes(file.Name);//上传存档
        wjcs.txtname = txtname1;
        wjcs.DefaultRequset();
    }
    /// <summary>
    /// 以二进制方式读取数据
    /// </summary>
    void LoadByBin(string name) {
        // Opens the named file in the platform folder and deserializes it with the saving
        // surrogate plus SaveBinder. A read or type error is shown in the message panel and leaves
        // the game untouched, since SetGame runs only after a successful read. An exception thrown
        // inside SetGame is also caught and shown, by which point some fields may already be set.
        BinaryFormatter bf = new BinaryFormatter();
        SurrogateSelector ss = new SurrogateSelector();
        StreamingContext sc = new StreamingContext(StreamingContextStates.All);
        ss.AddSurrogate(typeof(Vector2), sc, new Vector2SerializationSurrogate());
        bf.SurrogateSelector = ss;//添加解析规则
        bf.Binder = new SaveBinder();
        FileStream file;
        if (Application.platform == RuntimePlatform.Android) {
            file = File.Open(Application.persistentDataPath + "/" + name, FileMode.Open);
        } else {
            file = File.Open(Application.dataPath + "/Resources/" + name, FileMode.Open);
        }
        try {
            Save save = (Save)bf.Deserialize(file);
            file.Close();
            SetGame(save);
        } catch (Exception e) {
            file.Close();
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "读档时出错:" + e.Message;
        }
    }
    /// <summary>
    /// Copies a struct into a new byte array of Marshal.SizeOf bytes: the array is pinned so
    /// StructureToPtr can write straight into it, then the handle is freed. A struct of two ints
    /// yields 8 bytes.
    /// </summary>
    public static byte[] GetBytes<TStruct>(TStruct data) where TStruct : struct {
        byte[] bytes = new byte[Marshal.SizeOf(typeof(TStruct))];
        GCHandle gch = GCHandle.Alloc(bytes, GCHandleType.Pinned);
        Marshal.StructureToPtr(data, gch.AddrOfPinnedObject(), false);
        gch.Free();
        return bytes;
    }

}

/// <summary>
/// Lets the save reader make only the save's own types (those reachable from Save's fields) and the
/// System lists, dictionaries and comparers that hold them; any other type in the file is refused.
/// </summary>
public sealed class SaveBinder : SerializationBinder {
    /// <summary>
    /// Built once, when the class is first used, by walking Save's field graph.
    /// </summary>
    static readonly HashSet<Type> types = Walk(typeof(Save), new HashSet<Type>());

    /// <summary>
    /// Adds t and recurses into array element types, generic arguments and, for types from Save's
    /// own assembly, every instance field of any visibility. Types from other assemblies are added
    /// without their fields being walked, so int or string enter the set but their internals do
    /// not. The Add check stops repeats and keeps self-referencing types from recursing forever.
    /// </summary>
    static HashSet<Type> Walk(Type t, HashSet<Type> set) {
        if (!set.Add(t)) return set;
        if (t.IsArray) Walk(t.GetElementType(), set);
        if (t.IsGenericType) foreach (Type a in t.GetGenericArguments()) Walk(a, set);
        if (t.Assembly == typeof(Save).Assembly)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) Walk(f.FieldType, set);
        return set;
    }

    /// <summary>
    /// An array passes when its element does, and a type in the set passes. Otherwise only List,
    /// Dictionary, KeyValuePair or a System.Collections.Generic EqualityComparer`1 type passes, and
    /// only when every type argument passes too. Dictionary&lt;int, Leimoney&gt; passes when Walk
    /// reached int and Leimoney; List&lt;Uri&gt; fails unless Uri was reached from Save.
    /// </summary>
    static bool Allowed(Type t) {
        if (t.IsArray) return Allowed(t.GetElementType());
        if (types.Contains(t)) return true;
        if (!t.IsGenericType) return false;
        Type d = t.GetGenericTypeDefinition();
        // The comparer case admits the equality comparer a serialized Dictionary carries for its
        // key type.
        if (d != typeof(List<>) && d != typeof(Dictionary<,>) && d != typeof(KeyValuePair<,>) && !(d.Namespace == "System.Collections.Generic" && d.Name.EndsWith("EqualityComparer`1"))) return false;
        foreach (Type a in t.GetGenericArguments()) if (!Allowed(a)) return false;
        return true;
    }

    /// <summary>
    /// Resolves the type named in the stream; an unknown or disallowed type throws
    /// SerializationException, which the callers' catch blocks report or act on.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName) {
        Type t = Assembly.Load(assemblyName).GetType(typeName);
        if (t == null || !Allowed(t)) throw new SerializationException("存档含有不允许的类型: " + typeName);
        return t;
    }
}

/// <summary>
/// Vector2序列化代理
/// </summary>
public sealed class Vector2SerializationSurrogate : ISerializationSurrogate {
    /// <summary>
    /// Writes the vector as two floats named x and y; SetObjectData must read back the same names.
    /// </summary>
    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context) {

        Vector2 v2 = (Vector2)obj;
        info.AddValue("x", v2.x);
        info.AddValue("y", v2.y);
    }

    /// <summary>
    /// obj arrives boxed; the unboxed copy is filled and returned boxed again, because setting
    /// fields on the copy alone would not reach the object the formatter holds.
    /// </summary>
    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector) {
        Vector2 v2 = (Vector2)obj;
        v2.x = info.GetSingle("x");
        v2.y = info.GetSingle("y");
        obj = v2;
        return obj;
    }
}
/// <summary>
/// One bag entry: item id, gudong text and count. SetValue assigns all three and returns a copy of
/// the updated struct, so the call can feed an assignment.
/// </summary>
[System.Serializable]
public struct BagClass {
    public int id;
    public string gudong;
    public int num;
    public BagClass SetValue(int _id, string _gudong, int _num) {
        id = _id;
        gudong = _gudong;
        num = _num;
        return this;

    }
}
/// <summary>
/// Serializable task record holding names, reward text, two value pairs ob/obmax and ab/abmax, and
/// a state; Get overwrites every field in one call.
/// </summary>
[System.Serializable]
public struct task {
    public int id;
    public string taskname;
    public string taskbase;
    public string taskreward;
    public int ob;
    public int obmax;
    public int ab;
    public int abmax;
    public int state;
    public void Get(int _id, string _taskname, string _taskbase, string _taskreward, int _ob, int _obmax, int _ab, int _abmax, int _state) {
        id = _id;
        taskname = _taskname;
        taskbase = _taskbase;
        taskreward = _taskreward;
        ob = _ob;
        obmax = _obmax;
        ab = _ab;
        abmax = _abmax;
        state = _state;
    }
}
