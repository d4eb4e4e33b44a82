/*
 * Drives one walking character on the street: either a customer who picks a booth item, walks to
 * it, waits under a shrinking timer and then leaves or wanders, or a passer-by who only crosses
 * the screen. Goumai, called from the Xunluo coroutine, chooses a booth slot and calls Star. Star
 * tweens the character with iTween, and the tween's oncomplete callbacks (OnMoveEnd, OnMoveEnd1)
 * advance the state while Update runs the patience timer in state 1. Booth slots are shared
 * through GameManager poslist: this class claims a slot by writing a nonzero marker into its pos
 * entry and frees it by writing 0 in Likai. Demand objects are borrowed from the LomList pool and
 * returned by DimClear, Likai or OnMoveEnd, and Destor hands the character itself back to a
 * LomList pool.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
[Serializable]
public class Dialog : MonoBehaviour
{
    /// <summary>
    /// Seconds spent waiting at the booth in state 1; reset to 0 on enable, on leaving and when
    /// CollisionEnter2D claims an item.
    /// </summary>
    float time;
    public int id;//购买者
    /// <summary>
    /// Patience in seconds. Star sets 20 or 2 and CollisionEnter2D sets 20; when time reaches it
    /// the bar is empty and Likai runs.
    /// </summary>
    public float time_s;
    /// <summary>
    /// Demands held by this character; the last entry is the current one shown in the bubble, and
    /// each entry came from LomList's pool and is pushed back there.
    /// </summary>
    public List<Demand> dmlist;
    public Demand demand;
    /// <summary>
    /// Star sets it, and each sprite's sorting layer is named 23 - index. CollisionEnter2D sets it
    /// to -1 and then to the booth it claimed, so 0 or more there means a slot was taken.
    /// </summary>
    public int index;
    /// <summary>
    /// Target of the current move. Callers give it in the parent's local space; each move converts
    /// it with TransformPoint so Update can compare it with transform.position to pick the facing.
    /// </summary>
    public Vector2 pos;
    /// <summary>
    /// 0 on enable and after Goumai, 1 waiting at a booth, 2 leaving after Likai, 3 heading to a
    /// booth or out, 4 wandering or idle. Destor uses state 3 to pick the customer pool.
    /// </summary>
    public int state;
    /// <summary>
    /// Selects the speed table in mm.rdlist and, compared with BoothManager's type, decides
    /// visibility in Show.
    /// </summary>
    public int bmtype;
    public SpriteRenderer timeimg;
    public SpriteRenderer dialog;
    public GameManager gm;
    public Animator anim;
    /// <summary>
    /// Slot claimed for an item with id above 8, kept so OnMoveEnd can turn that slot's negative
    /// marker positive.
    /// </summary>
    public int xpos;

    public LayerMask layer;
    private int zf;
    /// <summary>
    /// Hit from the previous CollisionEnter2D call; comparing it with the current hit shows when
    /// the probe enters or leaves an item.
    /// </summary>
    private RaycastHit2D hit2D;
    public MaijiaManager mm;
    public ShijianManager sm;
    private void Awake()
    {
        anim = GetComponent<Animator>();
    }
    private void OnEnable()
    {
        state = 0;
        time = 0;
        // Resets to state 0 with the negative x scale that Update gives when moving right,
        // standing at tu_cos's first child, the same left edge Xunluo uses as a limit.
        transform.localScale = new Vector3(-1, 1, 1);
        transform.position = new Vector2(TudiBuju._in.tu_cos.GetChild(0).position.x, 0.6f);
    }
    //开始走
    public void Star(int _index, bool _bo, Demand _dd)
    {
        // Finds the bubble as the last child and the timer bar as the bubble's first child, both
        // needed by Update, Move and Show.
        if (!dialog) dialog = transform.GetChild(transform.childCount - 1).GetComponent<SpriteRenderer>();
        if (!timeimg) timeimg = dialog.transform.GetChild(0).GetComponent<SpriteRenderer>();
        index = _index;
        DimAdd(_dd);
        dialog.gameObject.SetActive(false);
        // Goumai only calls Star with a non-empty list, so it always passes true and gets 20
        // seconds.
        if (_bo)
        {
            time_s = 20;
        }
        else
        {
            time_s = 2;
        }
        // For example, index 3 puts every child sprite on the sorting layer named "20".
        SpriteRenderer[] sps = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sp in sps)
        {
            if (sp.GetComponent<SpriteRenderer>())
            {
                sp.GetComponent<SpriteRenderer>().sortingLayerName = (23 - index).ToString();
            }
        }
        Show();
        anim.SetBool("Move", true);
        // Items with id above 8 put the target one unit further right; speed is the table speed
        // times the game-speed setting, and OnMoveEnd runs on arrival.
        iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(pos + (_dd.vitem.id > 8 ? new Vector2(1, 0) : Vector2.zero)), "speed", mm.rdlist[bmtype].renwuData[id].speed * Shezhi._in.gs_sd.value, "oncomplete", "OnMoveEnd", "onCompleteTarget", gameObject, "EaseType", "linear"));
        pos = transform.parent.TransformPoint(pos + (_dd.vitem.id > 8 ? new Vector2(1, 0) : Vector2.zero));
    }
    //左侧进入
    public void Star1(Vector2 _v2)
    {
        // Enters from the given point in state 3, so the OnMoveEnd1 that fires on arrival makes
        // Destor return it to the customer pool.
        transform.position = _v2;
        state = 3;
        SpriteRenderer[] sps = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sp in sps)
        {
            if (sp.GetComponent<SpriteRenderer>())
            {
                sp.GetComponent<SpriteRenderer>().sortingLayerName = (23 - index).ToString();
            }
        }
        Show();
        anim.SetBool("Move", true);
        iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(pos), "speed", mm.rdlist[bmtype].renwuData[id].speed * Shezhi._in.gs_sd.value, "oncomplete", "OnMoveEnd1", "onCompleteTarget", gameObject, "EaseType", "linear"));
        pos = transform.parent.TransformPoint(pos);
    }
    /// <summary>
    /// Crosses from x 10 to -10 or back at a random height of 2 to 3, taking 8 to 13 seconds
    /// because the integer Range excludes 14. Update keeps the 1.6 scale and rewrites only its
    /// sign. State stays 0 from OnEnable, so Destor sends it to the passer-by pool.
    /// </summary>
    public void Guoke()
    {
        float y = UnityEngine.Random.Range(2f, 3f);
        anim.SetBool("Move", true);
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            transform.localScale = new Vector3(1.6f, 1.6f, 1);
            transform.position = new Vector2(10, y);
            iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(new Vector2(-10, y)), "time", UnityEngine.Random.Range(8, 14), "oncomplete", "OnMoveEnd1", "onCompleteTarget", gameObject, "EaseType", "linear"));
            pos = transform.parent.TransformPoint(new Vector2(-10, y));
        }
        else
        {
            transform.localScale = new Vector3(-1.6f, 1.6f, 1);
            transform.position = new Vector2(-10, y);
            iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(new Vector2(10, y)), "time", UnityEngine.Random.Range(8, 14), "oncomplete", "OnMoveEnd1", "onCompleteTarget", gameObject, "EaseType", "linear"));
            pos = transform.parent.TransformPoint(new Vector2(10, y));
        }
    }
    private void Update()
    {
        // While a tween runs, a target to the right gives a negative x scale; the magnitude is
        // taken from y.
        if (GetComponent<iTween>())
        {
            if (transform.position.x < pos.x)
            {
                transform.localScale = new Vector3(-transform.localScale.y, transform.localScale.y, 1);
            }
            else
            {
                transform.localScale = new Vector3(transform.localScale.y, transform.localScale.y, 1);
            }
        }
        if (state == 1)
        {
            // The bar's width is the remaining fraction of time_s. With time_s 20 it turns yellow
            // at 8 s and red at 14 s, and at 20 s Likai frees the slot.
            time = Mathf.Max(0, time + UnityEngine.Time.deltaTime);
            timeimg.transform.localScale = new Vector2(((time_s - time) / time_s), 1);
            if (time >= 0.7 * time_s)
            {
                timeimg.color = new Color(1, 0, 0, 1);
            }
            else if (time >= 0.4 * time_s)
            {
                timeimg.color = new Color(1, 1, 0, 1);
            }
            if (time >= time_s)
            {
                Likai();
                time = 0;
            }
        }
    }
    //到达目的地再走
    public void OnMoveEnd()
    {
        state = 1;
        anim.SetBool("Move", false);
        // Items with id above 8 need no wait. The slot's negative marker from Goumai becomes
        // positive and gets the item's xtime, the demand goes back to the pool, and OnMoveEnd1
        // removes the character in state 3.
        if (demand.vitem.id > 8)
        {
            state = 3;
            GameManager._instance.poslist[demand.vitem.index_booth].pos[xpos] = Mathf.Abs(GameManager._instance.poslist[demand.vitem.index_booth].pos[xpos]);
            GameManager._instance.poslist[demand.vitem.index_booth].time[xpos] = demand.vitem.xtime;
            dmlist.Remove(demand);
            LomList._instance.DemandPush(demand.gameObject);
            if (dmlist.Count > 0)
            {
                demand = dmlist[dmlist.Count - 1];
                demand.gameObject.SetActive(true);
            }
            else
            {
                demand = null;
            }
            OnMoveEnd1();
            return;
        }
        // Otherwise the customer waits in state 1 until Panduan sees the demand done or Update's
        // timer runs out; either path calls Likai.
        StartCoroutine("Panduan");
        timeimg.color = new Color(0, 1, 0, 1);
        dialog.gameObject.SetActive(true);
    }
    //到达右侧
    public void OnMoveEnd1()
    {
        StopAllCoroutines();
        Destor();
    }
    public void OnMoveEnd2()
    {
        // Idles in state 4, the state Move also uses for wandering.
        state = 4;
        anim.SetBool("Move", false);
    }
    //离开
    public void Likai()
    {
        // Ends Panduan, even when it is the caller, and any running Xunluo.
        StopAllCoroutines();
        state = 2;
        time = 0;
        // demand.v2 holds (booth, slot); writing 0 frees the slot, since Goumai and
        // CollisionEnter2D only claim entries equal to 0.
        gm.poslist[(int)demand.v2.x].pos[(int)demand.v2.y] = 0;
        anim.SetBool("Move", true);
        dmlist.Remove(demand);
        LomList._instance.DemandPush(demand.gameObject);
        if (dmlist.Count > 0)
        {
            demand = dmlist[dmlist.Count - 1];
            demand.gameObject.SetActive(true);
        }
        else
        {
            demand = null;
        }
        // While a tween is still running, Move is not called here and the state stays 2.
        if (!GetComponent<iTween>())
        {
            Move();
        }
    }
    void Move()
    {
        // Acts only in state 2. It hides the bubble and clears the bar, then on an even coin flip
        // either heads out in state 3 or starts wandering in state 4. Heading out goes to pos when
        // a demand remains, or else to the right edge at tu_cos's last child.
        if (state == 2)
        {
            dialog.gameObject.SetActive(false);
            timeimg.color = new Color(0, 1, 0, 0);
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                state = 3;
                if (demand != null)
                {
                    iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(pos), "speed", mm.rdlist[bmtype].renwuData[id].speed * Shezhi._in.gs_sd.value, "oncomplete", "OnMoveEnd", "onCompleteTarget", gameObject, "EaseType", "linear"));
                    pos = transform.parent.TransformPoint(pos);
                }
                else
                {
                    iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(new Vector2(TudiBuju._in.tu_cos.GetChild(TudiBuju._in.tu_cos.childCount - 1).position.x, 0.6f)), "speed", mm.rdlist[bmtype].renwuData[id].speed * Shezhi._in.gs_sd.value, "oncomplete", "OnMoveEnd1", "onCompleteTarget", gameObject, "EaseType", "linear"));
                    pos = transform.parent.TransformPoint(new Vector2(TudiBuju._in.tu_cos.GetChild(TudiBuju._in.tu_cos.childCount - 1).position.x, 0.6f));
                }
            }
            else
            {
                state = 4;
                StartCoroutine("Xunluo");
            }
        }
    }
    //清除购物队列
    public void DimClear()
    {
        // Returns every held demand to the pool hidden and empties the list.
        for (int i = 0; i < dmlist.Count; i++)
        {
            dmlist[i].gameObject.SetActive(false);
            LomList._instance.DemandPush(dmlist[i].gameObject);
        }
        dmlist.Clear();
    }
    public void DimAdd(Demand _dd)
    {
        // Only the newest demand stays active; the older one is hidden but kept in dmlist so Likai
        // can show it again.
        if (demand)
        {
            demand.gameObject.SetActive(false);
        }
        dmlist.Add(_dd);
        demand = _dd;
    }
    public void Destor()
    {
        DimClear();
        // A customer in state 3 goes to the dialog pool and stops receiving myAction; any other
        // state goes to the passer-by pool.
        if (state == 3)
        {
            LomList._instance.DialogPush(gameObject);
            GameManager._instance.myAction -= Show;
        }
        else
        {
            LomList._instance.GuokePush(gameObject);
        }
    }
    public void Show()
    {
        // Child sprites, bubble, bar and held demands are enabled only while BoothManager shows
        // this character's booth type, and disabled otherwise.
        if (BoothManager._in.type == bmtype)
        {
            SpriteRenderer[] sps = GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer sp in sps)
            {
                if (sp.GetComponent<SpriteRenderer>())
                {
                    sp.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            dialog.enabled = true;
            timeimg.enabled = true;
            for (int i = 0; i < dmlist.Count; i++)
            {
                dmlist[i].GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        else
        {
            SpriteRenderer[] sps = GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer sp in sps)
            {
                if (sp.GetComponent<SpriteRenderer>())
                {
                    sp.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            timeimg.enabled = false;
            dialog.enabled = false;
            for (int i = 0; i < dmlist.Count; i++)
            {
                dmlist[i].GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }
    //是否找到地方购物
    void CollisionEnter2D()
    {
        // A zero-length ray acts as a point test two units right of the character against layer.
        RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(2, 0, 0), Vector2.right, 0, layer);
        // The probe was over an item last call and is not now, so the item was just passed. A
        // random item id from Gailv1 is tried at that booth, and the first free slot is claimed by
        // writing 1.
        if (hit2D && !hit)
        {
            this.index = -1;
            int itemid = 0;
            Vector2 v2 = new Vector2(0, 0);
            int index_booth = hit2D.collider.gameObject.GetComponent<Vitem>().index_booth;
            itemid = gm.Gailv1(gm.tylist);
            //是
            if (gm.Panduan(index_booth, itemid, 0).Count > 0)
            {
                for (int i = 0; i < gm.poslist[index_booth].pos.Length; i++)
                {
                    if (gm.poslist[index_booth].pos[i] == 0)
                    {
                        gm.poslist[index_booth].pos[i] = 1;
                        this.index = index_booth;
                        v2 = new Vector2(index_booth, i);
                        break;
                    }
                }
            }
            // With a slot claimed, patience resets to 20 s, walking stops, a pooled demand is
            // attached to the bubble, and waiting starts through OnMoveEnd.
            if (this.index >= 0)
            {
                time_s = 20;
                time = 0;
                if (GetComponent<iTween>()) iTween.Stop(gameObject);
                GameObject _demand = LomList._instance.DemandPop();
                _demand.transform.SetParent(dialog.transform, false);
                _demand.GetComponent<Demand>().Initialize(itemid, v2, id, hit2D.collider.GetComponent<Vitem>());
                DimAdd(_demand.GetComponent<Demand>());
                OnMoveEnd();
            }
            hit2D = hit;
        }
        else if (hit.collider && (bool)hit2D != (bool)hit)
        {

            // A newly entered item is recorded unless it belongs to the current demand.
            if (demand)
            {
                if (hit.collider.gameObject.GetComponent<Vitem>() != demand.vitem)
                {
                    hit2D = hit;
                }
            }
            else
            {
                hit2D = hit;
            }
        }
    }
    //商品购买
    bool Goumai()
    {
        // Tries booths 0 to bc.Count - 1 with one random item id and takes the first free slot of
        // the first booth Panduan accepts; false means none was found.
        int index_booth = 0;
        int itemid = GameManager._instance.Gailv1(GameManager._instance.tylist);
        for (int i = 0; i < GameManager._instance.bm.boothlist[0].bc.Count; i++)
        {
            {
                List<int> _c = GameManager._instance.Panduan(i, itemid, 0);
                //是
                if (_c.Count > 0)
                {
                    for (int r = 0; r < GameManager._instance.poslist[i].pos.Length; r++)
                    {
                        if (GameManager._instance.poslist[i].pos[r] == 0)
                        {
                            // Walks to the x of the vitemcos child given by Panduan's first
                            // result, at height 0.6.
                            pos = new Vector2(LomList._instance.vitemcos.GetChild(_c[0]).position.x, 0.6f);
                            DimClear();
                            GameObject _demand = LomList._instance.DemandPop();
                            _demand.transform.SetParent(dialog.transform, false);
                            Demand _demand1 = _demand.GetComponent<Demand>();
                            _demand1.Initialize(itemid, new Vector2(i, r), id, LomList._instance.vitemcos.GetChild(_c[0]).GetComponent<Vitem>());
                            index_booth = i;
                            Star(index_booth, _c.Count > 0, _demand1);
                            // For example, id 4 marks the slot 5, or -5 when the item id is above
                            // 8; OnMoveEnd later makes it positive.
                            if (_demand1.vitem.id < 9)
                            {
                                GameManager._instance.poslist[i].pos[r] = id + 1;
                            }
                            else
                            {
                                GameManager._instance.poslist[i].pos[r] = -(id + 1);
                                xpos = r;
                            }
                            // Star does not change state, so it is set to 0 here while the walk is
                            // already under way.
                            state = 0;
                            StopCoroutine("Xunluo");
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    //巡逻
    IEnumerator Xunluo()
    {
        while (true)
        {
            // Every 2 to 5 seconds it first tries to buy. If that fails, a roll of 0 to 3 chooses:
            // 1 steps 5 units left, 2 steps 5 units right, 0 leaves like Move, and 3 stops.
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));
            if (!Goumai())
            {
                // 9 marks a rejected roll, so a step past the left or right tu_cos edge is rolled
                // again.
                int xl = 9;
                while (xl == 9)
                {
                    xl = UnityEngine.Random.Range(0, 4);
                    if (xl == 1)//向左
                    {
                        pos = transform.parent.TransformPoint(transform.position + Vector3.left * 5);
                        if (pos.x < TudiBuju._in.tu_cos.GetChild(0).position.x)
                        {
                            xl = 9;
                        }
                    }
                    else if (xl == 2)
                    {
                        pos = transform.parent.TransformPoint(transform.position + Vector3.right * 5);
                        if (pos.x > TudiBuju._in.tu_cos.GetChild(TudiBuju._in.tu_cos.childCount - 1).position.x)
                        {
                            xl = 9;
                        }
                    }
                }
                if (xl == 1)
                {
                    anim.SetBool("Move", true);
                    // Wander steps have no oncomplete, so the state stays 4 and the loop goes on.
                    iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(transform.position + Vector3.left * 5), "speed", mm.rdlist[bmtype].renwuData[id].speed * Shezhi._in.gs_sd.value, "EaseType", "linear"));
                    pos = transform.parent.TransformPoint(transform.position + Vector3.left * 5);
                }
                else if (xl == 2)
                {
                    anim.SetBool("Move", true);
                    iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(transform.position + Vector3.right * 5), "speed", mm.rdlist[bmtype].renwuData[id].speed * Shezhi._in.gs_sd.value, "EaseType", "linear"));
                    pos = transform.parent.TransformPoint(transform.position + Vector3.right * 5);
                }
                else if (xl == 0)
                {
                    state = 3;
                    if (demand != null)
                    {
                        iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(pos), "speed", mm.rdlist[bmtype].renwuData[id].speed * Shezhi._in.gs_sd.value, "oncomplete", "OnMoveEnd", "onCompleteTarget", gameObject, "EaseType", "linear"));
                        pos = transform.parent.TransformPoint(pos);
                    }
                    else
                    {
                        iTween.MoveTo(gameObject, iTween.Hash("position", transform.parent.TransformPoint(new Vector2(TudiBuju._in.tu_cos.GetChild(TudiBuju._in.tu_cos.childCount - 1).position.x, 0.6f)), "speed", mm.rdlist[bmtype].renwuData[id].speed * Shezhi._in.gs_sd.value, "oncomplete", "OnMoveEnd1", "onCompleteTarget", gameObject, "EaseType", "linear"));
                        pos = transform.parent.TransformPoint(new Vector2(TudiBuju._in.tu_cos.GetChild(TudiBuju._in.tu_cos.childCount - 1).position.x, 0.6f));
                    }
                }
                else
                {
                    iTween.Stop(gameObject);
                    anim.SetBool("Move", false);
                }
            }
        }
    }
    /// <summary>
    /// Every half second it checks the current demand and calls Likai once its state is true;
    /// Likai's StopAllCoroutines then ends this loop.
    /// </summary>
    IEnumerator Panduan()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (demand.state == true)
            {
                Likai();
            }
        }
    }
}
