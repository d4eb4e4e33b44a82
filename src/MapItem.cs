/*
 * Acts as the map button for one area, indexed by type into MapManager.list_mapxx. On enable, it
 * shows obj_suo when the area's state is 0. A click on an area in state 1 opens the vehicle list
 * and passes each vehicle the squared distance from this button to the sibling at index bm.type.
 * Any other state opens an unlock prompt through ChooseManager, priced in stars when stars is
 * nonzero and in coins otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MapItem : MonoBehaviour
{
    public int type;
    public BoothManager bm;
    public MapManager mm;

    public GameObject obj_suo;
    public List<VehicleItem> vi;

    private void OnEnable()
    {
        if (obj_suo)
        {
            if (mm.list_mapxx[type].state == 0)
            {
                obj_suo.SetActive(true);
            }
            else 
            {
                obj_suo.SetActive(false);
            }
        }
    }

    public void Type()
    {
        SoundManager._in.Play("点击");
        if (mm.list_mapxx[type].state == 1)
        {
            vi[0].transform.parent.gameObject.SetActive(true);
            for (int i = 0; i < vi.Count; i++)
            {
                vi[i].Show((transform.position - transform.parent.GetChild(bm.type).position).sqrMagnitude,type);
            }
        }
        else 
        {
            ChooseManager._instance.Show("是否解锁该区域，需要花费" + (mm.list_mapxx[type].stars == 0 ? (mm.list_mapxx[type].money + "金币") : (mm.list_mapxx[type].stars + "蓝星")), 3, this,"信息");
        }
    }



}
