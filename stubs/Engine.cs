// The engine stand-in's own part (not Unity's API, not the game's code): registers scene builders,
// loads scenes, calls Awake, Start and Update, runs coroutines and invokes, and feeds keys, frame by
// frame at a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using admob;
using Heyzap;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame here advances exactly 0.05 s of real time, and the same times Time.timeScale
        /// of scaled time. In Unity the frame time varies.
        /// </summary>
        public const float step = 0.05f;
        public static bool quit;
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string scene, next;
        internal static AsyncOperation loading;
        internal static bool building;
        internal static KeyCode? keyDown;
        static double time, realtime;
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool real;
            public double until;
            public int frame;
        }

        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>Loads the scene now: all but the kept objects are destroyed, the builder runs, then Awake and Start.</summary>
        public static void Open(string name)
        {
            foreach (var gameObject in live.Where(g => !Kept(g)).ToList())
            {
                gameObject.dead = true;
                live.Remove(gameObject);
            }
            routines.RemoveAll(r => r.owner.gone);
            scene = name;
            building = true;
            scenes[name]();
            building = false;
            Debug.Log("Scene " + name);
            foreach (var gameObject in live.ToList())
            {
                Wake(gameObject);
            }
            StartAll();
        }

        static bool Kept(GameObject gameObject) => gameObject.kept || gameObject.transform.parent != null && Kept(gameObject.transform.parent.gameObject);

        public static void Press(KeyCode key)
        {
            keyDown = key;
            Frame();
            keyDown = null;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0 && !quit; i--)
            {
                Frame();
            }
        }

        /// <summary>Empties the world, time, log and ad switches; prefs go to that file, or stay in memory.</summary>
        public static void Reset(string prefsFile = null)
        {
            live.ForEach(g => g.dead = true);
            live.Clear();
            routines.Clear();
            Debug.log.Clear();
            scene = next = null;
            loading = null;
            keyDown = null;
            quit = false;
            time = realtime = frame = 0;
            Time.timeScale = 1f;
            PlayerPrefs.Use(prefsFile);
            Vungle.ready = HZInterstitialAd.ready = HZIncentivizedAd.ready = Advertisement.ready = Admob.interstitialReady = Admob.rewardedVideoReady = false;
            Advertisement.result = ShowResult.Finished;
            HZIncentivizedAd.listener = null;
            Admob.Instance().banners.Clear();
        }

        static void Frame()
        {
            frame++;
            time += step * Time.timeScale;
            realtime += step;
            StartAll();
            foreach (var behaviour in Behaviours().Where(b => b.started).ToList())
            {
                Call(behaviour, "Update");
            }
            routines.RemoveAll(r => r.owner.gone || !r.owner.gameObject.activeSelf);
            foreach (var routine in routines.ToList())
            {
                if (routine.frame < frame && (routine.real ? realtime : time) >= routine.until - 1e-4)
                {
                    Resume(routine);
                }
            }
            // The async load reaches 0.9 after one frame, and the scene opens on a later frame
            // once allowSceneActivation is true. In Unity the time taken follows the real loading
            // work.
            if (loading != null && loading.progress < 0.9f)
            {
                loading.progress = 0.9f;
            }
            else if (loading != null && loading.allowSceneActivation)
            {
                loading.progress = 1f;
                next = loading.scene;
                loading = null;
            }
            if (next != null)
            {
                var name = next;
                next = null;
                Open(name);
            }
        }

        /// <summary>
        /// Only activeSelf is checked, so a script under an inactive parent still gets Start and
        /// Update here. Unity skips objects that are inactive in the hierarchy.
        /// </summary>
        static IEnumerable<MonoBehaviour> Behaviours() => live.ToList().Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled);

        static void StartAll()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        internal static void Wake(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => gameObject.activeSelf && !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);

        /// <summary>Runs a coroutine to its next yield and keeps it until what it waits for has passed.</summary>
        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext())
            {
                return;
            }
            var wait = routine.body.Current;
            routine.frame = frame;
            routine.real = wait is WaitForSecondsRealtime;
            routine.until = (routine.real ? realtime : time) + ((wait as WaitForSeconds)?.seconds ?? (wait as WaitForSecondsRealtime)?.seconds ?? 0);
            routines.Add(routine);
        }
    }
}
