// Stand-in for the ad network, which is not rebuilt here: it keeps the key, logs each ad with its
// zone, and reports a rewarded ad as watched to the end, as the network's test mode does.
using UnityEngine;

public class AdNetwork : IAD
{
    string key;

    public void Init(string key)
    {
        this.key = key;
        Debug.Log("Ads: init with key " + key);
    }

    public void ShowAd(string zone)
    {
        Debug.Log("Ads: interstitial in zone " + zone);
    }

    public bool ShowRewAd(string zone)
    {
        Debug.Log("Ads: rewarded ad in zone " + zone + " watched to the end");
        return true;
    }
}
