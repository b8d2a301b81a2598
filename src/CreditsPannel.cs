/*
 * Switches between the main menu and the credits view. PlaySmall shrinks the circle mask to zero,
 * hides the heart outside the mask and slides the menu out. Return grows the mask back to 0.6,
 * shows the whole heart and slides the menu back in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Talrovio.GH
{
    public class CreditsPannel : MonoBehaviour
    {
        public Animator mainUIAnim;
        public Button returnBtn;

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void PlaySmall()
        {
            // Puts keyboard and controller focus on the return button.
            EventSystem.current.SetSelectedGameObject(returnBtn.gameObject);
            // A circle change still running is stopped first, so two never pull against each other.
            GameController.Instance.StopAllCoroutines();
            GameController.Instance.StartCoroutine(GameController.Instance.JustShow(true));
            GameController.Instance.heart.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
            mainUIAnim.Play("move_out");
        }

        public void Return()
        {
            // As in PlaySmall, this also stops every other coroutine running on GameController.
            GameController.Instance.StopAllCoroutines();
            GameController.Instance.StartCoroutine(GameController.Instance.JustShow(false));
            GameController.Instance.heart.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
            mainUIAnim.Play("move_in");
        }
    }
}
