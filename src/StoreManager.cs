/*
 * Restocks the wholesale shop from the item table and keeps its grid of pooled Item cells matched
 * to the current stock. BoothCreat builds a new storelist and redraws, and Update redraws when
 * storelist has been replaced while the shop is open. Cell finds the open cell of one item.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 批发商店: storelist[物品种类-1] 是该种类今天的货(itemid, 批发价 money, 库存 num).
/// 商店卖物品表里 enable > 0 的物品; 每天早上(BoothCreat)重新进货.
/// </summary>
public class StoreManager : MonoBehaviour
{
    public GameObject store;        //商店界面
    public Transform store_cos;     //商店格子父物体
    public List<List<ItemMoney>> storelist = new List<List<ItemMoney>>();

    List<List<ItemMoney>> shown;    //格子显示的是哪份 storelist

    /// <summary>
    /// A save restores storelist by assignment; the open store then shows that stock.
    /// </summary>
    void Update()
    {
        // This is a reference check: replacing storelist triggers a redraw, but changing entries
        // inside it does not.
        if (store.activeInHierarchy && shown != storelist) StoreShow();
    }
    /// <summary>
    /// 进货: 新游戏, 每天早上, 存档里没有商店数据时
    /// </summary>
    public void BoothCreat()
    {
        storelist = new List<List<ItemMoney>>();
        for (int i = 0; i < 7; i++)
        {
            storelist.Add(new List<ItemMoney>());
        }
        foreach (Items it in ItemTxtinfo._instance.IteminfoDict.Values)
        {
            // Items that are disabled, or whose type is outside 1..7, are never stocked.
            if (it.enable > 0 && it.itemtype >= 1 && it.itemtype <= 7)
            {
                // Stock is 20 to 100, because Random.Range leaves out the upper bound for ints.
                storelist[it.itemtype - 1].Add(new ItemMoney { itemid = it.id, gudong = "", money = GameManager._instance.SetPifajia(it.id), num = Random.Range(20, 101) });
            }
        }
        StoreShow();
    }
    /// <summary>
    /// 显示商店格子
    /// </summary>
    public void StoreShow()
    {
        shown = storelist;
        // Returns every current cell to the pool first. It goes from the last child down, so
        // indices stay valid if a pushed cell leaves store_cos.
        for (int i = store_cos.childCount - 1; i >= 0; i--)
        {
            LomList._instance.ItemPush(store_cos.GetChild(i).gameObject);
        }
        for (int i = 0; i < storelist.Count; i++)
        {
            for (int j = 0; j < storelist[i].Count; j++)
            {
                GameObject go = LomList._instance.ItemPop();
                go.transform.SetParent(store_cos, false);
                go.GetComponent<Item>().Initialize(storelist[i][j].itemid, "", 0, j);
                // SetValue gets i, the type list's index; Initialize gets j, the position inside
                // that list.
                go.GetComponent<Item>().SetValue(storelist[i][j], i);
            }
        }
    }
    /// <summary>
    /// 商店里该物品的格子, 没有时为 null
    /// </summary>
    public Item Cell(int _id)
    {
        for (int i = 0; i < store_cos.childCount; i++)
        {
            Item it = store_cos.GetChild(i).GetComponent<Item>();
            // Only active cells with storeindex 0 or more count, and the first match is returned.
            if (store_cos.GetChild(i).gameObject.activeSelf && it.id == _id && it.storeindex >= 0) return it;
        }
        return null;
    }
}
