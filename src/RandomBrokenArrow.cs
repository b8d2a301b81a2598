/*
 * Sprite holder used for pooled broken-arrow and blood marks; InitImage swaps the sprite drawn by
 * the renderer cached in Awake.
 */
using UnityEngine;

namespace Talrovio.GH
{
    public class RandomBrokenArrow : MonoBehaviour
    {
        private SpriteRenderer sr;

        private void Awake()
        {
            sr = GetComponent<SpriteRenderer>();
        }

        private void Start()
        {

        }

        private void Update()
        {

        }

        public void InitImage(Sprite sprite)
        {
            sr.sprite = sprite;
        }
    }
}
