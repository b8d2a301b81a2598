/*
 * Moves a pooled arrow toward a target and handles how it ends. ArrowShooter pops it from
 * GameController.pool, names it "MinusArrow" or "AddArrow", calls Init, clears dead and starts
 * Fly. The Heart's trigger calls Die(false), the power skill calls Die(true), and GameOver calls
 * DieCompeletely, which pushes the arrow back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Talrovio.GH
{
    public class Arrow : MonoBehaviour
    {
        public bool dead = false;
        public SpriteRenderer sr;
        float speed;

        private BoxCollider2D m_collider;
        public Animator anim;

        // Awake is called when the script instance is being loaded
        void Awake()
        {
            // Components are cached here because Init and Die use them on pooled instances right
            // after they are created.
            sr = GetComponent<SpriteRenderer>();
            anim = GetComponent<Animator>();
            m_collider = GetComponent<BoxCollider2D>();
        }

        void Start()
        {

        }

        void Update()
        {

        }

        public IEnumerator Fly(Transform target)
        {
            // Aims the local x axis at the target once; later frames move toward the target
            // without aiming again.
            transform.right = target.position - transform.position;
            while (!dead)
            {
                // MoveTowards never overshoots, so the arrow comes to rest on the target position;
                // speed is in units per second.
                transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
                yield return null;
            }
        }

        public void Die(bool isBlocked)
        {
            // The kind is read from the name that ShootArrow assigned.
            bool isMinus = name.Contains("Minus");
            StopAllCoroutines();
            // Disabling the collider stops the arrow from triggering again while its animation
            // plays; Init turns it back on.
            m_collider.enabled = false;
            if (isMinus)
            {
                if (!isBlocked)
                {
                    anim.Play("minus_arrow_break");
                }
                else
                {
                    anim.Play("new_minus_arrow");
                }
            }
            else
            {
                if (!isBlocked)
                {
                    anim.Play("add_arrow_break");
                }
                else
                {
                    anim.Play("new_add_arrow");
                }
            }
            if (isBlocked)
            {
                // A blocked arrow leaves a broken copy from arrowPool, placed 0.01 lower at z 1,
                // with a random sprite of the same kind.
                Vector3 brokenPosition = new Vector3(transform.position.x, transform.position.y - 0.01f, 1);
                var go = GameController.Instance.arrowPool.Pop();
                go.transform.position = brokenPosition;
                go.InitImage(GameController.Instance.RandomArrow(isMinus));
            }
        }

        public void DieCompeletely()
        {
            sr.sprite = null;
            dead = true;
            GameController.Instance.pool.Push(this);
        }

        public void Init(Vector3 pos)
        {
            transform.position = pos;
            // The int overload of Range excludes 5 and yields 0 to 4, so four arrows in five get
            // 0.25–0.33 units per second and one in five gets 0.05–0.1.
            int value = Random.Range(0, 5);
            if (value != 0)
            {
                speed = Random.Range(0.25f, 0.33f);
            }
            else
            {
                speed = Random.Range(0.05f, 0.1f);
            }
            m_collider.enabled = true;
        }
    }
}
