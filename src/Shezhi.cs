/*
 * Runs the settings panel: two sliders drive the music and ambient audio sources, gsmax sets the
 * speed slider's ceiling, and toggles switch the banner and the leaf and firefly effects. SaveGame
 * stores the volumes and gsmax and, after a load, calls SoundUpdate(true) to apply them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 声音控制
/// </summary>
public class Shezhi : MonoBehaviour {
    public static Shezhi _in;
    //播放背景音乐的音频源组件
    public AudioSource as_bgm;
    public AudioSource as_bgs;
    //播放背景音乐的音量控制slider
    public Slider bgm_sd;
    public Slider bgs_sd;
    public Slider gs_sd;
    //控制背景音乐的音量
    public float bgm_volum;
    public float bgs_volum;
    public Toggle tl;//背景音开关
    public Toggle tl_luoye;//落叶开关
    public Toggle tl_yhc;//萤火虫开关
    public static Toggle texiao;
    public Text txt_gsmax;
    public Text txt_boothnum;
    public float gsmax;
    public List<Sprite> splist;
    public Goumai_Panel gp;
    public GameObject luoye;
    public GameObject yinghuochong;
    void Awake() {
        _in = this;
    }
    // Start is called before the first frame update
    void Start() {

        // Children are found by position, so the speed slider must be child 0 and the effect
        // toggle child 1; the panel then hides itself, after Awake has already set _in.
        gs_sd = transform.GetChild(0).GetComponent<Slider>();
        texiao = transform.GetChild(1).GetComponent<Toggle>();
        this.gameObject.SetActive(false);
    }

    public void BoothChongzhi() {
        ChooseManager._instance.Show("确认修复该地区摊位异常，请确认该区域摊位上的物品已全部下架，否则修复后摊位上未下架物品会清空！！！",5,BoothManager._in,"信息");
    }
    public void SoundUpdate(bool _bo = false) {
        if (!_bo) {
            bgm_volum = as_bgm.volume = bgm_sd.value;
            bgs_volum = as_bgs.volume = bgs_sd.value;
        } else {
            // bgs_volum is copied first because setting a slider's value raises its change event;
            // if that event calls SoundUpdate() it would overwrite bgs_volum with the old slider
            // value before it is applied.
            float _bgs = bgs_volum;
            as_bgm.volume = bgm_sd.value = bgm_volum;
            as_bgs.volume = bgs_sd.value = _bgs;
            GsUp();
        }
    }
    public void GsDown() {
        // Below a ceiling of 5 a rewarded video is offered with id 2 and this panel as target; at
        // 5 or more only a message is shown.
        if (gs_sd.maxValue < 5) {
            UnityAdsHelper._instance.ShowRewardedVideo(2,this);
        } else {
            Xinxi_ui._instance.TextShow("已达最大速度",3);
        }
    }
    public void GsUp() {

        // The ceiling never drops below 1.5: gsmax 1.2 gives 1.5, gsmax 3 gives 3.
        gs_sd.maxValue = gsmax >= 1.5 ? gsmax : 1.5f;

        txt_gsmax.text = gs_sd.maxValue.ToString();
    }
    /// <summary>
    /// banner开关
    /// </summary>
    public void BannnerShow() {
        UnityAdsHelper._instance.BannerShow(tl.isOn);
        if (tl.isOn) {
            tl.transform.GetChild(0).GetComponent<Image>().sprite = splist[0];
        } else {
            tl.transform.GetChild(0).GetComponent<Image>().sprite = splist[1];
        }
    }
    public void Skill_Open(int _id) {
        if (_id == 0) {
            luoye.gameObject.SetActive(tl_luoye.isOn);
        }else if (_id==1) {
            yinghuochong.gameObject.SetActive(tl_yhc.isOn);
        }
    }
}
