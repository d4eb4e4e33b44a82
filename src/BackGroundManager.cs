/*
 * Drives the three backdrop sprites Zaoshang, Bangwan and Wanshang through states 0, 1 and 2 and
 * keeps the post-processing profile in step with them. Star picks the opening state from
 * UiManager's hour and starts a coroutine that adds a Guoke object under yuncos every 50 seconds.
 * QieHuan moves to a new state at once and fades the previous sprite over 30 seconds. It applies
 * the profile through PP 15 seconds later, and PP then runs myAction.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.Rendering.PostProcessing;

public class BackGroundManager : MonoBehaviour
{
    public static BackGroundManager _in;
    public SpriteRenderer Zaoshang;
    public SpriteRenderer Bangwan;
    public SpriteRenderer Wanshang;
    /// <summary>
    /// Index into Game._in.ppp read by PP; 0, 1 and 2 match the three sprites in the order above.
    /// </summary>
    public int state;

    public TudiBuju tb;
    public Transform yuncos;
    public GameObject yun;

    public System.Action myAction;
    void Awake()
    {
        _in = this;
    }
    IEnumerator GuokeCreat()
    {
        // The first one is added at once, before the first wait.
        LomList._instance.GuokePop().transform.SetParent(_in.yuncos,false);
        while (true)
        {
            yield return new WaitForSeconds(50);
            LomList._instance.GuokePop().transform.SetParent(_in.yuncos, false);
        }
    }

    public void Star()
    {
        StartCoroutine(GuokeCreat());
        Zaoshang.material.color = new Color(1, 1, 1, 0f);
        Bangwan.material.color = new Color(1, 1, 1, 0f);
        Wanshang.material.color = new Color(1, 1, 1, 0f);

        Game._in.objlight.color = new Color(1f, 1f, 1f, 1f);
        // Hours above 18 give state 2, hours above 15 up to 18 give state 1 (hour 17 shows
        // Bangwan), and anything else gives state 0.
        if (UiManager._instance.hours > 18) {
            Bangwan.gameObject.SetActive(false);
            Zaoshang.gameObject.SetActive(false);
            Wanshang.gameObject.SetActive(true);
            Wanshang.material.color = new Color(1, 1, 1, 1f);
            state = 2;
            PP();
            Game._in.LightAn(30);
        }
        else if (UiManager._instance.hours > 15)
        {
            Bangwan.gameObject.SetActive(true);
            Bangwan.material.color = new Color(1, 1, 1, 1f);
            Zaoshang.gameObject.SetActive(false);
            Wanshang.gameObject.SetActive(false);
            state = 1;
            PP();
        }
        else
        {
            Bangwan.gameObject.SetActive(false);
            Zaoshang.gameObject.SetActive(true);
            Zaoshang.material.color = new Color(1,1,1,1f);
            Wanshang.gameObject.SetActive(false);
            state = 0;
            PP();
        }
    }
    public void PP()
    {
        Game._in.ppv.profile = Game._in.ppp[state];
        if (myAction != null)
        {
            myAction();
        }
    }
    public void QieHuan(int _state)
    {
        state = _state;
       
        // state is set first because the delayed PP reads it only when it runs; a second call
        // within 15 seconds makes both pending calls use the newer state.
        Invoke(nameof(PP),15);
        if (_state == 0)
        {
            Bangwan.gameObject.SetActive(false);
            Zaoshang.gameObject.SetActive(true);
            Game._in.objlight.color = Zaoshang.material.color = new Color(1, 1, 1, 1f);
        }
        else if (_state == 1)
        {
            Wanshang.gameObject.SetActive(false);
            Bangwan.gameObject.SetActive(true);

            Bangwan.material.color = new Color(1, 1, 1, 1f);

            iTween.ColorTo(Zaoshang.gameObject, iTween.Hash("color", new Color(1, 1, 1, 0f), "time", 30));
        }
        else if (_state == 2)
        {
            Zaoshang.gameObject.SetActive(false);
            Wanshang.gameObject.SetActive(true);

            Wanshang.material.color = new Color(1, 1, 1, 1f);
            iTween.ColorTo(Bangwan.gameObject, iTween.Hash("color", new Color(1, 1, 1, 0f), "time", 30));
            Game._in.LightAn(30);
        }
    }
}
