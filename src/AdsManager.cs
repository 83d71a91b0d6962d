using UnityEngine;

/// <summary>
/// Ad backend contract; ShowRewAd returns whether a reward should be granted.
/// </summary>
public interface IAD{
    void Init(string key);
    void ShowAd(string zone);
    bool ShowRewAd(string zone);
}

namespace Survival{
    public enum EWeather{
        Sunny,
        Fog,
        Dust
    }
}

namespace Survival{
    /// <summary>
    /// Shows interstitials at their interval and rewarded ads on request through the ad network.
    /// lastAds and lastRewardAds count real seconds since the last of each.
    /// </summary>
    public class AdsManager : MonoBehaviour
    {
        private static AdsManager instance;
        public static AdsManager Instance{
            get{return instance;}
        }

        public string key;
        public float adsInterval = 180;
        public bool wasStrPack;
        public float lastAds;
        public float lastRewardAds;
        IAD ad;

        void Awake(){
            instance = this;
            ad = new AdNetwork();
        }

        void Start(){
            ad.Init(key);
        }

        void Update(){
            lastAds += Time.unscaledDeltaTime;
            lastRewardAds += Time.unscaledDeltaTime;
            if(lastAds > adsInterval){
                ad.ShowAd("video");
                lastAds = 0;
            }
        }

        public bool RewarderAd(){
            bool watched = ad.ShowRewAd("rewardedVideo");
            lastRewardAds = 0;
            return watched;
        }
    }
}
