/*
 * Represents one travel option between places. Show derives trip minutes from distance and speed,
 * sets the fare for id 1, and updates the lock overlay from GameManager's vehicle flags. Choose
 * asks to unlock a locked vehicle or offers a plane ticket. Choose1 checks the hour and fare, then
 * hooks Yanchi onto the loading screen. Yanchi marks the move and hands this item to UiManager,
 * whose Chuxing advances the clock.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleItem : MonoBehaviour
{
    public int id;
    public bool unlock;

    public float speed;
    public float time;
    public float money;


    public Text timetxt;
    public Text moneytxt;

    public GameObject suo;

    public int type;

    public BoothManager bm;
    public UiManager um;
    public void Show(float pos,int ty)
    {
        // Example: pos 10 at speed 20 gives (int)(0.5 * 60) = 30 minutes. For id 1 the fare is
        // (int)(8 + 9 * 2.5) = 30.
        time =(int)(pos / speed * 60f);

        timetxt.text = time.ToString() + "分";

        if (id == 1)
        {
            money = (int)(8 + (pos - 1) * 2.5);

            moneytxt.text ="$"+ money.ToString();
        }
        
        type = ty;
        Loc();
    }
    public void Loc()
    {
        // GameManager.vehicle is indexed by this item's id.
        if (!GameManager._instance.vehicle[id])
        {
            suo.SetActive(true);
        }
        else
        {
            suo.SetActive(false);
        }
    }

    public void Choose()
    {
        if (!GameManager._instance.vehicle[id])
        {
            switch (id)
            {
                case 3:
                    ChooseManager._instance.Show("是否解锁自行车，这将花费$" + money, 0, this, "信息");

                    break;
                case 4:
                    ChooseManager._instance.Show("是否解锁电瓶车，这将花费$" + money, 0, this, "信息");

                    break;
                case 5:
                    ChooseManager._instance.Show("是否解锁轿车，这将花费$" + money, 0, this, "信息");

                    break;
            }
           
        }
        else
        {
            if (GameManager._instance.chepiao > 0)
            {
                ChooseManager._instance.Show("是否使用1秒速到飞机票?", 1, this, "信息");
            }
            else
            {
                Choose1(false);
            }
        }
        
    }
    /// <summary>
    /// ticket true (a plane ticket) skips the lateness check. Otherwise the trip is refused if arrival,
    /// with minutes of 50 or more rounded up to the next hour, would reach 22:00.
    /// </summary>
    public void Choose1(bool ticket=false)
    {
        int h = um.hours + (int)time / 60;
        // Example: 20:40 with a 75-minute trip gives h 21, and 40 + 15 = 55 adds 1, so the total
        // of 22 refuses the trip.
        int m = um.minutes + time % 60 >= 50 ? 1 : 0;

        if (h + m< 22 || ticket)
        {
            SoundManager._in.Play("点击");
            // Only ids 0 and 1 charge the fare. A failed charge stops the trip before the loading
            // screen.
            if (id == 0 || id == 1)
            {
                if (!GameManager._instance.Moneychange(-money))
                {
                    Xinxi_ui._instance.TextShow("车费不足~");
                    return;
                }
            }
            // Yanchi is subscribed before the loading object is activated. The trip itself starts
            // from that callback, not here.
            Loading._in.myAction += Yanchi;
            
            Loading._in.gameObject.SetActive(true);
          
        }
        else
        {
            Xinxi_ui._instance.TextShow("时间太晚了，明日再去吧。");
        }

    }

    void Yanchi()
    {
        move = true;

        GameManager._instance.Guoke(false);
        UiManager._instance.vi = this;
        // Hides the parent that holds this option.
        transform.parent.gameObject.SetActive(false);
    }

    public bool move;
}
