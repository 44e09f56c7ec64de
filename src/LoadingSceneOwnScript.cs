/*
 * Loads the Game scene in the background with activation held back, shows an ad and a banner, and
 * lets the scene in after at least 6.25 seconds. Unity holds progress at 0.9 while
 * allowSceneActivation is false, so both LoadGame and Update test for exactly 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using admob;

public class LoadingSceneOwnScript : MonoBehaviour
{
    AsyncOperation ao;
    bool canLoadSelf;
    void Start()
    {
        ao = SceneManager.LoadSceneAsync("Game");
        ao.allowSceneActivation = false;
        StartCoroutine(LoadLevelAsync());
        Invoke("LoadGame", 6.25f);

        if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
        }
        else
        {
            StartApp.StartAppWrapper.loadAd();
            StartApp.StartAppWrapper.showAd();
        }
        Admob.Instance().removeBanner("defaultBanner");
        Admob.Instance().showBannerRelative(AdSize.IABBanner, AdPosition.TOP_CENTER, 0, "defaultBanner");
    }

    void Update()
    {
        // LoadGame sets canLoadSelf when loading was not finished at 6.25 seconds. This check
        // activates the scene on the first frame progress reaches 0.9, and clears the flag so it
        // runs only once.
        if (canLoadSelf && ao.progress == 0.9f)
        {
            canLoadSelf = false;
            ao.allowSceneActivation = true;
        }
    }   //end of func

    void LoadGame()
    {
        if (ao.progress == 0.9f)
        {
            ao.allowSceneActivation = true;
        }
        else
        {
            canLoadSelf = true;
        }
    }   //end of func

    IEnumerator LoadLevelAsync()
    {
        yield return new WaitForSecondsRealtime(0f);
        ao.allowSceneActivation = false;
        if (ao.progress == 1f)
        {
        }
        yield return null;
    }   //end of enumer
}
