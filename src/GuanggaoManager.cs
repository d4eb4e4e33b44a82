/*
 * Holds the ad state of each area: state and time are indexed by BoothManager._in.type, where 0
 * means no ad and k means the ad item at child k-1 of cos. Guanggao with arguments records a
 * purchase and adds its traffic bonuses to GameManager, and OFF removes those bonuses and clears
 * the slot. GG is hooked onto GameManager's myAction and redraws the label and Animator flag for
 * whichever area is current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuanggaoManager : MonoBehaviour
{
    public static GuanggaoManager _in;

    public Text txt_ads;

    public List<int> state;
    public List<float> time;
    public Transform cos;

    private Animator anim;

    /// <summary>
    /// 广告Item
    /// </summary>
    public GameObject obj;

    void Awake()
    {
        _in = this;
        anim = GetComponent<Animator>();

        // GameManager._instance must already be set when this Awake runs, or the subscription
        // fails.
        GameManager._instance.myAction += GG;
    }

    public void GG()
    {
        if(state[BoothManager._in.type]>0)
        {
            Guanggao();
        }
        else
        {
            AnimOff();
        }
    }

    //坑位广告
    public void Guanggao(int _state,float _time)
    {
        // Writes the slot of the current area (BoothManager._in.type), the one the lookups below read.
        state[BoothManager._in.type] = _state;
        time[BoothManager._in.type] = _time;
        // The label reads item name, description and days, for example "name\n客流量+5\n3天".
        txt_ads.text = cos.GetChild(state[BoothManager._in.type] - 1).GetComponent<GuanggaoItem>().name
            + "\n" + cos.GetChild(state[BoothManager._in.type] - 1).GetComponent<GuanggaoItem>().txt_adsbase.text
            + "\n" + time[BoothManager._in.type] + "天";
        // Bonuses are added once, when the ad is bought (Toufang); GG only refreshes the label.
        GameManager._instance.kladd += cos.GetChild(state[BoothManager._in.type] - 1).GetComponent<GuanggaoItem>().add;
        GameManager._instance.klbs += cos.GetChild(state[BoothManager._in.type] - 1).GetComponent<GuanggaoItem>().bs;
        anim.SetBool("Jihuo", true);
    }
    public void Guanggao()
    {
        if (state[BoothManager._in.type] > 0)
        {
            txt_ads.text = cos.GetChild(state[BoothManager._in.type] - 1).GetComponent<GuanggaoItem>().name
           + "\n" + cos.GetChild(state[BoothManager._in.type] - 1).GetComponent<GuanggaoItem>().txt_adsbase.text
           + "\n" + time[BoothManager._in.type]+"天";

            anim.SetBool("Jihuo", true);
        }

        // The item panel is hidden in both branches.
        obj.SetActive(false);
    }

    public void OFF(int _bt)
    {
        AnimOff();
        // Needs state[_bt] above 0, since the item is looked up at child state-1; the bonuses are
        // taken off before the slot is cleared.
        GameManager._instance.kladd -= cos.GetChild(state[_bt] - 1).GetComponent<GuanggaoItem>().add;
        GameManager._instance.klbs -= cos.GetChild(state[_bt] - 1).GetComponent<GuanggaoItem>().bs;
        state[_bt] = 0;
    }

    void AnimOff()
    {
        txt_ads.text = "投放广告\n(增加客流量)";
        anim.SetBool("Jihuo", false);
    }
}
