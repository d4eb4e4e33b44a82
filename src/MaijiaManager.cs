/*
 * Holds inspector-assigned task and level data lists, such as rwgllist, which LomList.DialogPop
 * reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaijiaManager : MonoBehaviour
{
    public List<renwuDatalist> rdlist;
    public List<postype1> rwgllist;
    public Renwuxinxi rx;

    public Animator anim_mjtktishi;


    public List<postype1> lvlist;
    public List<pos1> lvmoney;
}
