// The scenes the scripts load by name, each object wired as the scene file would wire it.
using System.Linq;
using System.Reflection;
using DG.Tweening;
using SWS;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // The builders run inside Engine.Open, after every object that is not kept has been
        // dropped.
        Engine.Register("Menu", Menu);
        // Bus Selection builds nothing, so opening it only clears the scene; objects marked with
        // DontDestroyOnLoad, and their children, stay.
        Engine.Register("Bus Selection", () => { });
        Engine.Register("Level Selection", LevelSelection);
        Engine.Register("Loading Scene", () => Make<LoadingSceneOwnScript>("LoadingSceneOwnScript"));
        Engine.Register("Game", Game);
    }

    /// <summary>Sets a field, private or not, as the Inspector would.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// GetComponent is tried first because the GameObject constructor already adds a Transform, so
    /// Make&lt;Transform&gt; returns that one instead of adding a second. An object built inactive
    /// gets no Awake until it is turned on after the build.
    /// </summary>
    static T Make<T>(string name, bool on = true) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(on);
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    static GameObject Empty(string name, bool on = true) => Make<Transform>(name, on).gameObject;

    static void Menu()
    {
        // Opening Menu again builds a second GameManager and SoundManager. Their Awake finds
        // instance already set, so they are not marked to be kept and go away at the next scene
        // load.
        Make<GameManager>("GameManager");
        var sound = Make<SoundManager>("SoundManager");
        sound.click = Make<AudioSource>("Click");
        sound.error = Make<AudioSource>("Error");
        sound.cheers = Make<AudioSource>("Cheers");
        foreach (var source in new[] { sound.click, sound.error, sound.cheers })
        {
            // Parenting the three sources under SoundManager lets Engine.Kept keep them through
            // scene loads along with it.
            source.transform.parent = sound.transform;
        }
        var menu = Make<MenuScript>("MenuScript");
        // These fields are private, so they are set through reflection. The tests check these
        // exact URLs.
        Set(menu, "More_By_Us_URL", "https://example.com/more-apps");
        Set(menu, "Rate_Us", "https://example.com/rate");
        Set(menu, "Privacy_Policy", "https://example.com/privacy");
        // The quit panel starts off; in the tests, Escape and qui_pnl turn it on.
        menu.quit1 = Empty("QuitPanel", false);
    }

    static void LevelSelection()
    {
        var levels = Make<LevelManager>("LevelManager");
        // Each Button sits on an object that also has an Image, so Button.image finds that Image
        // and a test can read the sprite it shows.
        levels.levelButtons = Enumerable.Range(0, 11).Select(i => Make<Image>("Level" + i).gameObject.AddComponent<Button>()).ToArray();
        levels.levelStatusBools = new bool[11];
        // The sprites carry their index in their names, for example "Number3", so a test can tell
        // which number or lock a button shows.
        levels.levelNumsImages = Enumerable.Range(0, 11).Select(i => new Sprite { name = "Number" + i }).ToArray();
        levels.lockLevelImage = new Sprite { name = "Lock" };
        levels.levelLockedStrip = Make<Animator>("LevelLockedStrip");
        Overlays();
    }

    static void Game()
    {
        var game = Make<GamePlayManager>("GamePlayManager");
        // Select passes the index, so the buses are named Bus0 to Bus3 and all start inactive.
        game.Buses = Enumerable.Range(0, 4).Select(Bus).ToArray();
        // For level n each point lies at x = 10n, with z 0 for spawn, 50 for pick and 100 for
        // drop. Level 3 therefore gives (30,0,0), (30,0,50) and (30,0,100).
        game.busSpawnPoints = Points("Spawn", 0);
        game.pickStationPoints = Points("Pick", 50);
        game.dropStationPoints = Points("Drop", 100);
        game.stationPickGO = Empty("PickStation", false);
        game.stationDropGO = Empty("DropStation", false);
        // The field name is used as it stands.
        game.FailPanelAniamtor = Make<Animator>("FailPanel", false);
        game.CompletePanelAnimator = Make<Animator>("CompletePanel", false);
        game.PausePanelAnimator = Make<Animator>("PausePanel", false);
        game.resumeBtn = Make<DOTweenAnimation>("ResumeButton");
        game.restartBtn = Make<DOTweenAnimation>("RestartButton");
        game.homeBtn = Make<DOTweenAnimation>("HomeButton");
        game.cashEarned = Make<Text>("Cash");
        game.adsNotAvailable = Make<Animator>("AdsNotAvailable");
        Make<RCC_Camera>("Camera");
        Make<TimerScript>("TimerScript").beepSound = Make<AudioSource>("Beep");
        var siren = Make<AudioSource>("Siren");
        // The siren is already playing when the scene opens, so pausing or failing has a sound to
        // stop.
        siren.Play();
        Make<NavigationGamePlay>("NavigationGamePlay").SirenSound = siren;
        var arrows = Make<LevelDisablingScript>("LevelDisablingScript");
        // Levels 1 to 10 each get three private one-element arrays, for example lvl4BackArrows
        // holding the object Lvl4BackArrow. Only the Come arrows start on.
        for (int level = 1; level <= 10; level++)
        {
            foreach (var kind in new[] { "EnabledI", "Back", "Come" })
            {
                Set(arrows, "lvl" + level + kind + "Arrows", new[] { Empty("Lvl" + level + kind + "Arrow", kind == "Come") });
            }
        }
        var heli = Make<HeliEvents>("Heli");
        heli.HeliAnimator = heli.gameObject.AddComponent<Animator>();
        // bezierMove starts disabled; in the tests, GoBackHeli enables it.
        heli.gameObject.AddComponent<bezierMove>().enabled = false;
        heli.cam1 = Empty("HeliCam1");
        // Only the first helicopter camera starts on.
        heli.cam2 = Empty("HeliCam2", false);
        heli.cam3 = Empty("HeliCam3", false);
        Overlays();
    }

    static GameObject Bus(int number)
    {
        var bus = Make<RCC_CarControllerV3>("Bus" + number, false).gameObject;
        // Each bus has two inactive member groups, named for example Bus1Members0 and
        // Bus1Members1.
        bus.AddComponent<BusScript>().membersGroups = Enumerable.Range(0, 2).Select(group => Empty("Bus" + number + "Members" + group, false)).ToArray();
        return bus;
    }

    static Transform[] Points(string kind, float z) => Enumerable.Range(0, 11).Select(level =>
    {
        var point = Make<Transform>(kind + level);
        point.position = new Vector3(level * 10, 0, z);
        // The rotation's y holds the level number, so a test can read back which spawn point a bus
        // was turned to.
        point.rotation = new Quaternion { y = level, w = 1 };
        return point;
    }).ToArray();

    /// <summary>The fade and the loading overlay that Level Selection and Game share.</summary>
    static void Overlays()
    {
        Make<Animator>("Fade Outgoing");
        // The Loading object carries both the Animator and LoadingOwnScript.
        Make<Animator>("Loading").gameObject.AddComponent<LoadingOwnScript>();
    }
}
