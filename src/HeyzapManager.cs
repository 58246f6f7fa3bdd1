/*
 * Drives Heyzap interstitial and rewarded video ads and turns rewarded-video results into game
 * rewards on _gameManager. HeyzapStart starts the SDK; two seconds later ListenerSet installs the
 * display listeners and fetches the first video. ShowVideo records the pending reward in
 * rewardNum. The listener's complete or incomplete callback then reads rewardNum to grant or
 * withhold the reward, and fetches the next video.
 */
using Heyzap;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HeyzapManager : MonoBehaviour
{
    public GameManager _gameManager;
    /// <summary>
    /// Counts interstitial opportunities since the last interstitial was shown; CallbackShow resets
    /// it to zero.
    /// </summary>
    public int interstitialCount;
    private int rewardNum;

    public Button tryItButton;

    void Start()
    {
    }

    public void HeyzapStart()
    {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        StartCoroutine(ListenerSet());
    }
    public void TestMode()
    {
        HeyzapAds.ShowMediationTestSuite();
    }

    /// <summary>
    /// Skips entirely when noAds is set. The int form of RandomRange excludes its upper bound, so
    /// the threshold is 3 or 4 and an ad shows on the fourth or fifth call after a reset.
    /// </summary>
    public void ShowInterstitial()
    {
        if (_gameManager.noAds == false)
        {
            interstitialCount++;
            if (interstitialCount > UnityEngine.Random.RandomRange(3, 5))
            {
                HZInterstitialAd.Show();
                _gameManager._flurryManager.InterstitialAdsShow();
                _gameManager._appsflyerManager.InterstitialAdsShow();
            }
        }
    }

    public void LoadVideo()
    {
        HZIncentivizedAd.Fetch();
    }

    /// <summary>
    /// rewardNum is set before Show because the reward callbacks read it later.
    /// </summary>
    public void ShowVideo(int num)
    {
        rewardNum = num;
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
            _gameManager._flurryManager.VideoAdsShow();
            _gameManager._appsflyerManager.VideoAdsShow();
        }
        else
        {
            LoadVideo();
            HZIncentivizedAd.Show();
        }
    }

    /// <summary>
    /// The two-second wait delays listener setup after HeyzapAds.Start, so no video result is
    /// handled before the listeners are in place.
    /// </summary>
    IEnumerator ListenerSet()
    {
        yield return new WaitForSeconds(2);
        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            if (adState.Equals("incentivized_result_complete"))
            {
                CallbackSuccess();
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                CallbackFailed();
            }
        };
        HZIncentivizedAd.SetDisplayListener(listener);
        HZInterstitialAd.AdDisplayListener listener2 = delegate (string adState, string adTag) {
            if (adState.Equals("show"))
            {
                CallbackShow();
            }
        };
        HZInterstitialAd.SetDisplayListener(listener2);
        LoadVideo();
    }

    /// <summary>
    /// rewardNum 0 revives and 1 grants 50 coins plus a star. A value of 8 clicks tryItButton. Any
    /// other value becomes a shop reward index by subtracting 2; for example, 5 gives
    /// AdsRewardUp(3).
    /// </summary>
    void CallbackSuccess()
    {
        if (rewardNum == 0)
        {
            _gameManager.Revive();
        }
        else if (rewardNum == 1)
        {
            _gameManager.BuyCoin(50);
            _gameManager.RewardStar();
        }
        else if (rewardNum == 8)
        {
            tryItButton.onClick.Invoke();
        }
        else
        {

            _gameManager._shopManager.AdsRewardUp(rewardNum - 2);
        }
        LoadVideo();
        _gameManager._flurryManager.VideoAdsReward();
        _gameManager._appsflyerManager.VideoAdsReward();
    }

    /// <summary>
    /// Only the revive case has a penalty; any other unfinished video just triggers a new fetch.
    /// </summary>
    void CallbackFailed()
    {
        if (rewardNum == 0)
        {
            _gameManager.ReviveGaugeDownStart();
        }
        LoadVideo();
    }

    void CallbackShow()
    {
        interstitialCount = 0;
    }
}
