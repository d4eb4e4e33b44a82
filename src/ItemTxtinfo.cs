/*
 * Loads item definitions from a comma-separated text asset into a dictionary keyed by id during
 * Awake and serves lookups through the _instance singleton; Item.Setid reads it, so its Awake must
 * have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTxtinfo : MonoBehaviour
{
    public static ItemTxtinfo _instance; // 定义一个静态变量 _instance 来保存类的单例对象

    public Dictionary<int, Items> IteminfoDict = new Dictionary<int, Items>(); // 声明并初始化一个 Dictionary  <int, Items> 用于保存物品的信息

    public TextAsset itemInfoText; // 定义一个名为 itemInfoText 的公共变量，用于保存物品信息的文本

    private void Awake() {
        _instance = this; // 将类的单例对象设置为当前对象
        InitItemInfoDict(); // 调用 InitItemInfoDict 方法来初始化物品信息字典
    }

    /// <summary>
    /// 通过物品ID获取物品信息
    /// </summary>
    /// <param name="id"> 物品ID </param>
    /// <returns></returns>
    public Items GetItemInfoById(int id) 
    {
        Items items; // 声明一个 Items 对象
        // Unknown ids return null, since Items is a class.
        IteminfoDict.TryGetValue(id, out items); // 通过 TryGetValue 方法获取物品信息
        return items; // 返回物品信息
    }

    private void InitItemInfoDict() //将isItemInfoText中的物品信息储存至字典
    {
        string[] datasArr = itemInfoText.text.Split('\n'); // 将文本按行分割，存储到一个字符串数组中
        foreach (string line in datasArr) // 遍历这个数组
        {
            // Skips empty lines, lines starting with '/', and lines holding only a carriage return
            // left by CRLF endings.
            if (line.Length == 0 || line.Substring(0, 1) == "/" || line == "\r" ) // 如果当前行的第一个字符是 "/""空白行"，则跳过它
            {
                continue;
            }
 
            // Expected columns: id, itemname, itemtype, pifa_money, shichang_money, lanxing,
            // volume, gailv, ratio, enable; itembase is never filled here.
            string[] info = line.Split(',');//按逗号分割 存入数组
            
            Items item = new Items();
            // Parsed outside the try, so a bad id throws out of Awake and stops loading the rest
            // of the file.
            item.id = int.Parse(info[0]);
            try
            {
                item.itemname = info[1];
                item.itemtype = int.Parse(info[2]);
                item.pifa_money = float.Parse(info[3]);
                item.shichang_money = float.Parse(info[4]);
                item.lanxing = int.Parse(info[5]);
                item.volume = int.Parse(info[6]);
                item.gailv = int.Parse(info[7]);
                item.ratio= float.Parse(info[8]);
                item.enable = int.Parse(info[9]);
                IteminfoDict.Add(item.id, item);//将物品对象存储至字典中
            }
            catch
            {
                // A short line, a bad number or a duplicate id (Add throws) logs the id and skips
                // the line, so the first definition of an id is kept.
                Debug.Log(item.id);
            }

        }
    }
}

public class Items
{
    public int id;
    public string itemname;
    public int itemtype;
    public string itembase;
    public float pifa_money;
    public float shichang_money;
    public int lanxing;
    public int volume;
    public int gailv;
    public float ratio;
    public int enable;
}
