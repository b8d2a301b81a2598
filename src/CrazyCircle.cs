using UnityEngine;

namespace Talrovio.GH
{
    public class CrazyCircle : MonoBehaviour
    {

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Only an object named "Player" counts, and only while a game is running.
            if (collision.name == "Player"&& GameController.Instance.isStart)
            {
                GameController.Instance.heart.SlowDie();
            }
        }
    }
}
