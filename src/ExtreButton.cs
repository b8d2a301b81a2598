/*
 * Each click flips GameController's extreme-mode flag and shows extreImage to match it. When the
 * button is not interactable its onClick does not fire, but OnPointerClick still runs and plays a
 * blocked sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace Talrovio.GH
{
    public class ExtreButton : MonoBehaviour, IPointerClickHandler
    {
        [HideInInspector]
        public Button button;

        public GameObject extreImage;
        void Awake()
        {
            button = GetComponent<Button>();
            // Registered in Awake, so it is in place before any Start runs.
            button.onClick.AddListener(OnClick);
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnClick()
        {
            GameController.Instance.isExtreMode = !GameController.Instance.isExtreMode;
            extreImage.SetActive(GameController.Instance.isExtreMode);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!button.interactable)
            {
                GameController.Instance.soundManager.block_none.Play();
            }
        }
    }
}
