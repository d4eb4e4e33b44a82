using System.Collections.Generic;
using UnityEngine;

// 数据结构: the plain data the scripts keep in lists, tables and the save.
// Types the save holds or the inspector sets are [System.Serializable]; types that callers copy
// out, change and write back, or remove by value, are structs.

/// <summary>物品+价格: a stall cell, a store entry, a lottery record</summary>
[System.Serializable]
public struct ItemMoney
{
    public int itemid;
    public float money;
    public string gudong;
    public int num;
}

/// <summary>事件商人的货物</summary>
public struct ItemMoney1
{
    public int id;
    public List<ItemMoney> itemmoney;
}

/// <summary>一个地区的摊位</summary>
[System.Serializable]
public class A
{
    public List<BoothClass> bc;
}

/// <summary>一个摊位的格子</summary>
[System.Serializable]
public struct BoothClass
{
    public ItemMoney[] Boothindex;
}

/// <summary>租赁/购买的摊位 state 1租赁 2购买 3出租</summary>
[System.Serializable]
public struct Boothstate
{
    public int id;
    public int state;
    public int type;
}

/// <summary>摊位租金/售价 (按摊位id-1)</summary>
[System.Serializable]
public class BoothitemMoney
{
    public List<float> zumoney;
    public List<float> buymoney;
}

/// <summary>摊位升级费用: id 金币, time 蓝星</summary>
[System.Serializable]
public class BoothLv
{
    public List<chenhao1> booth;
}

/// <summary>概率区间 [min, max)</summary>
[System.Serializable]
public class typegailv
{
    public float typeid;
    public int min;
    public int max;
}

[System.Serializable]
public struct Tiaozhan
{
    public int id;
    public int time;
    public int money;
}

/// <summary>称号</summary>
[System.Serializable]
public class chenhao
{
    public int id;
    public string name;
}

[System.Serializable]
public struct chenhao1
{
    public int id;
    public int time;
}

/// <summary>摊前顾客位置</summary>
[System.Serializable]
public class postype
{
    public int[] pos;
    public int[] time;
}

[System.Serializable]
public struct postype1
{
    public int[] pos;
}

/// <summary>顾客属性升级费用</summary>
[System.Serializable]
public class pos1
{
    public List<pos2> pos;
}

[System.Serializable]
public class pos2
{
    public List<Gailv> pos;
}

[System.Serializable]
public struct Gailv
{
    public int id;
    public int num;
}

public class Gai
{
    public int id;
    public int scope_min;
    public int scope_max;
}

[System.Serializable]
public class renwuDatalist
{
    public List<renwuData> renwuData;
}

/// <summary>顾客数据</summary>
[System.Serializable]
public struct renwuData
{
    public int lv;
    public float ex;
    public float ex_max;
    public int ads_num;
    public int stars_num;
    public int money;
    public int gailv_up;
    public float speed;
    public float speed_up;
    public float money_multiple;
    public float money_multiple_up;
    public float money_add;
    public float money_add_up;
    public float stars_gl;
    public float stars_gl_up;
}

/// <summary>员工: nengli 按物品种类-1</summary>
[System.Serializable]
public class yritem
{
    public int id;
    public List<int> nengli;
}

/// <summary>盈利与数量</summary>
[System.Serializable]
public class Yltype
{
    public float money;
    public int num;
}

[System.Serializable]
public class Leimoney
{
    public int money;
    public int stars;
}

/// <summary>工厂生产线</summary>
[System.Serializable]
public class LeiFactory
{
    public int id;
    public List<LeiCitem> citem;
}

[System.Serializable]
public struct LeiCitem
{
    public int id;
    public List<float> time;
    public int num;
}

/// <summary>店铺 (id 9..26 -> Dianpuxinxi[id-9]); pos: 物品id与需求</summary>
[System.Serializable]
public class Dianpu
{
    public int id;
    public string name;
    public int gailv;
    public List<Gailv> pos;
}

/// <summary>放置的摊位/店铺</summary>
[System.Serializable]
public struct Vitemx
{
    public int id;
    public int index;
    public int lv;
    public int gridnum;
    public int Linenum;
    public int yongrenid;
    public float money;
    public int stars;
    public int layer;
    public int rotate;
    public float[] v4;
    public int[] krid;
    public Vector2 size;
}

/// <summary>放置的装饰</summary>
[System.Serializable]
public struct TuVector
{
    public int id;
    public int index;
    public int layer;
    public int rotate;
    public float[] v4;
    public Vector2 size;
}

[System.Serializable]
public class item_img
{
    public int id;
    public Sprite CardFaceArtwork;
}

/// <summary>地区: state 0未解锁 1已解锁</summary>
[System.Serializable]
public class MapXinxi
{
    public int state;
    public int stars;
    public int money;
}

/// <summary>货车: huowu 的 time 为数量</summary>
[System.Serializable]
public struct struct_Huoche
{
    public int state;
    public List<Tiaozhan> huowu;
}
