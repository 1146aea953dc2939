/*
 * Popup that shows a gold and/or diamond reward and credits it when collected. GoldCounts and
 * DiamondCouts must already hold the amounts when the object is enabled, because OnEnable reads
 * them to fill the texts and hides any part whose amount is zero or less. OnCollectClick adds both
 * amounts to GlobalData, redraws the top bar and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardPopup : MonoBehaviour
{
    public Transform Content;
    public Transform GoldPart;
    public Transform DiamondPart;
    public Text GoldText;
    public Text DiamondText;

    [HideInInspector]
    public int GoldCounts = 0;
    [HideInInspector]
    public int DiamondCouts = 0;

    void OnEnable()
    {
        // From() grows the content from zero scale to its set scale over half a second with an
        // overshooting ease.
        Content.DOScale(Vector3.zero,0.5f).From().SetEase(Ease.OutBack);
        if (GoldCounts > 0)
        {
            GoldText.text = GoldCounts.ToString();
            GoldPart.gameObject.SetActive(true);
        }
        else
        {
            GoldPart.gameObject.SetActive(false);
        }

        if (DiamondCouts > 0)
        {
            DiamondText.text = DiamondCouts.ToString();
            DiamondPart.gameObject.SetActive(true);
        }
        else
        {
            DiamondPart.gameObject.SetActive(false);
        }
    }

    public void OnCollectClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        
        // Both fields are added as they stand, so a hidden part adds its zero.
        GlobalData.instance.GameGold += GoldCounts;
        GlobalData.instance.GameDiamond += DiamondCouts;
        TopBar.instance.UpdateBar();

        Singleton<UiManager>.Instance.ClosePopup();
    }
}
