/*
 * Wires the main menu buttons in Awake. Start clears the selection, plays the start sound and
 * calls GameController.StartGame. Quit, credits, help and the extreme button each play the press
 * sound, and quit then closes the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Talrovio.GH
{
    public class MainUI : MonoBehaviour
    {
        public Animator anim;
        public Button startGame;
        public Button quit;
        public Button credits;
        public Button helpBtn;
        public Button extre;

        public GameObject infoImage;

        // Awake is called when the script instance is being loaded
        void Awake()
        {
            startGame.onClick.AddListener(OnStartGameBtnClick);
            // Listeners run in the order they were added, so the press sound starts before Quit
            // runs.
            quit.onClick.AddListener(PlayPressAudio);
            quit.onClick.AddListener(OnQuitClick);
            credits.onClick.AddListener(PlayPressAudio);
            helpBtn.onClick.AddListener(PlayPressAudio);
            extre.onClick.AddListener(PlayPressAudio);
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnStartGameBtnClick()
        {
            // Removes keyboard and controller focus from the menu before play begins.
            EventSystem.current.SetSelectedGameObject(null);
            GameController.Instance.soundManager.start_btn.Play();
            GameController.Instance.StartGame();
        }
        void OnQuitClick()
        {

            // Application.Quit has no effect in the Editor.
            Application.Quit();
        }

        void OnCreditsBtnClick()
        {
            GameController.Instance.soundManager.quit_btn.Play();
        }

        void PlayPressAudio()
        {
            GameController.Instance.soundManager.start_btn.Play();
        }

        public void InfoActiveFalse()
        {
            infoImage.SetActive(false);
        }
    }
}
