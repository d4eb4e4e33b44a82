/*
 * Wraps Unity Ads: Start initializes with androidGameID and starts a coroutine that pays money
 * while a banner is loaded. ShowRewardedVideo records in state which reward path applies and keeps
 * the object it needs. OnUnityAdsDidFinish then grants that reward only for a finished ad, while
 * banner and interstitial placements are shown separately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour
{
    public static UnityAdsHelper _instance;

    public string myPlacementId = "rewardedVideo";
    public string myBanner = "Banner";
    public string myChaye = "Chaye";

    public string androidGameID = "YOUR_GAME_ID";

    public int state;
    private void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        // The second argument turns test mode off.
        Advertisement.Initialize(androidGameID, false);
        StartCoroutine("MoneyAdd");
    }
    public void BannerShow(bool _bo)
    {
        if (_bo)
          StartCoroutine("ShowBannerWhenReady");
        else
        {
            StopCoroutine("ShowBannerWhenReady");
            Advertisement.Banner.Hide(true);
        }
    }
    RenwuDate rd;
    TaskItem ti;
    Shezhi sz;
    /// <summary>
    /// id 0 expects a RenwuDate, 1 a TaskItem and 2 a Shezhi. A wrong type throws on the cast.
    /// Other ids store nothing and later match no reward.
    /// </summary>
    public void ShowRewardedVideo(int id,object _rd=null)
    {
        state = id;
        switch (state)
        {
            case 0:
                rd = (RenwuDate)_rd;
                break;
            case 1:
                ti = (TaskItem)_rd;
                break;
            case 2:
                sz = (Shezhi)_rd;
                break;
        }

        if (Advertisement.IsReady(myPlacementId))
        {
            var options = new ShowOptions { resultCallback = OnUnityAdsDidFinish };
            Advertisement.Show(myPlacementId, options);
        }
        else
        {
            // state is already changed when the ad is not ready, though no callback follows.
            Xinxi_ui._instance.TextShow("广告未加载成功，请检查网络并等待一会儿",3);
        }
    }
    /// <summary>
    /// The interstitial also lands here; ChayeShow clears state first, so it grants no reward.
    /// </summary>
    public void OnUnityAdsDidFinish(ShowResult showResult)
    {
        if (showResult == ShowResult.Finished)
        {
            switch (state)
            {
                case 1:
                    ti.Choss();
                    break;
                case 2:
                    // The reward raises gsmax by 0.5 and then applies it through GsUp.
                    sz.gsmax += 0.5f;
                    sz.GsUp();
                    break;
                case 0:
                    rd.Ads();
                    break;
            }
            // This message follows every finished ad, including the interstitial.
            Xinxi_ui._instance.TextShow("感谢观看！您的观看就是对作者最大的支持！作者在此谢过！" + "("+androidGameID + ")",3);
        }
        else if (showResult == ShowResult.Failed)
        {
            Debug.LogWarning("The ad did not finish due to an error.");
        }
    }

	IEnumerator ShowBannerWhenReady()
	{
		// Polls once per second. BannerShow(false) can stop it only because it was started by
		// name.
		while (!Advertisement.IsReady(myBanner))
		{
			yield return new WaitForSeconds(1);
		}
		Advertisement.Banner.SetPosition(BannerPosition.BOTTOM_LEFT);
		Advertisement.Banner.Show(myBanner);
	}
    public void ChayeShow()
    {
        if (Advertisement.IsReady(myChaye))
        {
            state = -1;
            var options = new ShowOptions { resultCallback = OnUnityAdsDidFinish };
            Advertisement.Show(myChaye, options);
        }
    }
    /// <summary>
    /// Grants 2 money every 1.4 s while a banner is loaded. It is started once in Start and keeps
    /// checking, so a banner loaded later is paid too.
    /// </summary>
    IEnumerator MoneyAdd()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.4f);
            if (Advertisement.Banner.isLoaded)
                GameManager._instance.Moneychange(2);
        }


    }
}
