/*
 * Central UI controller for four layers: full pages under PageRoot, secondary interfaces, the top
 * bar and popups. Each prefab is loaded from Resources under "UI/" and named after its enum value
 * or a fixed name, so later calls find the existing object by that name and reuse it. Pages form a
 * history in PageList with the newest last. OnBack, also triggered by Escape, closes the topmost
 * layer first: popup, then secondary interface, then page.
 */
using System.Collections.Generic;
using UnityEngine;

// 奖励类型
public enum AwardType
{
    Gold,
    Diamond
}

/// <summary>
/// 界面管理器
/// </summary>
public class UiManager : Singleton<UiManager>
{
    public Transform PageRoot;
    public Transform SecondaryInterface;
    public Transform TopBarRoot;
    public Transform PopupRoot;
    public List<Sprite> CurrencyIcon;
    public List<Sprite> HonourIcons;
    /// <summary>
    /// These three fields track the one object per layer that OnBack and the close methods act on.
    /// </summary>
    private Transform CurrentPage;
    private Transform CurrentPopup;
    private Transform CurrentSecondaryInterface;
    /// <summary>
    /// Page history; the last element is the page Back returns to once the current one is removed.
    /// </summary>
    public List<Transform> PageList;
    #region On Load
    private void OnEnable()
    {
        // On enable, the manager starts by sending the loading page toward DisplayScene and the
        // start page.
        ShowLoadingPage("DisplayScene", PageEnum.StartPage);
    }
    #endregion

    #region 弹窗消息提示

    /// <summary>
    /// 弹出提示信息
    /// </summary>
    /// <param name="mes">提示内容</param>
    public void ShowMessage(string mes)
    {
        // Each call creates a new message object and does not set CurrentPopup, so OnBack never
        // closes messages.
        GameObject prefab = Instantiate(Resources.Load("UI/Message")) as GameObject;
        prefab.transform.SetParent(PopupRoot);
        prefab.transform.localPosition = Vector3.zero;
        // Zero offsets make the rect match its anchors, so a prefab with stretched anchors fills
        // PopupRoot.
        prefab.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        prefab.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        prefab.transform.localScale = Vector3.one;
        var info = prefab.GetComponent<MessagePopup>();
        info.SetMessage(mes);
        prefab.SetActive(true);
    }
    #endregion

    #region 弹出提示信息
    public void ShowLackOfMoney(int type, int lack)
    {
        GameObject prefab;
        // After the first call the popup is found by name and reused, so only one LackOfMoney
        // object exists; SetNearestTarget refreshes its content each time.
        if (PopupRoot.Find("LackOfMoney"))
        {
            prefab = PopupRoot.Find("LackOfMoney").gameObject;
        }
        else
        {
            prefab = Instantiate(Resources.Load("UI/LackOfMoney")) as GameObject;
            prefab.transform.SetParent(PopupRoot);
            prefab.name = "LackOfMoney";
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            prefab.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            prefab.transform.localScale = Vector3.one;
        }
        var info = prefab.GetComponent<LackMoneyPopup>();
        info.SetNearestTarget(type, lack);
        CurrentPopup = prefab.transform;
        prefab.SetActive(true);
    }
    #endregion

    #region 胜利奖励
    public void ShowRewardPopup(int gold, int diamond)
    {
        GameObject prefab;
        if (PopupRoot.Find("RewardPopup"))
        {
            prefab = PopupRoot.Find("RewardPopup").gameObject;
        }
        else
        {
            prefab = Instantiate(Resources.Load("UI/RewardPopup")) as GameObject;
            prefab.transform.SetParent(PopupRoot);
            prefab.name = "RewardPopup";
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            prefab.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            prefab.transform.localScale = Vector3.one;
        }
        var info = prefab.GetComponent<RewardPopup>();
        info.GoldCounts = gold;
        info.DiamondCouts = diamond;
        CurrentPopup = prefab.transform;
        prefab.SetActive(true);
    }
    public void ShowRewardPopup(AwardType type, int count)
    {
        // Example: (Diamond, 50) calls ShowRewardPopup(0, 50).
        ShowRewardPopup(type == AwardType.Gold ? count : 0, type == AwardType.Diamond ? count : 0);
    }
    public void ShowNewRecordPopup()
    {
        GameObject prefab;
        if (PopupRoot.Find("NewRecordPopup"))
        {
            prefab = PopupRoot.Find("NewRecordPopup").gameObject;
        }
        else
        {
            prefab = Instantiate(Resources.Load("UI/NewRecordPopup")) as GameObject;
            prefab.transform.SetParent(PopupRoot);
            prefab.name = "NewRecordPopup";
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            prefab.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            prefab.transform.localScale = Vector3.one;
        }
        CurrentPopup = prefab.transform;
        prefab.SetActive(true);
    }
    #endregion

    #region 关闭弹窗界面下一个显示界面
    public void ClosePopup()
    {
        // Only an active, tracked popup is closed; otherwise nothing happens.
        if (CurrentPopup != null && CurrentPopup.gameObject.activeSelf)
        {
            CurrentPopup.gameObject.SetActive(false);
            CurrentPopup = null;
        }
    }
    #endregion

    #region 显示正常程序界面
    /// <summary>
    /// 显示页面
    /// </summary>
    public void ShowPage(PageEnum page)
    {
        // Pages are found by the enum name given to them on creation, and the Resources path uses
        // the same name.
        if (PageRoot.Find(page.ToString()))
        {
            PageRoot.Find(page.ToString()).gameObject.SetActive(true);
        }
        else
        {
            GameObject prefab = Instantiate(Resources.Load("UI/" + page)) as GameObject;
            prefab.name = page.ToString();
            prefab.transform.SetParent(PageRoot);
            prefab.transform.localPosition = Vector3.zero;
            prefab.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            prefab.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            prefab.transform.localScale = Vector3.one;
            prefab.SetActive(true);
        }
        CurrentPage = PageRoot.Find(page.ToString());
        // Remove then Add moves an already listed page to the end instead of listing it twice. For
        // example, showing Start on [Start, SelectCar] gives [SelectCar, Start].
        PageList.Remove(CurrentPage);
        PageList.Add(CurrentPage);
    }
    #endregion

    #region 关闭正常程序界面
    /// <summary>
    /// 关闭当前显示程序界面
    /// </summary>
    public void ClosePage()
    {
        // This needs CurrentPage to be set. It hides that page and drops it from the history
        // without showing another.
        CurrentPage.gameObject.SetActive(false);
        PageList.Remove(CurrentPage);
    }
    #endregion

    #region 显示加载界面
    /// <summary>
    /// 显示加载界面
    /// </summary>
    /// <param name="scene">需要加载的Scene</param>
    /// <param name="page">需要加载界面</param>
    public void ShowLoadingPage(string scene, PageEnum page)
    {
        GameObject loadingObj;
        if (PageRoot.Find("LoadingPage"))
        {
            loadingObj = PageRoot.Find("LoadingPage").gameObject;
        }
        else
        {
            loadingObj = Instantiate(Resources.Load("UI/LoadingPage")) as GameObject;
            loadingObj.name = "LoadingPage";
            loadingObj.transform.SetParent(PageRoot);
            loadingObj.transform.localPosition = Vector3.zero;
            loadingObj.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            loadingObj.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            loadingObj.transform.localScale = Vector3.one;
        }
        // The loading page becomes CurrentPage but is not added to PageList. It receives the next
        // scene and page before it is activated.
        CurrentPage = loadingObj.transform;
        var loading = loadingObj.GetComponent<LoadingPage>();
        loading.NextScene = scene;
        loading.NextPage = page;
        loadingObj.SetActive(true);
    }
    #endregion

    #region 二级界面
    public void ShowTopBar(bool open = true, bool back = true)
    {
        GameObject prefab;
        if (TopBarRoot.Find("TopBar"))
        {
            prefab = TopBarRoot.Find("TopBar").gameObject;
        }
        else
        {
            prefab = Instantiate(Resources.Load("UI/TopBar")) as GameObject;
            prefab.name = "TopBar";
            prefab.transform.SetParent(TopBarRoot);
            prefab.transform.localPosition = Vector3.zero;
            prefab.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            prefab.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            prefab.transform.localScale = Vector3.one;
        }
        TopBar info = prefab.GetComponent<TopBar>();
        // The back button's state is set even when open is false, before the bar itself is shown
        // or hidden.
        info.BackButton.gameObject.SetActive(back);
        prefab.SetActive(open);
    }
    public void ShowSecondaryInterface(SecondaryInterfaceEnum page)
    {
        GameObject prefab;
        if (SecondaryInterface.Find(page.ToString()))
        {
            prefab = SecondaryInterface.Find(page.ToString()).gameObject;
        }
        else
        {
            prefab = Instantiate(Resources.Load("UI/" + page.ToString())) as GameObject;
            prefab.name = page.ToString();
            prefab.transform.SetParent(SecondaryInterface);
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            prefab.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            prefab.transform.localScale = Vector3.one;
        }
        // Only the latest interface is tracked; showing another one does not hide the previous
        // one.
        CurrentSecondaryInterface = prefab.transform;
        prefab.SetActive(true);
    }
    public void CloseSecondaryInterface()
    {
        // The null check makes repeated close calls harmless.
        if (CurrentSecondaryInterface != null)
        {
            CurrentSecondaryInterface.gameObject.SetActive(false);
            CurrentSecondaryInterface = null;
        }

    }
    #endregion

    #region 返回操作
    public void OnBack()
    {
        // The back sound plays on every Back, even when nothing ends up closing.
        GameAudioManager.Instance.Play(GameAudioManager.Instance.BackClip);
        if (CurrentPopup != null && CurrentPopup.gameObject.activeSelf)
        {
            // A RewardPopup is closed through OnCollectClick, so Back follows the same collect
            // path as its button.
            if (CurrentPopup.name == "RewardPopup")
            {
                CurrentPopup.GetComponent<RewardPopup>().OnCollectClick();
            }
            else
            {
                CurrentPopup.gameObject.SetActive(false);
                CurrentPopup = null;            
            }

        }
        else if (CurrentSecondaryInterface != null)
        {            
            // These named interfaces handle Back themselves or ignore it, and returning early
            // leaves them tracked.
            if (CurrentSecondaryInterface.name == "LogonRewardPage")
            {                
                return;
            }
            if (CurrentSecondaryInterface.name == "RelivePage")
            {
                CurrentSecondaryInterface.GetComponent<RelivePage>().Skip();
                return;
            }
            if (CurrentSecondaryInterface.name == "PausePage")
            {
                CurrentSecondaryInterface.GetComponent<PausePage>().OnContinueClick();
                return;
            }
            if (CurrentSecondaryInterface.name == "MissionInGame")
            {
                CurrentSecondaryInterface.GetComponent<MissionInGame>().ClosePage();
                return;
            }
            if (CurrentSecondaryInterface.name == "MissionPage")
            {
                CurrentSecondaryInterface.GetComponent<MissionPage>().Close();
                return;
            }
            CurrentSecondaryInterface.gameObject.SetActive(false);
            CurrentSecondaryInterface = null;
        }
        else
        {
            // The loading page ignores Back.
            if (CurrentPage.name == "LoadingPage")
            {
                return;
            }
            // With more than one page in history, Back either delegates to the page or pops it.
            // With only one page, Back exits the game through GMGSDK.
            if (PageList.Count > 1)
            {
                // These pages run their own back logic instead of the default history pop.
                if (CurrentPage.name == "SelectCarPage")
                {
                    CurrentPage.GetComponent<SelectCarPage>().OnBack();
                    return;
                }
                if (CurrentPage.name == "InGamePage")
                {
                    CurrentPage.GetComponent<InGamePage>().OnPauseClick();
                    return;
                }
                if (CurrentPage.name == "ResultPage")
                {
                    CurrentPage.GetComponent<ResultPage>().BackHome();
                    return;
                }
                // Default case: hide the current page, then reactivate the new last entry. For
                // example, [Start, Store] leaves [Start] and shows Start.
                ClosePage();
                CurrentPage = PageList[PageList.Count - 1];
                PageList[PageList.Count - 1].gameObject.SetActive(true);
            }
            else
            {
                GMGSDK.ExitGame();
            }
        }

    }
    #endregion
    void Update()
    {
        // Unity reports the Android back key as KeyCode.Escape, so both route to OnBack.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }
}
