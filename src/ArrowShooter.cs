using UnityEngine;

namespace Talrovio.GH
{
    public class ArrowShooter : MonoBehaviour
    {
        /// <summary>
        /// Arrows leave a circle of radius spawnRadius around the origin.
        /// </summary>
        float spawnRadius = 1.5f;
        int arrowCount = 2;
        float arrowInterval = 3;
        float arrowTimer;
        int heartHpOverflow = 180;
        public Sprite sprite01;
        public Sprite sprite02;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            CallShoot();
        }

        void CallShoot()
        {
            if (arrowTimer < arrowInterval)
            {
                arrowTimer += Time.deltaTime;
                return;
            }
            // Only the seconds part of the elapsed time is used, so the count cycles from 3 to 6
            // each minute. For example, 47 s gives 3 + 3 = 6.
            arrowCount = 3 + GameController.Instance.uiTexts.stopwatch.Elapsed.Seconds/ 15;

            for (int i = 0; i < arrowCount; i++)
            {
                bool isMinus = true;
                // At hp 200 or more no arrow lowers hp; at hp 160 or more, only one arrow in three
                // does.
                if (GameController.Instance.heart.hp >= 200)
                {
                    isMinus = false;
                }
                else if (GameController.Instance.heart.hp >= 160)
                {
                    isMinus = 0 == Random.Range(0, 3);
                }
                ShootArrow(isMinus);
            }
            // The timer restarts only after a volley is fired, so volleys come every arrowInterval
            // seconds.
            arrowTimer = 0;
        }

        void ShootArrow(bool isMinus)
        {
            var arrow = GameController.Instance.pool.Pop();
            if (isMinus)
            {
                arrow.name = "MinusArrow";
                arrow.sr.sprite = sprite01;
                arrow.anim.Play("minus_arrow_idle");
            }
            else
            {
                arrow.name = "AddArrow";
                arrow.sr.sprite = sprite02;
                arrow.anim.Play("add_arrow_idle");
            }

            // A random angle puts the spawn point on a circle of radius spawnRadius.
            float dir = Random.Range(0, Mathf.PI * 2);
            arrow.Init(new Vector3(Mathf.Sin(dir) * spawnRadius, Mathf.Cos(dir) * spawnRadius, 0));
            // dead is cleared before Fly starts, otherwise the loop would exit at once.
            arrow.dead = false;
            arrow.StartCoroutine(arrow.Fly(GameController.Instance.heart.transform));
        }
    }
}
