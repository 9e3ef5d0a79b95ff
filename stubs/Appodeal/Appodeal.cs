// Stand-in for the Appodeal ads plugin: initialises at once, always has an ad ready, shows nothing and reports each show to the listeners as shown and closed (a rewarded video also as finished).
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int BANNER_VIEW = 64;
        public const int REWARDED_VIDEO = 128;
        public const int NON_SKIPPABLE_VIDEO = 256;

        public enum LogLevel { None }

        private const int PermissionGranted = 0;

        private static int _initializedTypes;
        private static IBannerAdListener _bannerListener;
        private static IInterstitialAdListener _interstitialListener;
        private static IRewardedVideoAdListener _rewardedVideoListener;

        /// <summary>Every permission is granted at once.</summary>
        public static void requestAndroidMPermissions(IPermissionGrantedListener listener)
        {
            if (listener == null)
                return;
            listener.writeExternalStorageResponse(PermissionGranted);
            listener.accessCoarseLocationResponse(PermissionGranted);
        }

        /// <summary>
        /// From here through setCustomRule, every call is accepted and ignored. In the Appodeal
        /// plugin these calls change SDK behaviour such as logging, test mode, ad networks or
        /// banner look.
        /// </summary>
        public static void onResume() { }
        public static void setLogLevel(LogLevel logLevel) { }
        public static void setTesting(bool test) { }
        public static void disableNetwork(string network) { }
        public static void disableNetwork(string network, int adType) { }
        public static void disableLocationPermissionCheck() { }
        public static void disableWriteExternalStoragePermissionCheck() { }
        public static void setTriggerOnLoadedOnPrecache(int adTypes, bool onLoadedTriggerBoth) { }
        public static void setSmartBanners(bool value) { }
        public static void setBannerAnimation(bool value) { }
        public static void setTabletBanners(bool value) { }
        public static void setBannerBackground(bool value) { }
        public static void setChildDirectedTreatment(bool value) { }
        public static void muteVideosIfCallsMuted(bool value) { }
        public static void setAutoCache(int adTypes, bool autoCache) { }
        public static void setCustomRule(string name, bool value) { }
        public static void setCustomRule(string name, int value) { }
        public static void setCustomRule(string name, double value) { }
        public static void setCustomRule(string name, string value) { }

        /// <summary>
        /// Only records the ad types and ignores appKey. The real SDK also starts loading ads over
        /// the network.
        /// </summary>
        public static void initialize(string appKey, int adTypes)
        {
            _initializedTypes |= adTypes;
            Debug.Log("Appodeal (stand-in): initialized, ad types " + adTypes);
        }

        /// <summary>
        /// Does nothing in this stub, whereas the real SDK starts loading ads of the given types.
        /// </summary>
        public static void cache(int adTypes) { }

        public static void setBannerCallbacks(IBannerAdListener listener) { _bannerListener = listener; }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { _interstitialListener = listener; }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { _rewardedVideoListener = listener; }

        /// <summary>An initialised ad type always has an ad loaded.</summary>
        public static bool isLoaded(int adTypes) { return IsInitialized(adTypes); }

        public static bool isPrecache(int adTypes) { return false; }

        /// <summary>
        /// True for any initialised type, with no check of loading state or placement rules as the
        /// real SDK makes.
        /// </summary>
        public static bool canShow(int adTypes) { return IsInitialized(adTypes); }

        /// <summary>Shows nothing; the registered listener hears at once that the ad was shown and closed.</summary>
        public static bool show(int adTypes)
        {
            if (!IsInitialized(adTypes))
                return false;
            Debug.Log("Appodeal (stand-in): show ad type " + adTypes);
            switch (adTypes)
            {
                case INTERSTITIAL:
                    if (_interstitialListener != null)
                    {
                        _interstitialListener.onInterstitialShown();
                        _interstitialListener.onInterstitialClosed();
                    }
                    break;
                case REWARDED_VIDEO:
                    if (_rewardedVideoListener != null)
                    {
                        _rewardedVideoListener.onRewardedVideoShown();
                        _rewardedVideoListener.onRewardedVideoFinished(1, "reward");
                        _rewardedVideoListener.onRewardedVideoClosed(true);
                    }
                    break;
                case BANNER:
                case BANNER_VIEW:
                    if (_bannerListener != null)
                        _bannerListener.onBannerShown();
                    break;
            }
            return true;
        }

        private static bool IsInitialized(int adTypes)
        {
            return adTypes != 0 && (_initializedTypes & adTypes) == adTypes;
        }
    }

    public class UserSettings
    {
        public enum Gender { OTHER }

        /// <summary>
        /// These setters ignore their argument and only return this for chaining, whereas the real
        /// ones record the user data for ad targeting.
        /// </summary>
        public UserSettings setAge(int age) { return this; }
        public UserSettings setGender(Gender gender) { return this; }
        public UserSettings setUserId(string id) { return this; }
    }
}
