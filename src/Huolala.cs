/*
 * Store and cargo picker for the trucks. BtnChoose picks a category tab, and WupinCreat refills
 * store_cos with pooled items of that category. WupinShow opens the picker when an item outside
 * store_cos is clicked and keeps that item's index in index1. list_huoche holds the truck records
 * that Huoche reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Huolala : MonoBehaviour
{
    public int btnstate;

    public Huoche hc;
    public int index1;
    public List<struct_Huoche> list_huoche;
    public Transform store_cos;

    public List<Image> btnlist;

    public GameObject obj_stop;
    public GameObject Hitem;

    public void WupinShow()
    {
        // Clicks on items inside the store itself are ignored here.
        if (EventSystem.current.currentSelectedGameObject.transform.parent != store_cos)
        {
            obj_stop.SetActive(true);

            index1 = EventSystem.current.currentSelectedGameObject.transform.GetComponent<Item>().index;
            WupinCreat();
        }
    }

    public void BtnChoose(int _state)
    {
        btnstate = _state;

        for (var i = 0; i < btnlist.Count; i++)
        {
            btnlist[i].color = new Color(142f / 255, 100f / 255, 56f / 255);
        }

        // Tabs 1 to 4 map to btnlist[_state-1], and later tabs skip one, so 5 maps to btnlist[3]
        // and type 4 has no button.
        if (_state > 4)
        {
            btnlist[_state - 2].color = new Color(48f / 255, 31f / 255, 14f / 255);
        }
        else
        {
            btnlist[_state - 1].color = new Color(48f / 255, 31f / 255, 14f / 255);
        }

        btnstate = _state;
        WupinCreat();
    }

    public void WupinCreat()
    {
        for (int i = store_cos.childCount - 1; i >= 0; i--)
        {
            LomList._instance.HItemPush(store_cos.GetChild(i).gameObject);
        }

        // Assumes IteminfoDict keys run from 1 to Count without gaps; a missing key throws.
        for (int i = 1; i <= ItemTxtinfo._instance.IteminfoDict.Count; i++)
        {
            if (btnstate != 0)
            {
                if (btnstate == ItemTxtinfo._instance.IteminfoDict[i].itemtype)
                {
                    if (ItemTxtinfo._instance.IteminfoDict[i].enable == 1)
                    {
                        GameObject go = LomList._instance.HItemPop();
                        go.transform.SetParent(store_cos, false);
                        go.GetComponent<Item>().Initialize(ItemTxtinfo._instance.IteminfoDict[i].id, "", -1, -1);
                    }
                }
            }
            else
            {
                // State 0 shows every enabled item except types 7 and 4.
                if (ItemTxtinfo._instance.IteminfoDict[i].itemtype != 7 && ItemTxtinfo._instance.IteminfoDict[i].itemtype != 4)
                {
                    if (ItemTxtinfo._instance.IteminfoDict[i].enable == 1)
                    {
                        GameObject go = LomList._instance.HItemPop();
                        go.transform.SetParent(store_cos, false);
                        go.GetComponent<Item>().Initialize(ItemTxtinfo._instance.IteminfoDict[i].id, "", -1, -1);
                    }
                }
            }
        }

    }
}
