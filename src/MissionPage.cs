using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mission screen opened from the garage: one MissionItem per daily mission, then one per
/// long-term mission. Receive pays a finished mission; Skip watches a rewarded ad and finishes it.
/// </summary>
public class MissionPage : MonoBehaviour
{
    public Transform ItemRoot;

    public List<MissionItem> MissionItems = new List<MissionItem>();

    // The mission each item shows, at the same index.
    List<MissionData> Missions = new List<MissionData>();

    void OnEnable()
    {
        // Items are made the first time the page opens and kept afterwards.
        if (MissionItems.Count == 0)
        {
            CreateItems();
        }
        RefreshPage();
    }

    void CreateItems()
    {
        Missions.AddRange(MissionDataManager.instance.GameMissions);
        Missions.AddRange(MissionDataManager.instance.SpecialMissions);
        for (int i = 0; i < Missions.Count; i++)
        {
            // A copy, so each listener acts on its own mission.
            MissionData data = Missions[i];

            GameObject go = Instantiate(Resources.Load("UI/MissionItem")) as GameObject;
            go.transform.SetParent(ItemRoot);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            MissionItem item = go.GetComponent<MissionItem>();
            item.ReceiveButton.onClick.AddListener(() => Receive(data));
            item.SkipButton.onClick.AddListener(() => Skip(data));
            MissionItems.Add(item);
        }
    }

    public void RefreshPage()
    {
        for (int i = 0; i < MissionItems.Count; i++)
        {
            MissionItems[i].init(Missions[i]);
        }
    }

    /// <summary>
    /// Pays RewardCoins in gold and Experience into honour, then the mission starts again.
    /// </summary>
    public void Receive(MissionData data)
    {
        if (!data.Complete)
        {
            return;
        }
        GameAudioManager.Instance.Play(GameAudioManager.Instance.CollectGoldsClip);
        MissionDataManager.instance.ReceiveReward(data);
        TopBar.instance.UpdateBar();
        RefreshPage();
    }

    /// <summary>
    /// The mission completes only when the rewarded ad reports it was watched.
    /// </summary>
    public void Skip(MissionData data)
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        AdvertisementManager.instance.ShowAdvertisement(-7, delegate
        {
            MissionDataManager.instance.CompleteMission(data);
            RefreshPage();
        });
    }

    public void Close()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.BackClip);
        Singleton<UiManager>.Instance.CloseSecondaryInterface();
        // The garage shows the top bar with its back button again.
        Singleton<UiManager>.Instance.ShowTopBar(true, true);
    }
}
