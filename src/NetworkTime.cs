/*
 * Resets the daily tasks against the device's current date.
 */
using System;
using UnityEngine;

/// <summary>
/// 日期: 用本机时钟代替时间服务器. Star在开局时调用一次(BoothManager.Star), 把今天(yyyyMMdd)交给
/// TaskManager.Chongzhi重置每日任务, 再记入GameManager.time_str.
/// </summary>
public class NetworkTime : MonoBehaviour
{
    public static NetworkTime _instance;

    void Awake()
    {
        _instance = this;
    }
    public void Star()
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (string.IsNullOrEmpty(GameManager._instance.time_str))
        {
            GameManager._instance.time_str = "0";
        }
        // Chongzhi runs while time_str still holds the previous date (or "0" on a first run); only
        // after that does time_str become today.
        SaveGame._instance.tm.Chongzhi(today);
        GameManager._instance.time_str = today;
    }
}
