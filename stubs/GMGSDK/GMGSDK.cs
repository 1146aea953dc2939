// Stand-in for the maker's SDK (ads, billing, share, sign-in, promotion, analytics): the calls the
// game's scripts make. Ads report the video as watched, billing always answers unpaid, sharing
// succeeds, and the analytics calls are written to Debug.Log.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public enum AdPlayResultCode
{
    SUCCESS,
    TIME_OUT,
    IN_CD,
    FAILED
}

/// <summary>Ad positions; negative ones are rewarded.</summary>
public enum PointCodePosition
{
    GetFree = -1
}

/// <summary>The object handed to GMGSDK.Init; the stand-in sends it nothing.</summary>
public class SdkCallbackManager
{
}

/// <summary>The signed-in user: a local guest.</summary>
public class SdkUser
{
    /// <summary>A guest id derived from the machine name: stable on this machine, nothing stored.</summary>
    public string getUid()
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
        return "guest-" + Convert.ToHexString(hash, 0, 6).ToLowerInvariant();
    }
}

/// <summary>One promoted game.</summary>
public class GameShowData
{
    public void clickEvt(int pos)
    {
        GMGSDK.Log("clickEvt", pos);
    }
}

public static class GMGSDK
{
    // Test hooks: the stand-in's own, not the SDK's. Any AdResult but SUCCESS makes ads report
    // failure with that code and AdCdTime; ChargeHandler answers DoCharge and by default always
    // answers unpaid (only test code may put a paying handler here).
    public static AdPlayResultCode AdResult = AdPlayResultCode.SUCCESS;
    public static int AdCdTime;
    public static bool ShareSucceeds = true;
    public static Action<int, Action<bool>> ChargeHandler = (id, callback) => callback(false);

    public static readonly SdkUser user = new SdkUser();

    public static void Init(SdkCallbackManager callbackManager)
    {
    }

    /// <summary>Callback arguments: watched, ad type, result code, cooldown in seconds.</summary>
    public static void ShowAdAndVideo(int pos, Action<bool, int, AdPlayResultCode, int> callback)
    {
        callback(AdResult == AdPlayResultCode.SUCCESS, 0, AdResult, AdCdTime);
    }

    public static void DoCharge(int id, bool flag, int itemId, int pageId, Action<bool> callback)
    {
        ChargeHandler(id, callback);
    }

    public static void SetIsVIP(bool isVip)
    {
        Log("SetIsVIP", isVip);
    }

    public static void ShareFacebook(Action<bool> callback, string text)
    {
        callback(ShareSucceeds);
    }

    public static void GetGamePromotionData(bool flag, int pos, Action<List<GameShowData>> callback)
    {
        callback(new List<GameShowData> { new GameShowData() });
    }

    public static void ExitGame()
    {
        Application.Quit();
    }

    public static void SendStartGameLog()
    {
        Log("SendStartGameLog");
    }

    public static void SendGameOverLog(bool flag, int reliveTimes, float distance, int score, int value, int golds)
    {
        Log("SendGameOverLog", flag, reliveTimes, distance, score, value, golds);
    }

    public static void SendConsumeLog(bool flag, int price, int code, int count, int value)
    {
        Log("SendConsumeLog", flag, price, code, count, value);
    }

    internal static void Log(string name, params object[] args)
    {
        Debug.Log("GMGSDK." + name + "(" + string.Join(", ", args) + ")");
    }
}
