/*
 * Holds the game's AudioSources as public fields that other code plays through GameController.
 * PlayAudio keeps a two-beat heartbeat timer.
 */
using UnityEngine;

namespace Talrovio.GH
{
    public class SoundManager : MonoBehaviour
    {
        public AudioSource heartAudio_01;
        public AudioSource heartAudio_02;
        public AudioSource heart_break;
        public AudioSource heart_slowDie;
        public AudioSource left_foot;
        public AudioSource right_foot;
        public AudioSource heart_attacked_01;
        public AudioSource heart_attacked_02;
        public AudioSource use_power;
        public AudioSource block_none;
        public AudioSource block_perfect;
        public AudioSource start_btn;
        public AudioSource quit_btn;
        public AudioSource deadHint;
        public AudioSource dangerous;
        public AudioSource longDangerous;
        public AudioSource player_die;

        private float speed = 1f;
        private float interval = 1f;
        private float smallInterval = 0.1f;
        private float timer = 0f;
        private float timer_02 = 0f;
        private float normal;

        private void Awake()
        {
            normal = 0.8f;
        }

        private void Start()
        {

        }

        private void Update()
        {

        }

        private void FixedUpdate()
        {

        }

        private void LateUpdate()
        {

        }

        private void PlayAudio()
        {
            // Waits interval seconds, plays the first beat, waits until it ends plus
            // smallInterval, then plays the second beat and resets both timers.
            if (timer < interval)
            {
                timer += Time.deltaTime;
            }
            else
            {
                if (timer_02 == 0)
                {
                    heartAudio_01.Play();
                    // Adding frame time right after starting the first beat makes timer_02
                    // nonzero, so later frames do not replay it while it is still playing.
                    timer_02 += Time.deltaTime;
                }
                if (!heartAudio_01.isPlaying)
                {
                    if (timer_02 < smallInterval)
                    {
                        timer_02 += Time.deltaTime;
                    }
                    else
                    {
                        heartAudio_02.Play();
                        timer = 0;
                        timer_02 = 0;
                    }
                }
            }
        }

        public void ChangeHeartBgmSpeed(float value)
        {
            // Each call adds a fixed 0.05 to speed.
            speed += 0.05f;
        }
    }
}
