/*
 * Store page that builds one StoreItem per StoreData entry and fills them in again on each enable.
 * Entry 0 is a free reward, granted after an ad, that then stays locked for LimitTime seconds. The
 * remaining time lives in timing: OnEnable restores it from PlayerPrefs and Update counts it down.
 * The other entries are in-app purchases made through GMGSDK.DoCharge that add currency or turn
 * off ads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StorePage : MonoBehaviour
{
    public Transform StoreItemRoot;
    /// <summary>
    /// Cooldown length of the free entry, in seconds.
    /// </summary>
    public const int LimitTime = 600; //10分钟免费时间
    private float timing;
    /// <summary>
    /// Passed to GMGSDK.DoCharge together with the product id taken from ItemID.
    /// </summary>
    private int PageID = 1;//第一个商店界面
    private int[] ItemID = { 0, 1, 2, 3, 4, 5, 6 };
    public List<StoreItem> StoreItems = new List<StoreItem>();
    public List<Sprite> CommodityIcons = new List<Sprite>();
    private void Awake()
    {
        // StoreItems index i matches StoreDatas index i, which RefreshPage and OnBuyClick rely on.
        for (int i = 0; i < GlobalData.instance.StoreDatas.Count; i++)
        {
            GameObject obj = Instantiate(Resources.Load("UI/StoreItem")) as GameObject;
            StoreItem item = obj.GetComponent<StoreItem>();
            obj.transform.SetParent(StoreItemRoot);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            // Copies i into a local so each lambda captures its own index; a for loop variable is
            // shared by all closures.
            int id = i;
            item.BuyButton.onClick.AddListener(() =>
            {
                OnBuyClick(id);
            });
            StoreItems.Add(item);
        }
    }
    private void OnEnable()
    {
        // The cooldown is restored only if the free reward was last claimed on the same day of
        // year. On any other day, or with no record (default -1), it stays at zero.
        if (PlayerPrefs.GetInt(BasicDatas.StoreLastFreeDay, -1) == (GameTimeManager.getTodayOfYear()))
        {
            if (PlayerPrefs.GetString(BasicDatas.StoreLastFreeTime, "null") != "null")
            {
                int record = GameTimeManager.ConvertToSecond(PlayerPrefs.GetString(BasicDatas.StoreLastFreeTime));
                int current = GameTimeManager.ConvertToSecond(GameTimeManager.getCurrentTime(CurrentTime.Time));
                // Example: claimed at second 1000 and now 1300, so 300 seconds have passed and
                // timing becomes 600 - 300 = 300. After 600 or more seconds it is zero.
                if ((current - record) >= LimitTime)
                {
                    timing = 0f;
                }
                else
                {
                    timing = (LimitTime - (current - record));
                }
            }
            else
            {
                timing = 0f;
            }
        }
        else
        {
            timing = 0f;
        }

        RefreshPage();
    }

    private void RefreshPage()
    {
        // The width grows by 320 per item plus 10; for example, 7 entries give 2250 by a height of
        // 400.
        StoreItemRoot.GetComponent<RectTransform>().sizeDelta = new Vector2((GlobalData.instance.StoreDatas.Count * 320) + 10, 400);
        for (int i = 0; i < GlobalData.instance.StoreDatas.Count; i++)
        {
            StoreData data = GlobalData.instance.StoreDatas[i];
            StoreItems[i].Title.text = data.Name;
            if (data.Golds > 0)
            {
                StoreItems[i].Golds.text = data.Golds.ToString();
                StoreItems[i].Golds.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                StoreItems[i].Golds.transform.parent.gameObject.SetActive(false);
            }
            if (data.Diamonds > 0)
            {
                StoreItems[i].Diamonds.text = data.Diamonds.ToString();
                StoreItems[i].Diamonds.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                StoreItems[i].Diamonds.transform.parent.gameObject.SetActive(false);
            }
            // CommodityIcons needs at least as many sprites as there are store entries.
            StoreItems[i].CommodityIcon.sprite = CommodityIcons[i];
            StoreItems[i].CommodityIcon.SetNativeSize();
            // Paid entries show their price. The free entry shows the remaining cooldown instead
            // and can only be clicked when none is left.
            if (i != 0)
            {
                StoreItems[i].Price.text = data.Price + " $";
            }
            else
            {
                StoreItems[i].Price.text = GameTimeManager.ConvertToString((int)timing);
                StoreItems[i].BuyButton.interactable = timing <= 0;
            }
            StoreItems[i].ButtonName.text = data.ButtonName;
        }
    }


    private void OnBuyClick(int id)
    {
        
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);        
        if (id == 0)
        {
            // The reward callback grants entry 0's currencies and starts the cooldown. It also
            // stores today's day and time so that OnEnable can restore the cooldown after the page
            // reopens.
            AdvertisementManager.instance.ShowAdvertisement(
                (int)PointCodePosition.GetFree,
                () =>
                {
                    GlobalData.instance.GameGold += GlobalData.instance.StoreDatas[id].Golds;
                    GlobalData.instance.GameDiamond += GlobalData.instance.StoreDatas[id].Diamonds;
                    TopBar.instance.UpdateBar();
                    timing = LimitTime;
                    StoreItems[0].Price.gameObject.SetActive(true);
                    StoreItems[0].BuyButton.interactable = false;
                    PlayerPrefs.SetInt(BasicDatas.StoreLastFreeDay, GameTimeManager.getTodayOfYear());
                    PlayerPrefs.SetString(BasicDatas.StoreLastFreeTime, GameTimeManager.getCurrentTime(CurrentTime.Time));
                });


        }
        else
        {
            // The product id is ItemID[id - 1], so store entry 1 maps to 0, entry 2 to 1, and so
            // on.
            GMGSDK.DoCharge(id, true, ItemID[id - 1], PageID, (bool result) =>
            {
                if (result)
                {
                    //内购成功
                    if (id == 1)
                    {
                        if (GlobalData.instance.ShowAdvertisement)
                        {
                            GMGSDK.SetIsVIP(true);
                            GlobalData.instance.ShowAdvertisement = false;
                            GMGSDK.SendConsumeLog(true, GlobalData.instance.StoreDatas[id].Price, 0, 1, 1);
                        }
                        else
                        {
                            UiManager.Instance.ShowMessage("Owned");
                        }
                    }
                    else
                    {
                        // Entries 2–4 and 5–7 send the consume log with a different third argument
                        // (1 and 2). Both ranges then add the entry's currencies and refresh the
                        // top bar.
                        if (id > 1 && id <= 4)
                        {
                            GMGSDK.SendConsumeLog(true, GlobalData.instance.StoreDatas[id].Price, 1, 1, 1);
                        }
                        else if (id > 4 && id <= 7)
                        {
                            GMGSDK.SendConsumeLog(true, GlobalData.instance.StoreDatas[id].Price, 2, 1, 1);
                        }
                        GlobalData.instance.GameGold += GlobalData.instance.StoreDatas[id].Golds;
                        GlobalData.instance.GameDiamond += GlobalData.instance.StoreDatas[id].Diamonds;
                        TopBar.instance.UpdateBar();
                    }
                }
                else
                {
                    //内购失败
                    UiManager.Instance.ShowMessage("Buy Failed");
                }
            });
        }
    }
    void Update()
    {
        // Counts down once per frame; the (int) cast truncates, so 299.6 is shown as 299 seconds.
        if (timing > 0)
        {
            timing -= Time.deltaTime;
            StoreItems[0].Price.text = GameTimeManager.ConvertToString((int)timing);
        }
        else
        {
            // While no cooldown remains, the countdown text stays hidden and the free button stays
            // enabled, reapplied every frame.
            StoreItems[0].Price.gameObject.SetActive(false);
            StoreItems[0].BuyButton.interactable = true;
        }
    }
}
