/*
 * New record popup. On enable it plays a sound and shows a gold reward of at least 500, or 1000
 * per checkpoint. The panel then scales in, the reward grows into view, and the confirm button
 * appears one second later. Collecting adds the gold, refreshes the top bar and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class NewRecordPopup : MonoBehaviour
{
    public Transform Content;

    public Transform Reward;

    public Button ConfirmButton;

    public Text RewardCoins;

    void OnEnable()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.NewRecordClip);

        // 0 checkpoints gives 500 and 3 give 3000. OnCollectClick recomputes the same amount when
        // clicked.
        RewardCoins.text = Mathf.Max(500, GlobalData.instance.CheckPoints * 1000).ToString();
        Reward.gameObject.SetActive(false);
        // The confirm button stays hidden until AppearAnimation shows it, so the reward cannot be
        // collected before the animation plays.
        ConfirmButton.gameObject.SetActive(false);

        Content.DOScale(Vector3.zero, 0.5f).From().SetEase(Ease.OutBack).OnComplete(() =>
        {
            StartCoroutine(AppearAnimation());
        });

    }

    IEnumerator AppearAnimation()
    {
        Reward.gameObject.SetActive(true);

        // Starts at five times its size and shrinks to normal over 0.4 s.
        Reward.DOScale(new Vector3(5, 5, 5), 0.4f).From().SetEase(Ease.InQuint).OnComplete(()=> {
        });

        yield return new WaitForSeconds(1f);

        ConfirmButton.gameObject.SetActive(true);

        ConfirmButton.transform.DOScale(Vector3.zero, 0.4f).From().SetEase(Ease.OutBounce);

    }

    public void OnCollectClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.CollectGoldsClip);

        int reward = Mathf.Max(500, GlobalData.instance.CheckPoints * 1000);

        GlobalData.instance.GameGold += reward;

        TopBar.instance.UpdateBar();

        Singleton<UiManager>.Instance.ClosePopup();
    }

    



}
