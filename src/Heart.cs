/*
 * Holds the heart's hp and turns arrow hits into game effects. A minus arrow costs 1 hp and an add
 * arrow gives 1. Each hit also resets the block count, changes the music speed and shrinks the
 * circle slightly. At hp 250 or more the heart breaks, and at 35 or less a slow death starts; both
 * end the game, and between these limits the beat speed follows hp. Space triggers the power
 * skill, which blocks every active arrow, returns the mask to 0.6 and resets hp.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace Talrovio.GH
{
    public class Heart : MonoBehaviour
    {
        public int hp = 75;

        public int normalHpValue = 75;

        public int powerHpValue = 150;

        int hpDead = 250;

        int hurtValue = 1;

        float heartChangeValue = 0.4f;
        int lowDieValue = 35;
        float animSpeedChange = 0.05f;
        public float animSpeed =1;

        [HideInInspector]
        public Animator anim;

        void Start()
        {
            anim = GetComponent<Animator>();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                var instance = GameController.Instance;
                // The power needs a running round, a live player and hp of at least powerHpValue.
                if (!instance.isStart || instance.player.dead||hp<powerHpValue)
                {
                    return;
                }
                UseSkill();
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.tag == "Arrow")
            {
                // Die disables the arrow's collider, so each arrow counts only once.
                collision.GetComponent<Arrow>().Die(false);
                if (collision.name.Contains("Minus"))
                {
                    GameController.Instance.soundManager.heart_attacked_01.Play();
                    // The two kinds pass opposite signs for hp and music speed but the same circle
                    // shrink.
                    TouchArrow(-hurtValue, heartChangeValue, GameController.Instance.circleSmallValue);
                }
                else
                {
                    GameController.Instance.soundManager.heart_attacked_02.Play();
                    TouchArrow(hurtValue, -heartChangeValue, GameController.Instance.circleSmallValue);
                }
                GameController.Instance.uiTexts.xText.gameObject.SetActive(false);
                GameController.Instance.uiTexts.blockCountText.gameObject.SetActive(false);
            }
        }

        void TouchArrow(int hurtV, float hurtSoundV, float circleSmallV)
        {
            anim.Play("heart_attacked");
            // Any hit ends the block streak.
            GameController.Instance.ChangeBlockCount(true);
            ChangeHp(hurtV);
            GameController.Instance.soundManager.ChangeHeartBgmSpeed(hurtSoundV);
            GameController.Instance.ChangeCircle(circleSmallV);
        }

        void UseSkill()
        {
            GameController.Instance.soundManager.use_power.Play();
            // With isAdd false the value is ignored, so the mask returns to 0.6 and the beat speed
            // is then set back to 1.
            GameController.Instance.StartCoroutine(GameController.Instance.NewChangeCircle(normalHpValue, false, false));
            foreach (var item in FindObjectsOfType<Arrow>())
            {
                if (item.gameObject.activeSelf)
                {
                    item.Die(true);
                }
            }
            // Runs after the blocking, so the reset also refreshes the hp text and flash.
            GameController.Instance.ChangeHp(true);
        }

        public void ChangeHp(int value)
        {
            // GameController.ChangeHp writes hp, so the checks below see the new value; for
            // example, 249 plus 1 reaches 250 and breaks the heart.
            GameController.Instance.ChangeHp(false, value);
            animSpeed += value;
            if (hp >= hpDead)
            {
                // GameOver clears isStart, so later hits past a limit do not end the game a second
                // time.
                if (GameController.Instance.isStart)
                {
                    print("HeartBreak");
                    anim.speed = 1;
                    anim.Play("HeartBreak");
                    GameController.Instance.soundManager.heart_break.Play();
                    GameController.Instance.GameOver();
                }
            }
            else if (hp <= lowDieValue)
            {
                if (GameController.Instance.isStart)
                {
                    SlowDie();
                }
            }
            else
            {
                // The beat speed scales with hp relative to normalHpValue (75). For example, hp 150
                // beats at 2x.
                anim.speed = hp / (float)normalHpValue;
            }
        }

        /// <summary>
        /// CrazyCircle also calls this when the player touches it during a round.
        /// </summary>
        public void SlowDie()
        {
            anim.speed = 1;
            anim.Play("HeartSlowDie");
            GameController.Instance.soundManager.heart_slowDie.Play();
            GameController.Instance.GameOver();
        }

        public void PlaySound01()
        {
            GameController.Instance.soundManager.heartAudio_01.Play();
        }

        public void PlaySound02()
        {
            GameController.Instance.soundManager.heartAudio_02.Play();
        }
   }
}
