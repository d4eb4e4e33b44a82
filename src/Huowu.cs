using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 货车进货的物品格子(LomList.HItem): 在选择框(Huolala.store_cos)里点选物品, 放进 Huolala.WupinShow
/// 记下的货物栏格子 index1, 数量取 ifd_num, 然后关闭选择框, 刷新货物栏. Huoche.ShouHuo 付款收货.
/// </summary>
public class Huowu : MonoBehaviour
{
    public Huolala hl;
    public InputField ifd_num;   //数量

    public void Xuanze()
    {
        if (transform.parent != hl.store_cos) return;
        struct_Huoche hc = hl.list_huoche[hl.hc.index];
        hc.huowu[hl.index1] = new Tiaozhan { id = GetComponent<Item>().id, time = int.Parse(ifd_num.text) };
        hl.list_huoche[hl.hc.index] = hc;
        hl.obj_stop.SetActive(false);
        hl.hc.HuowulanShow();
    }
}
