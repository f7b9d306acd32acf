/*
 * Drives a stationary shooting slime like the big one, with longer reach and a slower rate of
 * fire. It wakes within 18 units of the player's aim box and may fire within 13. Bullets spawn at
 * BulletSpawnPoint, and each shot starts a 0.3 second cooldown in FireRoutine. Firing also needs
 * animCanFire, which is set only through AnimCanFireTrue and AnimCanFireFalse. Contact deals 2
 * damage and knocks the player down, an axe hit spawns the knocked-out prefab, and the sprite
 * faces the player every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySlimeControlSC : MonoBehaviour
{
    public static EnemySlimeControlSC Instance;

    [SerializeField] private AudioSource fireAudio;
    [SerializeField] private GameObject KnockedOutPrefab;
    [SerializeField] private float bulletSpeed;
    [SerializeField] private Animator anim;
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private GameObject SlimeAimBox;
    [SerializeField] private Transform BulletSpawnPoint;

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
        // This spawns the knocked-out prefab where the slime stands and leaves this object in
        // place.
        if (other.CompareTag("Axe"))
        {

            Instantiate(KnockedOutPrefab, transform.position, Quaternion.identity);
        }
    }
    /// <summary>
    /// Drawn only in the editor. The 12 and 15 radii are not read by Update's checks.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 12);
        Gizmos.DrawWireSphere(transform.position, 15);
    }
    void Update()
    {
        // Example: at distance 15 the wake flag is true but InRange is false. At distance 10 the
        // slime fires whenever both animCanFire and canFire are true.
        if (Vector2.Distance(SlimeAimBox.transform.position, transform.position) < 18)
        {
            anim.SetBool("InRangeToWake", true);
            if (Vector2.Distance(SlimeAimBox.transform.position, transform.position) < 13)
            {
                anim.SetBool("InRange", true);
                if (animCanFire)
                {
                    // canFire goes false synchronously inside the coroutine before its wait, so at
                    // most one shot starts per 0.3 seconds.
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




        // The magnitude of the x scale is kept and only its sign flips. Equal x positions keep the
        // current facing.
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
        GameObject bullet = Instantiate(bulletPrefab, BulletSpawnPoint.position, Quaternion.identity);

        // The bullet leaves the spawn point, but it is aimed along the line from the slime's
        // centre to the target. The normalized direction times bulletSpeed fixes the bullet's
        // speed.
        Vector3 direction = (SlimeAimBox.transform.position - transform.position).normalized;

        Rigidbody2D bulletRb = bullet.GetComponent<Rigidbody2D>();
        fireAudio.Play();
        bulletRb.velocity = (Vector2)direction * bulletSpeed;

        canFire = false;
        yield return new WaitForSeconds(.3f);

        canFire = true;
    }
    /// <summary>
    /// Public setters for the firing gate. Nothing in this class calls them.
    /// </summary>
    public void AnimCanFireTrue()
    {
        animCanFire = true;
    }
    public void AnimCanFireFalse()
    {
        animCanFire = false;
    }
}
