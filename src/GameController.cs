/*
 * A singleton that holds the shared game objects and runs each round. StartGame slides the menu
 * out, activates the player, shooter and score UI, and restarts the stopwatch. GameOver stops the
 * shooter, kills the player, shrinks the circle mask to zero and pools the live arrows;
 * NewChangeCircle then fades in the death image. Restart reverses this by resetting hp, sliding
 * the menu in, returning the mask to 0.6 and pooling the broken arrows. ChangeCircle, JustShow and
 * NewChangeCircle all drive the same mask scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talrovio.GH
{
    public class GameController : MonoBehaviour
    {
        public static GameController Instance;
        public SoundManager soundManager;
        public Heart heart;
        public GameObject arrowPrefab;
        public SimplePool<Arrow> pool;
        public Transform circleMask;
        public Player player;
        public ArrowShooter shooter;
        public float circleSmallValue = -0.0002f;

        [HideInInspector]
        public bool isStart = false;

        [HideInInspector]
        public CameraShake shake;

        [HideInInspector]
        public int blockCount;

        public ScoreUI uiTexts;

        public MainUI mainUI;

        // Awake is called when the script instance is being loaded
        void Awake()
        {
            // Set in Awake so other components can reach the controller from their own Start and
            // afterwards.
            Instance = this;

            shake = Camera.main.GetComponent<CameraShake>();

            // Each pool gets a factory that instantiates its prefab and returns the matching
            // component.
            arrowPool = new SimplePool<RandomBrokenArrow>(() =>
            {
                return Instantiate(fakeArrowPrefab).GetComponent<RandomBrokenArrow>();
            });

            pool = new SimplePool<Arrow>(() =>
             {
                 return Instantiate(arrowPrefab).GetComponent<Arrow>();
             });
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ChangeCircle(float value)
        {
            // Below scale 0.495 the change is two thirds as large: with value -0.0002, a scale of
            // 0.4 becomes about 0.39987, while 0.6 becomes 0.5998.
            if (circleMask.localScale.x <= 0.495f)
            {
                circleMask.localScale = new Vector3(circleMask.localScale.x + 2 * value / 3, circleMask.localScale.y + 2 * value / 3, 1);
            }
            else
            {
                circleMask.localScale = new Vector3(circleMask.localScale.x + value, circleMask.localScale.y + value, 1);
            }
        }

        public bool isExtreMode;
        public ExtreButton button;

        public IEnumerator JustShow(bool isSmall)
        {
            // The mask moves at one unit per second, so going from 0.6 to 0 takes about 0.6
            // seconds; the exact-equality loop ends because MoveTowards returns the target once it
            // is within one step.
            Vector3 scale = isSmall ? new Vector3(0f, 0f, 1) : new Vector3(0.6f, 0.6f, 1);
            while (circleMask.localScale != scale)
            {
                circleMask.localScale = Vector3.MoveTowards(circleMask.localScale, scale, Time.deltaTime);
                yield return null;
            }
        }

        public IEnumerator NewChangeCircle(float value, bool isAdd, bool gameRestart)
        {
            // Growing adds value to the current scale; otherwise value is ignored and the target
            // is 0.6. GameOver passes minus the current x, which makes the target zero.
            Vector3 targetScale = isAdd ? new Vector3(circleMask.localScale.x + value, circleMask.localScale.y + value, 1) : new Vector3(0.6f, 0.6f, 1);
            while (circleMask.localScale != targetScale)
            {
                circleMask.localScale = Vector3.MoveTowards(circleMask.localScale, targetScale, Time.deltaTime);
                yield return null;
            }
            // A reset outside a restart also puts the heart's beat back to normal speed.
            if (!isAdd && !gameRestart)
            {
                heart.anim.speed = 1;
            }
            // Once the death shrink finishes, the death image fades in.
            if (player.dead && !gameRestart)
            {
                StartCoroutine(DieImageShow());
            }
        }

        public GameObject fakeArrowPrefab;
        public Sprite[] arrows_01;
        public Sprite[] arrows_02;

        public Transform fakeArrowList;
        public SimplePool<RandomBrokenArrow> arrowPool;

        public void StartGame()
        {
            MoveUI(1);
            player.gameObject.SetActive(true);
            player.Init();
            shooter.gameObject.SetActive(true);
            uiTexts.gameObject.SetActive(true);
            isStart = true;
            heart.anim.speed = 1f;
            // ArrowShooter works out its volley size from this stopwatch.
            uiTexts.stopwatch.Restart();
        }

        private void Init()
        {

        }

        public void GameOverAll()
        {

        }

        public void ChangeBlockCount(bool reset)
        {
            if (reset)
            {
                blockCount = 0;
            }
            else
                blockCount++;
            // Every call also shows the "x" label beside the count.
            uiTexts.blockCountText.text = blockCount.ToString();
            uiTexts.xText.text = "x";
        }

        public void ChangeHp(bool reset, int value = 0)
        {
            if (reset)
            {
                heart.hp = heart.normalHpValue;
            }
            else
            {
                heart.hp += value;
            }

            uiTexts.ShowFlash(heart.hp);
            uiTexts.hpText.text = heart.hp.ToString();
        }

        public IEnumerator DieImageShow()
        {
            // Alpha rises by 5 per frame, from 0 to 250 over 51 frames, and is then set fully
            // opaque; the hint sound plays at both ends.
            float a = 0;
            soundManager.deadHint.Play();
            while (a < 255)
            {
                uiTexts.deadImage.color = new Color(1, 1, 1, a / 255f);
                a += 5;
                yield return null;
            }
            uiTexts.deadImage.color = Color.white;
            soundManager.deadHint.Play();
            // The return button is shown and focused only after the fade completes.
            uiTexts.returnBtn.SetActive(true);
            EventSystem.current.SetSelectedGameObject(uiTexts.returnBtn);
        }

        /// <summary>
        /// A value of 1 slides the menu out; any other value slides it back in.
        /// </summary>
        public void MoveUI(int i)
        {
            if (i == 1)
            {
                mainUI.anim.Play("move_out");
            }
            else
            {
                mainUI.anim.Play("move_in");
            }
        }

        public void Restart()
        {
            soundManager.player_die.Stop();
            player.anim.applyRootMotion = false;
            heart.hp = heart.normalHpValue;

            uiTexts.ShowFlash(heart.hp);
            MoveUI(-1);
            StopCoroutine("NewChangeCircle");
            // value is ignored here, and the restart flag leaves the heart speed and the death
            // image untouched.
            StartCoroutine(NewChangeCircle(1, false, true));
            player.anim.Play("start_idle");
            uiTexts.ResetData();
            heart.anim.Play("Heart");

            EventSystem.current.SetSelectedGameObject(mainUI.startGame.gameObject);

            player.anim.Play("player_dangerous2");
            // Broken arrows left on screen go back to their pool.
            foreach (var item in FindObjectsOfType<RandomBrokenArrow>())
            {
                arrowPool.Push(item);
            }
        }

        public void GameOver()
        {
            isStart = false;
            shooter.gameObject.SetActive(false);
            player.Die();
            // Stopping first keeps an earlier circle change from working against the shrink.
            StopAllCoroutines();
            StartCoroutine(NewChangeCircle(-circleMask.localScale.x, true, false));
            foreach (var item in FindObjectsOfType<Arrow>())
            {
                item.DieCompeletely();
            }
            // Turns the extreme-mode button back on for the next round.
            button.button.interactable = true;
        }

        public Sprite[] bloods;
        /// <summary>
        /// Add arrows draw from arrows_02 and minus arrows from arrows_01; an empty array throws,
        /// because Range(0, 0) returns 0.
        /// </summary>
        public Sprite RandomArrow(bool isMinus)
        {
            if (!isMinus)
            {
                return arrows_02[Random.Range(0, arrows_02.Length)];
            }
            else
            {
                return arrows_01[Random.Range(0, arrows_01.Length)];
            }
        }

        public Sprite RandomBlood()
        {
            return bloods[Random.Range(0, bloods.Length)];
        }
    }
}
