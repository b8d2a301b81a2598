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
        /// The sounds played since the last call.
        /// </summary>
        public static List<string> Sounds()
        {
            var sounds = Engine.played.ToList();
            Engine.played.Clear();
            return sounds;
        }

        public static string Clip(Animator anim)
        {
            return anim.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        }

        /// <summary>
        /// A new scene with a game started from the menu and its fall-down over.
        /// </summary>
        public static void StartGame()
        {
            Scene.Load();
            Click("StartGame");
            Frames(1.1f);
            Sounds();
        }
    }
}
