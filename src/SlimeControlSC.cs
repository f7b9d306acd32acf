/*
 * Drives the player slime each frame: it reads keyboard input for walking, attacking and a
 * two-stage jump, flips the sprite to face its motion, and spends health potions. Other scripts
 * reach it through the static instance. Trigger objects call startFlyUp or startFlyDown, and the
 * axe and hit toggles are public for outside callers. While a fly coroutine runs,
 * makeEveryfncDisabled blocks attacking and jumping but not walking. Ground and end-gate triggers
 * feed back into the jump state and into TimerSC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class SlimeControlSC : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this object's Start has run.
    /// </summary>
    public static SlimeControlSC instance;

    /// <summary>
    /// Potion icons: when a potion is drunk with the counter at n, HealthPotionUIn is hidden.
    /// </summary>
    [SerializeField]
    public GameObject HealthPotionUI1;
    [SerializeField]
    public GameObject HealthPotionUI2;
    [SerializeField]
    public GameObject HealthPotionUI3;
    [SerializeField]
    public GameObject HealthPotionUI4;
    [SerializeField]
    public GameObject HealthPotionUI5;
    [SerializeField]
    public GameObject HealthPotionUI6;
    [SerializeField]
    public GameObject HealthPotionUI7;
    [SerializeField]
    public GameObject HealthPotionUI8;




    [SerializeField]
    private SpriteRenderer slimeSprite;
    [SerializeField]
    private Collider2D SlimeAimBoxCol;

    [SerializeField]
    private GameObject AllyBulletPrefab;

    [SerializeField]
    private GameObject Axe;

    [SerializeField]
    private Collider2D AxeCollider;

    [SerializeField]
    private Animator anim;


    [SerializeField]
    private Transform BulletSpawnPoint;

    [SerializeField]
    private float bulletSpeed;
    [SerializeField]
    private GameObject bulletPrefab;

    [SerializeField]
    private Rigidbody2D rb;

    [SerializeField]
    private float CharacterSpeed;
    private float horizontal;
    public float jumpForce = 10f; // Zıplama gücü   


    /// <summary>
    /// Set true by a Ground trigger and set false on each jump.
    /// </summary>
    private bool isGrounded = true;
    public bool canIHitAgain = true;


    /// <summary>
    /// Permission for a second jump; the jump handling in Update shows how it toggles.
    /// </summary>
    private bool canImakeOneMoreJump = true;
    /// <summary>
    /// Potions left, expected to be between 0 and 8 to match the eight icons.
    /// </summary>
    public float healthPotionCounter;

    /// <summary>
    /// True while flyUp or flyDown runs; it blocks attack and jump input.
    /// </summary>
    bool makeEveryfncDisabled = false;



    private void Start()
    {
        instance = this;
        AxeCollider.enabled = false;
    }




    private void Update()
    {
        forHealthPotionUI();

        // Facing is not updated during an animator transition or the Slime_Attack state, so the
        // slime keeps its direction while swinging.
        if (anim.IsInTransition(0) == false)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Slime_Attack") == false)
            {
                adjustCharacterScale();
            }
        }

        if (Input.GetKeyDown(KeyCode.J) && SlimeControlSC.instance.canIHitAgain == true && makeEveryfncDisabled == false)
        {

            anim.SetTrigger("Attacked");

        }

        // D wins when both keys are held. With neither key, horizontal speed becomes zero while
        // vertical velocity is kept.
        if (Input.GetKey(KeyCode.D))
        {

            horizontal = 1f;
        }
        else if (Input.GetKey(KeyCode.A))
        {

            horizontal = -1f;
        }
        else
        {

            horizontal = 0f;
        }

        rb.velocity = new Vector2(horizontal * CharacterSpeed, rb.velocity.y);

        // Standing on ground without holding Jump clears the extra-jump flag, so the next press is
        // a normal ground jump.
        if (isGrounded == true && Input.GetButton("Jump") == false)
        {
            canImakeOneMoreJump = false;
        }

        if ((Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W)))
        {
            if (makeEveryfncDisabled == false)
            {
                anim.SetBool("isGrounded", false);
                // Trace: grounded with the flag false, the first press jumps and flips the flag to
                // true. A second press in the air jumps again and flips it back to false, so a
                // third press is refused until the slime lands.
                if (isGrounded == true || canImakeOneMoreJump == true)
                {
                    rb.velocity = new Vector2(rb.velocityX, jumpForce);
                    isGrounded = false;
                    canImakeOneMoreJump = !canImakeOneMoreJump;
                }
            }


        }

        // Releasing jump while still rising halves the upward speed, e.g. 8 becomes 4, which gives
        // a shorter hop.
        if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.W))
        {
            if (rb.velocityY > 0 && makeEveryfncDisabled == false)
            {
                rb.velocity = new Vector2(rb.velocityX, rb.velocityY * 0.5f);
            }

        }




    }

    /// <summary>
    /// Landing is detected through a trigger tagged Ground. Reaching a trigger tagged EndGate
    /// copies the current timer text to the win panel.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Ground"))
        {
            isGrounded = true;
            anim.SetBool("isGrounded", true);
        }

        if (other.gameObject.CompareTag("EndGate"))
        {
            TimerSC.instance.PrintTheTimer();


        }


    }
    /// <summary>
    /// Zero horizontal velocity leaves the scale untouched, so the slime keeps its last facing.
    /// </summary>
    private void adjustCharacterScale()
    {
        if (rb.velocity.x < 0)
        {
            transform.localScale = new Vector2(-1f, 1f);

        }
        else if (rb.velocity.x > 0)
        {
            transform.localScale = new Vector2(1f, 1f);
        }
    }

    /// <summary>
    /// Public toggles for the axe hitbox, which Start disables.
    /// </summary>
    public void makeAxeEnabledFalse()
    {
        AxeCollider.enabled = false;
    }
    public void makeAxeEnabledTrue()
    {
        AxeCollider.enabled = true;
    }


    /// <summary>
    /// canIHitAgain gates the J attack in Update, and these public methods are how it gets set.
    /// </summary>
    public void HitAgain()
    {
        canIHitAgain = true;
    }
    public void DontHitAgain()
    {
        canIHitAgain = false;
    }




    /// <summary>
    /// Pushes the slime down at flyTime * 5, e.g. 2 gives -10. After flyTime / 2 seconds it
    /// restores the aim box, the opacity and input. Meanwhile the aim box is off and the sprite is
    /// half transparent.
    /// </summary>
    private IEnumerator flyDown(float flyTime)
    {
        makeEveryfncDisabled = true;
        SlimeAimBoxCol.enabled = false;

        slimeSprite.color = new Color(slimeSprite.color.r, slimeSprite.color.g, slimeSprite.color.b, 0.5f);


        rb.velocity = new Vector2(rb.velocity.x, -flyTime * 5);
        yield return new WaitForSeconds(flyTime / 2);
        SlimeAimBoxCol.enabled = true;
        slimeSprite.color = new Color(slimeSprite.color.r, slimeSprite.color.g, slimeSprite.color.b, 1f);

        makeEveryfncDisabled = false;
    }

    /// <summary>
    /// Same pattern upward: flyTime 2 gives an upward speed of 60 and a wait of 1.1 seconds. Only
    /// the starting velocity is set, so gravity still acts during the wait.
    /// </summary>
    private IEnumerator flyUp(float flyTime)
    {
        makeEveryfncDisabled = true;
        SlimeAimBoxCol.enabled = false;

        slimeSprite.color = new Color(slimeSprite.color.r, slimeSprite.color.g, slimeSprite.color.b, 0.5f);
        rb.velocity = new Vector2(rb.velocity.x, 30f * flyTime);
        yield return new WaitForSeconds(0.55f * flyTime);

        SlimeAimBoxCol.enabled = true;
        slimeSprite.color = new Color(slimeSprite.color.r, slimeSprite.color.g, slimeSprite.color.b, 1f);

        makeEveryfncDisabled = false;
    }

    /// <summary>
    /// Started by method name, with flyTime as the single argument.
    /// </summary>
    public void startFlyDown(float flyTime)
    {
        StartCoroutine("flyDown", flyTime);
    }

    public void startFlyUp(float flyTime)
    {
        StartCoroutine("flyUp", flyTime);
    }
    /// <summary>
    /// Pressing K while healAble hides the icon that matches the counter and heals 4, e.g. counter
    /// 3 hides HealthPotionUI3 and leaves 2. At 0 no case matches, so nothing heals and the clamp
    /// keeps the counter at 0.
    /// </summary>
    private void forHealthPotionUI()
    {
        if (Input.GetKeyDown(KeyCode.K) && HealthControlSC.instance.healAble == true)
        {

            switch (healthPotionCounter)
            {
                case 1:
                    HealthPotionUI1.SetActive(false);
                    HealthControlSC.instance.Heal(4);
                    break;
                case 2:
                    HealthPotionUI2.SetActive(false);
                    HealthControlSC.instance.Heal(4);
                    break;
                case 3:
                    HealthPotionUI3.SetActive(false);
                    HealthControlSC.instance.Heal(4);
                    break;
                case 4:
                    HealthPotionUI4.SetActive(false);
                    HealthControlSC.instance.Heal(4);
                    break;
                case 5:
                    HealthPotionUI5.SetActive(false);
                    HealthControlSC.instance.Heal(4);
                    break;
                case 6:
                    HealthPotionUI6.SetActive(false);
                    HealthControlSC.instance.Heal(4);
                    break;
                case 7:
                    HealthPotionUI7.SetActive(false);
                    HealthControlSC.instance.Heal(4);
                    break;
                case 8:
                    HealthPotionUI8.SetActive(false);
                    HealthControlSC.instance.Heal(4);
                    break;
            }
            healthPotionCounter--;

            if (healthPotionCounter < 0)
            {
                healthPotionCounter = 0;
            }
        }
    }


}
