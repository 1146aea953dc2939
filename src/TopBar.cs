/*
 * Currency bar shown above pages, displaying GlobalData's gold and diamonds. It exposes itself
 * through a static instance so purchase code can call UpdateBar.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBar : MonoBehaviour
{
    public static TopBar instance;
    public Transform BackButton;
    public Text Gold;
    public Text Diamond;

    private void Awake()
    {
        // The most recently awakened TopBar becomes the shared instance.
        instance = this;
    }
    private void OnEnable()
    {
        UpdateBar();
    }
    public void UpdateBar()
    {
        Gold.text = GlobalData.instance.GameGold.ToString();
        Diamond.text = GlobalData.instance.GameDiamond.ToString();
    }
    public void OnCurrencyClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        PageLogManager.SendLog((int)LogEnum.ShoppingLog);
        // Any open secondary interface is closed first so the store replaces it; the bar is then
        // kept visible with its back button.
        UiManager.Instance.CloseSecondaryInterface();
        UiManager.Instance.ShowSecondaryInterface(SecondaryInterfaceEnum.StorePage);
        UiManager.Instance.ShowTopBar(true);
    }
    public void OnBackClick()
    {
        UiManager.Instance.OnBack();
    }
}
