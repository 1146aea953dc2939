// Ad positions passed to AdvertisementManager.ShowAdvertisement: positive shows an interstitial,
// negative a rewarded video whose callback runs once it is watched.
public static class AdvertisementPosition
{
    // 武器界面插屏
    public const int Weapon = 2;
    // 武器界面免费钻石视频
    public const int RewardVideo = -2;
}
