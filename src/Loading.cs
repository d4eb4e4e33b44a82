using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen black fade. It fades in, runs myAction once while the screen is black, waits 0.5 s,
/// then fades out and disables itself.
/// </summary>
public class Loading : MonoBehaviour
{
    public static Loading _in;//单例模式
    public Image img;//用来渐变黑屏的图片
    public int state; //0渐入（黑屏） 1执行动作 2渐出
    private int alpha;
    public Action myAction;

    void Awake()
    {
        _in = this;
        gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        // Every activation starts from transparent, so myAction must be set before enabling.
        alpha = 0;
        state = 0;
    }

    /// <summary>
    /// 每隔一定时间改变image的颜色 实现渐变
    /// </summary>
    private void FixedUpdate()
    {
        if (state == 2)//渐隐代码
        {
            alpha-=5;
            if (alpha <= 0)
            {
                gameObject.SetActive(false);
            }
        }
        else if (state == 0)//渐显代码
        {
            // A step of 5 per FixedUpdate takes 51 ticks to reach 255, about 1 s at the default
            // 0.02 s step.
            alpha+=5;
            if (alpha >= 255)
            {
                state = 1;
                StartCoroutine(Chixing());
               
            }
        }
        //颜色的变化
        img.color = new Color(0, 0, 0, alpha/255f);
    }


    /// <summary>
    /// 在屏幕黑完的情况下执行的操作
    /// </summary>
    private IEnumerator Chixing()
    {
        // Exceptions thrown by the action are logged and the action is cleared, so the fade still
        // finishes and a failed action does not run again on the next fade.
        try //查看有没有动作  执行动作
        {
            if (myAction != null)
            {
                myAction();
                myAction = null;
            }
        }
        catch (Exception e)//挂上方法小于一帧 一帧过后才执行的情况  所以会报错根本不会接收到动作
        {
            myAction = null;
            Debug.LogException(e);
        }
       yield return new WaitForSeconds(0.5f);
        state = 2;
        // This stops this coroutine and any others on this component.
        StopAllCoroutines();
    }
}
