// Not a stand-in of its own: the simulated clock that the service stand-ins (ads, ad client, store) use
// to answer "later", the way a real SDK answers from its own thread. It counts the engine's frame time
// (UnityEngine.Engine.Tick) and runs each due action on a frame; Engine.Reset drops whatever is pending.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ServiceStandIns
{
    public static class StandInClock
    {
        /// <summary>Simulated seconds an ad takes to load.</summary>
        public const float LoadSeconds = 1f;

        /// <summary>Simulated seconds an interstitial or a reward video stays on screen.</summary>
        public const float ShowSeconds = 1f;

        class Pending
        {
            public float due;
            public long seq;
            public Action action;
        }

        static readonly List<Pending> pending = new List<Pending>();
        static float now;
        static long nextSeq;

        static StandInClock()
        {
            Engine.Tick += OnTick;
            Engine.Resetting += () => { pending.Clear(); now = 0; };
        }

        /// <summary>
        /// Runs action on the first frame at least seconds of simulated time from now; 0 means the next frame.
        /// </summary>
        public static void After(float seconds, Action action)
        {
            pending.Add(new Pending { due = now + Math.Max(0f, seconds), seq = nextSeq++, action = action });
        }

        static void OnTick(float dt)
        {
            now += dt;
            // Only what is due now; anything scheduled by these actions waits for a later frame.
            var due = pending.FindAll(p => p.due <= now + 0.0001f);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (var p in due)
            {
                if (!pending.Remove(p)) continue;
                try { p.action(); }
                catch (Exception e)
                {
                    // As the engine reports a script's exception: logged and kept, the frame goes on.
                    Engine.Exceptions.Add(e);
                    Debug.LogError(e.ToString());
                }
            }
        }
    }
}
