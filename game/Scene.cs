using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Talrovio.GH
{
    /// <summary>
    /// Builds in code what the Unity scene would hold, since a Unity scene can't be loaded here:
    /// the objects, the scripts' fields, the button wiring and the clips the animator controllers give.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// These are the suffixes of the four block clips, such as player_block_right_up.
        /// </summary>
        static readonly string[] Directions = { "right_up", "right_down", "left_down", "left_up" };

        /// <summary>
        /// Builds and loads the scene, then runs the first frame, which Unity draws before any input.
        /// </summary>
        public static void Load()
        {
            // Reset comes first, since each GameObject constructor adds the new object to
            // Engine.objects at once.
            Engine.Reset();
            Build();
            // Before this, AddComponent wakes nothing, because Engine.loaded is still false.
            // Everything added in Build is left to Engine.Load.
            Engine.Load();
            Engine.Step();
        }

        static void Build()
        {
            // The virtual camera is made first so CameraShake can hold it. The Perlin noise sits
            // on the same object, which is where GetCinemachineComponent looks.
            var virtualCamera = Add<CinemachineVirtualCamera>("CM vcam1");
            virtualCamera.gameObject.AddComponent<CinemachineBasicMultiChannelPerlin>();
            var mainCamera = Make("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<CameraShake>().VirtualCamera = virtualCamera;

            var gc = Add<GameController>("GameController");
            gc.soundManager = Add<SoundManager>("SoundManager");
            // Every public AudioSource field of SoundManager gets a child object named after the
            // field.
            foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            {
                field.SetValue(gc.soundManager, Add<AudioSource>(field.Name, gc.soundManager.transform));
            }
            gc.circleMask = Make("circleMask").transform;
            // The circle starts at 0.6. Leaving the credits brings it back to this size.
            gc.circleMask.localScale = new Vector3(0.6f, 0.6f, 1);
            gc.fakeArrowList = Make("FakeArrowList").transform;
            gc.arrows_01 = Sprites("arrows_01");
            gc.arrows_02 = Sprites("arrows_02");
            gc.bloods = Sprites("bloods");

            gc.heart = Add<Heart>("Heart");
            // The Heart loop fires two sound events on each pass. heart_attacked falls back to
            // Heart after 0.3 s.
            gc.heart.gameObject.AddComponent<Animator>().clips = new[]
            {
                Clip("Heart", 1, true, null, (0.1f, "PlaySound01"), (0.4f, "PlaySound02")),
                Clip("heart_attacked", 0.3f, false, "Heart"),
                Clip("HeartBreak", 1, false, null),
                Clip("HeartSlowDie", 2, false, null)
            };
            // Status reads maskInteraction from this renderer, so the heart needs one.
            gc.heart.gameObject.AddComponent<SpriteRenderer>();
            gc.heart.gameObject.AddComponent<CircleCollider2D>().radius = 0.1f;

            // Player, ArrowShooter and ScoreUI start inactive, and Status leaves out their parts
            // until they are activated.
            var player = Make("Player", null, false);
            player.transform.position = new Vector3(0, -0.5f, 0);
            gc.player = player.AddComponent<Player>();
            gc.player.walkSpeed = 1;
            gc.player.anim = player.AddComponent<Animator>();
            // player_falldown runs its events in order over one second, the last at its end. The
            // walk, ding and block clips all call ChangeIdleAnim at their 0.4 s end.
            gc.player.anim.clips = new[]
            {
                Clip("start_idle", 1, true, null),
                Clip("player_falldown", 1, false, "player_idle_right_up", (0.2f, "PlayFallSmokeAnim"), (0.5f, "Shake"), (0.9f, "ChangeAnimatorMotion"), (1, "StartAll")),
                Clip("player_die_left", 1, false, null, (0.5f, "ChangeApplyMotion")),
                Clip("player_die_right", 1, false, null, (0.5f, "ChangeApplyMotion"))
            }.Concat(new[] { "player_walk_left", "player_walk_right", "player_ding" }.Concat(Directions.Select(d => "player_block_" + d))
                .Select(n => Clip(n, 0.4f, false, null, (0.4f, "ChangeIdleAnim")))).ToArray();
            player.AddComponent<CircleCollider2D>().radius = 0.08f;
            // Setting the parent keeps the world position. SmokeAnim is made at the origin under
            // Player at (0, -0.5), so it gets local (0, 0.5).
            Add<Animator>("SmokeAnim", player.transform).gameObject.AddComponent<SpriteRenderer>();
            Add<Animator>("BlockAnim", player.transform);
            Make("PlayerShadow", player.transform, false);
            gc.player.fakeShadow = Make("fakeShadow", player.transform).transform;
            gc.player.fakeShadow.localScale = new Vector3(0.2f, 0.2f, 1);

            gc.shooter = Make("ArrowShooter", null, false).AddComponent<ArrowShooter>();
            gc.shooter.sprite01 = new Sprite { name = "minus_arrow" };
            gc.shooter.sprite02 = new Sprite { name = "add_arrow" };
            // The prefab's tag and components are set before Engine.Prefab, so its clones carry
            // them.
            gc.arrowPrefab = Make("Arrow");
            gc.arrowPrefab.tag = "Arrow";
            gc.arrowPrefab.AddComponent<SpriteRenderer>();
            gc.arrowPrefab.AddComponent<Animator>().clips = new[] { Clip("minus_arrow_idle", 0.5f, true, null), Clip("add_arrow_idle", 0.5f, true, null) }
                .Concat(new[] { "minus_arrow_break", "add_arrow_break", "new_minus_arrow", "new_add_arrow" }.Select(n => Clip(n, 0.3f, false, null, (0.3f, "DieCompeletely")))).ToArray();
            gc.arrowPrefab.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.02f);
            gc.arrowPrefab.AddComponent<Arrow>();
            Engine.Prefab(gc.arrowPrefab);
            gc.fakeArrowPrefab = Make("FakeArrow");
            gc.fakeArrowPrefab.AddComponent<SpriteRenderer>();
            gc.fakeArrowPrefab.AddComponent<RandomBrokenArrow>();
            Engine.Prefab(gc.fakeArrowPrefab);

            var ui = gc.uiTexts = Make("ScoreUI", null, false).AddComponent<ScoreUI>();
            var hpText = Add<ChangeColorText>("HpText", ui.transform);
            // Values below 50 use negativeColor and values above 150 use positiveColor, going by
            // the field names.
            hpText.negativeValue = 50;
            hpText.positiveValue = 150;
            hpText.negativeColor = new Color(1, 0.2f, 0.2f);
            hpText.normalColor = Color.white;
            hpText.positiveColor = new Color(1, 0.8f, 0.2f);
            hpText.normalSize = hpText.fontSize = 30;
            hpText.maxSize = 40;
            // Typed into the editor, the first text does not pulse.
            hpText.isAnim = false;
            hpText.text = "75";
            hpText.isAnim = true;
            ui.hpText = hpText;
            ui.xText = Add<Text>("XText", ui.transform);
            ui.blockCountText = Add<Text>("BlockCountText", ui.transform);
            // X and the block count stay hidden. Status shows them only once BlockCountText is
            // active.
            ui.xText.gameObject.SetActive(false);
            ui.blockCountText.gameObject.SetActive(false);
            ui.deadImage = Add<Image>("DeadImage", ui.transform);
            // Alpha 0 keeps the death image out of the status line.
            ui.deadImage.color = new Color(1, 1, 1, 0);
            ui.timerText = Add<Text>("TimerText", ui.transform);
            var returnBtn = Add<Button>("ReturnBtn", ui.transform);
            returnBtn.onClick.AddListener(gc.Restart);
            ui.returnBtn = returnBtn.gameObject;
            // The listener is added before the button is hidden, so it is already wired when the
            // button is shown.
            ui.returnBtn.SetActive(false);
            ui.spaceFlash = Add<SpaceImageFlash>("SpaceFlash", ui.transform).gameObject;
            ui.spaceFlash.SetActive(false);

            var mainUI = gc.mainUI = Add<MainUI>("MainUI");
            mainUI.anim = mainUI.gameObject.AddComponent<Animator>();
            // move_out calls InfoActiveFalse at its 0.5 s end, so the info image is gone just
            // after half a second.
            mainUI.anim.clips = new[] { Clip("idle", 1, true, null), Clip("move_out", 0.5f, false, null, (0.5f, "InfoActiveFalse")), Clip("move_in", 0.5f, false, null) };
            // Highlight must exist under MainUI before the buttons, because MenuButton puts each
            // button under Highlight's parent.
            var highlight = Add<Animator>("Highlight", mainUI.transform);
            highlight.gameObject.SetActive(false);
            // The buttons are spaced 0.2 apart, from 0.2 down to -0.6.
            mainUI.startGame = MenuButton("StartGame", 0.2f, highlight);
            mainUI.credits = MenuButton("Credits", 0, highlight);
            mainUI.helpBtn = MenuButton("Help", -0.2f, highlight);
            mainUI.extre = MenuButton("Extre", -0.4f, highlight);
            mainUI.quit = MenuButton("Quit", -0.6f, highlight);
            mainUI.infoImage = Make("InfoImage", mainUI.transform);

            var credits = Add<CreditsPannel>("CreditsPannel");
            credits.mainUIAnim = mainUI.anim;
            credits.returnBtn = Add<Button>("CreditsReturn", credits.transform);
            credits.returnBtn.onClick.AddListener(credits.Return);
            mainUI.credits.onClick.AddListener(credits.PlaySmall);
            var help = mainUI.helpBtn.gameObject.AddComponent<HelpMoveOnButton>();
            help.helpInfo = Make("HelpInfo", mainUI.transform, false);
            mainUI.helpBtn.onClick.AddListener(help.OnClick);
            gc.button = mainUI.extre.gameObject.AddComponent<ExtreButton>();
            gc.button.extreImage = Make("ExtreImage", mainUI.transform, false);
            // Extre starts locked, and the status reports it locked until this is set true.
            mainUI.extre.interactable = false;
            // StartGame starts selected, so a bare submit starts a game.
            EventSystem.current.SetSelectedGameObject(mainUI.startGame.gameObject);

            var crazyCircle = Add<CrazyCircle>("CrazyCircle");
            crazyCircle.transform.position = new Vector3(0, -1.3f, 0);
            crazyCircle.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
        }

        static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            // The parent is set first. Setting it keeps the world position, so the new object
            // stays at the world origin under a moved parent.
            go.transform.parent = parent;
            // An object is active from its constructor, so true changes nothing. False deactivates
            // it and stops its coroutines.
            go.SetActive(active);
            return go;
        }

        static T Add<T>(string name, Transform parent = null) where T : Component, new()
        {
            return Make(name, parent).AddComponent<T>();
        }

        /// <summary>
        /// A menu button under MainUI that moves the shared highlight onto itself.
        /// </summary>
        static Button MenuButton(string name, float y, Animator highlight)
        {
            var button = Add<Button>(name, highlight.transform.parent);
            // The position is local, so a button's world y is MainUI's plus y.
            button.transform.localPosition = new Vector3(0, y, 0);
            button.gameObject.AddComponent<ButtonMoveOnAnim>().anim = highlight;
            return button;
        }

        /// <summary>
        /// next names the clip that follows a clip that does not loop. Event times are in seconds
        /// from the clip's start.
        /// </summary>
        static AnimationClip Clip(string name, float length, bool loop, string next, params (float time, string function)[] events)
        {
            return new AnimationClip
            {
                name = name,
                length = length,
                isLooping = loop,
                next = next,
                events = events.Select(e => new AnimationEvent { time = e.time, functionName = e.function }).ToArray()
            };
        }

        static Sprite[] Sprites(string name)
        {
            // This gives three sprites, NAME_1 to NAME_3.
            return Enumerable.Range(1, 3).Select(i => new Sprite { name = name + "_" + i }).ToArray();
        }
    }
}
