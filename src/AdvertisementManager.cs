/*
 * Plays ads through GMGSDK.ShowAdAndVideo behind a static instance that Awake sets. For a negative
 * pos, the result handler runs the caller's callback on success or shows a failure message. For
 * any other pos, the result is ignored.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdvertisementManager : MonoBehaviour
{
    public static AdvertisementManager instance;
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// The callback fires only when pos is negative and the SDK reports success. With pos zero or
    /// above it is never invoked.
    /// </summary>
    public void ShowAdvertisement(int pos, UnityAction callback = null)
    {
        if (pos<0)
        {
            GMGSDK.ShowAdAndVideo(pos, (result, adType, code, cdTime) => {
                if (result)
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
                else
                {
                    // TIME_OUT and IN_CD each get their own message, and the IN_CD message
                    // includes the cooldown seconds the SDK passes back.
                    if (code == AdPlayResultCode.TIME_OUT)
                    {
                        Singleton<UiManager>.Instance.ShowMessage("No More Times Today!\nPlease Try Tomorrow!");
                    }else if(code == AdPlayResultCode.IN_CD)
                    {
                        Singleton<UiManager>.Instance.ShowMessage("Play Failed!\nPlease Try " + cdTime + "s Later");
                    }else
                    {
                        Singleton<UiManager>.Instance.ShowMessage("Play Failed!");
                    }                    
                }
            });
        }else
        {
            GMGSDK.ShowAdAndVideo(pos, (result, adType, code, cdTime) => {

            });
        }
    }
}
