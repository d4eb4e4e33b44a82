/*
 * Holds the bank's five numbers between loads; the class has no behaviour of its own.
 */
using UnityEngine;

/// <summary>银行: 数值只由SaveGame存取, 面板由UiManager.Chuxing(类型7)开关</summary>
public class Yinhang : MonoBehaviour
{
    public float qkmoney;       //欠款
    public float qkmoneyMax;    //可借上限
    public float yh_ex;         //信用经验
    public float yh_exmax;      //信用升级经验
    public int xinyonLv;        //信用等级
}
