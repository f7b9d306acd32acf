/*
 * Patrols a slime between waypoint transforms, in index order, wrapping back to the start. It
 * moves only while the player is within 20 units, and plays a rolling sound within 15. On reaching
 * a waypoint it waits Waitcd seconds, then heads for the next one. The animator bools AtLeft and
 * AtRight follow target index 0 or 1. Contact deals 2 damage and knocks the player down, and an
 * axe hit spawns the knocked-out prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class LittleEnemySlimeSC : MonoBehaviour
{
    [SerializeField] private GameObject KnockedOutPrefab;
    [SerializeField] private AudioSource RollinAudio;
    [SerializeField] private GameObject Slime;
    [SerializeField] private Animator anim;
    [SerializeField] private float Waitcd;
    private float WaitcdCounter;
    [SerializeField] private float Speed;
    [SerializeField] private Transform[] positions;
    private int currentPosition = 0;
    private int baslangicSayisi;

    
    private void Awake() 
    {
        // Detaching the waypoints keeps them fixed in the world. Otherwise they would move along
        // with the slime and it would never reach them.
        foreach (Transform pos in positions)
        {
            pos.parent = null;
        }
        // The slime starts on waypoint 0. Update reads positions[1] directly, so at least two
        // waypoints are needed.
        transform.position = positions[currentPosition].position;
        currentPosition = 0;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("SlimeAimBox"))
        {
            HealthControlSC.instance.TakeDamage(2);
            SlimeControlSC.instance.startFlyDown(1f);
        }
        if (other.CompareTag("Axe"))
        {

            Instantiate(KnockedOutPrefab, transform.position, Quaternion.identity);
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 9);
    } 
    void Update()
    {
        
        // During the wait, the early return skips movement, audio and animator updates.
        if (WaitcdCounter > 0)
        {
            WaitcdCounter -= Time.deltaTime;
            
            return;
        }

        if (Vector2.Distance(transform.position, Slime.transform.position) < 15)
        {
           if (!RollinAudio.isPlaying)
            {
                RollinAudio.Play();
            } 
        }
        else
        {
            if (RollinAudio != null)
            {
                RollinAudio.Stop();
            } 
        }

        if (Vector2.Distance(transform.position, Slime.transform.position) < 20)
        {
             // MoveTowards never overshoots the target, so the 0.1 arrival check below is
             // eventually met while the player is near.
             transform.position = Vector2.MoveTowards(transform.position, positions[currentPosition].position, Speed * Time.deltaTime);
        }
        

        if (currentPosition == 0)
        {
            anim.SetBool("AtLeft", true);
            anim.SetBool("AtRight", false);
        }
        else if (currentPosition == 1)
        {
            anim.SetBool("AtLeft", false);
            anim.SetBool("AtRight", true);
        }

        // Example: with two waypoints, reaching index 1 makes the index 2, which wraps to 0, so
        // the slime waits and then heads back.
        if (Vector2.Distance(transform.position, positions[currentPosition].position) < 0.1f)
        {

            WaitcdCounter = Waitcd;
            currentPosition += 1;
            anim.SetBool("AtLeft", false);
            anim.SetBool("AtRight", false);
            anim.SetTrigger("Idle");


            if (currentPosition >= positions.Length)
            {
                currentPosition = 0;
            }
        }
        else if (Vector2.Distance(transform.position, positions[1].position) < 0.5f)
        {
            // This applies while the slime is within 0.5 of waypoint 1 but not within 0.1 of its
            // current target, including just after leaving waypoint 1. The scale is forced to a
            // fixed value and ReverseIdle is triggered on each such frame.
            transform.localScale = new Vector2(-0.2f, 0.2f);
            anim.SetTrigger("ReverseIdle");
        }

    }
}
