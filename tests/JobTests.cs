/*
 * Plays each job through the example's command language and checks the scene name, the log lines,
 * which objects are active and where the AdMob banner sits. Every test starts from a fresh
 * Engine.Reset with prefs kept in memory, registers the scenes and opens Menu, then moves time in
 * 0.05 s frames. Delays are pinned by checking just before and just after the frame on which they
 * end. Engine, Debug.log, PlayerPrefs and the ad switches are static, so parallel runs are turned
 * off and the tests run one at a time.
 */
using System;
using System.Linq;
using admob;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of JOBS.md played through the example's scenes and commands, then the branches they rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this setup runs before every test. Reset with
    /// no file keeps PlayerPrefs.txt untouched.
    /// </summary>
    public JobTests()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Open("Menu");
    }

    static void Do(params string[] lines) => Array.ForEach(lines, Example.Do);

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// A log line must match in full, not just contain the text.
    /// </summary>
    static bool Logged(string line) => Debug.log.Contains(line);

    /// <summary>
    /// GameObject.Find sees only active objects, so On means the object exists and is switched on.
    /// </summary>
    static bool On(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException if no "defaultBanner" has been placed
    /// yet.
    /// </summary>
    static string Banner => Admob.Instance().banners["defaultBanner"];

    static RCC_CarControllerV3 Car => Object.FindObjectOfType<RCC_CarControllerV3>();

    /// <summary>
    /// The choice is written to the kept GameManager and Game opens directly, without going through
    /// Loading Scene.
    /// </summary>
    static void Game(int level = 1, int bus = 0) => Do("set GameManager.selectedBus " + bus, "set GameManager.levelToLoad " + level, "scene Game");

    [Fact]
    public void PlayLoadsBusSelectionAfterTheWait()
    {
        // 0.75 s is 15 frames, short of the 0.8 s wait. With 0.1 s more, the 16th frame reaches
        // 0.8 and the load takes effect at the end of that same frame.
        Do("click MenuScript Play", "wait 0.75");
        Assert.Equal("Menu", Scene);
        Do("wait 0.1");
        Assert.Equal("Bus Selection", Scene);
    }

    [Fact]
    public void MenuLinksOpenTheirUrls()
    {
        Do("click MenuScript MoreByUs", "click MenuScript RateUs", "click MenuScript Privacy");
        Assert.Equal(new[] { "OpenURL https://example.com/more-apps", "OpenURL https://example.com/rate", "OpenURL https://example.com/privacy" }, Debug.log.Where(l => l.StartsWith("OpenURL")));
    }

    [Fact]
    public void QuitPanelOpensClosesAndQuits()
    {
        // The key counts as down for exactly one frame, which is the only frame in which
        // GetKeyDown is true.
        Do("key Escape");
        Assert.True(On("QuitPanel"));
        Do("click MenuScript qui_no");
        Assert.False(On("QuitPanel"));
        Do("click MenuScript qui_pnl");
        Assert.True(On("QuitPanel"));
        Do("click MenuScript qui_yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelSelectionShowsUnlockedLevels()
    {
        // With only Level3 set, levels 1 and 3 show numbers while 2 and 4 show the lock; level 1
        // is open without any pref. Skip(1) passes over index 0.
        PlayerPrefs.SetInt("Level3", 1);
        Do("scene Level Selection");
        var levels = Object.FindObjectOfType<LevelManager>();
        Assert.Equal(new[] { "Number1", "Lock", "Number3", "Lock" }, levels.levelButtons.Skip(1).Take(4).Select(b => b.image.sprite.name));
        Assert.Equal(new[] { true, false, true, false }, levels.levelStatusBools.Skip(1).Take(4));
        Assert.True(Logged("AdMob: banner defaultBanner Banner TOP_LEFT"));
    }

    [Fact]
    public void UnlockedLevelLoadsThroughLoadingIntoGame()
    {
        // The bus is chosen before Level Selection to show that the choice survives two scene
        // loads. With bus 1 at level 1, Bus2 stands at spawn point 1, which is (10,0,0).
        Do("set GameManager.selectedBus 1", "scene Level Selection", "click LevelManager LoadThisLevel 1");
        Assert.Equal(1, GameManager.instance.levelToLoad);
        Assert.True(Logged("Fade Outgoing: trigger Fade Outgoing") && Logged("Click: play"));
        // 0.85 s (17 frames) passes the 0.8 s fade wait. The further 6.25 s covers the Loading
        // Scene delay.
        Do("wait 0.85");
        Assert.Equal("Loading Scene", Scene);
        Do("wait 6.25");
        Assert.Equal("Game", Scene);
        Assert.Equal(new Vector3(10, 0, 0), GameObject.Find("Bus2").transform.position);
    }

    [Fact]
    public void LockedLevelShowsTheStripAndLoadsNothing()
    {
        // With fresh prefs, level 2 is locked, so nothing is stored and the scene stays put even
        // after a full second.
        Do("scene Level Selection", "click LevelManager LoadThisLevel 2", "wait 1");
        Assert.True(Logged("LevelLockedStrip: trigger Show Level Locked") && Logged("Error: play"));
        Assert.Equal("Level Selection", Scene);
        Assert.Equal(0, GameManager.instance.levelToLoad);
    }

    [Fact]
    public void BackFromLevelSelectionLoadsBusSelection()
    {
        Do("scene Level Selection", "click LevelManager GotoMenu", "wait 0.85");
        Assert.Equal("Bus Selection", Scene);
    }

    [Fact]
    public void LoadingSceneShowsAnAdAndOpensGameAfterItsDelay()
    {
        // With the AdMob interstitial ready, StartApp is not used. 6.2 s is 124 frames and the
        // scene is unchanged; the 125th frame, at 6.25 s, opens Game.
        Do("set Admob.interstitialReady true", "scene Loading Scene");
        Assert.True(Logged("AdMob: show interstitial"));
        Assert.False(Logged("StartApp: show ad"));
        Assert.Equal("IABBanner TOP_CENTER", Banner);
        Do("wait 6.2");
        Assert.Equal("Loading Scene", Scene);
        Do("wait 0.05");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void LoadingOverlayHidesAfterItsAdOutsideGameAndAtOnceInGame()
    {
        // Outside Game the overlay's ad comes within 6.15 s (123 frames) and the hide comes on the
        // next frame. In Game the hide is the last line logged as the scene opens.
        Do("scene Level Selection", "wait 6.15");
        Assert.True(Logged("StartApp: show ad"));
        Assert.False(Logged("Loading: trigger Hide Loading"));
        Do("wait 0.05");
        Assert.True(Logged("Loading: trigger Hide Loading"));
        Assert.Equal("MediumRectangle MIDDLE_LEFT", Banner);
        Game();
        Assert.Equal("Loading: trigger Hide Loading", Debug.log.Last());
        Assert.Equal("Banner TOP_CENTER", Banner);
    }

    [Fact]
    public void GameStartPlacesTheChosenBusStationsAndCamera()
    {
        // Level 3 with bus 1 puts Bus2 at spawn point 3, (30,0,0), with rotation y of 3. The
        // stations move to pick point 3 and drop point 3, and Bus1 stays off.
        Game(level: 3, bus: 1);
        var bus = GameObject.Find("Bus2");
        Assert.False(On("Bus1"));
        Assert.Equal(new Vector3(30, 0, 0), bus.transform.position);
        Assert.Equal(3, bus.transform.rotation.y);
        Assert.Equal(new Vector3(30, 0, 50), GameObject.Find("PickStation").transform.position);
        Assert.Equal(new Vector3(30, 0, 100), GameObject.Find("DropStation").transform.position);
        var camera = Object.FindObjectOfType<RCC_Camera>();
        Assert.Same(bus.transform, camera.playerCar);
        Assert.Equal((5f, 3f), (camera.TPSDistance, camera.TPSHeight));
        Assert.True(Logged("AdMob: load interstitial"));
        Assert.Equal("Banner TOP_CENTER", Banner);
    }

    [Fact]
    public void LevelArrowsTurnOnAndBackArrowsReplaceComeArrows()
    {
        // Only level 4's arrow turns on. EnableBackArrows 4 then swaps level 4's come arrow for
        // its back arrow, while level 3's come arrow stays on.
        Game(level: 4);
        Assert.True(On("Lvl4EnabledIArrow"));
        Assert.False(On("Lvl3EnabledIArrow"));
        Do("click LevelDisablingScript EnableBackArrows 4");
        Assert.True(On("Lvl4BackArrow"));
        Assert.False(On("Lvl4ComeArrow"));
        Assert.True(On("Lvl3ComeArrow"));
    }

    [Fact]
    public void PauseSilencesShowsThePanelAndStopsTimeAFrameLater()
    {
        Game();
        // The beep and the timer flag are set first so the pause has something to stop. The time
        // scale is still 1 right after the click and reaches 0 one frame later. The pause also
        // takes ad slot 1, leaving the counter at 1.
        Do("click TimerScript StartBeep", "set TimerScript.isTimeStarted true", "click GamePlayManager PauseGame");
        Assert.Equal((0f, 0f), (Car.minEngineSoundVolume, Car.maxEngineSoundVolume));
        Assert.False(NavigationGamePlay.instance.SirenSound.isPlaying);
        Assert.True(Logged("ResumeButton: tween restart") && Logged("RestartButton: tween restart") && Logged("HomeButton: tween restart"));
        Assert.True(On("PausePanel") && Logged("PausePanel: trigger Show Pause Panel") && Logged("Click: play"));
        Assert.False(TimerScript.instance.isTimeStarted);
        Assert.Equal(1f, Time.timeScale);
        Do("wait 0.05");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(TimerScript.instance.beepSound.isPlaying);
        Assert.Equal(1, SoundManager.instance.adCounter);
        Assert.Equal("MediumRectangle MIDDLE_LEFT", Banner);
    }

    [Fact]
    public void ResumeRestoresSoundTimeAndTimerThenHidesThePanel()
    {
        Game();
        // gameIsStarted makes the resume restart the siren and the timer. The panel stays on 0.65
        // s after the resume and is off by 0.75 s.
        Do("set GamePlayManager.gameIsStarted true", "click GamePlayManager PauseGame", "wait 0.05", "click GamePlayManager ResumeGame");
        Assert.True(NavigationGamePlay.instance.SirenSound.isPlaying);
        Assert.Equal((0.05f, 0.85f), (Car.minEngineSoundVolume, Car.maxEngineSoundVolume));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(TimerScript.instance.isTimeStarted);
        Assert.True(Logged("PausePanel: trigger Hide Pause Panel"));
        Assert.Equal("Banner TOP_CENTER", Banner);
        Do("wait 0.65");
        Assert.True(On("PausePanel"));
        Do("wait 0.1");
        Assert.False(On("PausePanel"));
    }

    [Fact]
    public void ResumeLeavesTimerAndSirenOffWhenThePauseDidNotStopThem()
    {
        Game();
        // The fail stops the timer and the siren before the pause, so the resume leaves both off.
        Do("click GamePlayManager LevelFail", "click GamePlayManager PauseGame", "wait 0.05", "click GamePlayManager ResumeGame");
        Assert.False(NavigationGamePlay.instance.SirenSound.isPlaying);
        Assert.False(TimerScript.instance.isTimeStarted);
    }

    [Fact]
    public void FailSilencesStopsTheTimerAndShowsTheFailPanel()
    {
        Game();
        Do("click TimerScript StartBeep", "set TimerScript.isTimeStarted true", "click GamePlayManager LevelFail");
        Assert.Equal((0f, 0f), (Car.minEngineSoundVolume, Car.maxEngineSoundVolume));
        Assert.False(TimerScript.instance.beepSound.isPlaying || NavigationGamePlay.instance.SirenSound.isPlaying || TimerScript.instance.isTimeStarted);
        Assert.True(On("FailPanel") && Logged("FailPanel: trigger Show Fail Panel"));
        Assert.Equal(1, SoundManager.instance.adCounter);
        Assert.Equal("MediumRectangle MIDDLE_LEFT", Banner);
    }

    [Fact]
    public void CompleteUnlocksTheNextLevelAndPays()
    {
        // The completion adds 500 to the 100 set, giving 600, and unlocks Level4 but not Level5.
        // The panel's trigger name "Show Fail Panel" is asserted as it stands.
        Game(level: 3);
        PlayerPrefs.SetInt("Cash", 100);
        Do("click GamePlayManager LevelComplete");
        Assert.Equal((0f, 0f), (Car.minEngineSoundVolume, Car.maxEngineSoundVolume));
        Assert.True(On("CompletePanel") && Logged("CompletePanel: trigger Show Fail Panel"));
        Assert.Equal((1, 0, 600), (PlayerPrefs.GetInt("Level4"), PlayerPrefs.GetInt("Level5"), PlayerPrefs.GetInt("Cash")));
        Assert.False(NavigationGamePlay.instance.SirenSound.isPlaying);
        Assert.Equal(1, SoundManager.instance.adCounter);
        Assert.Equal("MediumRectangle MIDDLE_LEFT", Banner);
    }

    [Theory]
    [InlineData("Restart", "Loading Scene")]
    [InlineData("GotoMenu", "Menu")]
    [InlineData("GotoLevelSelect", "Level Selection")]
    public void LeavingAPausedGameFadesAndLoadsAfterTheWait(string method, string scene)
    {
        Game();
        // Each way out of a paused game sets the time scale back to 1 and fades. The load still
        // waits: there is no change at 0.75 s and the new scene is there at 0.85 s.
        Do("click GamePlayManager PauseGame", "wait 0.05", "click GamePlayManager " + method);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Logged("Fade Outgoing: trigger Fade Outgoing"));
        Do("wait 0.75");
        Assert.Equal("Game", Scene);
        Do("wait 0.1");
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void FastForwardAndNormalSpeed()
    {
        Game();
        Do("click GamePlayManager FastForwardAnim");
        Assert.Equal(8f, Time.timeScale);
        Do("click GamePlayManager NormalAnim");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AdCountLastsAcrossScenes()
    {
        Game();
        // The counter lives on the kept SoundManager. The pause uses slot 1; after Menu and a new
        // Game, the fail uses slot 2.
        Do("click GamePlayManager PauseGame", "click GamePlayManager GotoMenu", "wait 0.85");
        Assert.Equal("Menu", Scene);
        Game();
        Do("click GamePlayManager LevelFail");
        Assert.Equal(2, SoundManager.instance.adCounter);
    }

    [Theory]
    [InlineData(1, "Vungle HZInterstitialAd Advertisement", "Vungle")]
    [InlineData(2, "HZInterstitialAd Advertisement", "Unity Ads")]
    [InlineData(1, "HZInterstitialAd Admob", "Heyzap")]
    [InlineData(2, "Admob", "AdMob")]
    [InlineData(1, "", "StartApp")]
    [InlineData(3, "Vungle HZInterstitialAd", "Heyzap")]
    [InlineData(3, "Vungle Advertisement Admob", "Vungle")]
    [InlineData(3, "Advertisement Admob", "Unity Ads")]
    [InlineData(3, "Admob", "AdMob")]
    [InlineData(3, "", "StartApp")]
    public void AdSlotTriesTheNetworksInItsOrder(int slot, string ready, string shown)
    {
        // The counter is set to slot - 1. Each case lists the networks made ready and the one
        // expected to show; for example, slot 3 with Vungle and Heyzap ready shows Heyzap. The
        // counter then becomes slot % 3, so slot 3 wraps to 0.
        Game();
        foreach (var network in ready.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // AdMob's interstitial switch has its own name; the other networks use "ready".
            Do("set " + network + (network == "Admob" ? ".interstitialReady" : ".ready") + " true");
        }
        Do("set SoundManager.adCounter " + (slot - 1));
        // Clearing the log leaves only this test's lines, so exactly one ": show" line must
        // appear.
        Debug.log.Clear();
        Do("click GamePlayManager LevelFail");
        Assert.StartsWith(shown + ": show", Assert.Single(Debug.log, l => l.Contains(": show")));
        Assert.Equal(slot % 3, SoundManager.instance.adCounter);
    }

    [Theory]
    [InlineData("HZIncentivizedAd.ready", "Failed", true, false)]
    [InlineData("Advertisement.ready", "Finished", true, false)]
    [InlineData("Advertisement.ready", "Skipped", false, false)]
    [InlineData("Advertisement.ready", "Failed", false, true)]
    [InlineData("Admob.rewardedVideoReady", "Failed", true, false)]
    [InlineData("Vungle.ready", "Finished", false, true)]
    public void RewardedVideoPaysOnlyWhenWatched(string ready, string result, bool pays, bool notAvailable)
    {
        Game();
        // The set result changes only the Unity Ads case. Heyzap and AdMob pay even when it is
        // Failed. Unity Ads pays on Finished, shows the not-available strip on Failed and does
        // neither on Skipped. With only Vungle ready, nothing pays and the strip shows.
        Do("set " + ready + " true", "set Advertisement.result " + result, "click GamePlayManager ViewAd");
        Assert.Equal(pays ? 500 : 0, PlayerPrefs.GetInt("Cash"));
        // When nothing pays, the cash text is never written and stays null.
        Assert.Equal(pays ? "500" : null, GamePlayManager.instance.cashEarned.text);
        Assert.Equal(pays, Logged("Cheers: play"));
        Assert.Equal(notAvailable, Logged("AdsNotAvailable: trigger Show Level Locked") && Logged("Error: play"));
    }

    [Fact]
    public void HeyzapRewardedVideoShowsOnEveryTap()
    {
        Game();
        // Each tap pays 500, so two taps give 1000.
        Do("set HZIncentivizedAd.ready true", "click GamePlayManager ViewAd", "click GamePlayManager ViewAd");
        Assert.Equal(1000, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void HeyzapFetchFailureShowsNotAvailable()
    {
        Game();
        // Heyzap is ready for the first tap only; the second tap has just AdMob's rewarded video
        // ready. The cash ends at 1000 and the not-available strip is logged.
        Do("set HZIncentivizedAd.ready true", "click GamePlayManager ViewAd", "set HZIncentivizedAd.ready false", "set Admob.rewardedVideoReady true", "click GamePlayManager ViewAd");
        Assert.Equal(1000, PlayerPrefs.GetInt("Cash"));
        Assert.True(Logged("AdsNotAvailable: trigger Show Level Locked"));
    }

    [Fact]
    public void HelicopterEventsSwitchCamerasDropMembersAndFlyBack()
    {
        Game();
        // The landing trigger is not logged after 0.95 s (19 frames) and is logged by 1.0 s (20
        // frames).
        Do("click Heli StartLanding", "wait 0.95");
        Assert.False(Logged("Heli: trigger Start Landing"));
        Do("wait 0.05");
        Assert.True(Logged("Heli: trigger Start Landing"));
        Do("click Heli TurnOnCam2");
        Assert.True(!On("HeliCam1") && On("HeliCam2"));
        Do("click Heli TurnOnCam3");
        Assert.True(!On("HeliCam2") && On("HeliCam3"));
        // With bus 0 chosen, dropping members turns on Bus1Members1 and turns off the third
        // camera.
        Do("click Heli DropMembers");
        Assert.True(On("Bus1Members1") && !On("HeliCam3"));
        Do("click Heli GoBackHeli");
        var heli = GameObject.Find("Heli");
        Assert.False(heli.GetComponent<Animator>().enabled);
        Assert.True(heli.GetComponent<SWS.bezierMove>().enabled);
    }

    [Fact]
    public void MoreByUsInGameClicks()
    {
        Game();
        // In Game, MoreByUs logs no OpenURL; the click sound is the last line.
        Do("click GamePlayManager MoreByUs");
        Assert.Equal("Click: play", Debug.log.Last());
    }
}
