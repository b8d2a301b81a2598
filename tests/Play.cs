using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talrovio.GH.Tests
{
    /// <summary>
    /// The start's commands on the scene as game/ builds it, stepping frames without waiting.
    /// </summary>
    static class Play
    {
        public static GameController Gc
        {
            get { return GameController.Instance; }
        }

        public static void Frames(float seconds)
        {
            for (int i = 0; i < Math.Max(1, Math.Round(seconds * 60)); i++)
            {
                Engine.Step();
            }
        }

        public static void Click(string name)
        {
            Engine.Click(GameObject.Find(name));
            Engine.Step();
        }

        public static void Submit()
        {
            Engine.Click(EventSystem.current.currentSelectedGameObject);
            Engine.Step();
        }

        public static void Press(KeyCode key, float seconds = 0)
        {
            Engine.Hold(key);
            Frames(seconds);
            Engine.Release(key);
        }

        /// <summary>
        /// The sounds played since the last call, heartbeats only when asked for.
        /// </summary>
        public static List<string> Sounds(bool beats = false)
        {
            var sounds = Engine.played.Where(s => beats || !s.StartsWith("heartAudio")).ToList();
            Engine.played.Clear();
            return sounds;
        }

        public static string Clip(Animator anim)
        {
            return anim.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        }

        /// <summary>
        /// The arrows in flight, nearest the heart first.
        /// </summary>
        public static Arrow[] Arrows()
        {
            return GameController.FindObjectsOfType<Arrow>().Where(a => a.GetComponent<BoxCollider2D>().enabled)
                .OrderBy(a => a.transform.position.magnitude).ToArray();
        }

        /// <summary>
        /// Puts the player on the arrow's way to the heart, gap nearer the heart than the arrow.
        /// </summary>
        public static void PlaceAhead(Arrow arrow, float gap)
        {
            Vector3 p = arrow.transform.position;
            Gc.player.transform.position = p.normalized * (p.magnitude - gap);
        }

        /// <summary>
        /// A new scene, seeded, with a game started from the menu and its fall-down over.
        /// </summary>
        public static void StartGame()
        {
            UnityEngine.Random.InitState(1);
            Scene.Load();
            Click("StartGame");
            Frames(1.1f);
            Sounds();
        }
    }
}
