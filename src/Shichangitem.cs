/*
 * Fills one market-list row for an item: Star looks up the name and type through ItemTxtinfo,
 * shows two figures derived from ShichangManager's itemAdditionDic entry and a profit line built
 * from the type plus the saved per-item bonus, then cardimg picks the sprite from GameManager's
 * image list. Choose passes the row back to ShichangManager.StateShow.
 */
using UnityEngine;
using UnityEngine.UI;
using FfManager;
using System;
public class Shichangitem : MonoBehaviour
{
    public int id;
    public Image img;
    public Text txt_name;
    public Text txt_radio;
    /// <summary>
    /// 物品身价
    /// </summary>
    public Text txt_money;
    public Text txt_xuqiu;
    public void Star(int _id)
    {
        id = _id;
        txt_name.text = ItemTxtinfo._instance.GetItemInfoById(id).itemname;
        // Shows the value halved around 1 and rounded to two places: money 1.6 gives (0.6)/2+1 =
        // 1.3, and money 0.6 gives 0.8.
        txt_money.text =Math.Round( (ShichangManager._in.itemAdditionDic[id].money - 1) / 2 + 1,2).ToString();
        txt_xuqiu.text = Math.Round(ShichangManager._in.itemAdditionDic[id].money, 2).ToString();
        // Each type adds a base profit to itemradio[id - 1], so item id 1 reads slot 0; a type
        // outside 1–7 leaves txt_radio as it was.
        switch (ItemTxtinfo._instance.GetItemInfoById(id).itemtype)
        {
            case 1:
                txt_radio.text = "利润:" + (0.15f + SaveGame._instance.scm.itemradio[id - 1]);
                break;
            case 2:
                txt_radio.text = "利润:" + (0.20f + SaveGame._instance.scm.itemradio[id - 1]);
                break;
            case 3:
                txt_radio.text = "利润:" + (0.35f + SaveGame._instance.scm.itemradio[id - 1]);
                break;
            case 4:
                txt_radio.text = "利润:" + (0.40f + SaveGame._instance.scm.itemradio[id - 1]);
                break;
            case 5:
                txt_radio.text = "利润:" + (0.25f + SaveGame._instance.scm.itemradio[id - 1]);
                break;
            case 6:
                txt_radio.text = "利润:" + (0.30f + SaveGame._instance.scm.itemradio[id - 1]);
                break; 
            case 7:
                txt_radio.text = "利润:" + (0f + SaveGame._instance.scm.itemradio[id - 1]);
                break;
        }
        cardimg();
    }
    /// <summary>
    /// Id 0 hides the image and clears the sprite, and a negative id shows it at half alpha. The
    /// sprite comes from the first list entry whose id equals FfManager.FfManager.Abs(id), or from
    /// entry 0 if none matches.
    /// </summary>
    void cardimg()
    {
        if (id != 0)
        {
            if (id < 0)
            {
                img.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }
            else
            {
                img.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            img.enabled = true;
            for (int i = 0;i < GameManager._instance.itemimglist.Count;i++)
            {
                if (GameManager._instance.itemimglist[i].id == FfManager.FfManager.Abs(id))
                {
                    img.sprite = GameManager._instance.itemimglist[i].CardFaceArtwork;
                    return;
                }
            }
            img.sprite = GameManager._instance.itemimglist[0].CardFaceArtwork;
        }
        else
        {
            img.enabled = false;
            img.sprite =null;
        }
    }
    public void Choose()
    {
        ShichangManager._in.StateShow(this);
    }
}
