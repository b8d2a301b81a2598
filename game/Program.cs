using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talrovio.GH
{
    /// <summary>
    /// The start: loads the scene, then reads one command a line until the input ends or the game quits,
    /// and prints a status line after each. A first argument seeds Random.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// These names are listed in the status only while GameObject.Find returns them, which it
        /// does only for active objects.
        /// </summary>
        static readonly string[] Shown = { "InfoImage", "Highlight", "HelpInfo", "ExtreImage", "fakeShadow", "PlayerShadow", "SpaceFlash", "ReturnBtn" };

        public static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                // The seed is set before the scene is built, so every random draw after it repeats
                // for the same seed. An argument that is not an integer throws FormatException.
                UnityEngine.Random.InitState(int.Parse(args[0]));
            }
            Scene.Load();
            // One status line is printed before any input is read.
            Console.WriteLine(Status());
            string line;
            // Quit is tested before the next read, so clicking Quit ends the loop without waiting
            // for another line.
            while (!Engine.quit && (line = Console.ReadLine()) != null)
            {
                // Repeated spaces make no empty words. A blank line runs nothing and prints
                // nothing.
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0)
                {
                    // A refused command prints only its reason, with no status line.
                    Console.WriteLine(Run(words) ?? Status());
                }
            }
        }

        /// <summary>
        /// Runs one command; gives back why it could not, or null.
        /// </summary>
        static string Run(string[] words)
        {
            string usage = "commands: click NAME, hover NAME, submit, press KEY, hold KEY SECONDS, wait SECONDS";
            // submit takes no argument, so it is matched before the two-word check.
            if (words[0] == "submit")
            {
                Engine.Click(EventSystem.current.currentSelectedGameObject);
                Frames(1);
                return null;
            }
            if (words.Length < 2)
            {
                return usage;
            }
            if (words[0] == "click" || words[0] == "hover")
            {
                var target = GameObject.Find(words[1]);
                if (target == null)
                {
                    return "no active object named " + words[1];
                }
                if (words[0] == "click")
                {
                    Engine.Click(target);
                }
                else
                {
                    Engine.Hover(target);
                }
                Frames(1);
                return null;
            }
            // For press, seconds stays 0.
            double seconds = 0;
            if (words[0] == "wait" && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                // At 60 frames a second, "wait 0.5" runs 30 frames. A negative time gives a
                // negative count, and no frame runs.
                Frames((int)Math.Round(seconds * 60));
                return null;
            }
            // && binds tighter than ||, so the third word is parsed only for hold. A press with
            // extra words still works. Key names ignore case.
            if ((words[0] == "press" || words[0] == "hold" && words.Length > 2 && double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                && Enum.TryParse(words[1], true, out KeyCode key))
            {
                Engine.Hold(key);
                // The key is down for at least one frame. "press d" holds it 1 frame; "hold d
                // 0.25" holds it 15.
                Frames(Math.Max(1, (int)Math.Round(seconds * 60)));
                Engine.Release(key);
                return null;
            }
            return usage;
        }

        /// <summary>
        /// Runs frames paced to real time, 60 a second, so the game's Stopwatch timer agrees with them.
        /// </summary>
        static void Frames(int count)
        {
            // Frame i is due i/60 s after the start, so frame 3 is due at 50 ms. Slow frames are
            // not dropped; later ones skip the sleep until they catch up.
            var clock = Stopwatch.StartNew();
            for (int i = 1; i <= count && !Engine.quit; i++)
            {
                Engine.Step();
                var ahead = TimeSpan.FromSeconds(i / 60.0) - clock.Elapsed;
                if (ahead > TimeSpan.Zero)
                {
                    Thread.Sleep(ahead);
                }
            }
        }

        /// <summary>
        /// One line from the game's own objects, and the sounds played since the line before.
        /// </summary>
        public static string Status()
        {
            var gc = GameController.Instance;
            var ui = gc.uiTexts;
            var parts = new List<string>();
            if (ui.gameObject.activeInHierarchy)
            {
                var c = ui.hpText.color;
                // Each channel is truncated to a byte, so 1 prints as FF. The death image shows
                // its alpha as a whole percent, so 0.5 shows 50.
                parts.Add(string.Format("hp {0} #{1:X2}{2:X2}{3:X2} {4}pt", ui.hpText.text, (int)(c.r * 255), (int)(c.g * 255), (int)(c.b * 255), ui.hpText.fontSize)
                    + (ui.blockCountText.gameObject.activeSelf ? ", " + ui.xText.text + ui.blockCountText.text : "")
                    + ", timer " + ui.timerText.text
                    + (ui.deadImage.color.a > 0 ? string.Format(CultureInfo.InvariantCulture, ", death image {0:P0}", ui.deadImage.color.a) : ""));
            }
            parts.Add(string.Format(CultureInfo.InvariantCulture, "circle {0:0.####}", gc.circleMask.localScale.x));
            if (gc.player.gameObject.activeSelf)
            {
                parts.Add("player " + gc.player.transform.position + " " + Clip(gc.player.anim));
            }
            parts.Add(string.Format(CultureInfo.InvariantCulture, "heart {0} x{1:0.##}{2}", Clip(gc.heart.anim), gc.heart.anim.speed, gc.heart.GetComponent<SpriteRenderer>().maskInteraction == SpriteMaskInteraction.None ? "" : " drawn inside the mask"));
            // Only arrows whose collider is enabled are listed.
            var arrows = GameController.FindObjectsOfType<Arrow>().Where(a => a.GetComponent<BoxCollider2D>().enabled).Select(a => a.name + " " + a.transform.position);
            parts.Add("arrows: " + string.Join(", ", arrows));
            float shake = gc.shake.VirtualCamera.GetCinemachineComponent<Cinemachine.CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain;
            parts.Add("menu " + Clip(gc.mainUI.anim) + (gc.button.button.interactable ? "" : ", Extre locked") + (gc.isExtreMode ? ", extreme" : "")
                + ", selected " + (EventSystem.current.currentSelectedGameObject?.name ?? "none") + (shake > 0 ? ", camera shaking" : ""));
            parts.Add("shown: " + string.Join(" ", Shown.Where(n => GameObject.Find(n) != null)));
            // Clearing here makes each line show only the sounds played since the one before. Each
            // extra Status call therefore takes them from the next line.
            parts.Add("sounds: " + string.Join(" ", Engine.played));
            Engine.played.Clear();
            return string.Join(" | ", parts);
        }

        static string Clip(Animator anim)
        {
            // This assumes layer 0 is playing a clip; an empty clip info array throws
            // IndexOutOfRangeException.
            return anim.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        }
    }
}
