/*
 * Loading screen that fills a progress bar while NextScene loads in the background, then shows
 * NextPage. When NextScene is empty, OnEnable starts no load and the page just stays up. The bar
 * counts up by one percent per frame toward the real progress, so it moves smoothly even when the
 * load jumps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LoadingPage : MonoBehaviour
{
    public PageEnum NextPage;

    public string NextScene = string.Empty;

    public Slider LoadingSlider;

    public Text LoadingValue;

    public Text Tips;

    List<string> TipList = new List<string>();
    
    void OnEnable()
    {
        ShowTips();

        if (NextScene != string.Empty)
        {
            StartCoroutine(LoadingScene());
        }
    }

    public void ShowTips()
    {
    }

    IEnumerator LoadingScene()
    {
        int displayProgress = 0;
        int toProgress = 0;
        SetLoadProgress(0);

        yield return new WaitForSeconds(0.2f);

        AsyncOperation op = SceneManager.LoadSceneAsync(NextScene);

        // With activation held back, Unity stops reporting progress at 0.9, which is what ends the
        // loop below.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f)
        {
            // Progress 0.45 gives a target of 45, which the inner loop reaches one step per frame.
            toProgress = (int)(op.progress * 100);
            // With nothing new to show, wait a frame for the load to move on.
            if (displayProgress >= toProgress)
            {
                yield return new WaitForEndOfFrame();
            }
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadProgress(displayProgress);
                yield return new WaitForEndOfFrame();
            }
        }

        // The scene may now switch in. The bar then counts the rest of the way from its last value
        // to 100.
        op.allowSceneActivation = true;

        toProgress = 100;

        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadProgress(displayProgress);
            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);

        Singleton<UiManager>.Instance.ShowPage(NextPage);
    }

    void SetLoadProgress(int progress)
    {
        // A value of 37 sets the slider to 0.37 and the label to "37%".
        LoadingSlider.value = progress * 0.01f;

        LoadingValue.text = progress + "%";
    }
}
