/*
 * Provides one shared client that initializes the Google Mobile Ads SDK on Android through Unity's
 * Java bridge, passing the current Unity activity and the app ID.
 */
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{
    public class MobileAdsClient : IMobileAdsClient
    {
        private MobileAdsClient()
        {
        }

        public static MobileAdsClient Instance
        {
            get
            {
                return instance;
            }
        }

        private static MobileAdsClient instance = new MobileAdsClient();

        public void Initialize(string appId)
        {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The SDK's initialize call needs an Android context, which is taken from
            // UnityPlayer's static currentActivity field.
            AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass clientClass = new AndroidJavaClass("com.google.android.gms.ads.MobileAds");
            clientClass.CallStatic("initialize", activity, appId);
        }
    }
}
