/*
 * HUD for a run: while the game is started, Update shows the stopwatch time every frame. ResetData
 * rewrites the hp and block texts, hides the death overlay and return button, then deactivates the
 * panel. ShowFlash toggles the space flash by the heart's hp threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;

namespace Talrovio.GH
{
    public class ScoreUI : MonoBehaviour
    {
        public Text hpText;
        public Text xText;
        public Text blockCountText;
        public Image deadImage;
        public Text timerText;
        public GameObject returnBtn;
        public Animator anim;
        public GameObject spaceFlash;

        public Stopwatch stopwatch = new Stopwatch();

        private void Start()
        {

        }

        private void Update()
        {
            if (GameController.Instance.isStart)
                timerText.text = stopwatch.Elapsed.ToString().Substring(3);
        }

        public void ResetData()
        {
            hpText.text = GameController.Instance.heart.hp.ToString();
            blockCountText.text = 0.ToString();
            deadImage.color = new Color(1, 1, 1, 0);
            returnBtn.SetActive(false);
            // Stop keeps the elapsed time; it is not zeroed here.
            stopwatch.Stop();

            gameObject.SetActive(false);
        }

        public void ShowFlash(int hpValue)
        {
            if (hpValue >= GameController.Instance.heart.powerHpValue)
            {
                if (!spaceFlash.activeSelf)
                {
                    spaceFlash.SetActive(true);
                }
            }
            else
            {
                if (spaceFlash.activeSelf)
                {
                    spaceFlash.SetActive(false);
                }
            }
        }
    }
}
