/*
 * Component with empty Start and Update, adding no behaviour of its own.
 */
using UnityEngine;

namespace Talrovio.GH
{
    public class SpaceImageFlash : MonoBehaviour
    {
        private void Start()
        {

        }

        private void Update()
        {

        }
    }
}
