/*
 * Drives a stationary shooting slime. The animator wake flag turns on when the player's aim box is
 * within 15 units, and firing is allowed within 12. A shot needs both animCanFire, which is
 * toggled through the public AnimCanFireTrue and AnimCanFireFalse, and canFire, which FireRoutine
 * clears for 0.1 seconds after each shot. Touching the player deals 2 damage and knocks it down.
 * An axe hit spawns the knocked-out prefab. Every frame the sprite is mirrored to face the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigEnemySlimeSC : MonoBehaviour
{
    public static BigEnemySlimeSC Instance;

    [SerializeField] private AudioSource fireAudio;
    [SerializeField] private GameObject KnockedOutPrefab;
    [SerializeField] private float bulletSpeed;
    [SerializeField] private Animator anim;
    [SerializeField] private List<Transform> Aims = new List<Transform>();
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private GameObject SlimeAimBox;

    /// <summary>
    /// canFire is the per-shot cooldown flag owned by FireRoutine. animCanFire is set only through
    /// the two public toggles at the end of the class.
    /// </summary>
    private bool canFire = true;
    private bool animCanFire;

    private void Start()
    {
        Instance = this;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("SlimeAimBox"))
        {
            HealthControlSC.instance.TakeDamage(2);
            SlimeControlSC.instance.startFlyDown(1f);
        }
        // This handler only spawns the prefab at the current position. It does not remove this
        // object.
        if (other.CompareTag("Axe"))
        {

            Instantiate(KnockedOutPrefab, transform.position, Quaternion.identity);
        }
    }
    /// <summary>
    /// Editor-only wire spheres. Update does not read these radii; its thresholds are written there
    /// separately.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 9);
        Gizmos.DrawWireSphere(transform.position, 11);
    }
    void Update()
    {
        // Example: at distance 13 the slime wakes but InRange stays false, so it does not fire. At
        // distance 10 both flags are true, and firing depends on the two flags below.
        if (Vector2.Distance(SlimeAimBox.transform.position, transform.position) < 15) 
        {
            anim.SetBool("InRangeToWake",true);
            if (Vector2.Distance(SlimeAimBox.transform.position, transform.position) < 12)
            {
                anim.SetBool("InRange",true);
                if (animCanFire)
                {
                    // FireRoutine clears canFire before its first yield, inside StartCoroutine.
                    // Because of that, later frames do not start another shot during the 0.1
                    // second wait.
                    if (canFire)
                    {
                        StartCoroutine(FireRoutine());
                    }
                }
            }
            else
            {
                anim.SetBool("InRange", false);
            }
        }
        else 
        {
            anim.SetBool("InRangeToWake", false);
        }



        
        
        
        // Only the sign of the x scale changes; Abs keeps the prefab's magnitude. When the x
        // positions are equal, the scale is left as it is.
        if (SlimeAimBox.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1f, transform.localScale.y, transform.localScale.z);
        }
        else if (SlimeAimBox.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

        }
    }

    IEnumerator FireRoutine()
    {
        GameObject bullet = Instantiate(bulletPrefab, transform.position,Quaternion.identity);

        // The vector from the slime's centre to the target is normalized, so bulletSpeed alone
        // sets the bullet's speed. If both positions coincide, normalized gives zero and the
        // bullet does not move.
        Vector3 direction = (SlimeAimBox.transform.position - transform.position).normalized;

        Rigidbody2D bulletRb = bullet.GetComponent<Rigidbody2D>();
        fireAudio.Play();
        bulletRb.velocity = (Vector2)direction * bulletSpeed;

        canFire = false;
        yield return new WaitForSeconds(.1f);

        canFire = true;
    }
    public void AnimCanFireTrue()
    {
        animCanFire = true;
    }
    public void AnimCanFireFalse()
    {
        animCanFire = false;
    }
}
