/*
 * Shows the anim object over this button while the pointer hovers and hides it when the pointer
 * leaves; because the object is moved to the button rather than owned by it, one highlight can
 * serve several buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Talrovio.GH
{
    public class ButtonMoveOnAnim : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Animator anim;
        public void OnPointerEnter(PointerEventData eventData)
        {
            anim.transform.position = transform.position;
            anim.gameObject.SetActive(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            anim.gameObject.SetActive(false);
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
