/*
 * Settings popup that mirrors the shared GlobalData settings into a slider and four toggles, and
 * writes the user's changes back. Awake wires the toggle events once. Each OnEnable first copies
 * GlobalData into the controls and then plays a scale-in tween. The slider and the confirm button
 * reach this class through its public methods.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingPopup : MonoBehaviour
{
    public Transform Popup;
    public Slider SensibilitySlider;
    public Text SensibilityKey;
    public Toggle SoundToggle;
    public Toggle MusicToggle;
    public Toggle GravityModel;
    public Toggle ButtonModel;

    public Transform GameModelButtons;

    /// <summary>
    /// Listeners are added in Awake rather than OnEnable, so reopening the popup does not register
    /// them a second time.
    /// </summary>
    private void Awake()
    {
        SoundToggle.onValueChanged.AddListener((bool isOn) =>
        {
            OnSoundClick(isOn);

        });
        MusicToggle.onValueChanged.AddListener((bool isOn) =>
        {
            OnMusicClick(isOn);

        });
        GravityModel.onValueChanged.AddListener((bool isOn) =>
        {
            SelectMode(isOn, 0);

        });
        ButtonModel.onValueChanged.AddListener((bool isOn) =>
        {
            SelectMode(isOn, 1);
        });
    }

    private void OnEnable()
    {
        init();
        // From() makes the tween run from zero scale up to the popup's current scale, and OutBack
        // overshoots slightly before settling.
        Popup.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack).From();

    }
    void init()
    {
        SensibilitySlider.value = GlobalData.instance.GameSensibility;
        SensibilityKey.text = (SensibilitySlider.value * 100).ToString("F0") + "%";
        SoundToggle.isOn = GlobalData.instance.GameSound;
        MusicToggle.isOn = GlobalData.instance.GameMusic;
        // Setting isOn raises onValueChanged when the value actually changes, which runs the
        // handlers above and writes the same value back to GlobalData.
        GravityModel.isOn = GlobalData.instance.ControlType == 0;
        ButtonModel.isOn = GlobalData.instance.ControlType == 1;
    }
    public void UpdateSensibilityKey()
    {
        GlobalData.instance.GameSensibility = SensibilitySlider.value;
        // Example: a slider value of 0.754 becomes 75.4 and is formatted with no decimals as
        // "75%".
        SensibilityKey.text = (SensibilitySlider.value * 100).ToString("F0") + "%";
    }

    public void OnMusicClick(bool isOn)
    {
        if (isOn)
        {
            GlobalData.instance.GameMusic = true;
        }
        else
        {
            GlobalData.instance.GameMusic = false;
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
    public void SelectMode(bool isOn, int mode)
    {
        // Only the toggle turning on sets ControlType, so the other toggle's off event cannot
        // overwrite the chosen mode. The click sound still plays on either event.
        if (isOn)
            GlobalData.instance.ControlType = mode;

        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
    }
    public void OnConfirmClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        UiManager.Instance.CloseSecondaryInterface();
    }
}
