/*
 * Drives the player character: Update reads WASD to move and J to start a timed block, and
 * OnTriggerEnter2D resolves each arrow as blocked or hit through the GameController singleton. The
 * flag dead starts true, so nothing responds until StartAll clears it. Init must run first,
 * because it looks up the smoke and block animators that movement and hits use. The quadrant of
 * the player's position, stored by ChangeDirectionMode, names the block and death clips. A short
 * backing countdown after a hit freezes input and animation, and CheckDanger warns when the player
 * strays too far from the heart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Talrovio.GH
{
    public class Player : MonoBehaviour
    {
        public Transform fakeShadow;
        public Animator anim;
        public float walkSpeed = 10f;
        public float blockTime = 0.4f;

        public int powerAddValue = 1;
        public float skillPower = 0.1f;

        private Animator blockAnim;
        private Animator walkSmokeAnim;
        private SpriteRenderer walkSmokeSprite;
        /// <summary>
        /// Quadrant of the world position last recorded by ChangeDirectionMode; its enum name is
        /// appended to block animation names, so the enum members must match animator state names.
        /// </summary>
        private DirectState currentState;
        private bool isBlocking;
        private float timer;
        private int blockCount;
        private CircleCollider2D m_collider;
        /// <summary>
        /// Seconds of post-hit stun left; while it is above zero, movement and blocking are ignored
        /// and the body animator stays frozen.
        /// </summary>
        private float backing;
        /// <summary>
        /// Whether a danger warning is active, so each warning plays once per crossing of the
        /// danger radius rather than every frame.
        /// </summary>
        private bool inDanger;

        [HideInInspector]
        public bool dead = true;

        private void Awake()
        {
            m_collider = GetComponent<CircleCollider2D>();
        }

        private void Start()
        {
        }

        private void Update()
        {
            if (!dead) CheckDanger();

            if (!dead)
            {
                if (backing <= 0)
                {
                    // Keys are checked independently, so held keys combine: A plus W moves
                    // diagonally at full speed on each axis, and A plus D cancel out, while the
                    // walk clip ends on the right one because D is handled last.
                    if (Input.GetKey(KeyCode.A))
                    {
                        NewMove(Vector3.left);
                        ChangeDirectionMode();
                        ChangeWalkAnim(false);
                        ChangeWalkSmokeAnim(false);
                    }
                    if (Input.GetKey(KeyCode.D))
                    {
                        NewMove(Vector3.right);
                        ChangeDirectionMode();
                        ChangeWalkAnim(true);
                        ChangeWalkSmokeAnim(true);
                    }
                    if (Input.GetKey(KeyCode.W))
                    {
                        NewMove(Vector3.up);
                        ChangeDirectionMode();
                        // Vertical moves pass true, so the smoke is flipped as for rightward
                        // walking, and the body walk clip is left unchanged.
                        ChangeWalkSmokeAnim(true);
                    }
                    if (Input.GetKey(KeyCode.S))
                    {
                        NewMove(Vector3.down);
                        ChangeDirectionMode();
                        ChangeWalkSmokeAnim(true);
                    }


                    // GetKeyDown fires only on the press frame, and the isBlocking check keeps a
                    // second Block coroutine from starting while one is still counting.
                    if (!isBlocking && Input.GetKeyDown(KeyCode.J))
                    {
                        isBlocking = true;
                        ChangeColliderSize(true);
                        ChangeDirectionMode();
                        StartCoroutine("Block");
                        ChangeBlockAnim();
                    }
                }
            }

            if (backing > 0)
            {
                // When the countdown crosses zero, the animator speed zeroed by a hit is set back
                // to the heart animator's speed.
                backing -= Time.deltaTime;
                if (backing <= 0)
                {
                    anim.speed = GameController.Instance.heart.anim.speed;
                }
            }
        }

        enum DirectState
        {
            //右上
            right_up,
            //右下
            right_down,
            //左下
            left_down,
            //左上
            left_up
        }

        private void NewMove(Vector3 v)
        {
            // While blocking, movement is one fifth of walkSpeed: with 10 that is 2 units per
            // second instead of 10, applied in the parent's local space.
            if (!isBlocking)
            {
                transform.localPosition += v * walkSpeed * Time.deltaTime;
            }
            else
            {
                transform.localPosition += v * (walkSpeed / 5) * Time.deltaTime;
            }
        }

        IEnumerator Block()
        {
            // Counts blockTime in frame time: with 0.4 the block ends on the first frame where
            // timer reaches 0.4, then the collider shrinks back and timer is zeroed for the next
            // block.
            while (isBlocking)
            {
                timer += Time.deltaTime;
                if (timer >= blockTime)
                {
                    timer = 0f;
                    isBlocking = false;
                    ChangeColliderSize(false);

                    break;
                }
                yield return null;
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.tag == "Arrow")
            {
                if (isBlocking)
                {
                    GameController.Instance.uiTexts.blockCountText.gameObject.SetActive(true);
                    GameController.Instance.uiTexts.xText.gameObject.SetActive(true);
                    // Heals the heart by powerAddValue times the controller's block count, read
                    // before ChangeBlockCount(false) below updates it; with 1 and a count of 3 the
                    // heart gains 3.
                    GameController.Instance.heart.ChangeHp(powerAddValue * GameController.Instance.blockCount);
                    blockAnim.Play("block");
                    GameController.Instance.shake.ShakeElapsedTime = GameController.Instance.shake.ShakeDuration;
                    GameController.Instance.soundManager.block_perfect.Play();
                    GameController.Instance.ChangeBlockCount(false);
                    // A negative step makes MoveTowards move away, pushing the arrow 0.1 units
                    // back from the player.
                    collision.transform.position = Vector3.MoveTowards(collision.transform.position, transform.position, -0.1f);
                    anim.Play("player_ding");
                    collision.GetComponent<Arrow>().Die(true);
                }
                else
                {
                    GameController.Instance.uiTexts.blockCountText.gameObject.SetActive(false);
                    GameController.Instance.uiTexts.xText.gameObject.SetActive(false);

                    GameController.Instance.ChangeCircle(GameController.Instance.circleSmallValue);
                    GameController.Instance.soundManager.block_none.Play();
                    GameController.Instance.ChangeBlockCount(true);
                    // The same negative-step call pushes the player 0.05 units away from the
                    // arrow.
                    transform.position = Vector3.MoveTowards(transform.position, collision.transform.position, -0.05f);
                    // Freezing the animator and setting backing to 0.1 gives a tenth of a second
                    // of stun, which Update undoes.
                    anim.speed = 0;
                    backing = 0.1f;
                    blockAnim.Play("blood");
                    collision.GetComponent<Arrow>().Die(false);

                    // The blood mark goes just below the player at z 1 and reuses a pooled
                    // RandomBrokenArrow given a random blood sprite.
                    Vector3 v = new Vector3(transform.position.x, transform.position.y - 0.01f, 1);
                    RandomBrokenArrow blood = GameController.Instance.arrowPool.Pop();
                    blood.transform.position = v;
                    blood.InitImage(GameController.Instance.RandomBlood());
                }
            }
        }

        public void Die()
        {
            // Setting dead stops input and danger checks in Update; in extreme mode the looping
            // danger sound is stopped before the death sound.
            dead = true;
            if (GameController.Instance.isExtreMode)
            {
                GameController.Instance.soundManager.longDangerous.Stop();
                GameController.Instance.soundManager.player_die.Play();
            }
            if (currentState == DirectState.right_up || currentState == DirectState.right_down)
            {
                anim.Play("player_die_right");
            }
            else
            {
                anim.Play("player_die_left");
            }
        }

        private void ChangeDirectionMode()
        {
            // The origin splits the quadrants, with zero counting as right and up: (-1, 0) gives
            // left_up, and (0, -2) gives right_down.
            if (transform.position.x >= 0)
            {
                if (transform.position.y >= 0)
                {
                    if (currentState != DirectState.right_up)
                    {
                        currentState = DirectState.right_up;
                    }
                }
                else
                {
                    if (currentState != DirectState.right_down)
                    {
                        currentState = DirectState.right_down;
                    }
                }
            }
            else
            {
                if (transform.position.y >= 0)
                {
                    if (currentState != DirectState.left_up)
                    {
                        currentState = DirectState.left_up;
                    }
                }
                else
                {
                    if (currentState != DirectState.left_down)
                    {
                        currentState = DirectState.left_down;
                    }
                }
            }
        }

        public void ChangeWalkSmokeAnim(bool isRight)
        {
            // Right or vertical movement sets flipX on the smoke sprite, and leftward movement
            // clears it.
            if (isRight)
            {
                if (!walkSmokeSprite.flipX)
                {
                    walkSmokeSprite.flipX = true;
                }
            }
            else
            {
                if (walkSmokeSprite.flipX)
                {
                    walkSmokeSprite.flipX = false;
                }
            }
            walkSmokeAnim.Play("player_walk_smoke");
        }

        public void ChangeBlockAnim()
        {
            // Builds names such as player_block_left_down from currentState.
            ApplyAnim("player_block_" + currentState.ToString());
        }

        private void ChangeIdleAnim()
        {
            ApplyAnim("player_idle_" + currentState.ToString());
        }


        private void ChangeWalkAnim(bool isRight)
        {
            if (isRight)
            {
                ApplyAnim("player_walk_right");
            }
            else
            {
                ApplyAnim("player_walk_left");
            }
        }

        private void ApplyAnim(string animName)
        {
            // While the falldown clip started by Init plays, all other animation requests are
            // ignored, so the landing is not cut off.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("player_falldown"))
            {
                // Skips the request when the current clip already has that name, so holding a key
                // does not replay it each frame; the check is against the clip name, not the state
                // name, and it needs a clip playing on layer 0 for index [0].
                if (animName != anim.GetCurrentAnimatorClipInfo(0)[0].clip.name)
                {
                    // Idle clips follow the heart animator's speed; every other clip runs at speed
                    // 1.
                    if (animName.Contains("idle"))
                    {
                        anim.speed = GameController.Instance.heart.anim.speed;
                    }
                    else
                    {
                        anim.speed = 1;
                    }
                    anim.Play(animName);
                }
            }
        }

        public void PlayFallSmokeAnim()
        {
            walkSmokeAnim.Play("player_falldown_smoke");
        }

        public void Init()
        {
            // Looks up the SmokeAnim and BlockAnim children by name; walking and arrow hits use
            // these, so Init must run before StartAll enables input.
            walkSmokeAnim = transform.Find("SmokeAnim").GetComponent<Animator>();
            walkSmokeSprite = transform.Find("SmokeAnim").GetComponent<SpriteRenderer>();
            blockAnim = transform.Find("BlockAnim").GetComponent<Animator>();
            anim.Play("player_falldown");
            StartCoroutine(ShadowShow());
        }

        public void StartAll()
        {
            dead = false;
        }

        public void ChangeAnimatorMotion()
        {
            anim.applyRootMotion = true;
            transform.Find("PlayerShadow").gameObject.SetActive(true);
        }

        public void Shake()
        {
            GameController.Instance.shake.ShakeElapsedTime = GameController.Instance.shake.ShakeDuration;
        }

        public void ChangeColliderSize(bool isBig)
        {
            // 0.13 while blocking and 0.08 otherwise, so a block also catches arrows a little
            // farther out.
            m_collider.radius = isBig ? 0.13f : 0.08f;
        }

        public IEnumerator ShadowShow()
        {
            // Each frame closes 3% of the remaining gap to scale 1, so the scale only approaches 1
            // and the 0.9 threshold is what ends the loop; from 0 the first frame gives 0.03, and
            // 76 frames pass 0.9.
            while (fakeShadow.localScale.x <= 0.9f)
            {
                fakeShadow.localScale = Vector3.Lerp(fakeShadow.localScale, new Vector3(1, 1, 1), 0.03f);
                yield return null;
            }
            fakeShadow.gameObject.SetActive(false);
        }

        private void CheckDanger()
        {
            //心脏走远了，血薄了,可以走近心脏
            float distance = Vector2.Distance(transform.position, GameController.Instance.heart.transform.position);

            // The danger radius scales with the circle mask: an x scale of 2 gives 3.4 world
            // units.
            float maxP = GameController.Instance.circleMask.localScale.x * 1.7f;

            // Only crossings switch state, so each sound and clip plays once when the player
            // leaves the radius and once on return.
            if (!inDanger)
            {
                if (distance >= maxP)
                {
                    if (!GameController.Instance.isExtreMode)
                    {
                        //播放死亡危机警告
                        GameController.Instance.soundManager.dangerous.Play();
                    }
                    else
                    {
                        GameController.Instance.soundManager.longDangerous.Play();
                    }
                    anim.Play("player_dangerous");
                    inDanger = true;
                }
            }
            else
            {
                //离心脏近了
                if (distance < maxP)
                {
                    if (GameController.Instance.isExtreMode)
                    {
                        // In extreme mode the looping warning is paused on return rather than
                        // stopped.
                        GameController.Instance.soundManager.longDangerous.Pause();
                    }
                    anim.Play("player_dangerous2");
                    inDanger = false;
                }
            }
        }

        public void ChangeApplyMotion()
        {
            anim.applyRootMotion = false;
        }
    }
}
