/*
 * Shows exactly one tutorial step at a time, chosen every frame from state.
 */
using UnityEngine;

/// <summary>
/// 新手教程: 新游戏且Game.xsjc时由UiManager.Star打开(state=0). bzcos的每个子物体是一步;
/// 走到最后一步时state=-1(完成), 最后一步("打开地图")一直显示到UiManager.MapShow把它关掉.
/// </summary>
public class Newbieguide : MonoBehaviour
{
    public static Newbieguide _instance;
    public int state = -1;          //当前步骤 -1完成
    public Transform bzcos;         //步骤

    void Awake()
    {
        _instance = this;
        state = -1;
        gameObject.SetActive(false);
    }
    void Update()
    {
        // With four steps, Next moves state through 0, 1 and 2 and then to -1, which keeps step 3
        // showing. One more Next closes the guide.
        int shown = state < 0 ? bzcos.childCount - 1 : state;
        for (int i = 0; i < bzcos.childCount; i++)
        {
            bzcos.GetChild(i).gameObject.SetActive(i == shown);
        }
    }
    /// <summary>下一步</summary>
    public void Next()
    {
        if (state < 0)
        {
            gameObject.SetActive(false);
            return;
        }
        state++;
        if (state >= bzcos.childCount - 1)
        {
            state = -1;
        }
    }
    /// <summary>跳过教程</summary>
    public void Skip()
    {
        state = -1;
        gameObject.SetActive(false);
    }
}
