/*
 * Drives one event card: Star stores the event type and its position in ShijianManager.sjlist,
 * Chakan opens the detail panel, and enabling the card starts a once-a-second countdown on that
 * sjlist entry. When the time falls below 0, the card removes the event's stock and the event,
 * re-indexes the rest and returns itself to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Sitem : MonoBehaviour {
    public Text txt_time;
    public Text txt_name;
    public int id;
    public int index;
    public void Star(int _id,int _index,string _name,string _time)
    {
        id = _id;
        index = _index;
        txt_time.text = _time;
        txt_name.text = _name;
    }
    public void Chakan()
    {
        ShijianManager._in.Intanse(this);
    }

    private void OnEnable()
    {
        StartCoroutine(Jinxing());
    }

    IEnumerator Jinxing()
    {

        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (ShijianManager._in.sjlist[index].money > 0)
            {
                Tiaozhan t = ShijianManager._in.sjlist[index];
                // The step is truncated to an int, so a time_speed of 2 and a slider value of 1.5
                // take 3 off each second.
                t.time -= (int)(UiManager._instance.time_speed*Shezhi._in.gs_sd.value);
                // Shows minutes and seconds without padding, so 125 shows 2:5 and 45 shows 0:45.
                txt_time.text = t.time / 60 > 0 ? (t.time / 60) + ":" + (t.time - t.time / 60 * 60) : "0:" + (t.time);

                ShijianManager._in.sjlist[index] = t;
                if (t.time < 0)
                {
                    if (id == 1||id==0)
                    {
                        for (int i = 0; i < ShijianManager._in.stolist.Count; i++)
                        {
                            if (ShijianManager._in.stolist[i].id == index)
                            {
                                // Stock goes first, while index still matches its stolist id.
                                ShijianManager._in.stolist.Remove(ShijianManager._in.stolist[i]);
                                // Open cells of a later entry follow it down; this merchant's own dialog closes.
                                for (int k = 0; k < ShijianManager._in.cos.childCount; k++)
                                {
                                    Item it = ShijianManager._in.cos.GetChild(k).GetComponent<Item>();
                                    if (it.storeindex == i) ShijianManager._in.Choose_false(); else if (it.storeindex > i) it.storeindex--;
                                }
                                break;
                            }
                        }
                    }
                    // Removes the event, then shifts later indexes before this card goes back to
                    // the pool. StopAllCoroutines ends this loop, and OnEnable starts a new one
                    // when the card is reused.
                    ShijianManager._in.sjlist.RemoveAt(index);
                    ShijianManager._in.SitemUpdateIndex(index);
                    LomList._instance.SitemPush(gameObject);
                    StopAllCoroutines();
                }
            }
        }
    }
}
