/*
 * Runs the in-game clock and slides the game's UI panels in and out. Each frame Update advances
 * the clock through TimeShow unless difficulty is -1, applies a pending trip through Chuxing, and
 * scrolls the camera while the pointer rests on a screen edge. TimeShow carries minutes into
 * hours, switches the background and guoke_times at set hours, and at hour 24 or later charges the
 * daily fee in difficulty 2 and opens the daily summary. TiJiesuan is the separate step that
 * advances the date, weekday and titles. Panels move through UIMove, which tweens or snaps them to
 * anchor transforms, and ObjSetActive deactivates them half a second later.
 */
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Other scripts such as VehicleItem reach the clock and the vi field through it.
    /// </summary>
    public static UiManager _instance;

    /// <summary>
    /// Base game minutes per real second, multiplied by the speed slider in TimeShow. Star also
    /// derives gm.gmspeed from it: 30 gives (int)(180 / 30) * 2 = 12.
    /// </summary>
    public float time_speed;

    /// <summary>
    /// Panels move between pairs of anchors. Left_pos/Left1_pos hold the off and on spots for
    /// Store, Booth and RenwuSc. Right_pos/Right1_pos serve Bag, DealXinxi and RenwuXinxi, which
    /// share one on spot. Up_pos/Middle_pos serve the centred panels, and Right3_pos/Right2_pos
    /// serve Shijian.
    /// </summary>
    public Transform Left_pos;
    public Transform Left1_pos;
    public Transform Right_pos;
    public Transform Right1_pos;
    public Transform Right2_pos;
    public Transform Right3_pos;
    public Transform Up_pos;
    public Transform Down_pos;
    public Transform Middle_pos;
    public Transform Down1_pos;
    public GameObject Booth;
    public GameObject BoothSc;
    public GameObject Bag;
    public GameObject Map;
    public GameObject Store;
    public GameObject Yinhangobj;
    public GameObject Mianban;
    public GameObject Jiesuan;
    public GameObject Renwulan;
    public GameObject Shezhimianban;
    public GameObject RencaiSc;
    public GameObject Sctiaokong;
    public GameObject DealXinxi; 
    public GameObject RenwuSc;
    public GameObject RenwuXinxi;

    public GameObject Chenhao;

    public GameObject Gongchang;
    public GameObject Cangku;
    public GameObject CityXinxi;

    public GameObject Shijian;
    public Text timetxt;
    /// <summary>
    /// Kept as a float so fractions of a minute build up between frames. It is shown truncated, and
    /// trips can push it past 59.
    /// </summary>
    public float minutes;

    /// <summary>
    /// Not wrapped here. TimeShow reacts at 6, 16, 19, 20 and at 24 or more.
    /// </summary>
    public int hours;
    public int day;
    /// <summary>
    /// Survival day count for difficulty 2. It sets both the daily charge and the stall price
    /// multiplier.
    /// </summary>
    public int scday;
    public int month;
    public int years;
    public string xingqitx;

    /// <summary>
    /// Runs 1 to 7. TiJiesuan wraps it, and it selects the xingqitx label in TiJiesuan and Star.
    /// </summary>
    public int xinqi = 1;
    public string tianqi;
    public Text tianqitxt;

    public Text chenhaotxt;

    public int rlllist;

    public BoothManager bm;
    GameManager gm;
    public Text chepiaotxt;
    public Text tiaozhantxt;

    public Text tiaozhanBtntxt;

    /// <summary>
    /// The vehicle whose trip Chuxing applies. VehicleItem.Yanchi assigns it.
    /// </summary>
    public VehicleItem vi;

    public Toggle tl;
    /// <summary>
    /// Last computed difficulty 2 charge. Both TimeShow and TiaozhanShow recompute it with the same
    /// formula.
    /// </summary>
    int scmoney;
    private void Awake()
    {
        _instance = this;
        gm = GetComponent<GameManager>();
        // Holds the screen size seen at Awake. CameraMove tests the ends of the land row against
        // this rect.
        screenRect = new Rect(0f, 0f, Screen.width, Screen.height);
    }

    // Update is called once per frame
    void Update()
    {
        // A difficulty of -1 freezes the clock, but trips and camera scrolling still run.
        if (gm.difficulty != -1)
            TimeShow();  
        Chuxing();
        // Edge scrolling works only while the SpriteItemManager object is active. camerastate
        // comes from OnPointerEnter/OnPointerExit.
        if (SpriteItemManager._in.gameObject.activeInHierarchy)
        {
            if (camerastate != 0)
            {
                CameraMove();
            }
        }
    }
    public void TimeShow()
    {
        // Minutes advance by frame time times both the base speed and the speed slider. Leftover
        // fractions past 59 are dropped; whole minutes past 60 (added by travel) carry over.
        minutes += Time.deltaTime * time_speed * SaveGame._instance.sz.gs_sd.value;
        // Each rollover adds exactly one hour. If a trip pushed minutes to 130, the surplus
        // carries over one hour per frame.
        if (minutes > 59)
        {
           
            hours++;
            // Each of these hours switches the background and sets gm.guoke_times to a fixed
            // value: 3 from 6:00, 5 from 16:00 and 9 from 19:00.
            if (hours == 6)
            {
                gm.guoke_times = 3;
                BackGroundManager._in.QieHuan(0);
            }
            else if (hours == 16)
            {
                BackGroundManager._in.QieHuan(1);
                gm.guoke_times = 5;
            }
            else if (hours == 19)
            {
                BackGroundManager._in.QieHuan(2);
                gm.guoke_times = 9;
            }
            minutes = Mathf.Max(0f, minutes - 60f);
            // At 20:00, standing at a booth of type 5 opens the store and the bag. This matches
            // the 20:00 rule in Chuxing for arriving by trip.
            if (hours == 20)
            {
                if (bm.type == 5)
                {
                    Storeshow(true);
                    BagShow(true);
                }
            }
            if (hours >= 24)
            {
                if (gm.difficulty == 2)
                {
                    // Example: scday 3 gives beishu (3+2)/2 = 2 and a charge of (60 + 30) * 2 =
                    // 180, while scday 0 gives a charge of 60 * 1 = 60. The zero guard only
                    // affects negative scday.
                    gm.beishu = (scday + 2) / 2;

                    scmoney = (60 + scday * 10) * ((scday + 2) / 2 == 0 ? 1 : (scday + 2) / 2);
                    if (!gm.Moneychange(-scmoney, false)) gm.Moneychange(-gm.money);  //交不起则钱清零, 结算时破产
                }
                // TiaozhanShow returns false once the challenge has expired and has shown its own
                // result panel, which waits for its button. The ordinary daily summary is then skipped.
                if (TiaozhanShow())
                {
                    // The summary opens first, then Meirijiesuan.Sleep runs on the same component.
                    // If the loading screen is up, Sleep waits 2 s.
                    Jiesuan.GetComponent<Meirijiesuan>().Show(0);
                    if (Loading._in.gameObject.activeInHierarchy)
                        Invoke("Yanchi1", 2);
                    else
                        Yanchi1();
                }
            }
        }
        // These run every frame, not only on rollover. Every month counts 30 days, and the date
        // moves only when TiJiesuan raises day.
        if (day > 30)
        {
            month += 1;
            day = 1;
        }
        if (month > 12)
        {
            years += 1;
            month = 1;
        }
        // Hours and minutes below 10 get one leading zero. For example, hours 7 and minutes 5.8
        // display as "07: 05 " followed by xingqitx.
        if (hours < 10)
        {
            if (minutes < 10)
                timetxt.text = "0" + hours + ": 0" + (int)minutes + " " + xingqitx;
            else
                timetxt.text = "0" + hours + ": " + (int)minutes + " " + xingqitx;
        }
        else
        {
            if (minutes < 10)
                timetxt.text = hours + ": 0" + (int)minutes + " " + xingqitx;
            else
                timetxt.text = hours + ": " + (int)minutes + " " + xingqitx;
        }
    }
    /// <summary>
    /// Advances one day: survival count, challenge countdown text, weekday, booth regeneration, the
    /// town's shops and title expiry.
    /// </summary>
    public void TiJiesuan()
    {
        // Both counters rise together. Month and year rollover happens in the next TimeShow frame.
        day += 1;
        scday++;
        // Passing false refreshes the challenge and survival text without spending a challenge
        // day.
        TiaozhanShow(false);
        xinqi++;
        gm.sm.BoothCreat();
        CiteyXinxi._in.Creat();

        // Titles with a positive time lose one day. Any that reach 0 are removed, and i is stepped
        // back so the next entry is not skipped. A title already at 0 or below but not exactly 0
        // stays in the list. Only a worn title that expired is changed, to the first one left (0 if
        // none); the dropdown is then rebuilt with the days left.
        for (int i = 0; i < ChenhaoManager._in.chlist.Count; i++)
        {
            if (ChenhaoManager._in.chlist[i].time > 0)
            {
                chenhao1 ch = ChenhaoManager._in.chlist[i];
                ch.time--;
                ChenhaoManager._in.chlist[i] = ch;
            }
            if (ChenhaoManager._in.chlist[i].time == 0)
            {
                ChenhaoManager._in.chlist.RemoveAt(i);
                if (ChenhaoManager._in.SetChname(ChenhaoManager._in.chstate) == "") ChenhaoManager._in.ChenhaoShow(ChenhaoManager._in.chlist.Count > 0 ? ChenhaoManager._in.chlist[0].id : 0, false);
                i--;
            }
        }
        ChenhaoManager._in.Chstart(true);
        // The wrap comes before the switch, so 8 becomes 1 and the switch always finds a case from
        // 1 to 7.
        if (xinqi > 7) xinqi = 1;
        switch (xinqi)
        {
            case 1:
                xingqitx = "星期一";
                break;
            case 2:
                xingqitx = "星期二";
                break;
            case 3:
                xingqitx = "星期三";
                break;
            case 4:
                xingqitx = "星期四";
                break;
            case 5:
                xingqitx = "星期五";
                break;
            case 6:
                xingqitx = "星期六";
                break;
            case 7:
                xingqitx = "星期日";
                break;

        }
        // Re-applies the current tianqi text, which TiJiesuan itself does not change.
        tianqitxt.text = tianqi;
    }
    public void Chuxing()
    {
        if (vi)
        {
            // VehicleItem.Yanchi sets move. Resetting it at the end of this block applies each
            // trip only once.
            if (vi.move)
            {
                // vi.time is whole minutes. For example, 135 adds 2 hours and 15 minutes, and
                // minutes may pass 59 until TimeShow carries them.
                hours += (int)(vi.time / 60);
                minutes += vi.time % 60;
                // A trip that would arrive at 22:00 or later arrives at 21:59, so it never crosses into
                // the midnight settlement. A clock already at 22:00 or later is not moved back.
                if (hours >= 22 && hours - (int)(vi.time / 60) < 22)
                {
                    hours = 21;
                    minutes = 59;
                }

                // Types 0 to 4 call gm.Guoke(true). VehicleItem.Yanchi called Guoke(false) before
                // the trip.
                if (vi.type == 0 || vi.type == 1 || vi.type == 2 || vi.type == 3 || vi.type == 4)
                {
                    gm.Guoke(true);
                }
                // gm.myAction is invoked here but not cleared here.
                if (gm.myAction != null)
                    gm.myAction();
                gm.sm.store.SetActive(false);
                // The vehicle type or the booth type picks the arrival view. Type 6 opens store
                // and bag, type 5 does so only from 20:00, type 7 toggles Yinhangobj and closes
                // store and bag, and any other type closes the store.
                if (vi.type == 6 || bm.type == 6)
                {
                    Storeshow(true);
                    BagShow(true);
                }
                else if ((vi.type == 5 || bm.type == 5) && hours >= 20)
                {
                    Storeshow(true);
                    BagShow(true);
                }
                else if (vi.type == 7 || bm.type == 7)
                {
                    Yinhangobj.SetActive(!Yinhangobj.activeSelf);
                    Storeshow(false);
                    BagShow(false);
                }
                else
                {
                    Storeshow(false);
                }

                Boothshow(false);
                BothScShow(false);
                // The main button row returns after a trip unless the vehicle type is 5, 6 or 7.
                if ((vi.type != 6) && (vi.type != 7) && (vi.type != 5))
                {

                    BtnShow(true);
                }
                else
                {
                    BtnShow(false);
                }

                vi.move = false;
                MapShow();
            }
        }

    }
    Rect screenRect;
    public void CameraMove()
    {

        // 1 is the left edge and 2 the right, as set by OnPointerEnter.
        int edge = camerastate;

        if (edge == 1)//鼠标位置在屏幕左边
        {
            // The camera steps 0.2 world units per frame, not scaled by time, until the first
            // child of tu_cos is on screen. Scrolling therefore stops at the left end of the row.
            Vector3 screenPos = Camera.main.WorldToScreenPoint(TudiBuju._in.tu_cos.GetChild(0).position);
            bool inView = screenRect.Contains(screenPos);

            if (!inView)
            {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x - 0.2f, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }

        }

        if (edge == 2)//鼠标位置在屏幕右边
        {

            // This mirrors the left case and uses the last child, so scrolling stops once the
            // right end of the row is visible.
            Vector3 screenPos = Camera.main.WorldToScreenPoint(TudiBuju._in.tu_cos.GetChild(TudiBuju._in.tu_cos.childCount - 1).position);
            bool inView = screenRect.Contains(screenPos);

            if (!inView)
            {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + 0.2f, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
        }
    }
    /// <summary>
    /// With bo true, the active challenge loses one day, written back to the list by index. With bo
    /// false, only the text is refreshed. A tiaozhanstate below 0 means no challenge is running.
    /// </summary>
    public bool TiaozhanShow(bool bo=true)
    {
        if (gm.tiaozhanstate >= 0)
        {


            if (bo)
            {
                Tiaozhan t = gm.tiaozhanlist[gm.tiaozhanstate];
                t.time--;
                gm.tiaozhanlist[gm.tiaozhanstate] = t;
                // At 0 or below, the result panel opens with 1 if money reaches the target and 2
                // otherwise. For example, a time of 1 drops to 0 here, and the text is left as it
                // was.
                if (t.time <= 0)
                {
                    if (gm.money >= t.money)
                    {
                        Jiesuan.GetComponent<Meirijiesuan>().Show(1);

                    }
                    else
                    {
                        Jiesuan.GetComponent<Meirijiesuan>().Show(2);
                    }

                    return false;
                }
            }


        }
        // Difficulty 1 shows the challenge index, target money and days left. Difficulty 2 shows
        // scday, the daily charge and the beishu multiplier. Any other difficulty clears the text.
        if (gm.difficulty == 1)
        {
            tiaozhantxt.text = "挑战" + gm.tiaozhanstate + ":资金达到" + gm.tiaozhanlist[gm.tiaozhanstate].money + "金币\n剩余时间:" + gm.tiaozhanlist[gm.tiaozhanstate].time;
        }
        else if (gm.difficulty == 2)
        {
            // Example: scday 5 gives (60 + 50) * ((5+2)/2 = 3) = 330.
            scmoney = (60 + scday * 10) * ((scday +2) / 2 == 0 ? 1 :( scday+2) / 2);

            tiaozhantxt.text = "生存天数:" + scday + "\n 每日需缴纳金币:" + scmoney +"\n摊位价格:"+gm.beishu+"倍";
        }
        else
        {
            tiaozhantxt.text = "";
        }
        return true;
    }
    public void Star(bool newGame)
    {
        BackGroundManager._in.Star();
        // Only a new game grants and wears title id 1. The guide opens at state 0 only when
        // Game._in.xsjc is set.
        if (newGame)
        {
            ChenhaoManager._in.Chenhaoadd(1, 3, true);
            ChenhaoManager._in.ChenhaoShow(1, false);
            if (Game._in.xsjc)
            {
                Newbieguide._instance.gameObject.SetActive(true);
                Newbieguide._instance.state = 0;
            }
        }
        GameManager._instance.moneytxt.text = GameManager._instance.money.ToString();
        switch (xinqi)
        {
            case 1:
                xingqitx = "星期一";
                break;
            case 2:
                xingqitx = "星期二";
                break;
            case 3:
                xingqitx = "星期三";
                break;
            case 4:
                xingqitx = "星期四";
                break;
            case 5:
                xingqitx = "星期五";
                break;
            case 6:
                xingqitx = "星期六";
                break;
            case 7:
                xingqitx = "星期日";
                break;

        }
        tianqitxt.text = tianqi;

        // timeScale is restored to 1 on every start, new or loaded.
        Time.timeScale = 1;
        gm.gmspeed = (int)(180 / time_speed)*2;
    }

    public void DiUI()
    {
        // While the camera still has an iTween component, the call retries every 0.1 s, so moves
        // never overlap.
        if (!Camera.main.GetComponent<iTween>())
        {

            // Below y 4.5 the camera goes to 4.5; otherwise it drops 2. UIMove also snaps the
            // camera instead of tweening when Shezhi.texiao is on.
            if (Camera.main.transform.position.y < 4.5)
            {
                UIMove(Camera.main.gameObject, new Vector3(Camera.main.transform.position.x, 4.5f, -10), 1);
                Invoke("DiUIYanchi", 0.1f);
            }
            else
            {
                UIMove(Camera.main.gameObject, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 2, -10), 1);
                Invoke("DiUIYanchi", 0.1f);
            }
        }
        else
        {
            Invoke("DiUI", 0.1f);
        }

    }
  
    void DiUIYanchi()
    {

        // This reads the camera's y 0.1 s into its move, so the row follows the direction the
        // camera started. The Vector2 becomes a Vector3 with z 0.
        if (Camera.main.transform.position.y < 4.5)
        {

            UIMove(btn_cos.gameObject, new Vector2(btn_cos.position.x, -1f), 0.9f);

        }
        else
        {

            UIMove(btn_cos.gameObject, new Vector2(btn_cos.position.x, 1f), 0.9f);

        }
        Invoke("DiuiAction", 0.2f);
    }
    void DiuiAction()
    {
        // Runs the callback once and clears it, so a second DiUI with no new callback does nothing
        // here.
        if (myAction != null)
        {
            myAction();
            myAction = null;
        }
    }

    System.Action myAction;

    int camerastate;
    public void OnPointerEnter(bool _bo)
    {
        if (!SpriteItemManager._in.gameObject.activeInHierarchy) return;

        // false selects the left edge (1) and true the right edge (2).
        if (!_bo)
        {
            camerastate = 1;
        }
        else
        {
            camerastate = 2;
        }
    }
    public void OnPointerExit(bool _bo)
    {
        // The state stays as it is when the object is inactive. Update checks the same object, so
        // a stale value does not scroll.
        if (SpriteItemManager._in.gameObject.activeInHierarchy)
        {
            camerastate = 0;
        }
    }


    public Transform left;
    public Transform right;

    float times;
    public Transform down;

    /// <summary>
    /// Children sit on a row at local x = 140 - 70*i, so child 2 is at 0. The on row is y 40 and
    /// the off row is y -200. Each child's tween lasts (i+1)*0.25 s, which staggers them.
    /// </summary>
    public void DownMove(int _id = 3, bool _type = false)
    {

        // Child 1's active state works as the toggle. _id 0 forces the open branch and first snaps
        // every child to the off row.
        if (!down.GetChild(1).gameObject.activeInHierarchy || _id == 0)
        {
            if (_id == 0)
            {
                for (int i = 0; i < down.childCount; i++)
                {
                    down.GetChild(i).position = down.TransformPoint(new Vector2(140 - 70 * i, -200));
                }
            }
            // With _type false, child 0 is left where it is. With _type true it moves too, and the
            // whole row shifts 40 units left.
            for (int i = _type ? 0 : 1; i < down.childCount; i++)
            {
                UIMove(down.GetChild(i).gameObject, down.TransformPoint(new Vector2(140 - (_type ? 40 : 0) - 70 * i, 40)), (i + 1) * 0.25f);
            }


        }
        else if (down.GetChild(1).gameObject.activeInHierarchy || _id == 1)
        {
            for (int i = 0; i < down.childCount; i++)
            {
                UIMove(down.GetChild(i).gameObject, down.TransformPoint(new Vector2(140 - 70 * i, -200)), (i + 1) * 0.25f);
            }
            // Only child 1 is deactivated. Its tween lasts 0.5 s, the same as the ObjSetActive
            // wait, so it hides as it arrives.
            StartCoroutine(ObjSetActive(down.GetChild(1).gameObject));
        }
    }
    public void MapShow()
    {

        Map.SetActive(!Map.activeSelf);
        // A guide at state -1 is closed whenever the map toggles.
        if (Newbieguide._instance.state == -1)
        {
            Newbieguide._instance.gameObject.SetActive(false);
        }

    }

    public void ChenhaoShow(bool _bo)
    {
        Chenhao.SetActive(_bo);
    }
    public void RenwuXinxiShow(bool bo)
    {
        if (bo)
        {
            UIMove(RenwuXinxi, Right1_pos.position);
        }
        else
        {
            UIMove(RenwuXinxi, Right_pos.position);
            StartCoroutine(ObjSetActive(RenwuXinxi));
        }
    }
    public void ShijianShow(bool bo)
    {
        if (bo)
        {
            UIMove(Shijian, Right2_pos.position);
        }
        else
        {
            UIMove(Shijian, Right3_pos.position);
        }
    }
    public void RenwulanShow()
    {

        Renwulan.SetActive(!Renwulan.activeSelf);
    }
    public void ShezhiShow(bool bo)
    {
        Shezhimianban.SetActive(bo);
    }
    public void Storeshow(bool bo)
    {
        // Opening the store also opens the bag.
        if (bo)
        {
            UIMove(Store, Left1_pos.position);
            BagShow(true);
        }
        else
        {
            // The off slide and bag close happen only if the store is active. The 0.5 s
            // deactivation of Bag and Store is scheduled either way.
            if (Store.activeSelf)
            {
                UIMove(Store, Left_pos.position);
                BagShow(false);
            }
            StartCoroutine(ObjSetActive(Bag, Store));
        }
    }
    public void MianBanShow()
    {
        Mianban.SetActive(!Mianban.activeSelf);
    }

    public Transform btn_cos;
    public void BtnShow(bool bo)
    {

        if (bo)
        {
            for (int i = 0; i < btn_cos.childCount; i++)
            {
                btn_cos.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < btn_cos.childCount; i++)
            {
                btn_cos.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    public void Boothshow(bool bo)
    {

        if (bo)
        {
            // Opening the booth opens the bag, refreshes bm, and deactivates BoothSc after 0.5 s.
            UIMove(Booth, Left1_pos.position);
            BagShow(true);
            bm.Shuaxin();
            StartCoroutine(ObjSetActive(BoothSc));
        }
        else
        {

            UIMove(Booth, Left_pos.position);
            StartCoroutine(ObjSetActive(Booth));
        }

    }
    public void Boothshow1()
    {

            UIMove(Booth, Left1_pos.position);
            BagShow(true);
            // This differs from Boothshow(true) by building the booth for
            // TudiBuju._in.vitem.index_booth + 1 instead of refreshing.
            bm.BoothCreat(TudiBuju._in.vitem.index_booth + 1, 0);
            StartCoroutine(ObjSetActive(BoothSc));
    }


    public void DealXinxiShow(bool bo)
    {
        if (bo)
        {
            // DealXinxi and Bag share Right1_pos. If the info panel is open, it slides out and the
            // bag returns; otherwise it slides in and the bag leaves.
            if (DealXinxi.activeInHierarchy)
            {
                UIMove(DealXinxi, Right_pos.position);
                BagShow(true);
                StartCoroutine(ObjSetActive(DealXinxi));
            }
            else
            {
                UIMove(DealXinxi, Right1_pos.position);
                BagShow(false);
            }

        }
        else
        {

            UIMove(DealXinxi, Right_pos.position);
            StartCoroutine(ObjSetActive(DealXinxi));

        }

    }
    public void BagShow(bool bo)
    {

        if (bo)
        {
            UIMove(Bag, Right1_pos.position);
        }
        else
        {

            UIMove(Bag, Right_pos.position);
            StartCoroutine(ObjSetActive(Bag));
        }

    }

    public void RencaiScShow(bool bo)
    {
        if (bo)
        {
            UIMove(RencaiSc, Middle_pos.position);
        }
        else
        {
            UIMove(RencaiSc, Up_pos.position);
            StartCoroutine(ObjSetActive(RencaiSc));
        }
    }
    public void CityShow(bool bo)
    {
        if (bo)
        {
            UIMove(CityXinxi, Middle_pos.position);
        }
        else
        {
            UIMove(CityXinxi, Up_pos.position);
            StartCoroutine(ObjSetActive(CityXinxi));
        }
    }
    public void CangkuShow(bool bo)
    {
        if (bo)
        {
            UIMove(Cangku, Middle_pos.position);
        }
        else
        {
            UIMove(Cangku, Up_pos.position);
            StartCoroutine(ObjSetActive(Cangku));
        }
    }
    /// <summary>
    /// This overload slides Cangku in without the matching hide step.
    /// </summary>
    public void CangkuShow()
    {
        UIMove(Cangku, Middle_pos.position);
    }
    public void SctiaokongShow(bool bo)
    {

        if (bo)
        {
            UIMove(Sctiaokong, Middle_pos.position);

        }
        else
        {

            UIMove(Sctiaokong, Up_pos.position);
            StartCoroutine(ObjSetActive(Sctiaokong));
        }
    }
    public void GongchangShow(bool bo)
    {
        if (bo)
        {
            UIMove(Gongchang, Middle_pos.position);
        }
        else
        {
            UIMove(Gongchang, Up_pos.position);
            StartCoroutine(ObjSetActive(Gongchang));
        }
    }
    public void RenwuScShow(bool bo)
    {
        if (bo)
        {
            UIMove(RenwuSc, Left1_pos.position);
        }
        else
        {
            UIMove(RenwuSc, Left_pos.position);
            StartCoroutine(ObjSetActive(RenwuSc));
        }
    }
    public void BothScShow(bool bo)
    {

        if (bo)
        {
            UIMove(BoothSc,  Middle_pos.position);

        }
        else
        {
            UIMove(BoothSc, Up_pos.position);
            StartCoroutine(ObjSetActive(BoothSc));
        }

    }
    void Yanchi1()
    {
        Jiesuan.GetComponent<Meirijiesuan>().Sleep();
    }

    public void UIMove(GameObject obj,Vector3 v3,float tim=1,bool ys=false)
    {
        // The object is activated first so a tween starts from a visible state. Shezhi.texiao on
        // snaps it to place; ys true uses linear easing, otherwise iTween's default easing
        // applies.
        obj.SetActive(true);
        if (Shezhi.texiao.isOn)
        {
            obj.transform.position = v3;
        }
        else
        {
			if(ys){
			iTween.MoveTo(obj,iTween.Hash("position", v3,"time",tim,"EaseType","linear"));
			}else{iTween.MoveTo(obj, iTween.Hash("position", v3, "time", tim));}
        }
    }
    IEnumerator ObjSetActive(params GameObject[] obj)
    {

        // The wait uses scaled time. Show and hide calls use the default 1 s tween, so the panel
        // is deactivated halfway through sliding out. A show made during the wait does not cancel
        // it.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(false);
        }
        StopCoroutine("ObjSetActive");
    }
}
