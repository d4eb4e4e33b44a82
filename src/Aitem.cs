/*
 * A warehouse entry: Star fills its name, price and sprite (id 1 uses sprlist[0]), and Btn runs
 * the shared Cangku action before showing its own marker and storing its id there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Aitem : MonoBehaviour
{
    public int id;
    public int money;
    public Image img;
    public Text moenytxt;
    public Text nametxt;
    public Cangku ck;
    public GameObject state;
    public void Star(int _id,int _money,string _name)
    {
        id = _id;
        money = _money;
        nametxt.text = _name;
        moenytxt.text = money.ToString();
        img.sprite = SpriteItemManager._in.sprlist[_id-1];
    }
    public void Btn()
    {
        ck.myAction();
        state.SetActive(true);
        ck.id = id;
    }
    public void Yingcang()
    {
        state.SetActive(false);
    }
}
