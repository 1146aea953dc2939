/*
 * Keeps the in-game HUD in step with the weapon, the car run and the global counters. OnEnable
 * resets the health bar, the combo panel and the ammo bar, and slides in the start banner. After
 * that, FixedUpdate polls GameSceneManager and GlobalData every physics step to redraw ammo, combo
 * time, distance, kills, score and cash. The button handlers pause play, open secondary interfaces
 * or pass shoot and reload requests to the weapon. Other code reaches the page through the static
 * Instance that Awake sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class InGamePage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. PausePage calls RefreshPage through it after closing.
    /// </summary>
    public static InGamePage Instance;

    public Transform StartGameMessage;

    public Transform MissionMessage;

    public Button ShootButton;

    public Transform ControlButtons;

    public Transform Stick;

    public Slider BloodSlider;

    public Text GameScore;

    public Text GameCash;

    public Text KillZombieCount;

    public Text TravelDistance;

    public Transform KillsRoot;

    public Text CpmboKillCount;

    public Slider ComboSlider;

    public Transform BulletRoot;

    public Image BulletSlider;

    public Text BulletCount;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        RefreshPage();
        RefreshBloodVolume(1, 1);
        KillsRoot.gameObject.SetActive(false);
        // The cast makes this a float division: for example, 12 bullets of 30 fill the bar to 0.4.
        BulletSlider.fillAmount = (float)GameSceneManager.instance.Weapon.BulletCount / GameSceneManager.instance.Weapon.MaxBulletCount;

        ShowStartMessage("Start Game");
    }

    public void RefreshPage()
    {
        // ControlType 0 hides the on-screen control buttons and 1 shows them. Any other value
        // leaves them as they were.
        if (GlobalData.instance.ControlType == 0)
        {
            ControlButtons.gameObject.SetActive(false);
        }
        else if (GlobalData.instance.ControlType == 1)
        {
            ControlButtons.gameObject.SetActive(true);
        }
    }

    public void ShowStartMessage(string mes)
    {
        StartGameMessage.gameObject.SetActive(true);
        StartGameMessage.Find("Text").GetComponent<Text>().text = mes;
        // The banner starts 900 units left of centre. It eases in to 0 in 0.5 s, waits 2 s, slides
        // 900 units right in 0.5 s, and is then hidden.
        StartGameMessage.localPosition = new Vector3(-900, 240, 0);
        StartGameMessage.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).OnComplete(()=> {
            StartGameMessage.DOLocalMoveX(900, 0.5f).SetDelay(2f).OnComplete(()=> {
                StartGameMessage.gameObject.SetActive(false);
            });
        });
    }

    public void ShowMissionTip(string tip)
    {
        MissionMessage.gameObject.SetActive(true);
        MissionMessage.Find("Text").GetComponent<Text>().text = tip;
        // The tip rises from y -400 to -330 in 0.5 s, stays 2 s, drops back and is hidden.
        MissionMessage.localPosition = new Vector3(0, -400, 0);
        MissionMessage.DOLocalMoveY(-330, 0.5f).OnComplete(()=> {
            MissionMessage.DOLocalMoveY(-400, 0.5f).SetDelay(2f).OnComplete(()=> {
                MissionMessage.gameObject.SetActive(false);
            });
        });
    }


    /// <summary>
    /// Shows the mission panel for 1.5 s without any slide animation.
    /// </summary>
    IEnumerator ShowMissionMessage(string mes)
    {
        MissionMessage.gameObject.SetActive(true);
        MissionMessage.Find("Text").GetComponent<Text>().text = mes;
        yield return new WaitForSeconds(1.5f);
        MissionMessage.gameObject.SetActive(false);
    }

    public void OnMissionClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        GlobalData.instance.isGaming = false;
        // Freezes game time while the mission panel is open. MissionInGame.ClosePage sets it back
        // to 1 and sets isGaming to true.
        Time.timeScale = 0;
        Singleton<UiManager>.Instance.ShowSecondaryInterface(SecondaryInterfaceEnum.MissionInGame);
    }

    public void OnPauseClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        // Time scale is left alone here because PausePage.OnEnable sets it to 0 itself.
        GlobalData.instance.isGaming = false;
        Singleton<UiManager>.Instance.ShowSecondaryInterface(SecondaryInterfaceEnum.PausePage);
    }

    public void OnShootClick()
    {
        // The button stays disabled until FixedUpdate sees the weapon neither shooting nor
        // reloading.
        ShootButton.interactable = false;
        GameSceneManager.instance.Weapon.shooting = true;
    }

    public void OnReloading()
    {
        GameSceneManager.instance.Weapon.SetReloading();
    }

    public void RefreshBloodVolume(int cur, int max)
    {
        // The maximum is set first so that the 0.2 s tween to cur is measured against the new
        // range.
        BloodSlider.maxValue = max;
        BloodSlider.DOValue(cur, 0.2f);
    }

    public void ShowKills(bool show, int count = 0)
    {
        if (show)
        {
            KillsRoot.gameObject.SetActive(true);
            CpmboKillCount.text = count.ToString();
            // From() makes the count start at double size and shrink back to its current scale,
            // giving a pop on each update.
            CpmboKillCount.transform.DOScale(new Vector3(2, 2, 1), 0.15f).From();
        }
        else
        {
            KillsRoot.gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (GameSceneManager.instance.Weapon.shooting)
        {
            BulletCount.text = GameSceneManager.instance.Weapon.BulletCount + "/" + GameSceneManager.instance.Weapon.MaxBulletCount;

            BulletSlider.fillAmount = (float)GameSceneManager.instance.Weapon.BulletCount / GameSceneManager.instance.Weapon.MaxBulletCount;
        }
        else if (GameSceneManager.instance.Weapon.reloading)
        {
            // Gives 0 when ReloadTime equals LimitReloadTime and 1 when ReloadTime reaches zero.
            BulletSlider.fillAmount = (GameSceneManager.instance.Weapon.LimitReloadTime - GameSceneManager.instance.Weapon.ReloadTime) / GameSceneManager.instance.Weapon.LimitReloadTime;
            BulletCount.text = "Reloading";
        }
        else
        {
            // This is the only place that re-enables the shoot button after OnShootClick.
            ShootButton.interactable = true;
            BulletCount.text = GameSceneManager.instance.Weapon.BulletCount + "/" + GameSceneManager.instance.Weapon.MaxBulletCount;
        }

        // The combo bar is only updated while the kills panel that ShowKills toggles is visible.
        if (KillsRoot.gameObject.activeSelf)
        {
            ComboSlider.maxValue = GameSceneManager.LimitComboTime;
            ComboSlider.value = GameSceneManager.instance.ComboTime;
        }

        // The distance is scaled by 0.001 and shown with two decimals, so 1234 is shown as
        // "1.23Km".
        TravelDistance.text = (GlobalData.instance.RunningDistance * 0.001f).ToString("F2") + "Km";
        KillZombieCount.text = (GlobalData.instance.ZombieKilledByCar + GlobalData.instance.ZombieKilledByGun).ToString();
        
        GameScore.text = (GlobalData.instance.ScoreByKillZombie + GlobalData.instance.ScoreByRunning).ToString();
        // The shown cash adds gold from kills, from running and from checkpoints.
        GameCash.text = (GlobalData.instance.GoldsByKillZombie + GlobalData.instance.GoldsByRunning + GlobalData.instance.GoldsByCheckPoints).ToString();
    }
}
