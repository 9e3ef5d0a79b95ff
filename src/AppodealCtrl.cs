/*
 * Wraps the Appodeal ad SDK as a singleton that configures and initializes ads, shows
 * interstitials and rewarded videos, and receives the SDK's listener callbacks. Init must run
 * before anything is shown, and it registers this object for banner, interstitial and
 * rewarded-video callbacks. A rewarded show sets a launch flag that the closed and finished
 * callbacks consume: they run the caller's one-shot actions, dispatch Appodeal_RewardEnd and clear
 * the flag.
 */
using eSavca.Observer;
using eSavca.Utils.Singletons;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using System;
using System.Text;

public class AppodealCtrl :  SingletonEMonoBehaviour<AppodealCtrl>,
    IInterstitialAdListener,
    IBannerAdListener,
    INonSkippableVideoAdListener,
    IRewardedVideoAdListener,
    IPermissionGrantedListener
{
    /// <summary>
    /// Set only when ShowRewardedVideo actually shows an ad; the reward callbacks act only while it
    /// is true and each clears it, so an SDK that reports both finished and closed for one view
    /// produces a single Appodeal_RewardEnd.
    /// </summary>
    private bool _flag_rewardLaunch = false;
    private string appKey = "YOUR_APPODEAL_APP_KEY";

    /// <summary>
    /// One-shot callbacks that callers assign and that are cleared after a rewarded view ends; they
    /// can be set from outside but are only read here.
    /// </summary>
    public Action OnRewardVideoEndAction { private get; set; }
    public Action OnRewardVideoCancelAction { private get; set; }

    /// <summary>
    /// Grows by one line per reward call and callback and is never cleared here; ShowRewardResult
    /// logs its contents.
    /// </summary>
    private StringBuilder _resultReward = new StringBuilder();

    void Awake()
    {
        // Passes this object as the listener, so the permission results come back to its
        // permission response methods.
        Appodeal.requestAndroidMPermissions(this);
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Tells the SDK the app resumed each time it regains focus.
        if (hasFocus)
            Appodeal.onResume();
    }

    public void Init()
    {
        Appodeal.setLogLevel(Appodeal.LogLevel.None);
        Appodeal.setTesting(false);
        UserSettings settings = new UserSettings();
        settings.setAge(25)
            .setGender(UserSettings.Gender.OTHER)
            .setUserId("best_user_ever");


        Appodeal.disableNetwork("appnext");
        Appodeal.disableNetwork("amazon_ads", Appodeal.BANNER);
        Appodeal.disableNetwork("yandex");

        Appodeal.disableLocationPermissionCheck();
        Appodeal.disableWriteExternalStoragePermissionCheck();
        
        Appodeal.setTriggerOnLoadedOnPrecache(Appodeal.INTERSTITIAL, true);
        Appodeal.setTriggerOnLoadedOnPrecache(Appodeal.NON_SKIPPABLE_VIDEO, true);
        Appodeal.setSmartBanners(true);
        Appodeal.setBannerAnimation(false);
        Appodeal.setTabletBanners(false);
        Appodeal.setBannerBackground(false);
        Appodeal.setChildDirectedTreatment(false);
        Appodeal.muteVideosIfCallsMuted(true);

        // Auto-caching of interstitials is off, so they load only through the explicit cache calls
        // here and in ShowInterstitial.
        Appodeal.setAutoCache(Appodeal.INTERSTITIAL, false);

        //Id 128 => Reward
        const int adType = Appodeal.REWARDED_VIDEO | Appodeal.BANNER_VIEW | Appodeal.INTERSTITIAL;
        // Initializes with the rewarded, banner-view and interstitial types combined into one bit
        // mask.
        Appodeal.initialize(appKey, adType);
        Appodeal.cache(Appodeal.INTERSTITIAL);


        Appodeal.setBannerCallbacks(this);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.setCustomRule("newBoolean", true);
        Appodeal.setCustomRule("newInt", 1234567890);
        Appodeal.setCustomRule("newDouble", 123.123456789);
        Appodeal.setCustomRule("newString", "newStringFromSDK");
    }

    /// <summary>
    /// Shows an interstitial only when one is loaded and it is not a precache load; otherwise it
    /// starts caching one and returns false, so the caller learns nothing was shown and a later
    /// call may succeed.
    /// </summary>
    public bool ShowInterstitial()
    {
        if(Appodeal.isLoaded(Appodeal.INTERSTITIAL) && !Appodeal.isPrecache(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
            return true;
        }
        else
        {
            Appodeal.cache(Appodeal.INTERSTITIAL);
        }
        return false;
    }

    public bool RewardVideo_Ready()
    {
        // Ready only when a video is both loaded and allowed to be shown right now.
        if(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO) && Appodeal.canShow(Appodeal.REWARDED_VIDEO))
        {
            return true;
        }

        return false;
    }

    public void ShowRewardedVideo()
    {
        _resultReward.AppendLine("++ CALL ShowRewardedVideo");
        // When showing is not allowed the flag stays unset, so no later callback dispatches
        // Appodeal_RewardEnd for this request.
        if (Appodeal.canShow(Appodeal.REWARDED_VIDEO))
        {
            _flag_rewardLaunch = true;
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
        
    }




    public void onBannerClicked()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onBannerClicked()");
    }

    public void onBannerFailedToLoad()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onBannerFailedToLoad()");
    }

    public void onBannerLoaded(bool isPrecache)
    {
        UnityEngine.Debug.Log("=> APPDEAL: onBannerLoaded(bool isPrecache) => " + isPrecache);

    }

    public void onBannerShown()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onBannerShown()");
    }

    public void onInterstitialClicked()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onInterstitialClicked()");
    }

    public void onInterstitialClosed()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onInterstitialClosed()");
    }

    public void onInterstitialFailedToLoad()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onInterstitialFailedToLoad()");
    }

    public void onInterstitialLoaded(bool isPrecache)
    {
        UnityEngine.Debug.Log("=> APPDEAL: onInterstitialLoaded(bool isPrecache) => " + isPrecache);
    }

    public void onInterstitialShown()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onInterstitialShown()");
    }

    public void onNonSkippableVideoClosed(bool finished)
    {
        //NonSkippableVideo
        UnityEngine.Debug.Log("=> APPDEAL: onNonSkippableVideoClosed(bool finished) => " + finished);
    }

    public void onNonSkippableVideoFailedToLoad()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onNonSkippableVideoFailedToLoad()");
    }

    public void onNonSkippableVideoFinished()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onNonSkippableVideoFinished()");
    }

    public void onNonSkippableVideoLoaded()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onNonSkippableVideoLoaded()");
    }

    public void onNonSkippableVideoShown()
    {
        UnityEngine.Debug.Log("=> APPDEAL: onNonSkippableVideoShown()");
    }

    public void onRewardedVideoClosed(bool finished)
    {
        _resultReward.AppendLine("-- BACK: onRewardedVideoClosed: finished: " + finished + " (FLAG:" + _flag_rewardLaunch + ")");
        // Example: with finished true the end action runs and the cancel action is dropped unrun;
        // with finished false the end action is dropped and the cancel action runs. Either way
        // both are cleared and the event carries finished.
        if (_flag_rewardLaunch)
        {
            if (OnRewardVideoEndAction != null)
            {
                if (finished) OnRewardVideoEndAction();
                OnRewardVideoEndAction = null;
            }


            if (OnRewardVideoCancelAction != null)
            {
                
                if (!finished) OnRewardVideoCancelAction();
                OnRewardVideoCancelAction = null;
            }

            DispatchEvent(new ERespond(DispatchedType.Appodeal_RewardEnd, finished));

        }

        _flag_rewardLaunch = false;
    }

    public void onRewardedVideoFailedToLoad()
    {
        // A failed load ends any pending launch, so a later close callback is ignored.
        _flag_rewardLaunch = false;
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        _resultReward.AppendLine("-- BACK: onRewardedVideoFinished ");
        // Finishing counts as success: the end action runs, the cancel action is dropped and the
        // event is sent with true; clearing the flag below turns a following close callback into a
        // no-op.
        if (_flag_rewardLaunch)
        {
            if (OnRewardVideoEndAction != null)
            {
                OnRewardVideoEndAction();
                OnRewardVideoEndAction = null;
            }

            OnRewardVideoCancelAction = null;

            DispatchEvent(new ERespond(DispatchedType.Appodeal_RewardEnd, true));

        }

        
        _flag_rewardLaunch = false;
    }

    public void onRewardedVideoLoaded()
    {
    }

    public void onRewardedVideoShown()
    {
    }

    public void writeExternalStorageResponse(int result)
    {
    }

    /// <summary>
    /// Writes the accumulated reward trace to the Unity log.
    /// </summary>
    public void ShowRewardResult()
    {
        UnityEngine.Debug.Log(_resultReward);
    }

    public void accessCoarseLocationResponse(int result)
    {
        UnityEngine.Debug.Log("=> APPDEAL: accessCoarseLocationResponse(int result) => " + result);
    }
}
