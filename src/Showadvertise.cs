using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Loads the rewarded video that buys the second chance, and gives that chance once it is watched.
/// </summary>
public class Showadvertise : MonoBehaviour
{
    public RewardBasedVideoAd rewardBasedVideo;
    public string adUnitId;
    public BallPassTthroughRing b1;
    public play p1;
    bool rewarded = false;
    void Start()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }
    // Update is called once per frame
    void Update()
    {
        // The plug-in raises its events off the main thread, so the reward is acted on here.
        if (rewarded)
        {
            rewarded = false;
            Time.timeScale = 1;
            if (PlayerPrefs.GetInt("sound", 1) == 1)
            {
                p1.backgroundsound.Play();
            }
            // Takes back the miss that led to the offer, so the run goes on.
            b1.count--;
        }
    }
    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        rewarded = true;
    }
}
