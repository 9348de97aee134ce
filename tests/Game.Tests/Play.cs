// Test helpers: a game started by the player's own Session in a temporary data folder, driven with
// typed commands; and a local HTTP server for the online config, the receipt check and the country code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class Play : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        readonly string configUrl, verifyUrl, countryUrl;
        readonly int seed;
        public Session Session { get; private set; }

        public Play(string configUrl = null, string verifyUrl = null, string countryUrl = null, int seed = 1)
        {
            this.seed = seed;
            this.configUrl = configUrl ?? Session.DefaultConfigUrl;
            this.verifyUrl = verifyUrl ?? Session.DefaultVerifyUrl;
            this.countryUrl = countryUrl ?? Session.DefaultCountryUrl;
            Start();
        }

        /// <summary>Starts the game on this data folder, as launching the app again does; each start rolls
        /// from this test's own seed, so the daily reward and the launch sale are known.</summary>
        public Play Start()
        {
            ResetStatics();
            UnityEngine.Random.InitState(seed);
            Session = new Session(Dir, configUrl, verifyUrl, countryUrl);
            return this;
        }

        /// <summary>Runs the commands and returns what they printed.</summary>
        public string Do(params string[] commands)
        {
            var sb = new StringBuilder();
            foreach (var c in commands) sb.Append(Session.Run(c));
            return sb.ToString();
        }

        public string Screen { get { return Session.Run("screen"); } }

        /// <summary>First launch of a day shows the daily reward; most tests take it and go on.</summary>
        public Play Collected() { Do("tap Collect"); return this; }

        /// <summary>From Home: level 1 (WHO, HOW) done and the star guide closed, on level 2 (EAT, TEA, ATE).</summary>
        public Play ToLevel2() { Do("tap Play", "swipe WHO", "swipe HOW", "tap Next", "tap GotIt"); return this; }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

        public void Dispose()
        {
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        // Unity reloads the scripts' statics on every start; one test process starts the game many
        // times, so the game's statics are put back to their first values.
        static Dictionary<FieldInfo, object> pristine;

        static void ResetStatics()
        {
            var types = typeof(GameData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters);
            // The singletons' Instance lives on each closed SingleInstance<T>.
            types = types.Concat(types.Select(t => t.BaseType).Where(b => b != null && b.IsGenericType
                && b.GetGenericTypeDefinition() == typeof(SingleInstance<>))).Distinct();
            var fields = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly);
            if (pristine == null)
            {
                pristine = fields.ToDictionary(f => f, f => f.GetValue(null));
                return;
            }
            foreach (var kv in pristine)
            {
                kv.Key.SetValue(null, kv.Value);
                if (kv.Value is IList list) list.Clear();
            }
        }

        public static string Field(string screen, string name)
        {
            foreach (var line in screen.Split('\n'))
                if (line.Trim().StartsWith(name + ": ")) return line.Trim().Substring(name.Length + 2);
            return null;
        }

        public static int Coins(string screen) { return int.Parse(Field(screen, "Coins")); }
    }

    /// <summary>A local HTTP/1.1 server answering every GET with one body, after an optional delay.</summary>
    public sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public int Requests;

        public Server(Func<string, string> answer, int delayMs = 0)
        {
            for (var random = new System.Random(); ; )
            {
                Url = "http://127.0.0.1:" + (20000 + random.Next(20000)) + "/";
                listener.Prefixes.Add(Url);
                try { listener.Start(); break; }
                catch (HttpListenerException) { listener.Prefixes.Clear(); }
            }
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    Interlocked.Increment(ref Requests);
                    if (delayMs > 0) await Task.Delay(delayMs);
                    byte[] body = Encoding.UTF8.GetBytes(answer(ctx.Request.RawUrl));
                    try { ctx.Response.OutputStream.Write(body, 0, body.Length); ctx.Response.Close(); } catch { }
                }
            });
        }

        /// <summary>The bundled config with some keys replaced, as the online config.</summary>
        public static string Config(params (string key, string json)[] changes)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "ws_config.json");
            var node = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(path));
            foreach (var c in changes) node[c.key] = System.Text.Json.Nodes.JsonNode.Parse(c.json);
            return node.ToJsonString();
        }

        public void Dispose() { listener.Stop(); listener.Close(); }
    }
}
