/*
 * Shows a short message bar that hides itself after a set time. TextShow sets the text, restarts
 * the timer, fires the Jihuo animation trigger and widens the bar to fit; Update deactivates the
 * object once time passes time_s.
 */
using UnityEngine;
using UnityEngine.UI;

public class Xinxi_ui : MonoBehaviour
{
    public static Xinxi_ui _instance;

    public Image img;
    public Text text;
    public Text text_1;
    public float time;
    public float time_s;
    public float ColorAlpha;//透明度

    bool aple;
    Animator anim;
    RectTransform recttrans;

    void Awake()
    {
        _instance = this;
        recttrans = this.GetComponent<RectTransform>();
        anim = this.GetComponent<Animator>();
        this.gameObject.SetActive(false);
    }
    private void Update()
    {
        if (this.gameObject.activeInHierarchy)
        {
            time += Time.deltaTime;
            if (time > time_s)
            {
                time = 0;
                this.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 普通提示
    /// </summary>
    /// <param name="txtbase"></param>
    /// <param name="_times"></param>
    public void TextShow(string txtbase,float _times = 3f)
    {
        this.gameObject.SetActive(true);
        anim.SetTrigger("Jihuo");
        time = 0;
        time_s = _times;
        text.text = txtbase;
        // Width is one font size per character plus one: 9 characters at size 30 give 300.
        recttrans.sizeDelta = new Vector2((text.text.Length + 1) * text.fontSize, recttrans.sizeDelta.y);
    }
    /// <summary>
    /// Appends to the second text without showing the bar or resetting the timer.
    /// </summary>
    public void TextAdd(string _txt)
    {
        text_1.text += _txt;
    }
}
