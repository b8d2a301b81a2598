/*
 * Each call to OnClick shows the help panel if it is hidden and hides it if it is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talrovio.GH
{
    public class HelpMoveOnButton : MonoBehaviour
    {
        public GameObject helpInfo;
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnClick()
        {
            helpInfo.SetActive(!helpInfo.activeSelf);
        }
    }
}
