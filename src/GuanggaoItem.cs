/*
 * One ad option in the ad panel. Awake binds its child UI elements, and Start builds the per-day
 * cost labels and a bonus description from add and bs. The player then edits a day count in the
 * input field: Num turns that count into total costs in the money and stars labels, and Toufang
 * charges those label values and passes id and the day count to GuanggaoManager for the current
 * area.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuanggaoItem : MonoBehaviour
{
    public int id;

    public Text txt_adsbase;   //广告描述

    private Text txt_name;
    private Text txt_money;     //广告花费的金钱
    private Text txt_stars;     //广告花费的蓝星
    private InputField infd;

    public int money;
    public int stars;
    public int add;
    public float bs;

    private void Awake()
    {
        // Children are found by name, except the name label, which must be the first child.
        infd = transform.Find("InputField").GetComponent<InputField>();
        txt_adsbase = transform.Find("adsbase").GetComponent<Text>();
        txt_money = transform.Find("money").GetComponent<Text>();
        txt_stars = transform.Find("stars").GetComponent<Text>();
        txt_name = transform.GetChild(0).GetComponent<Text>();

        txt_name.text = gameObject.name;
    }
    // Start is called before the first frame update
    void Start()
    {
        infd.text = "0";
        txt_stars.text = stars + "/天";
        txt_money.text = money + "/天";
        txt_adsbase.text = "客流量+";

        //增加客流量或者增加客流量的倍速
        if (add > 0)
        {
            txt_adsbase.text += add;
        }
        // For example, add 0 and bs 0.5 give "客流量+50%", while add 5 and bs 0.5 give "客流量+5" with
        // the percentage on a second "客流量+" line.
        if (bs > 0)
        {
            if (add > 0)
                txt_adsbase.text += "\n客流量+" + bs * 100 + "%";
            else
                txt_adsbase.text += bs * 100 + "%";
        }
    }

    public void NumAdd(int _num)
    {
        // Non-numeric text parses as 0, so the count restarts from _num; the result may drop below
        // zero, which Toufang rejects.
        int.TryParse(infd.text, out int days);
        infd.text = (days + _num).ToString();
    }

    public void Num()
    {
        int.TryParse(infd.text, out int days);
        // For example, 3 days at money 200 shows "600"; the labels lose their "/天" suffix here.
        txt_money.text = (days * money).ToString();
        txt_stars.text = (days * stars).ToString();
    }

    public void Toufang()
    {
        // Empty or non-numeric input and zero or negative day counts are rejected here before
        // any charge.
        if (!int.TryParse(infd.text, out int days) || days <= 0)
        {
            Xinxi_ui._instance.TextShow("投放天数不正确,请重新输入");
        }
        else
        {
            //是否投放
            if (GuanggaoManager._in.state[BoothManager._in.type] == 0)
            {
                // The charge is parsed back from the labels, so they must hold the plain totals
                // written by Num.
                if (GameManager._instance.Moneychange(-int.Parse(txt_money.text)))
                {
                    if (GameManager._instance.Starschange(-int.Parse(txt_stars.text)))
                    {
                        GuanggaoManager._in.Guanggao(id, float.Parse(infd.text));
                        GuanggaoManager._in.obj.SetActive(false);
                    }
                    else
                    {
                        Xinxi_ui._instance.TextShow("蓝星不足");
                        // Refunds the money just taken when the stars can't be paid.
                        GameManager._instance.Moneychange(int.Parse(txt_money.text));
                    }
                }
            }
            else
            {
                Xinxi_ui._instance.TextShow("当前地区已投放广告");
            }
        }
    }
}
