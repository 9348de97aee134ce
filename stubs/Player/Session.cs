// The player's run of the game: starts the engine stand-in on a data folder, loads the Loading scene,
// turns typed commands into touches, keys and frames, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public class Session
    {
        public const string DefaultConfigUrl = "http://127.0.0.1:8765/WordServer/ws_config2.json";
        public const string DefaultVerifyUrl = "http://127.0.0.1:8765/WordServer/ws2.php?inapp_purchase_data={0}&inapp_data_signature={1}";
        public const string DefaultCountryUrl = "http://127.0.0.1:8765/json";

        /// <summary>Simulated seconds that pass after each command, so its animations and scene switches
        /// play out; a cell's hint marker stays 1.5 s, so a cell tap settles for less.</summary>
        public float settle = 1.5f, cellSettle = 1f;

        public bool Ended { get { return Engine.QuitRequested; } }

        /// <summary>How the loading bar filled before the main scene opened.</summary>
        public string StartupLog { get; private set; }

        public Session(string dataDir, string configUrl = DefaultConfigUrl, string verifyUrl = DefaultVerifyUrl, string countryUrl = DefaultCountryUrl)
        {
            Engine.Reset(dataDir);
            Scenes.configUrl = configUrl;
            Scenes.verifyUrl = verifyUrl;
            Scenes.countryCodeUrl = countryUrl;
            Engine.RegisterScene("Scene/main", Scenes.BuildMain);
            Scenes.BuildLoading();
            var loading = new List<string>();
            var bar = GameObject.Find("LoadingBar").GetComponent<Image>();
            for (int i = 0; i < 600 && !OnHome(); i++)
            {
                Engine.Frame();
                string fill = Mathf.RoundToInt(bar.fillAmount * 100) + "%";
                if (!loading.Contains(fill) && (loading.Count == 0 || fill == "100%" || i % 10 == 0)) loading.Add(fill);
            }
            StartupLog = "loading: " + string.Join(" ", loading) + "\n";
            // The launch popups and the play button wait up to 2.5 s after Home appears.
            Engine.Advance(3f);
        }

        static bool OnHome()
        {
            var asm = ApplicationSceneManager.Instance;
            return asm != null && asm.PresentingSceneFSM != null && asm.PresentingSceneFSM.type == SceneType.Home;
        }

        /// <summary>Runs one typed command and returns what it printed.</summary>
        public string Run(string line)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return "";
            string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : "";
            int played = Engine.PlayedClips.Count, storeVisits = UnityAndroidTookit.InviteToGooglePlay.StorePageRequests;
            var mail = UnityAndroidTookit.TookitManager.LastEmail;
            switch (words[0].ToLowerInvariant())
            {
                case "tap":
                    if (!Tap(arg)) return "no button '" + arg + "' on screen\n";
                    break;
                case "swipe":
                    if (!Swipe(arg.ToUpperInvariant())) return "cannot swipe '" + arg + "' on the wheel\n";
                    break;
                case "cell":
                    if (words.Length != 3 || !Cell(int.Parse(words[1]), int.Parse(words[2]))) return "no cell " + arg + "\n";
                    Engine.Advance(cellSettle);
                    return "";
                case "back":
                    Input.PressKey(KeyCode.Escape);
                    break;
                case "pause":
                    Engine.ApplicationPause(true);
                    break;
                case "resume":
                    Engine.ApplicationPause(false);
                    break;
                case "wait":
                    Engine.Advance(float.Parse(arg, CultureInfo.InvariantCulture));
                    return "";
                case "screen":
                    return Screen();
                case "quit":
                    Application.Quit();
                    return "";
                default:
                    return "unknown command '" + words[0] + "' (tap NAME, swipe LETTERS, cell COL ROW, back, pause, resume, wait SECONDS, screen, quit)\n";
            }
            Engine.Advance(settle);
            // Sounds are how the game tells a right, wrong or repeated word: they are printed as heard;
            // so are the device's e-mail composer and store page when the game opens them.
            var heard = new StringBuilder();
            if (Engine.PlayedClips.Count > played) heard.AppendLine("sound: " + string.Join(" ", Engine.PlayedClips.Skip(played)));
            var sent = UnityAndroidTookit.TookitManager.LastEmail;
            if (sent != null && sent != mail)
                heard.AppendLine("e-mail: " + sent.Subject + " | attachment " + sent.ImagePath + " | " + sent.Body.Trim().Replace(Environment.NewLine, " / "));
            if (UnityAndroidTookit.InviteToGooglePlay.StorePageRequests > storeVisits) heard.AppendLine("store page opened");
            return heard.ToString();
        }

        // ---- touches ----

        static bool Visible(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.layer == 8) return false;
                var cg = t.GetComponent<CanvasGroup>();
                if (cg != null && cg.enabled && cg.alpha <= 0.01f) return false;
                var anim = t.GetComponent<UIViewAnimatableButton>();
                if (anim != null && !anim.didEnter) return false;
            }
            return true;
        }

        static bool Pressable(GameObject go)
        {
            var b = go.GetComponent<Button>();
            if (b != null && b.enabled && b.interactable) return true;
            return go.GetComponent<EventTrigger>() != null || go.GetComponent<Slider>() != null;
        }

        /// <summary>A list item copied from a prefab is known by its label; any other button by its name.</summary>
        static string ButtonName(GameObject go)
        {
            if (!go.name.EndsWith("(Clone)")) return go.name;
            foreach (Transform child in Children(go.transform))
            {
                var t = child.GetComponent<Text>();
                if (t != null && t.enabled && child.gameObject.activeSelf && t.text.Trim().Length > 0) return t.text.Trim();
            }
            return go.name.Replace("(Clone)", "");
        }

        static IEnumerable<Transform> Children(Transform t)
        {
            for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
        }

        /// <summary>The topmost visible button or trigger of that name: later objects draw over earlier ones.</summary>
        static GameObject FindPressable(string name)
        {
            GameObject found = null, overlay = Overlay();
            foreach (var go in Engine.AllSceneObjects())
                if (Reachable(go, overlay) && (go.name == name || ButtonName(go) == name)) found = go;
            return found;
        }

        /// <summary>A guide or the top popup covers the screen: only what it holds, or what a canvas
        /// sorts above it, takes a touch.</summary>
        static GameObject Overlay()
        {
            var guides = GuideViewController.Instance;
            if (guides != null)
                for (int i = guides.transform.childCount - 1; i >= 0; i--)
                    if (Visible(guides.transform.GetChild(i).gameObject)) return guides.transform.GetChild(i).gameObject;
            var ui = UIViewController.Instance;
            if (ui != null && ui.currentPresendingViewObjectStack.Count > 0 && Visible(ui.currentPresendingViewObjectStack.Peek()))
                return ui.currentPresendingViewObjectStack.Peek();
            return null;
        }

        static bool Reachable(GameObject go, GameObject overlay)
        {
            if (!Visible(go) || !Pressable(go)) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (overlay == null || t.gameObject == overlay) return true;
                var canvas = t.GetComponent<Canvas>();
                if (canvas != null && canvas.overrideSorting && canvas.sortingOrder >= 12) return true;
            }
            return false;
        }

        public static bool Tap(string name)
        {
            var go = FindPressable(name);
            if (go == null) return false;
            Press(go);
            return true;
        }

        static void Press(GameObject go)
        {
            // Only the trigger's pointer entries, the slider step and the button's click listeners
            // run here, with no pointer raycast. Unity's event system would first raycast the
            // touch and then send the events to whatever handler was hit.
            var data = new PointerEventData(EventSystem.current);
            var trigger = go.GetComponent<EventTrigger>();
            if (trigger != null) trigger.Execute(EventTriggerType.PointerDown, data);
            if (trigger != null) trigger.Execute(EventTriggerType.PointerUp, data);
            if (trigger != null) trigger.Execute(EventTriggerType.PointerClick, data);
            // A tap on a slider moves it a tenth of its range, wrapping at the end.
            var slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                float step = (slider.maxValue - slider.minValue) / 10f;
                slider.value = slider.value + step > slider.maxValue + 0.001f ? slider.minValue : slider.value + step;
            }
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
            {
                // An exception from a click listener is logged and kept in Engine.Exceptions, and
                // the command goes on. This is close to Unity's ExecuteEvents, which logs a
                // handler's exception instead of letting it escape.
                try { button.onClick.Invoke(); }
                catch (Exception e) { Engine.Exceptions.Add(e); Debug.LogError(e.ToString()); }
            }
        }

        /// <summary>
        /// Drags across the wheel's letters: press on the first, enter each next one, release. A letter
        /// that is the one before the last drags back onto it, which drops the last letter.
        /// </summary>
        public static bool Swipe(string letters)
        {
            var tiles = WheelTiles();
            var path = new List<WordGestureReceiver>();
            var steps = new List<WordGestureReceiver>();
            foreach (char c in letters)
            {
                var tile = tiles.FirstOrDefault(t => char.ToUpperInvariant(t.character) == c && !path.Contains(t));
                if (tile == null && path.Count > 1 && char.ToUpperInvariant(path[path.Count - 2].character) == c)
                {
                    steps.Add(path[path.Count - 2]);
                    path.RemoveAt(path.Count - 1);
                    continue;
                }
                if (tile == null) return false;
                path.Add(tile);
                steps.Add(tile);
            }
            for (int i = 0; i < steps.Count; i++)
            {
                if (i == 0) Input.PressMouse(steps[i].transform.position);
                else Input.MoveMouse(steps[i].transform.position);
                // OnMouseDown and OnMouseEnter are sent straight to each tile. Unity sends these
                // messages only after its own raycast finds the pointer over the object's
                // collider.
                steps[i].transform.SendMessage(i == 0 ? "OnMouseDown" : "OnMouseEnter");
                Engine.Frame();
            }
            Input.ReleaseMouse();
            Engine.Frame();
            return true;
        }

        static List<WordGestureReceiver> WheelTiles()
        {
            var list = new List<WordGestureReceiver>();
            foreach (var go in Engine.AllSceneObjects())
            {
                var r = go.GetComponent<WordGestureReceiver>();
                if (r != null && go.activeInHierarchy) list.Add(r);
            }
            return list;
        }

        public static bool Cell(int col, int row)
        {
            var grid = LetterGridLayout.Instance;
            if (grid == null || !grid.gameObject.activeInHierarchy) return false;
            GameObject cell;
            if (!grid.levelCellDic.TryGetValue(new Coordinate2D(col, row), out cell)) return false;
            Press(cell);
            return true;
        }

        // ---- the screen ----

        public static string Screen()
        {
            var sb = new StringBuilder();
            var asm = ApplicationSceneManager.Instance;
            sb.AppendLine("== " + (asm == null || asm.PresentingSceneFSM == null ? "Loading" : asm.PresentingSceneFSM.type.ToString()) + " ==");
            var ui = UIViewController.Instance;
            if (ui != null && ui.currentPresendingViewObjectStack.Count > 0)
                sb.AppendLine("popups: " + string.Join(" > ", ui.currentPresendingViewObjectStack.Select(g => g.name)));
            var overlay = Overlay();
            var texts = new List<string>();
            var buttons = new List<string>();
            var locked = new List<string>();
            foreach (var go in Engine.AllSceneObjects())
            {
                if (!Visible(go)) continue;
                var t = go.GetComponent<Text>();
                if (t != null && t.enabled && t.text.Trim().Length > 0)
                    texts.Add(go.name + ": " + t.text.Trim().Replace("\n\n", "\n").Replace("\n", " / "));
                if (go.GetComponent<GameLetterGridCell>() != null) continue;
                var b = go.GetComponent<Button>();
                if (Reachable(go, overlay)) buttons.Add("[" + ButtonName(go) + "]");
                else if (b != null && !b.interactable) locked.Add("[" + ButtonName(go) + "]");
            }
            foreach (var line in texts) sb.AppendLine("  " + line);
            foreach (var label in UnityEngine.GUI.labels) sb.AppendLine("  gui: " + label);
            if (buttons.Count > 0) sb.AppendLine("buttons: " + string.Join(" ", buttons.Distinct()));
            if (locked.Count > 0) sb.AppendLine("locked: " + string.Join(" ", locked));
            AppendGrid(sb);
            // The wheel is read clockwise from the top, as the letters stand.
            var wheel = WheelTiles().Where(w => Visible(w.gameObject))
                .OrderBy(w => (Math.Atan2(w.transform.localPosition.x, w.transform.localPosition.y) + 2 * Math.PI) % (2 * Math.PI))
                .Select(w => char.ToUpperInvariant(w.character)).ToList();
            if (wheel.Count > 0) sb.AppendLine("wheel: " + string.Join(" ", wheel));
            if (GoogleMobileAds.Api.BannerView.Showing) sb.AppendLine("banner: shown");
            foreach (var n in Assets.SimpleAndroidNotifications.NotificationManager.Scheduled)
                sb.AppendLine(string.Format("reminder in {0:0}h{1:00}m: {2}", Math.Floor(n.Delay.TotalHours), n.Delay.Minutes, n.Message));
            foreach (var go in Engine.AllSceneObjects())
            {
                var music = go.GetComponent<AudioSource>();
                if (music != null && music.loop && music.isPlaying) sb.AppendLine("playing: " + music.clip.name);
            }
            return sb.ToString();
        }

        static void AppendGrid(StringBuilder sb)
        {
            var grid = LetterGridLayout.Instance;
            if (grid == null || !Visible(grid.gameObject) || grid.LevelData == null) return;
            sb.AppendLine("grid:");
            for (int row = 0; row < grid.LevelData.rowLength; row++)
            {
                var line = new StringBuilder("  ");
                for (int col = 0; col < grid.LevelData.columnLength; col++)
                {
                    GameObject cell;
                    if (!grid.levelCellDic.TryGetValue(new Coordinate2D(col, row), out cell)) { line.Append("  "); continue; }
                    var c = cell.GetComponent<GameLetterGridCell>();
                    string letter = c.isReveal ? c.letter : "_";
                    line.Append(letter + (c.isStarWord ? "*" : " "));
                }
                sb.AppendLine(line.ToString().TrimEnd());
            }
        }
    }
}
