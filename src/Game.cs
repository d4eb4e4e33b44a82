/*
 * Keeps the menu choices in public fields for the world to read once Kaishi activates it, and runs
 * the coroutine that darkens the global light.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// 场景0的开始菜单: 选模式(0普通 1挑战 2生存)、新游戏或继续、新手教程, 然后打开世界(GameManager等).
/// 挂在一直激活的物体上(LightAn的协程在这里跑), menu是菜单面板, world在开始前保持隐藏;
/// SaveGame和Xinxi_ui要在world外(菜单时已Awake).
/// </summary>
public class Game : MonoBehaviour
{
    public static Game _in;
    public int difficulty;                  //模式 0普通 1挑战 2生存
    public int cundangstate;                //0新存档 非0读取存档
    public bool xsjc;                       //新手教程
    public Text tiaozhanBtntxt;             //挑战模式按钮文字(SaveGame.Tiaozhan写入)
    public Text moshitxt;                   //当前模式
    public GameObject menu;                 //菜单
    public GameObject world;                //游戏世界, 开始后激活
    public Light2D objlight;                //全局光
    public Color yese = new Color(0.35f, 0.35f, 0.55f, 1f);   //夜晚光色
    public PostProcessVolume ppv;
    public PostProcessProfile[] ppp;        //0早上 1傍晚 2晚上

    void Awake()
    {
        _in = this;
        // Refreshes the mode label from the inspector value when the scene starts.
        Moshi(difficulty);
    }
    /// <summary>选择模式</summary>
    public void Moshi(int _difficulty)
    {
        difficulty = _difficulty;
        if (moshitxt) moshitxt.text = difficulty == 1 ? "挑战模式" : difficulty == 2 ? "生存模式" : "普通模式";
    }
    /// <summary>新手教程开关</summary>
    public void Xsjc(bool _bo)
    {
        xsjc = _bo;
    }
    /// <summary>新游戏</summary>
    public void Xinyouxi()
    {
        cundangstate = 0;
        Kaishi();
    }
    /// <summary>继续游戏: 只有该模式有存档时</summary>
    public void Jixu()
    {
        // If this mode has no save, cundangstate and the menu stay as they are.
        if (!SaveGame._instance.CundangNum(difficulty))
        {
            Xinxi_ui._instance.TextShow("未发现存档！", 3);
            return;
        }
        cundangstate = 1;
        Kaishi();
    }
    void Kaishi()
    {
        menu.SetActive(false);
        world.SetActive(true);
    }
    /// <summary>全局光在_time秒内渐变到夜色</summary>
    public void LightAn(float _time)
    {
        // StopCoroutine by name only stops coroutines that were started by name, which is why both
        // calls use the string. A second call restarts the fade from the light's current colour.
        StopCoroutine("An");
        StartCoroutine("An", _time);
    }
    IEnumerator An(float _time)
    {
        // The start colour is read once, so k moves from 0 to 1 between it and yese. With _time 2,
        // each channel is halfway after one second.
        Color c0 = objlight.color;
        float t = 0;
        // If _time is 0 or less, the loop never runs and the light keeps its colour.
        while (t < _time)
        {
            t += Time.deltaTime;
            float k = System.Math.Min(t / _time, 1f);
            objlight.color = new Color(Mathf.Lerp(c0.r, yese.r, k), Mathf.Lerp(c0.g, yese.g, k), Mathf.Lerp(c0.b, yese.b, k), 1);
            yield return null;
        }
    }
}
