// Stand-in for the ad, analytics and push-notification services: each call prints what the service was asked.
// A rewarded video ends as a watched one does: RewardVideoCompleted is sent to the RewardVideoManager object,
// "true" while the network was last seen reachable, else "false" (no video to show).
using EngineHost;
using Lanredor.Network;
using UnityEngine;

public class BannerAndInterstital : MonoBehaviour
{
    public static BannerAndInterstital Instance;
    bool online = true;

    void Awake()
    {
        if (Instance) { DestroyImmediate(gameObject); return; }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start() => NetworkInformations.Instance.SetObserver(this);

    static void Report(string what) => Host.Print("[Ads] " + what);
    public void LoadAds() => Report("load ads");
    public void ShowInterstitial() => Report("show interstitial");
    public void ShowAdMobStartInterstitial() => Report("show start interstitial");
    public void SendFirebaseEvent(string name) => Report("analytics event " + name);
    public void SendFirebaseNotifications(bool on) => Report("notifications " + (on ? "on" : "off"));
    public void SendNotificationToUser() => Report("schedule notification");
    public void NetworkChecked(bool reachable)
    {
        online = reachable;
        Report("network " + (reachable ? "reachable" : "unreachable"));
    }

    public void ShowVideo()
    {
        Report("show rewarded video");
        var manager = GameObject.Find("RewardVideoManager");
        if (manager != null) manager.SendMessage("RewardVideoCompleted", online ? "true" : "false");
    }
}
