/*
 * Keeps the slot contents of every booth and draws the selected one. boothlist is indexed by type,
 * each bc entry being one booth whose ItemMoney array holds its slots, and Boothindex selects the
 * booth on show. Chongzhi resizes those arrays to match the owned booths listed in BoothShichang.
 * BoothCreat copies the chosen booth's slots into pooled Item views and rebuilds the numbered
 * switch buttons. Shuaxin tidies multi-cell items, where a positive id marks the head cell and its
 * negative marks each extra cell, before redrawing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;
public class BoothManager : MonoBehaviour
{
    public static BoothManager _in;

    /// <summary>
    /// Indexed by type; each bc entry is one booth and its array length is the booth's slot count.
    /// </summary>
    public List<A> boothlist;
    public Transform booth_cos;
    public Transform boothbtn_cos;
    /// <summary>
    /// Zero-based index of the booth on show within boothlist[type].bc; BoothCreat sets it from a
    /// 1-based booth number.
    /// </summary>
    public int Boothindex = 0;

    /// <summary>
    /// Selects the boothlist entry and filters Myboothlist; BoothItem.Setid also reads it for
    /// prices.
    /// </summary>
    public int type = 0;

    public Text txt_boothName;
    public Text posnameTxt;
    public Text txt_kenum;
    public Text txt_pos;


    public GameManager gm;
    public UiManager um;
    public BoothShichang bs;
    public Goumai_Panel gp;
    private Items iteminfo;
    void Awake()
    {
        _in = this;
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
       
    }
    public void Star()
    {
        NetworkTime._instance.Star();
        // Draws the current booth of the current type, then hides the panel again.
        BoothCreat(0, type);
        gm.Guoke(true);
        gameObject.SetActive(false);
        InvokeRepeating("Boothposnum",1,1);
    }
    /// <summary>
    /// Cells an item takes up; unknown ids give 0, so they never count as multi-cell heads in
    /// Shuaxin1.
    /// </summary>
    int SetVolume(int _id)
    {
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(_id);
        if (iteminfo == null)
        {
            return 0;
        }
        return iteminfo.volume;
    }
    public void Chongzhi()
    {
        // One wanted slot count per owned booth of this type that is not in state 3, six slots per
        // size id.
        List<int> bdvt = new List<int>();
        List<int> unmatched = new List<int>();
        for (int i = 0; i < bs.Myboothlist.Count; i++)
        {
            if(bs.Myboothlist[i].type == type && bs.Myboothlist[i].state != 3)
                bdvt.Add(6 * bs.Myboothlist[i].id);
        }
        // If the booth count changed, every booth is rebuilt with empty slots and its contents are
        // dropped.
        if (bdvt.Count != boothlist[type].bc.Count)
        {
            boothlist[type].bc.Clear();
            for (int i = 0; i < bdvt.Count; i++)
            {
                boothlist[type].bc.Add(new BoothClass
                {
                    Boothindex = new ItemMoney[bdvt[i]]
                });
            }
        }
        else
        {
            // Otherwise each booth whose size is still wanted keeps its contents and takes that
            // size off the list; the rest are recorded as unmatched.
            for (int i = 0; i < boothlist[type].bc.Count; i++)
            {
                if (bdvt.Contains(boothlist[type].bc[i].Boothindex.Length))
                {
                    bdvt.Remove(boothlist[type].bc[i].Boothindex.Length);
                }
                else
                {
                    unmatched.Add(i);
                }
            }
            if (unmatched.Count != 0)
            {
                // Unmatched booths get the leftover sizes in order, e.g. sizes 6 and 12 against
                // wanted 6 and 18 rebuild the 12-slot booth as an empty 18-slot one.
                BoothClass bb = boothlist[type].bc[unmatched[0]];
                for (int i = 0; i < unmatched.Count; i++)
                {
                    bb = boothlist[type].bc[unmatched[i]];
                    boothlist[type].bc[unmatched[i]] = new BoothClass
                    {
                        Boothindex = new ItemMoney[bdvt[i]]
                    };
                }
            }
        }
        
    }
    public void Shuaxin()
    {
        if (boothlist[type].bc.Count > 0)
        {
            // Falls back to the first booth when the index no longer fits after a resize.
            if (boothlist[type].bc.Count <= Boothindex)
            {
                Boothindex = 0;
            }
            List<A> copy = new List<A>();
            // Deep copies boothlist through a binary serialize round trip, so the scans can zero
            // markers in the copy while changes go to the real list.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = 
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, boothlist);
                ms.Position = 0;
                copy = (List<A>)bf.Deserialize(ms);
            }
            Shuaxin1(copy);
            Shuaxin2(copy);
            // Redraws the same booth, since BoothCreat subtracts one from the number.
            BoothCreat(Boothindex + 1, type);

        }
    }
    /// <summary>
    /// Works on the copy as Shuaxin1 left it, with paired head and extra cells already zeroed; each
    /// remaining negative cell is kept only if some copy cell still holds the positive id with the
    /// same num, otherwise its real slot is emptied.
    /// </summary>
    public void Shuaxin2(List<A> list)
    {
        int itid = 0;
        int itnum = 0;
        int n = 0;
        while (n != list[type].bc[Boothindex].Boothindex.Length)
        {
            itid = 0;
            itnum = 0;
            bool orphan = true;
            int markIndex = -1;
            for (int i = n; i < list[type].bc[Boothindex].Boothindex.Length; i++)
            {
                // n moves past each scanned cell, so the while loop ends once a pass finds no more
                // negative cells.
                n = i + 1;
                if (list[type].bc[Boothindex].Boothindex[i].itemid < 0)
                {
                    itid = list[type].bc[Boothindex].Boothindex[i].itemid;
                    itnum = list[type].bc[Boothindex].Boothindex[i].num;
                    markIndex = i;
                    list[type].bc[Boothindex].Boothindex[i].itemid = 0;
                    break;
                }
            }
            if (itid != 0)
            {
                for (int i = 0; i < list[type].bc[Boothindex].Boothindex.Length; i++)
                {
                    if (list[type].bc[Boothindex].Boothindex[i].itemid == -itid && list[type].bc[Boothindex].Boothindex[i].num == itnum)
                    {
                        orphan = false;
                        break;
                    }
                }
                if (orphan)
                {
                    boothlist[type].bc[Boothindex].Boothindex[markIndex].num = 0;
                    boothlist[type].bc[Boothindex].Boothindex[markIndex].itemid = 0;
                    boothlist[type].bc[Boothindex].Boothindex[markIndex].money = 0;
                    boothlist[type].bc[Boothindex].Boothindex[markIndex].gudong = "";
                }
            }
        }
    }
    /// <summary>
    /// For each head cell, a positive id whose volume is above 1, claims volume-1 cells holding its
    /// negative id and copies the head's num to those real slots. Claimed cells are zeroed in the
    /// copy so no later head takes them again. Example: a volume-3 head at slot 0 with num 40 sets
    /// num 40 on the first two -id cells.
    /// </summary>
    public void Shuaxin1(List<A> list)
    {
        int itid = 0;
        int n = 0;
        while (n != list[type].bc[Boothindex].Boothindex.Length)
        {
            itid = 0;
            int headIndex = -1;
            for (int i = n; i < list[type].bc[Boothindex].Boothindex.Length; i++)
            {
                n = i + 1;
                if (list[type].bc[Boothindex].Boothindex[i].itemid >0 && SetVolume(list[type].bc[Boothindex].Boothindex[i].itemid) > 1)
                {
                    itid = list[type].bc[Boothindex].Boothindex[i].itemid;
                    ItemMoney tmpe = list[type].bc[Boothindex].Boothindex[i];
                    headIndex = i;
                    // The head is zeroed in the copy so later passes and Shuaxin2 skip it.
                    list[type].bc[Boothindex].Boothindex[i].itemid = 0;
                    break;
                }
            }
            if (itid != 0)
            {
                for (int i = 0; i < SetVolume(itid) - 1; i++)
                {
                    for (int j = 0; j < list[type].bc[Boothindex].Boothindex.Length; j++)
                    {
                        if (list[type].bc[Boothindex].Boothindex[j].itemid == -itid)
                        {
                            list[type].bc[Boothindex].Boothindex[j].itemid = 0; 
                            boothlist[type].bc[Boothindex].Boothindex[j].num = boothlist[type].bc[Boothindex].Boothindex[headIndex].num;
                            break; 
                        }
                    }
                }
            }
        }

    }
    /// <summary>
    /// Hands every child view, shown or hidden, to Goumai_Panel.BoothXiehuo.
    /// </summary>
    public void XieHuo()
    {
        for (int i = 0; i < booth_cos.childCount; i++)
        {
            gp.BoothXiehuo(booth_cos.GetChild(i).GetComponent<Item>());
        }
    }
    /// <summary>
    /// 换到下一个摊位或者上一个摊位
    /// </summary>
    public void Booth_zhihuan()
    {
        // The clicked button's first child label is read as a 1-based booth number, so label 2
        // shows Boothindex 1; non-numeric text makes int.Parse throw.
        Text btnTxt = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.GetChild(0).GetComponent<Text>();
        BoothCreat(int.Parse(btnTxt.text), type);
        Shuaxin();
    }
    public void Boothposnum()
    {
        
    }
    //展示摊位物质
    public void BoothCreat(int boothNo = 0,int ty = 0)
    {
        // boothNo 0 keeps the current index; any other boothNo selects index boothNo-1.
        if (boothNo != 0)
        {
            Boothindex = boothNo - 1;
        }
        // FirstOrDefault gives 0 when no vitemlist entry has this index, leaving the title as it
        // was; Single then throws if more than one entry shares it.
        if(TudiBuju._in.vitemlist.Where(c=>c.index== Boothindex).Select(c=>c.id).FirstOrDefault() != 0)
        {
            switch (TudiBuju._in.vitemlist.Where(c => c.index == Boothindex).Select(c => c.id).Single())
            {
                // Titles carry the 1-based number, e.g. index 0 with id 3 gives 蔬菜摊位1.
                case 1:
                    txt_boothName.text = "通用摊位" + (Boothindex + 1);
                    break;
                case 2:
                    txt_boothName.text = "日常用品摊位" + (Boothindex + 1);
                    break;
                case 3:
                    txt_boothName.text = "蔬菜摊位" + (Boothindex + 1);
                    break;
                case 4:
                    txt_boothName.text = "书籍摊位" + (Boothindex + 1);
                    break;
                case 5:
                    txt_boothName.text = "玩具摊位" + (Boothindex + 1);
                    break;
                case 6:
                    txt_boothName.text = "电器摊位" + (Boothindex + 1);
                    break;
                case 7:
                    txt_boothName.text = "奢侈品摊位" + (Boothindex + 1);
                    break;
                case 8:
                    txt_boothName.text = "古董摊位" + (Boothindex + 1);
                    break;
            }
            
        }
        // The new type is stored before the bounds check below, which reads it.
        type = ty;
        if (boothlist[type].bc.Count> 0 && Boothindex < boothlist[type].bc.Count)
        {
            // Existing views are reused: the first slot-count children are shown and filled with
            // third argument 2 and their index, and the rest are hidden.
            for (int i = 0; i < booth_cos.childCount; i++)
            {
                if (i < boothlist[type].bc[Boothindex].Boothindex.Length)
                {
                    booth_cos.GetChild(i).gameObject.SetActive(true);
                    booth_cos.GetChild(i).GetComponent<Item>().Initialize(boothlist[type].bc[Boothindex].Boothindex[i].itemid, boothlist[type].bc[Boothindex].Boothindex[i].gudong, 2,i);
                    booth_cos.GetChild(i).GetComponent<Item>().Dingjia(boothlist[type].bc[Boothindex].Boothindex[i].num);
                    
                }
                else
                {
                    booth_cos.GetChild(i).gameObject.SetActive(false);
                }
            }
            // The pool supplies views only when the booth has more slots than there are children,
            // e.g. 6 children and 12 slots pop 6.
            for (int i = booth_cos.childCount; i <boothlist[type].bc[Boothindex].Boothindex.Length; i++)
            {
                GameObject go = LomList._instance.ItemPop();
                go.transform.SetParent(booth_cos, false);
                go.GetComponent<Item>().Initialize(boothlist[type].bc[Boothindex].Boothindex[i].itemid, boothlist[type].bc[Boothindex].Boothindex[i].gudong, 2, i);
                go.GetComponent<Item>().Dingjia(boothlist[type].bc[Boothindex].Boothindex[i].num);
                
            }
        }
        else
        {
            // With no booths, or an index past the end, every view is hidden.
            for (int i = 0; i < booth_cos.childCount; i++)
            {
                booth_cos.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (booth_cos.childCount == 0 && Boothindex == 0 && boothlist[type].bc.Count> 0)
        {
            for (int i = 0; i < boothlist[type].bc[Boothindex].Boothindex.Length; i++)
            {
                GameObject go = LomList._instance.ItemPop();
                go.transform.SetParent(booth_cos, false);
                go.GetComponent<Item>().Initialize(boothlist[type].bc[Boothindex].Boothindex[i].itemid, boothlist[type].bc[Boothindex].Boothindex[i].gudong, 2, i);
                go.GetComponent<Item>().Dingjia(boothlist[type].bc[Boothindex].Boothindex[i].num);
            }
        }
        // Switch buttons go back to the pool, and one is popped per booth of this type in state 1
        // or 2, numbered from 1; states 1, 3, 2 give buttons 1 and 2.
        for(int i = boothbtn_cos.childCount-1; i >= 0; i--)
        {
            LomList._instance.Boothbtn_Push(boothbtn_cos.GetChild(i).gameObject);
        }
        int indexop = 0;
        for (int i = 0; i < bs.Myboothlist.Count; i++)
        {
            if (bs.Myboothlist[i].state == 1 || bs.Myboothlist[i].state == 2)
            {
                if (bs.Myboothlist[i].type == type)
                {
                    indexop++;
                    LomList._instance.Boothbtn_Pop(indexop).transform.SetParent(boothbtn_cos, false);
                }
            }
        }
    }
    public void Boothweizhi()
    {
      
    }
    public void OnPointerEnter()
    {
        if (booth_cos.childCount > 0)
        {
            // Points ItemIcon at the first view only while it is active, otherwise clears it.
            ItemIcon._instance.item = booth_cos.GetChild(0).gameObject.activeInHierarchy == true? booth_cos.GetChild(0).GetComponent<Item>() :null;
        }
    }
    public void OnPointerExit()
    {
        ItemIcon._instance.item = null;
    }
}
