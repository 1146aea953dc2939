/*
 * Mission panel shown during a run while the game is paused. On each enable it copies every entry
 * of MissionDataManager.GameMissions into the matching inspector-assigned row. ClosePage resumes
 * the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MissonInGameItem
{
    public Image Icon;

    public Text Describe;

    public Text Progress;

    public List<GameObject> Experience;
}

public class MissionInGame : MonoBehaviour
{
    public List<MissonInGameItem> Missions;

    void OnEnable()
    {
        RefreshPanel();
    }

    void RefreshPanel()
    {
        for (int i = 0; i < MissionDataManager.instance.GameMissions.Count; i ++)
        {
            // A mission counts as done once CurrentValue reaches TargetValue. This check is used
            // here instead of a stored completion flag.
            bool done = MissionDataManager.instance.GameMissions[i].CurrentValue >= MissionDataManager.instance.GameMissions[i].TargetValue;

            Missions[i].Icon.gameObject.SetActive(done);

            Missions[i].Describe.text = MissionDataManager.instance.GameMissions[i].Describe;

            Missions[i].Progress.text = MissionDataManager.instance.GameMissions[i].CurrentValue.ToString() + "/" + MissionDataManager.instance.GameMissions[i].TargetValue.ToString();

            SetStars(i, MissionDataManager.instance.GameMissions[i].Experience);

            if (done)
            {
                Missions[i].Describe.color = Color.green;
                Missions[i].Progress.color = Color.green;
            }
            else
            {
                Missions[i].Describe.color = Color.white;
                Missions[i].Progress.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Shows the first num star objects. With 5 stars and num 2, stars 0 and 1 show. A num of 0 or
    /// less hides all of them.
    /// </summary>
    void SetStars(int id, int num)
    {
        for (int i = 0; i < Missions[id].Experience.Count; i ++)
        {
            Missions[id].Experience[i].gameObject.SetActive(i < num);
        }
    }

    public void ClosePage()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.BackClip);
        // Undoes the pause set by InGamePage.OnMissionClick.
        GlobalData.instance.isGaming = true;
        Time.timeScale = 1f;
        Singleton<UiManager>.Instance.CloseSecondaryInterface();
    }
}
