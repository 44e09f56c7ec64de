/*
 * Runs one level of the bus game scene. On start it activates the chosen bus, places it and both
 * stations at the current level's spawn points, points the camera at it and prepares ads. The
 * level's outcome calls LevelFail or LevelComplete, and the pause buttons call PauseGame and
 * ResumeGame; the pause pair shares the sirenWasPlaying and beepWasPlaying flags so sounds cut at
 * pause come back on resume. Each end or pause screen goes through AdsCondition, which picks an
 * interstitial chain using a counter held on SoundManager, and ViewAd offers a rewarded video that
 * pays 500 cash through AddCash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using admob;

public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake; a later instance leaves it pointing at the first one.
    /// </summary>
    public static GamePlayManager instance;
    /// <summary>
    /// Indexed by selectedBus + 1, so selectedBus 0 activates Buses[1] and element 0 is never
    /// picked by Start.
    /// </summary>
    public GameObject[] Buses;
    /// <summary>
    /// The spawn, drop and pick arrays are indexed directly by GameManager.instance.levelToLoad, so
    /// level 3 reads element 3 of each.
    /// </summary>
    public Transform[] busSpawnPoints, dropStationPoints, pickStationPoints, stopPointsPositions;
    public GameObject stationPickGO, stationDropGO, stopGO;
    public Animator FailPanelAniamtor, CompletePanelAnimator, PausePanelAnimator;
    /// <summary>
    /// Record whether the beep and the siren were sounding when the game was paused, so the pause
    /// and resume code can tell a sound it stopped from one that was already silent.
    /// </summary>
    bool beepWasPlaying, sirenWasPlaying;
    /// <summary>
    /// Read by ResumeGame: the countdown restarts on resume only when this is true.
    /// </summary>
    public bool gameIsStarted;
    public DOTweenAnimation resumeBtn, restartBtn, homeBtn;
    public Text cashEarned;
    private bool heyzaponce;
    public Animator adsNotAvailable;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }  //enf of awake
    
    void Start()
    {
        // Start needs selectedBus and levelToLoad set on GameManager before this scene loads.
        // Example: selectedBus 1 and levelToLoad 4 put Buses[2] at busSpawnPoints[4].
        Buses[GameManager.instance.selectedBus + 1].SetActive(true);
        Buses[GameManager.instance.selectedBus + 1].transform.position = busSpawnPoints[GameManager.instance.levelToLoad].position;
        Buses[GameManager.instance.selectedBus + 1].transform.rotation = busSpawnPoints[GameManager.instance.levelToLoad].rotation;

        stationDropGO.transform.position = dropStationPoints[GameManager.instance.levelToLoad].position;
        stationDropGO.transform.rotation = dropStationPoints[GameManager.instance.levelToLoad].rotation;

        stationPickGO.transform.position = pickStationPoints[GameManager.instance.levelToLoad].position;
        stationPickGO.transform.rotation = pickStationPoints[GameManager.instance.levelToLoad].rotation;

        stationPickGO.SetActive(true);
        stationDropGO.SetActive(true);

        //Update Camera Target Refrence for the current active car
        FindObjectOfType<RCC_Camera>().playerCar = Buses[GameManager.instance.selectedBus + 1].transform;
        // The camera's target is set first, then ChangeCam adjusts distance and height for that
        // same bus.
        ChangeCam();
        
        //Load Interstitial
        Admob.Instance().loadInterstitial();

        // Loading an interstitial in Start gives the Admob branch of VungleFirst and HeyzapFirst
        // something to show later. Every banner change here removes "defaultBanner" and then shows
        // a new one under that name: a Banner at top centre during play and a MediumRectangle at
        // middle left over panels.
        Admob.Instance().removeBanner("defaultBanner");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0, "defaultBanner");
    } //end of start

    public void FastForwardAnim()
    {
        // A timeScale of 8 speeds up everything that runs on scaled time, including physics,
        // animators and WaitForSeconds, eightfold; NormalAnim sets it back to 1.
        Time.timeScale = 8;
    }   //end of func

    public void NormalAnim()
    {
        Time.timeScale = 1f;
    }   //end of func

    void ChangeCam()
    {
        // Third-person distance and height per bus model; a selectedBus outside 0 to 2 keeps
        // whatever values the camera already had.
        if(GameManager.instance.selectedBus == 0)
        {
            FindObjectOfType<RCC_Camera>().TPSDistance = 3f;
            FindObjectOfType<RCC_Camera>().TPSHeight = 2f;
        }
        else if (GameManager.instance.selectedBus == 1)
        {
            FindObjectOfType<RCC_Camera>().TPSDistance = 5f;
            FindObjectOfType<RCC_Camera>().TPSHeight = 3f;
        }
        else if (GameManager.instance.selectedBus == 2)
        {
            FindObjectOfType<RCC_Camera>().TPSDistance = 3.6f;
            FindObjectOfType<RCC_Camera>().TPSHeight = 1.9f;
        }
    }   //end of func


    public void LevelFail()
    {
        // Zeroing both engine volumes mutes the car; in this class only ResumeGame sets them back,
        // to 0.05 and 0.85.
        FindObjectOfType<RCC_CarControllerV3>().minEngineSoundVolume = 0f;
        FindObjectOfType<RCC_CarControllerV3>().maxEngineSoundVolume = 0f;

        // The beep, the timer flag and the siren are all stopped before the panel opens, so the
        // failed level is silent and its countdown halted.
        TimerScript.instance.StopBeep();
        TimerScript.instance.isTimeStarted = false;
        NavigationGamePlay.instance.SirenSound.Stop();

        FailPanelAniamtor.gameObject.SetActive(true);
        FailPanelAniamtor.SetTrigger("Show Fail Panel");

        AdsCondition();

        Admob.Instance().removeBanner("defaultBanner");
        Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.MIDDLE_LEFT, 0, "defaultBanner");
    }   //end of func

    public void LevelComplete()
    {
        FindObjectOfType<RCC_CarControllerV3>().minEngineSoundVolume = 0f;
        FindObjectOfType<RCC_CarControllerV3>().maxEngineSoundVolume = 0f;
        
        CompletePanelAnimator.gameObject.SetActive(true);
        CompletePanelAnimator.SetTrigger("Show Fail Panel");
        //Save Next Level As Open
        PlayerPrefs.SetInt("Level" + (GameManager.instance.levelToLoad + 1), 1);


        //Earn CA$H
        int cashEarned = PlayerPrefs.GetInt("Cash");
        // The reward is 500 added to the stored Cash, so a saved 1200 becomes 1700. The write
        // above it stores 1 under "Level" plus the next level number, the key LevelManager reads
        // when unlocking levels; finishing level 4 writes Level5.
        cashEarned += 500;
        PlayerPrefs.SetInt("Cash", cashEarned);
        NavigationGamePlay.instance.SirenSound.Stop();

        AdsCondition();

        Admob.Instance().removeBanner("defaultBanner");
        Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.MIDDLE_LEFT, 0, "defaultBanner");
    }   //end of func

    public void PauseGame()
    {
        //MUUUTTTEE
        FindObjectOfType<RCC_CarControllerV3>().minEngineSoundVolume = 0f;
        FindObjectOfType<RCC_CarControllerV3>().maxEngineSoundVolume = 0f;

        // The flag is set only while it is still false, so the siren state recorded by the first
        // pause is kept if PauseGame runs again before ResumeGame.
        if (NavigationGamePlay.instance.SirenSound.isPlaying && sirenWasPlaying == false)
        {
            sirenWasPlaying = true;
            NavigationGamePlay.instance.SirenSound.Stop();
        }
        // DORestart(false) replays each button tween from its start every time the panel opens.
        resumeBtn.DORestart(false);
        restartBtn.DORestart(false);
        homeBtn.DORestart(false);
        PausePanelAnimator.gameObject.SetActive(true);
        PausePanelAnimator.SetTrigger("Show Pause Panel");
        // The coroutine runs up to its first yield and then returns, so the freeze to timeScale 0
        // comes after the rest of PauseGame has run.
        StartCoroutine(TotalPause());
        TimerScript.instance.isTimeStarted = false;
        SoundManager.instance.click.Play();
        //Show Ads
        AdsCondition();
        Admob.Instance().removeBanner("defaultBanner");
        Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.MIDDLE_LEFT, 0, "defaultBanner");
    }   //end of func

    IEnumerator TotalPause()
    {
        yield return new WaitForSecondsRealtime(0f);    //dont delete
        Time.timeScale = 0;
        // If the beep is sounding and not yet recorded, it is recorded and stopped; if it was
        // already recorded, StartBeep is called. In both cases beepSound is stopped at the end, so
        // it is silent while paused.
        if (TimerScript.instance.beepSound.isPlaying && beepWasPlaying == false)
        {
            beepWasPlaying = true;
            TimerScript.instance.StopBeep();
        }
        else if(beepWasPlaying == true)
        {
            TimerScript.instance.StartBeep();
        }
        TimerScript.instance.beepSound.Stop();
    }   //end of func

    public void ResumeGame()
    {
        // Undoes the stop done in PauseGame; clearing the flag lets the next pause record the
        // siren afresh.
        if(sirenWasPlaying)
        {
            sirenWasPlaying = false;
            NavigationGamePlay.instance.SirenSound.Play();
        }

        //Unmute
        FindObjectOfType<RCC_CarControllerV3>().minEngineSoundVolume = 0.05f;
        FindObjectOfType<RCC_CarControllerV3>().maxEngineSoundVolume = 0.85f;
        
        PausePanelAnimator.SetTrigger("Hide Pause Panel");
        // timeScale goes back to 1 before DisablePausePanel starts, because that coroutine waits
        // in scaled time and would not finish at timeScale 0.
        Time.timeScale = 1;
        StartCoroutine(DisablePausePanel());
        // gameIsStarted stops a resume that happens before play begins from starting the
        // countdown.
        if(gameIsStarted == true)
        {
            TimerScript.instance.isTimeStarted = true;            
        }
        SoundManager.instance.click.Play();
        Admob.Instance().removeBanner("defaultBanner");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0, "defaultBanner");
    }   //end of func

    IEnumerator DisablePausePanel()
    {
        // A wait of 0.7 seconds in scaled time gives the hide trigger time to play before the
        // panel is deactivated.
        yield return new WaitForSeconds(0.7f);
        PausePanelAnimator.gameObject.SetActive(false);
    }   //end of enumerator

    public void Restart()
    {
        SoundManager.instance.click.Play();
        // The fade is triggered and timeScale reset to 1 so the next scene does not start frozen
        // after a pause; the scene then loads after the delay in GotoHERE. Restart goes through
        // "Loading Scene" with levelToLoad unchanged.
        GameObject.Find("Fade Outgoing").GetComponent<Animator>().SetTrigger("Fade Outgoing");
        Time.timeScale = 1f;
        StartCoroutine(GotoHERE("Loading Scene"));
    }   //end of func

    public void GotoMenu()
    {
        SoundManager.instance.click.Play();
        GameObject.Find("Fade Outgoing").GetComponent<Animator>().SetTrigger("Fade Outgoing");
        Time.timeScale = 1f;
        StartCoroutine(GotoHERE("Menu"));
    }   //end of func

    public void GotoLevelSelect()
    {
        SoundManager.instance.click.Play();
        GameObject.Find("Fade Outgoing").GetComponent<Animator>().SetTrigger("Fade Outgoing");
        Time.timeScale = 1f;
        StartCoroutine(GotoHERE("Level Selection"));
    }   //end of func

    public void MoreByUs()
    {
        SoundManager.instance.click.Play();
    }   //end of func

    IEnumerator GotoHERE(string sceneToLoad)
    {
        // This is a real-time wait, so the 0.8 seconds pass whatever the time scale is and the
        // fade can play before the load.
        yield return new WaitForSecondsRealtime(0.8f);
        SceneManager.LoadScene(sceneToLoad);
    }   //end of enumerator

    void AdsCondition()
    {
        // The counter on SoundManager cycles 1, 2, 3: the first two calls try Vungle first, and
        // the third tries Heyzap first and resets the counter to 0. Example: a pause, a fail and a
        // completion in a row give Vungle, Vungle, Heyzap. Any other value shows nothing and is
        // not reset.
        SoundManager.instance.adCounter++;
        if (SoundManager.instance.adCounter == 1 || SoundManager.instance.adCounter == 2)
        {
            VungleFirst();
        }
        else if (SoundManager.instance.adCounter == 3)
        {
            SoundManager.instance.adCounter = 0;
            HeyzapFirst();
        }
    }   //end of func

    void VungleFirst()
    {
        // Fallback order is Vungle, Unity Ads, Heyzap, Admob, then StartApp, and only the first
        // ready network is shown. After a Vungle or Admob ad is shown, a new one is loaded for the
        // next call.
        if(Vungle.isAdvertAvailable("YOUR_VUNGLE_PLACEMENT_ID"))
        {
            Vungle.playAd("YOUR_VUNGLE_PLACEMENT_ID");
            Vungle.loadAd("YOUR_VUNGLE_PLACEMENT_ID");
        }
        else if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show();
        }
        else if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
            Admob.Instance().loadInterstitial();
        }
        else
        {
            StartApp.StartAppWrapper.loadAd();
            StartApp.StartAppWrapper.showAd();
        }
    }   //end of func

    void HeyzapFirst()
    {
        // The same chain as VungleFirst, with Heyzap moved to the front.
        if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else if (Vungle.isAdvertAvailable("YOUR_VUNGLE_PLACEMENT_ID"))
        {
            Vungle.playAd("YOUR_VUNGLE_PLACEMENT_ID");
            Vungle.loadAd("YOUR_VUNGLE_PLACEMENT_ID");
        }
        else if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show();
        }
        else if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
            Admob.Instance().loadInterstitial();
        }
        else
        {
            StartApp.StartAppWrapper.loadAd();
            StartApp.StartAppWrapper.showAd();
        }
    }   //end of func

    public void ViewAd(string zone = "rewardedVideo")
    {
        // The options callback serves only the Unity Ads branch; the Heyzap branch rewards from
        // its listener and the Admob branch rewards at once.
        var options = new ShowOptions();
        options.resultCallback = AdCallbackHandler;

        if(Heyzap.HZIncentivizedAd.IsAvailable())
        {
            // With Heyzap the ad is shown from the listener on "available"; heyzaponce lets this
            // happen only once for each tap.
            heyzaponce = false;
            // The listener reacts to display states: "available" shows the ad once, "fetch_failed"
            // shows the not-available strip with the error sound, and a completed incentivized
            // result pays 500 through AddCash.
            Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate (string state, string tag)
            {
                if (state.Equals("available") && !heyzaponce)
                {
                    Heyzap.HZIncentivizedAd.Show();
                    heyzaponce = true;
                }
                if (state.Equals("fetch_failed"))
                {
                    adsNotAvailable.SetTrigger("Show Level Locked");
                    SoundManager.instance.error.Play();
                }
                if (state.Equals("incentivized_result_complete"))
                {
                    // Administer reward to user
                    AddCash();
                    SoundManager.instance.cheers.Play();
                }
            };
            Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
        }
        else if (UnityEngine.Advertisements.Advertisement.IsReady(zone))
        {
            UnityEngine.Advertisements.Advertisement.Show(zone, options);
        }
        else if (Admob.Instance().isRewardedVideoReady())
        {
            // Here the reward is granted straight after showRewardedVideo is called, not on a
            // completion result.
            Admob.Instance().showRewardedVideo();
            AddCash();
            SoundManager.instance.cheers.Play();
        }
        else
        {
            adsNotAvailable.SetTrigger("Show Level Locked");
            SoundManager.instance.error.Play();

        }
        // Fetch is called after every branch, whichever network was used.
        Heyzap.HZIncentivizedAd.Fetch();
    }

    private void AdCallbackHandler(ShowResult result)
    {
        // Only Finished pays out; Skipped gives nothing, and Failed shows the same not-available
        // strip as when no network is ready.
        switch (result)
        {
            case ShowResult.Finished:
                AddCash();
                SoundManager.instance.cheers.Play();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                adsNotAvailable.SetTrigger("Show Level Locked");
                SoundManager.instance.error.Play();
                break;
        }
    }   //end of func

    private void AddCash()
    {
        // Adds 500 to the saved Cash as LevelComplete does, so a stored 0 becomes 500.
        int cashEarned = PlayerPrefs.GetInt("Cash");
        cashEarned += 500;
        PlayerPrefs.SetInt("Cash", cashEarned);
        // The label shows the 500 added to the stored total.
        this.cashEarned.text = "500";
    }   //end of func
}
