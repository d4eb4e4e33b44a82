/*
 * Drifting background sprite: on enable it picks a sprite and size and starts just past one end of
 * the tu_cos row, and after 0.1 s iTween carries it linearly to the other end, where it hands
 * itself back to the LomList pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LiuYun : MonoBehaviour
{
    [System.Serializable]
    public struct Yunimg
    {
        public List<Sprite> spr;
    }
    public List<Yunimg> sprtypelist;
    public SpriteRenderer spr;
    private int state;

    public Vector3 pos, pos1;
    private void OnEnable()
    {
        // Integer Random.Range excludes its top, so only sprites 0 and 1 of the set for the
        // current background state are used; state, 0 or 1, picks the direction.
        spr.sprite = sprtypelist[BackGroundManager._in.state].spr[UnityEngine.Random.Range(0,2)];
        state = UnityEngine.Random.Range(0,2);
        float scale = UnityEngine.Random.Range(0.2f, 0.8f);
        transform.localScale = new Vector2(scale,scale);
        if (state == 0)
        {
            // Starts 6 units beyond the first or last child of tu_cos, at an integer height from 5
            // to 9.
            transform.position = new Vector2(BackGroundManager._in.tb.tu_cos.GetChild(0).position.x - 6, UnityEngine.Random.Range(5, 10));
        }
        else
        {
            transform.position = new Vector2(BackGroundManager._in.tb.tu_cos.GetChild(BackGroundManager._in.tb.tu_cos.childCount-1).position.x + 6, UnityEngine.Random.Range(5, 10));
        }
        this.Invoke("Yanchi", 0.1f);
    }
    private void Yanchi()
    {
        // The end point is read again when the move starts, from the opposite edge, keeping the
        // current y.
        if (state == 0)
        {
            pos1 = new Vector2(BackGroundManager._in.tb.tu_cos.GetChild(BackGroundManager._in.tb.tu_cos.childCount-1).position.x + 6, transform.position.y);
            iTween.MoveTo(gameObject, iTween.Hash("position", pos1, "speed", UnityEngine.Random.Range(0.2f, 0.5f), "oncomplete", "OnMoveEnd", "onCompleteTarget", gameObject, "EaseType", "linear"));
        }
        else
        {
            pos1 = new Vector2(BackGroundManager._in.tb.tu_cos.GetChild(0).position.x - 6, transform.position.y);
            iTween.MoveTo(gameObject, iTween.Hash("position", pos1, "speed", UnityEngine.Random.Range(0.2f, 0.5f), "oncomplete", "OnMoveEnd", "onCompleteTarget", gameObject, "EaseType", "linear"));
        }
    }

    public void OnMoveEnd()
    {
        // Stops the tween, then returns the object to the pool.
        iTween.Stop(gameObject);
        LomList._instance.GuokePush(gameObject);
    }
}
