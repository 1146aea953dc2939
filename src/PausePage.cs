/*
 * Pause menu. OnEnable freezes game time and loads the sensitivity, sound, music and control-mode
 * settings into the widgets. Each change is written straight into GlobalData. Continue resumes
 * play and refreshes InGamePage so a new control mode takes effect. Restart reloads GameScene, and
 * Exit goes through the loading page to the car selection page; both first put time back to normal
 * speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePage : MonoBehaviour
{
    public Transform Content;

    public Slider SensibilitySlider;

    public Text SensibilityKey;

    public Toggle SoundToggle;

    public Toggle MusicToggle;

    public Toggle GravityModel;

    public Toggle ButtonModel;

    void Awake()
    {
        // The listeners fire whenever isOn changes, including the assignments in OnEnable, which
        // then write the same values back and play a click.
        SoundToggle.onValueChanged.AddListener((isOn) => OnSoundClick(isOn));
        MusicToggle.onValueChanged.AddListener((isOn) => OnMusicClick(isOn));
        GravityModel.onValueChanged.AddListener((isOn) => SelectMode( isOn , 0));
        ButtonModel.onValueChanged.AddListener((isOn) => SelectMode( isOn , 1));
    }

    void OnEnable()
    {
        AdvertisementManager.instance.ShowAdvertisement(4, null);

        // Time scale is global and persists across scene loads, so every way out of this page sets
        // it back to 1.
        Time.timeScale = 0;
        SensibilitySlider.value = GlobalData.instance.GameSensibility;
        // A slider value of 0.75 is shown as "75%".
        SensibilityKey.text = (SensibilitySlider.value * 100).ToString("F0") + "%";
        SoundToggle.isOn = GlobalData.instance.GameSound;
        MusicToggle.isOn = GlobalData.instance.GameMusic;
        GravityModel.isOn = GlobalData.instance.ControlType == 0;
        // ControlType 0 turns on the gravity toggle and 1 turns on the button toggle.
        ButtonModel.isOn = GlobalData.instance.ControlType == 1;
    }

    public void UpdateSensibilityKey()
    {
        GlobalData.instance.GameSensibility = SensibilitySlider.value;
        SensibilityKey.text = (SensibilitySlider.value * 100).ToString("F0") + "%";
    }

    public void OnMusicClick(bool isOn)
    {
        if (isOn)
        {
            GlobalData.instance.GameMusic = true;
            // Besides storing the setting, music starts or pauses the scene's BGM source directly.
            // Sound only stores its flag.
            GameSceneManager.instance.BGM.Play();
        }
        else
        {
            GlobalData.instance.GameMusic = false;
            GameSceneManager.instance.BGM.Pause();
        }

        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
    }

    public void OnSoundClick(bool isOn)
    {
        if (isOn)
        {
            GlobalData.instance.GameSound = true;
        }
        else
        {
            GlobalData.instance.GameSound = false;
        }

        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
    }

    public void SelectMode(bool isOn , int mode)
    {
        // Only the toggle being switched on writes the mode, so the other toggle switching off
        // does not overwrite it.
        if (isOn)
        {
            GlobalData.instance.ControlType = mode;
        }

        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
    }

    public void OnContinueClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        GlobalData.instance.isGaming = true;
        Time.timeScale = 1;
        Singleton<UiManager>.Instance.CloseSecondaryInterface();

        // InGamePage shows or hides its control buttons by the ControlType that may have changed
        // here.
        InGamePage.Instance.RefreshPage();
    }

    public void OnRestartClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        // Time must be running again before the scene reloads, or the new run would start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("GameScene");
        Singleton<UiManager>.Instance.CloseSecondaryInterface();

        InGamePage.Instance.RefreshPage();
    }

    public void OnExitClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        Time.timeScale = 1;
        Singleton<UiManager>.Instance.CloseSecondaryInterface();
        Singleton<UiManager>.Instance.ClosePage();
        // Shows the loading page, which loads DisplayScene and then opens SelectCarPage.
        Singleton<UiManager>.Instance.ShowLoadingPage("DisplayScene", PageEnum.SelectCarPage);
    }

}
