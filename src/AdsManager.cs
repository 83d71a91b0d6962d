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
