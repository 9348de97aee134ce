// The player's scenes: what the Loading and main scene files held, built in code. Objects are built
// under inactive roots with their serialized fields set, then switched on root by root, so every
// Awake sees its fields, as when Unity loads a scene.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        public static string configUrl, verifyUrl, countryCodeUrl;

        /// <summary>Missing art is a blank placeholder sprite under its name.</summary>
        static Sprite Art(string name) { return new Sprite(name); }

        /// <summary>
        /// The canvas is placed by hand at the centre of a 1080 by 1920 screen, while a Unity
        /// screen-space overlay canvas is sized and placed by the engine from the real screen.
        /// </summary>
        static GameObject Canvas(string name, bool active)
        {
            var go = Node(null, name, false, 1080, 1920);
            go.transform.localPosition = new Vector3(540, 960, 0);
            go.Add<Canvas>();
            go.Add<GraphicRaycaster>();
            if (active) go.SetActive(true);
            return go;
        }

        public static void BuildLoading()
        {
            var config = Node(null, "GameConfig", false);
            config.Add<GameConfig>().Set("configUrl", configUrl, "countryCodeUrl", countryCodeUrl);
            config.Add<DontDestroyOnLoad>();
            var canvas = Canvas("LoadingCanvas", false);
            var bar = Picture(canvas.transform, "LoadingBar");
            bar.fillAmount = 0;
            canvas.Add<Loading>().Set("loadingprocess", bar, "canvas", canvas);
            config.SetActive(true);
            canvas.SetActive(true);
        }

        public static void BuildMain()
        {
            Prefabs.Build();
            var events = Node(null, "EventSystem", false);
            events.Add<EventSystem>();
            var sceneManagerObject = Node(null, "ApplicationSceneManager", false);
            var sceneManager = sceneManagerObject.Add<ApplicationSceneManager>();
            var managers = BuildManagers();
            var singleton = Node(null, "Singleton", false);
            singleton.Add<EVVOTEC.InAppPurchase.GUIInAppPurchase>().Set("verifyUrl", verifyUrl);
            singleton.Add<GUIIAPHandler>();

            var background = Canvas("BackgroundCanvas", false);
            var backgroundGroup = background.Add<CanvasGroup>();
            var backgroundImage = Picture(background.transform, "Background", true, 1080, 1920);
            background.Add<BackgroundControl>().Set("background", backgroundImage);

            var play = BuildPlay();
            var ui = BuildUI(play.GetComponent<PlayGameView>());
            playGrid.coinTarget = coinTarget;
            var home = BuildHome();
            var complete = BuildComplete();
            var levels = BuildLevelSelect();
            var chapters = BuildChapterSelect();
            var guide = Node(null, "Guide", false);
            Node(guide.transform, "GuideCanvas").Add<GuideViewController>();
            var dev = BuildDeveloperPanel(ui.transform);

            sceneManager.BackgroundCanvas = background;
            sceneManager.Set("backgroundCanvasGroup", backgroundGroup,
                "SceneObjects", new[] { home, play, complete, levels, chapters, ui.GetComponent<UIViewController>().Get<GameObject>("IAPPage") });

            // Switched on in this order; the play, complete and level screens wait for their state
            // machines, and the chapter screen hides itself after two seconds.
            events.SetActive(true);
            sceneManagerObject.SetActive(true);
            managers.SetActive(true);
            // The chapter list's item count is filled in before the chapter screen is switched on,
            // so its scroll list already knows how many chapters there are when it first starts.
            chapters.GetComponent<ChapterSelectView>().Get<LoopScrollRect>("scrollRect_loop").totalCount =
                SingleInstance<ChapterData>.Instance.allChapters.Count;
            singleton.SetActive(true);
            background.SetActive(true);
            ui.SetActive(true);
            guide.SetActive(true);
            chapters.SetActive(true);
            home.SetActive(true);
        }

        static GameObject BuildManagers()
        {
            var m = Node(null, "Managers", false);
            m.Add<GameData>();
            m.Add<GameEventController>();
            m.Add<GameInfoHolder>();
            m.Add<LevelData>();
            m.Add<ChapterData>();
            m.Add<WordDictionary>();
            m.Add<GameController>();
            m.Add<PlayerCoinManager>();
            m.Add<GameSetting>();
            m.Add<GUIEventHandler>();
            m.Add<AdController>();
            m.Add<AdManager>();
            m.Add<SystemInfoAccess>();
            m.Add<ColorConfig>();
            m.Add<ApplicationController>();
            m.Add<GUI.GuiDateTime.GUIDateTime>();
            m.Add<GUIStatisticalData>();
            m.Add<FlurryManager>();
            Node(m.transform, "Sound").Add<SoundManager>();
            var music = Node(m.transform, "Music");
            music.Add<AudioSource>().loop = true;
            music.Add<BGMControl>();
            var coinSound = Node(m.transform, "CoinSound").Add<CoinSoundControl>();
            coinSound.Set("coinAudio", Sources(coinSound.transform, "coin"), "coinDoneAudio", Sources(coinSound.transform, "coindone"));
            var pool = Node(m.transform, "WordSetPool");
            pool.Add<ObjectPoolSimple>().Set("prefab", Prefabs.wordSet);
            pool.Add<WordSetObjectPool>();
            return m;
        }

        static AudioSource[] Sources(Transform parent, string clip)
        {
            var sources = new AudioSource[3];
            for (int i = 0; i < sources.Length; i++)
            {
                sources[i] = Node(parent, clip + i).Add<AudioSource>();
                sources[i].clip = Resources.Load<AudioClip>("AudioClip/" + clip);
                sources[i].playOnAwake = false;
            }
            return sources;
        }

        /// <summary>A screen canvas: faded out until its view controller fades it in.</summary>
        static GameObject Screen(string name, out CanvasGroup group)
        {
            var go = Canvas(name, false);
            group = go.Add<CanvasGroup>();
            group.alpha = 0;
            return go;
        }

        static T Get<T>(this object target, string field)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(target);
            }
            return default(T);
        }
    }
}
