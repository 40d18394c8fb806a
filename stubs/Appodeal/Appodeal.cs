// Stands in for the Appodeal ad SDK for Unity (AppodealAds.Unity.Api.Appodeal and the listener
// interfaces of AppodealAds.Unity.Common): only what AdManager1 calls. A plain stand-in: no ad network
// is reached. Every ad type given to initialize has an ad loaded, unless the setting APPODEAL_NO_ADS
// (an environment variable, read at each call) is set, which leaves the service with no ad at all.
// An ad that is shown is reported to its listener after the call returns, as the service does: shown
// on the next frame, then finished and closed on the frame after. With the setting
// APPODEAL_VIDEO_CLOSED_EARLY set, the player closes each rewarded video before its end: it is closed,
// not finished.
using System;
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialShown();
        void onInterstitialClosed();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }

    /// <summary>The game registers for this type but never shows it, so nothing is reported to it.</summary>
    public interface INonSkippableVideoAdListener { }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int NON_SKIPPABLE_VIDEO = 2;
        public const int REWARDED_VIDEO = 4;

        public enum LogLevel { Debug }

        static int initializedTypes;
        static IInterstitialAdListener interstitialListener;
        static IRewardedVideoAdListener rewardedVideoListener;

        /// <summary>No network is reached, so there is none to leave out.</summary>
        public static void disableNetwork(string network) { }
        public static void setLogLevel(LogLevel logLevel) { }
        /// <summary>Every ad is loaded as soon as its type is initialized.</summary>
        public static void setAutoCache(int adTypes, bool autoCache) { }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitialListener = listener; }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewardedVideoListener = listener; }
        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener) { }

        public static void initialize(string appKey, int adTypes)
        {
            initializedTypes |= adTypes;
            Debug.Log("Appodeal: initialized " + appKey);
        }

        public static bool isLoaded(int adTypes)
        {
            return (initializedTypes & adTypes) != 0 && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("APPODEAL_NO_ADS"));
        }

        /// <summary>Shows a loaded ad of the type; false when there is none.</summary>
        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes)) return false;
            Debug.Log("Appodeal: showing ad " + adTypes);
            if (adTypes == INTERSTITIAL && interstitialListener != null)
                Play(interstitialListener.onInterstitialShown, interstitialListener.onInterstitialClosed);
            else if (adTypes == REWARDED_VIDEO && rewardedVideoListener != null)
            {
                bool finished = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("APPODEAL_VIDEO_CLOSED_EARLY"));
                Play(rewardedVideoListener.onRewardedVideoShown, () => { if (finished) rewardedVideoListener.onRewardedVideoFinished(0, ""); rewardedVideoListener.onRewardedVideoClosed(finished); });
            }
            return true;
        }

        static void Play(Action shown, Action ended)
        {
            Engine.Later(0f, () => { shown(); Engine.Later(0f, ended); });
        }
    }
}
