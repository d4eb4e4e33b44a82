/*
 * Keeps object pools for the scene's repeatedly spawned objects, one list per kind, so instances
 * are recycled instead of being destroyed and recreated. Each kind has a Push method and a Pop
 * method. Push deactivates a returned object and parks it under cos. Pop hands back the oldest
 * parked object, or instantiates the kind's prefab when its list is empty. Every list shares the
 * single cap maxCount, and objects pushed past it are destroyed. The static _instance is assigned
 * in Awake, and dialogs are pooled by dialog id, which DialogPop can draw at random from weighted
 * ranges.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LomList : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no check for an existing value, so if two LomList components exist,
    /// the one that awakes last is the one callers reach.
    /// </summary>
    public static LomList _instance;
    void Awake()
    {
        _instance = this;
    }
    /// <summary>
    /// Each pooled kind pairs a list of parked, inactive instances with the prefab to instantiate
    /// when that list is empty. Most kinds also have a Transform that their Pop parents the object
    /// to.
    /// </summary>
    public List<GameObject> boothbtnlist;
    public GameObject boothbtn;
    public List<GameObject> Itemlist;
    public GameObject Item;
    public List<GameObject> HItemlist;
    public GameObject HItem;
    public Transform Hitem_cos;
    public List<GameObject> demandlist;
    public GameObject Demand;
    /// <summary>
    /// Parked dialogs. Unlike the other lists, DialogPop searches this one by Dialog.id instead of
    /// taking the first entry.
    /// </summary>
    public List<GameObject> dialoglist;
    /// <summary>
    /// Parked objects that GuokePop creates from BackGroundManager's yun prefab. LomList holds no
    /// prefab of its own for this kind.
    /// </summary>
    public List<GameObject> Guokelist;
    /// <summary>
    /// Dialog prefabs indexed by dialog id: DialogPop instantiates Dialog[id], so every id it can
    /// produce must be a valid index here.
    /// </summary>
    public List<GameObject> Dialog;
    public Transform Dialogcos;
    public List<GameObject> boothitemlist;
    public GameObject boothitem;
    public List<GameObject> dianlist;
    public Transform Diancos;
    public GameObject dian;

    public List<GameObject> yritemlist;
    public GameObject yritem;
    public Transform yrcos;

    public List<GameObject> moneylist;
    public GameObject money;
    public Transform moneycos;

    public List<GameObject> factorylist;
    public GameObject factory;
    public Transform factorycos;

    public List<GameObject> citemlist;
    public GameObject citem;
    public Transform citemcos;

    public List<GameObject> sitemlist;
    public GameObject sitem;
    public Transform sitemcos;

    public List<GameObject> vitemlist;
    public GameObject vitem;
    public Transform vitemcos;

    public List<GameObject> tulist;
    public GameObject tu;
    public Transform tucos;
    /// <summary>
    /// Shared parking parent for every pushed object, whatever its kind.
    /// </summary>
    public Transform cos;

    /// <summary>
    /// Caps each list separately, not the total across lists. At 0, every push destroys its object.
    /// </summary>
    public int maxCount;

    /// <summary>
    /// Read only by DialogPop, which passes rwgllist[_type].pos to YonrenScManager to get the
    /// weighted dialog table.
    /// </summary>
    public MaijiaManager mm;

    /// <summary>
    /// Only active objects are pooled. An object already pushed is inactive, so pushing it again
    /// does nothing instead of adding a duplicate entry. Every Push below uses the same guard.
    /// </summary>
    public void ItemPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (Itemlist.Count >= maxCount)
            {
                // The pool is full, so the object is destroyed instead of parked, which keeps the
                // list at most maxCount long.
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                // worldPositionStays false keeps the object's local position, rotation and scale
                // unchanged under cos instead of preserving its world placement.
                go.transform.SetParent(cos, false);
                Itemlist.Add(go);
            }
        }
    }

    /// <summary>
    /// Takes index 0, so parked objects come back oldest first. A reused object stays parented
    /// under cos and a new one is created at the scene root, so the caller must reparent the
    /// result.
    /// </summary>
    public GameObject ItemPop()
    {
        if (Itemlist.Count > 0)
        {
            GameObject _order = Itemlist[0];
            _order.SetActive(true);
            Itemlist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(Item);
            _order.SetActive(true);
            return _order;
        }
    }

    /// <summary>
    /// Same pattern as ItemPush, on its own list and prefab.
    /// </summary>
    public void HItemPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (HItemlist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, false);
                HItemlist.Add(go);
            }
        }
    }

    /// <summary>
    /// Like ItemPop, this leaves parenting to the caller.
    /// </summary>
    public GameObject HItemPop()
    {
        if (HItemlist.Count > 0)
        {
            GameObject _order = HItemlist[0];
            _order.SetActive(true);
            HItemlist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(HItem);
            _order.SetActive(true);
            return _order;
        }
    }

    public void Boothbtn_Push(GameObject go)
    {
        if (go.activeSelf)
        {
            if (boothbtnlist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, false);
                boothbtnlist.Add(go);
            }
        }
    }

    /// <summary>
    /// Writes index into the Text on the button's first child, so the prefab must have a Text
    /// component there.
    /// </summary>
    public GameObject Boothbtn_Pop(int index)
    {
        if (boothbtnlist.Count > 0)
        {
            GameObject _order = boothbtnlist[0];
            _order.SetActive(true);
            _order.transform.GetChild(0).GetComponent<Text>().text = index.ToString();
            // Only the reuse branch moves the button to sibling position index within its current
            // parent; a fresh instance keeps its default order.
            _order.transform.SetSiblingIndex(index);
            boothbtnlist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(boothbtn);
            _order.transform.GetChild(0).GetComponent<Text>().text = index.ToString();
            _order.SetActive(true);
            return _order;
        }
    }

    public void DemandPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (demandlist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, false);
                demandlist.Add(go);
            }
        }
    }

    /// <summary>
    /// Also leaves parenting to the caller.
    /// </summary>
    public GameObject DemandPop()
    {
        if (demandlist.Count > 0)
        {
            GameObject _order = demandlist[0];
            demandlist.RemoveAt(0);
            _order.SetActive(true);
            // Moving a reused demand to the last sibling position puts it after its siblings in UI
            // draw order, so it appears on top of them.
            _order.transform.SetAsLastSibling();
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(Demand);
            _order.SetActive(true);
            return _order;
        }
    }

    public void DialogPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (dialoglist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                // Stops any iTween animation still running on the dialog so the animation does not
                // carry over when the dialog is popped again.
                iTween.Stop(go);
                go.transform.SetParent(cos, false);
                dialoglist.Add(go);
            }
        }
    }

    /// <summary>
    /// Returns a dialog parented to Dialogcos. When _id is left at -1, the id is drawn from the
    /// weighted table for _type; otherwise _id is used directly.
    /// </summary>
    public GameObject DialogPop(int _type,int _id=-1)
    {
        int _dialogId = -1;
        if (_id == -1)
        {
            List<Gai> gai = YonrenScManager._in.Gailv1(mm.rwgllist[_type].pos);
            // An int Random.Range excludes its upper bound, so the draw lies in 0 to the last
            // scope_max minus 1. Example: ranges [0,30] for id 2 and [31,100] for id 5 give a draw
            // in 0..99, and 45 maps to id 5. Bounds are inclusive on both ends, so the first range
            // wins at a shared edge, and a draw that no range covers is kept as the id itself.
            _dialogId = UnityEngine.Random.Range(0, gai[gai.Count - 1].scope_max);
            for (int i = 0; i < gai.Count; i++)
            {
                if (gai[i].scope_min <= _dialogId && gai[i].scope_max >= _dialogId)
                {
                    _dialogId = gai[i].id;
                    break;
                }
            }
        }
        else 
        {
            _dialogId = _id;
        }

        if (dialoglist.Count > 0)
        {
            for (int i = 0; i < dialoglist.Count; i++)
            {
                // Only a parked dialog with exactly the chosen id can be reused.
                if (dialoglist[i].GetComponent<Dialog>().id == _dialogId)
                {
                    if (!dialoglist[i].activeInHierarchy)
                    {
                        GameObject _order = dialoglist[i];
                        _order.SetActive(true);
                        _order.transform.SetParent(Dialogcos, false);
                        dialoglist.RemoveAt(i);
                        return _order;
                    }
                    else 
                    {
                        // A matching entry that is still active in the hierarchy is dropped from
                        // the pool without being returned. The i-- keeps the loop from skipping
                        // the element that shifts into slot i.
                        dialoglist.RemoveAt(i);
                        i--;
                    }
                }

            }
        }
        {
            // Reached when no reusable dialog with this id is parked. The id is stored on the new
            // Dialog component so a later pop can match it.
            GameObject _order = Instantiate(Dialog[_dialogId]);
            _order.GetComponent<Dialog>().id = _dialogId;
            _order.transform.SetParent(Dialogcos, false);
            _order.SetActive(true);
            return _order;
        }
    }

    public void GuokePush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (Guokelist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                iTween.Stop(go);
                go.transform.SetParent(cos, false);
                Guokelist.Add(go);
            }
        }
    }

    /// <summary>
    /// Both branches parent to BackGroundManager._in.yuncos, so BackGroundManager._in must be set
    /// before the first call.
    /// </summary>
    public GameObject GuokePop()
    {
        if (Guokelist.Count > 0)
        {
            GameObject _order = Guokelist[0];
            _order.SetActive(true);
            _order.transform.SetParent(BackGroundManager._in.yuncos, false);
            Guokelist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(BackGroundManager._in.yun);
            _order.transform.SetParent(BackGroundManager._in.yuncos, false);
            _order.SetActive(true);
            return _order;
        }
    }

    public void BoothitemPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (boothitemlist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                // Hides the BoothItem's chooseimg before parking so a reused booth item does not
                // come back still looking chosen.
                go.GetComponent<BoothItem>().chooseimg.SetActive(false);
                go.transform.SetParent(cos, false);
                go.SetActive(false);
                boothitemlist.Add(go);
            }
        }
    }

    public GameObject BoothitemPop()
    {
        if (boothitemlist.Count > 0)
        {
            GameObject _order = boothitemlist[0];
            _order.SetActive(true);
            boothitemlist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(boothitem);
            _order.SetActive(true);
            return _order;
        }
    }

    public void DianPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (dianlist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, false);
                dianlist.Add(go);
            }
        }
    }

    /// <summary>
    /// This Pop and each one after it parent the object to its own container in both branches, so
    /// the caller receives it already placed.
    /// </summary>
    public GameObject DianPop()
    {
        if (dianlist.Count > 0)
        {
            GameObject _order = dianlist[0];
            _order.SetActive(true);
            _order.transform.SetParent(Diancos, false);
            dianlist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(dian);
            _order.transform.SetParent(Diancos, false);
            _order.SetActive(true);
            return _order;
        }
    }

    public void YrPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (yritemlist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, false);
                yritemlist.Add(go);
            }
        }
    }

    public GameObject YrPop()
    {
        if (yritemlist.Count > 0)
        {
            GameObject _order = yritemlist[0];
            _order.SetActive(true);
            _order.transform.SetParent(yrcos, false);
            yritemlist.RemoveAt(0);
            return _order;
        }
        else
        {
            // A new instance is parented before activation, so its first enable happens under
            // yrcos.
            GameObject _order = Instantiate(yritem);
            _order.transform.SetParent(yrcos, false);
            _order.SetActive(true);
            return _order;
        }
    }

    public void MoneyPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (moneylist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, false);
                moneylist.Add(go);
            }
        }
    }

    public GameObject MoneyPop()
    {
        if (moneylist.Count > 0)
        {
            GameObject _order = moneylist[0];
            _order.SetActive(true);
            _order.transform.SetParent(moneycos, false);
            moneylist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(money);
            _order.transform.SetParent(moneycos, false);
            _order.SetActive(true);
            return _order;
        }
    }

    public void FactoryPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (factorylist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, false);
                factorylist.Add(go);
            }
        }
    }

    public GameObject FactoryPop()
    {
        if (factorylist.Count > 0)
        {
            GameObject _order = factorylist[0];
            _order.SetActive(true);
            _order.transform.SetParent(factorycos, false);
            factorylist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(factory);
            _order.transform.SetParent(factorycos, false);
            _order.SetActive(true);
            return _order;
        }
    }

    public void CitemPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (citemlist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, false);
                citemlist.Add(go);
            }
        }
    }

    public GameObject CitemPop()
    {
        if (citemlist.Count > 0)
        {
            GameObject _order = citemlist[0];
            _order.SetActive(true);
            _order.transform.SetParent(citemcos, false);
            citemlist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(citem);
            _order.transform.SetParent(citemcos, false);
            _order.SetActive(true);
            return _order;
        }
    }

    public void SitemPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (sitemlist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, false);
                sitemlist.Add(go);
            }
        }
    }

    public GameObject SitemPop()
    {
        if (sitemlist.Count > 0)
        {
            GameObject _order = sitemlist[0];
            _order.SetActive(true);
            _order.transform.SetParent(sitemcos, false);
            sitemlist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(sitem);
            _order.transform.SetParent(sitemcos, false);
            _order.SetActive(true);
            return _order;
        }
    }

    public void VitemPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (vitemlist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                // worldPositionStays true, used here and in TuPush, makes Unity recompute the
                // local transform so the object keeps its world position under cos. VitemPop then
                // reparents with false, carrying those recomputed local values into vitemcos.
                go.transform.SetParent(cos, true);
                vitemlist.Add(go);
            }
        }
    }

    public GameObject VitemPop()
    {
        if (vitemlist.Count > 0)
        {
            GameObject _order = vitemlist[0];
            _order.SetActive(true);
            _order.transform.SetParent(vitemcos, false);
            vitemlist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(vitem);
            _order.transform.SetParent(vitemcos, false);
            _order.SetActive(true);
            return _order;
        }
    }

    public void TuPush(GameObject go)
    {
        if (go.activeSelf)
        {
            if (tulist.Count >= maxCount)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
                go.transform.SetParent(cos, true);
                tulist.Add(go);
            }
        }
    }

    /// <summary>
    /// Pops the oldest parked object from tulist into tucos, or instantiates tu there when the list
    /// is empty.
    /// </summary>
    public GameObject TuPop()
    {
        if (tulist.Count > 0)
        {
            GameObject _order = tulist[0];
            _order.SetActive(true);
            _order.transform.SetParent(tucos, false);
            tulist.RemoveAt(0);
            return _order;
        }
        else
        {
            GameObject _order = Instantiate(tu);
            _order.transform.SetParent(tucos, false);
            _order.SetActive(true);
            return _order;
        }
    }

}
