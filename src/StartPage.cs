/*
 * Main menu page that sends the main-menu log and shows the GMGSDK user id on Awake. Its buttons
 * play the click sound, then open car selection, open the options popup or exit through GMGSDK.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartPage : MonoBehaviour
{
    public Transform CloseButton;
    public Text User_ID;
    private void Awake()
    {
        PageLogManager.SendLog((int)LogEnum.MainMenuLog);

        User_ID.gameObject.SetActive(true);
        User_ID.text = GMGSDK.user.getUid();
    }
    private void OnEnable()
    {
        CloseButton.gameObject.SetActive(true);
    }
    public void StartGame()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        // This page hides itself before ShowPage, so only the car selection page stays visible.
        gameObject.SetActive(false);
        UiManager.Instance.ShowPage(PageEnum.SelectCarPage);
    }
    public void OnSettingClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        UiManager.Instance.ShowSecondaryInterface(SecondaryInterfaceEnum.OptionPage);
    }
    public void QuitGame()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        GMGSDK.ExitGame();
    }
}
