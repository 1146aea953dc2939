/*
 * Lets the player continue a lost run. Each time the page is enabled it adds one to
 * GlobalData.ReliveTimes, and ResultPage later passes that count in its game-over log. Reliving
 * always goes through GameRelive, reached from an ad callback or after paying RelivePrice
 * diamonds. Skipping closes the page and the secondary interface and opens the result page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RelivePage : MonoBehaviour
{
    public int RelivePrice = 2;
    
    void OnEnable()
    {
        GlobalData.instance.ReliveTimes++;
    }

    public void Skip()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        
        Singleton<UiManager>.Instance.ClosePage();
        Singleton<UiManager>.Instance.CloseSecondaryInterface();
        Singleton<UiManager>.Instance.ShowPage(PageEnum.ResultPage);
    }

    public void OnFreeReliveClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        
        AdvertisementManager.instance.ShowAdvertisement(-4,delegate {
            GameRelive();
        });
    }

    public void CostToRelive()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        
        //判断宝石是否足够进行付费保持生存
        if(GlobalData.instance.GameDiamond >= RelivePrice)
        {
            // Diamonds are taken only when the balance covers the price, and the top bar is
            // redrawn before the relive.
            GlobalData.instance.GameDiamond -= RelivePrice;
            TopBar.instance.UpdateBar();
            GameRelive();
        }
        else
        {
            //宝石不足时，显示不足弹窗
            Singleton<UiManager>.Instance.ShowLackOfMoney(1,RelivePrice-GlobalData.instance.GameDiamond);
        }
    }

    public void GameRelive()
    {
        GameSceneManager.instance.Reset();
        Singleton<UiManager>.Instance.CloseSecondaryInterface();
    }
}
