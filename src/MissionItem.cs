/*
 * One row of the mission list, filled from a MissionData by init. The row's Complete flag decides
 * the colours, the completion icon, and whether the receive or the skip button is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionItem : MonoBehaviour
{
    public Image CompleteIcon;

    public Text Describe;

    public Text Progress;

    public Text AwardCount;

    public List<Image> Stars;

    public Button ReceiveButton;

    public Button SkipButton;

    public void init(MissionData data)
    {
        Describe.text = data.Describe;

        Progress.text = data.CurrentValue.ToString() + "/" + data.TargetValue.ToString();

        SetStars(data.Experience);

        AwardCount.text = data.RewardCoins.ToString();

        // Relies on data.Complete rather than comparing CurrentValue with TargetValue.
        if (data.Complete)
        {
            Describe.color = Color.green;
            Progress.color = Color.green; 
            CompleteIcon.gameObject.SetActive(true);
            ReceiveButton.gameObject.SetActive(true);
            SkipButton.gameObject.SetActive(false);
        }
        else
        {
            Describe.color = Color.white;
            Progress.color = Color.white ;
            CompleteIcon.gameObject.SetActive(false);
            ReceiveButton.gameObject.SetActive(false);
            SkipButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Activates the first count stars and hides the rest. A count above Stars.Count shows all of
    /// them.
    /// </summary>
    public void SetStars(int count)
    {
        for (int i = 0; i < Stars.Count; i++)
        {
            Stars[i].gameObject.SetActive(i < count);
        }
    }
}
