/*
 * Shows the end-of-run summary. OnEnable resets the count-up values, saves mission data, stores a
 * new best score when the run beats it, credits the run's gold once through getReward and sends
 * the game-over log. Update then calls RefreshPage every frame, so each figure climbs from zero to
 * its GlobalData value in about one second. DoubleReward credits the same gold sum a second time
 * after an ad and hides its button, which OnEnable shows again on the next visit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultPage : MonoBehaviour
{
    public Transform NewRecord;
    public Transform DoubleButton;
    public Text GameScore;
    public Text BestScore;
    public Text KillZombiesCount;
    public Text KillZombiesGolds;
    public Text DistanceCount;
    public Text DistanceGolds;
    public Text CheckPointsCount;
    public Text CheckPointsGolds;
    public Text TotalGolds;

    private bool isSkip = false;
    /// <summary>
    /// Displayed values that climb toward their GlobalData targets; they are floats so the small
    /// per-frame steps add up.
    /// </summary>
    private float addScore = 0;
    private float addZombieGold = 0;
    private float addRunningGold = 0;
    private float addCheckPointGold = 0;
    private float addTotalGold = 0;

    void OnEnable()
    {
        AdvertisementManager.instance.ShowAdvertisement(3, null);
        Singleton<UiManager>.Instance.ShowTopBar(true, true);
        DoubleButton.gameObject.SetActive(true);

        MissionDataManager.instance.SaveMissionData();
        MissionDataManager.instance.SaveSpecialMissionData();

        // Resetting here makes a page shown again start its count-up from zero instead of keeping
        // the last run's totals.
        isSkip = false;
        addScore = 0;
        addZombieGold = 0;
        addRunningGold = 0;
        addCheckPointGold = 0;
        addTotalGold = 0;

        //比较分数是否创造最高分纪录
        int totalScore = GlobalData.instance.ScoreByKillZombie + GlobalData.instance.ScoreByRunning;
        // A stored best of 0, or no stored best, counts as no record yet, so the current total is
        // written and the badge shown; otherwise only a strictly higher total replaces it.
        if (PlayerPrefs.GetInt(BasicDatas.BestScore, 0) == 0 || PlayerPrefs.GetInt(BasicDatas.BestScore, 0) < totalScore)
        {
            PlayerPrefs.SetInt(BasicDatas.BestScore, totalScore);

            NewRecord.gameObject.SetActive(true);
            // The popup opens after a two-second wait; if the page is deactivated first, Unity
            // stops the coroutine and no popup appears.
            StartCoroutine(NewRecordPopup());
        }
        else
        {
            NewRecord.gameObject.SetActive(false);
        }

        // Gold is credited here once per enable; RefreshPage only animates the numbers and adds
        // nothing.
        getReward();
        int total = GlobalData.instance.GoldsByKillZombie + GlobalData.instance.GoldsByRunning + GlobalData.instance.GoldsByCheckPoints;
        GMGSDK.SendGameOverLog(false,GlobalData.instance.ReliveTimes,GlobalData.instance.RunningDistance,totalScore,0,total);
    }

    void RefreshPage()
    {
        if (addScore < (GlobalData.instance.ScoreByKillZombie + GlobalData.instance.ScoreByRunning))
        {
            // Each frame adds target times deltaTime, so the value reaches its target in about one
            // second whatever the size: a total of 500 at deltaTime 0.02 adds 10 per frame for
            // about 50 frames.
            addScore += ((GlobalData.instance.ScoreByKillZombie + GlobalData.instance.ScoreByRunning) * Time.deltaTime);
        }
        else
        {
            // The last step usually overshoots, so the value snaps to the exact target; a target
            // of 0 lands here at once.
            addScore = (GlobalData.instance.ScoreByKillZombie + GlobalData.instance.ScoreByRunning);
        }
        GameScore.text = addScore.ToString("F0");
        BestScore.text = PlayerPrefs.GetInt(BasicDatas.BestScore, 0).ToString();

        if (addZombieGold < (GlobalData.instance.GoldsByKillZombie))
        {
            addZombieGold += (GlobalData.instance.GoldsByKillZombie * Time.deltaTime);
        }
        else
        {
            addZombieGold = GlobalData.instance.GoldsByKillZombie;
        }
        KillZombiesCount.text = GlobalData.instance.TotalZombieKilled.ToString();
        KillZombiesGolds.text = addZombieGold.ToString("F0");

        if (addRunningGold < GlobalData.instance.GoldsByRunning)
        {
            addRunningGold += (GlobalData.instance.GoldsByRunning * Time.deltaTime);
        }
        else
        {
            addRunningGold = GlobalData.instance.GoldsByRunning;
        }
        // RunningDistance is scaled by 0.001 and shown with two decimals plus Km, so 1500 becomes
        // 1.50Km.
        DistanceCount.text = (GlobalData.instance.RunningDistance * 0.001f).ToString("F2") + "Km";
        DistanceGolds.text = addRunningGold.ToString("F0");

        if (addCheckPointGold < GlobalData.instance.GoldsByCheckPoints)
        {
            addCheckPointGold += (GlobalData.instance.GoldsByCheckPoints * Time.deltaTime);
        }
        else
        {
            addCheckPointGold = GlobalData.instance.GoldsByCheckPoints;
        }
        CheckPointsCount.text = (GlobalData.instance.CheckPoints).ToString();
        CheckPointsGolds.text = addCheckPointGold.ToString("F0");

        // The total is the sum of the three gold sources, matching what getReward credited.
        int curTotal = GlobalData.instance.GoldsByKillZombie + GlobalData.instance.GoldsByRunning + GlobalData.instance.GoldsByCheckPoints;
        if (addTotalGold < curTotal)
        {
            addTotalGold += (curTotal * Time.deltaTime);
        }
        else
        {
            addTotalGold = curTotal;
        }
        TotalGolds.text = addTotalGold.ToString("F0");
    }

    //game end calculate rewards
    void getReward()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.CollectGoldsClip);

        // Adds the sum of the three gold sources to GameGold, then redraws the top bar to show the
        // new balance.
        GlobalData.instance.GameGold += (GlobalData.instance.GoldsByKillZombie + GlobalData.instance.GoldsByRunning + GlobalData.instance.GoldsByCheckPoints);
        TopBar.instance.UpdateBar();
    }

    IEnumerator NewRecordAnimation()
    {
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < 10; i++)
        {
            GameObject newCoin = Instantiate(Resources.Load("CoinPrefab")) as GameObject;
            newCoin.transform.parent = this.transform;
            newCoin.transform.localScale = Vector3.one;
            newCoin.transform.localPosition = NewRecord.localPosition + new Vector3(Random.Range(0, 5), Random.Range(0, 5), 0);
            newCoin.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator NewRecordPopup()
    {
        yield return new WaitForSeconds(2.0f);
        Singleton<UiManager>.Instance.ShowNewRecordPopup();
    }

    public void DoubleReward()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.CollectGoldsClip);

        AdvertisementManager.instance.ShowAdvertisement(-5,delegate {
            // Runs only from the ad callback, adding the run's gold again; hiding the button stops
            // a second use on this visit.
            GlobalData.instance.GameGold += (GlobalData.instance.GoldsByKillZombie + GlobalData.instance.GoldsByRunning + GlobalData.instance.GoldsByCheckPoints);
            TopBar.instance.UpdateBar();
            DoubleButton.gameObject.SetActive(false);
        });
    }

    public void BackHome()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        
        Singleton<UiManager>.Instance.ClosePage();
        Singleton<UiManager>.Instance.ShowTopBar(false, true);
        // Returns to the car selection page by loading DisplayScene through the loading page.
        Singleton<UiManager>.Instance.ShowLoadingPage("DisplayScene", PageEnum.SelectCarPage);
    }

    void Update()
    {
        RefreshPage();
    }

}
