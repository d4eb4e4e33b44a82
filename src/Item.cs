/*
 * Represents one item slot in the shop, bag or storage UI: it looks up the item's static data by
 * id, derives its prices, shows its image and count, and turns pointer and drag events into
 * trades. Setid fills stats from ItemTxtinfo and market modifiers, cardimg picks the sprite, and
 * Dingjia and Numadd keep the label and the stored stock entry in step. Drags go through the
 * shared ItemIcon singleton: OnBeginDrag fills it, OnPointerEnter and OnPointerExit record which
 * Item is under the pointer, and OnEndDrag reads that target to open Goumai_Panel in a given mode
 * or to swap bag slots.
 */
using UnityEngine;
using UnityEngine.UI;
using FfManager;

public class Item : MonoBehaviour
{
    public int id;//类型
    public int index;//下标
    public int itemtype;//物品种类
    public int volume;//体积
    public string itemname;
    public string itembase;
    public float pifa_money;//批发价
    public float shichang_money;//市场价
    public float dingjia_money;//订价
    public float gailv;
    public int lanxing;
    /// <summary>
    /// Grade label; when it is empty, Setid treats the item as ungraded and may roll a grade for
    /// itemtype 7.
    /// </summary>
    public string gudong; //鉴定是否是假货

    public Image img;
    public Text moneytxt;
    public int num;//数量

    public GameManager gm;
    public BoothManager bm;
    public BagManager bg;
    public int itempar;//物品的位置   店内0背包1, 储存2
    private Items iteminfo;
    /// <summary>
    /// storeindex selects a list in SaveGame stm.storelist (or ShijianManager stolist) and
    /// storeindex1 the entry inside it; -1 after Initialize means the slot is not linked to a
    /// stored entry.
    /// </summary>
    public int storeindex;//店内储存时
    public int storeindex1;//店内储存时


    //当物品创建时为其赋值
    private void OnEnable()
    {
        // Recomputes stats from whatever id is already set; Initialize repeats this after changing
        // id.
        Setid();
    }
    //设置更改id属性的函数
    public void Initialize(int number, string _gd, int par = -1, int ind = -1)//number是id
    {
        // Reset before the lookup so a reused slot keeps no old store link or name; if Setid finds
        // no data, itemname stays empty.
        storeindex = -1;
        itemname = "";
        gudong = _gd;
        id = number;
        // par and ind are applied only when given, otherwise the slot keeps its current location
        // and index.
        if (par >= 0)
        {
            itempar = par;
        }
        if (ind != -1)
        {
            index = ind;
        }
        Setid();
        cardimg();
        // Dingjia with no argument zeroes dingjia_money, and for shop or storage slots also sets
        // num to 0 and shows 0.
        Dingjia();
    }
    public void SetValue(ItemMoney _entry,int _storeindex)
    {
        storeindex = _storeindex;
        num = _entry.num;
        pifa_money = _entry.money;
        moneytxt.text = num.ToString();
        // FindIndex matches by Equals, so with two equal entries the first one is linked; if none
        // matches, storeindex1 becomes -1.
        storeindex1 = SaveGame._instance.stm.storelist[storeindex].FindIndex(c => c.Equals(_entry));
    }
    public void Numadd(int _num)
    {
        ItemMoney entry;
        // Items parented under ShijianManager._in.cos edit the stolist stock; all others edit the
        // saved store list. The entry is read, changed and written back into its list, then
        // Dingjia shows the new count.
        if (transform.parent != ShijianManager._in.cos)
        {
            entry = SaveGame._instance.stm.storelist[storeindex][storeindex1];
            entry.num += _num;
            SaveGame._instance.stm.storelist[storeindex][storeindex1] = entry;
            Dingjia(entry.num);
        }
        else
        {
            var eventEntry = ShijianManager._in.stolist[storeindex].itemmoney[storeindex1];
            eventEntry.num += _num;
            ShijianManager._in.stolist[storeindex].itemmoney[storeindex1] = eventEntry;
            Dingjia(eventEntry.num);
        }
    }
    public void Numadd1(int _num)
    {
        // Same as the store branch of Numadd, but it ignores the parent and always edits the saved
        // store list.
        ItemMoney entry = SaveGame._instance.stm.storelist[storeindex][storeindex1];
        entry.num += _num;
        SaveGame._instance.stm.storelist[storeindex][storeindex1] = entry;
        Dingjia(entry.num);
    }
    public void Dingjia(float mon = 0)
    {
        // The value serves both as a price and, for shop (0) and storage (2) slots, as the count:
        // Dingjia(3.456f) sets num to 3 and the label to 3.46. Bag slots keep their num and label.
        dingjia_money = mon;
        if(itempar == 2 || itempar == 0)
        {
            num = (int)mon;
            moneytxt.text = (System.Math.Round(dingjia_money, 2).ToString());
        }
    }
    private void Setid()//根据id查询物品信息并将信息赋值给对应的变量
    {
        #region 本地查物品信息
        iteminfo = ItemTxtinfo._instance.GetItemInfoById(id);
        // For an unknown id, every derived field keeps its previous value.
        if (iteminfo == null)
        {
            return;
        }
        itemtype = iteminfo.itemtype;
        itembase = iteminfo.itembase;
        // Halves a market multiplier's distance from 1: money 1.4 gives sz 1.2, money 0.6 gives
        // 0.8; ids without an entry use 1.
        float sz = ShichangManager._in.itemAdditionDic.ContainsKey(id) ? (ShichangManager._in.itemAdditionDic[id].money - 1) / 2 + 1 : 1;
        pifa_money = (float)System.Math.Round(iteminfo.pifa_money * sz,2);
        float gd = 0; //如果是古董  鉴定为空的情况, 自动随机生成鉴定
        if (gudong == "")
        {
            // Types 1 to 6 get a fixed bonus and leave gudong empty, so the same bonus is rebuilt
            // on every lookup; only type 7 rolls and stores a grade label.
            switch (itemtype)
            {
                case (1): gd = 0.15f; break;
                case (2): gd = 0.2f; break;
                case (3): gd = 0.35f; break;
                case (4): gd = 0.4f; break;
                case (5): gd = 0.25f; break;
                case (6): gd = 0.3f; break;
                case (7):
                    // Integer Random.Range excludes its top, so this rolls 0 to 8 and 6 rolls in 9
                    // mark the item fake. The rest roll 0 to 15: 0-5 (6/16), 6-9 (4/16), 10-12
                    // (3/16), 13-14 (2/16), and 15 (1/16) gives +6.
                    gd = Random.Range(0, 9);
                    if (gd < 6) { gd = -0.8f; gudong = "(假)"; break; }
                    gd = Random.Range(0, 16);
                    if (gd < 6) { gd = -0.3f; gudong = "(碎片)"; break; }
                    if (gd >= 6 && gd < 10) { gd = 0.5f; gudong = "(残缺)"; break; }
                    if (gd >= 10 && gd < 13) { gd = 1.5f; gudong = "(瑕疵)"; break; }
                    if (gd >= 13 && gd < 15) { gd = 3f; gudong = "(姣好)"; break; }
                    if (gd == 15) { gd = 6f; gudong = "(完美)"; break; }
                    break;
                default: break;
            }
        }
        else
        {
            // A grade that is already set maps to the same bonuses the roll gives, so the same item
            // prices the same once reloaded.
            switch (gudong)
            {
                case ("(假)"): gd = -0.8f; break;
                case ("(碎片)"): gd = -0.3f; break;
                case ("(残缺)"): gd = 0.5f; break;
                case ("(瑕疵)"): gd = 1.5f; break;
                case ("(姣好)"): gd = 3f; break;
                case ("(完美)"): gd = 6f; break;
                // A non-empty label not listed here leaves gd at 0, even for types 1 to 6.
                default: break;
            }
        }
        itemname = iteminfo.itemname;
        // Example: pifa_money 10, type 3 (gd 0.35) and itemradio 0.05 give 10 × 1.4 = 14.
        // itemradio is indexed by id - 1.
        shichang_money = (float)System.Math.Round(pifa_money * (1 + (gd + SaveGame._instance.scm.itemradio[id - 1])),2);
        volume = iteminfo.volume;
        gailv = gm.Xuqiulv(id);
        lanxing = iteminfo.lanxing;
        #endregion
    }
    //图片变化
    private void cardimg()
    {
        // Id 0 is an empty slot: the image is hidden and its sprite cleared. Negative ids draw at
        // half alpha with the sprite found for FfManager.Abs(id).
        if (id != 0)
        {
            if (id < 0)
            {
                img.color = new Color(1, 1, 1, 0.5f);
            }
            else
            {
                img.color = new Color(1, 1, 1, 1);
            }
            img.enabled = true;
            for (int i = 0; i < gm.itemimglist.Count; i++)
            {
                if (gm.itemimglist[i].id == FfManager.FfManager.Abs(id))
                {
                    img.sprite = gm.itemimglist[i].CardFaceArtwork;
                    break;
                }
                // If no entry matches, the first sprite in itemimglist is used; an empty list
                // leaves the sprite unchanged.
                if (i == gm.itemimglist.Count - 1)
                {
                    img.sprite = gm.itemimglist[0].CardFaceArtwork;
                }
            }
        }
        else
        {
            img.enabled = false;
            img.sprite = null;
        }
    }
    //点击
    public void BtnDown()
    {
        // Clicks open the panel, in mode 6, only for items under ShijianManager._in.cos.
        if (transform.parent == ShijianManager._in.cos)
        {
            Goumai_Panel._instance.Show(this,6);
        }
    }
    /// <summary>
    /// 拖拽
    /// </summary>
    public void OnBeginDrag()
    {
        // Empty (0) and negative slots cannot be dragged.
        if (id > 0)
        {
            ItemIcon._instance.Initialize(id, num, gudong, itempar, volume, transform.position);
        }
    }
    public void OnDrag()
    {
        ItemIcon._instance.Move();
    }
    #region ChatGPT
    //鼠标移入移除调用
    public void OnPointerEnter()
    {
        // 当鼠标指向物品时，更新物品信息面板的内容为当前物品的信息，实现实时更新
        if (id > 0) {
            Item_xinxi._instance.Show(this);
        }
        // While a drag is live, this item becomes the drop target, and the previous target is kept
        // in item_bf so OnPointerExit can restore it.
        if (ItemIcon._instance.gameObject.activeInHierarchy)
        {
            ItemIcon._instance.item_bf = ItemIcon._instance.item;
            ItemIcon._instance.item = this;
           
        }
    }
    public void OnPointerExit()
    {
        Item_xinxi._instance.gameObject.SetActive(false);
        // Restores only if this item is still the target, so leaving an item that a newer enter
        // already replaced changes nothing.
        if (ItemIcon._instance.gameObject.activeInHierarchy && ItemIcon._instance.item == this)
        {
            ItemIcon._instance.item = ItemIcon._instance.item_bf;
        }
    }
    //拖拽结束
    public void OnEndDrag()
    {
        Item_xinxi._instance.gameObject.SetActive(false);
        if (ItemIcon._instance.item != null && id>0)//被拖着的物块是否碰到了触发碰撞的物品，如果有说明进行交易
        {
            // itempar is the dragged item's location and ItemIcon.item the drop target; pairs not
            // listed do nothing, and the icon is hidden either way, which clears its targets
            // through ItemIcon.OnDisable.
            switch (itempar)
            {
                case (0)://如果在店内
                    if (ItemIcon._instance.item.itempar == 1)//如果背包和店内之间拖动，进行买卖
                    {
                        Goumai_Panel._instance.Show(this,0);
                    }
                    break;
                case (1)://在背包
                    if (ItemIcon._instance.item.itempar == 2 && ItemIcon._instance.item.id >= 0) //背包往储藏柜里拖动
                    {
                        Goumai_Panel._instance.Show(this,2);
                    }
                    else if (ItemIcon._instance.item.itempar == 1) //背包之间拖动，调换位置
                    {
                        // Swap: the target slot takes this item's id, gudong and count, and this
                        // slot takes the target's id, gudong and saved count; BoothCreat then
                        // rebuilds the bag view.
                        int num = bg.baglist[ItemIcon._instance.item.index].num;
                        bg.baglist[ItemIcon._instance.item.index] = bg.baglist[ItemIcon._instance.item.index].SetValue(id,gudong,bg.baglist[index].num);
                        bg.baglist[index] = bg.baglist[index].SetValue(ItemIcon._instance.item.id,ItemIcon._instance.item.gudong,num);
                        bg.BoothCreat();
                    }
                    else if(ItemIcon._instance.item.itempar == 0)//店外往背包里拖动
                    {
                        Goumai_Panel._instance.Show(this,1);
                    }
                    break;
                case (2):  //储藏柜
                    if (ItemIcon._instance.item.itempar == 1)  //储藏柜往包里拖动
                    {
                        Goumai_Panel._instance.Show(this,3);
                    }
                    break; 
                default: break;
            }
            ItemIcon._instance.gameObject.SetActive(false);
        }
        else
        {
            ItemIcon._instance.gameObject.SetActive(false);
        }
    }
    #endregion
}
