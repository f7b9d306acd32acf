/*
 * Handles what the axe touches. An Enemy-tagged collider is destroyed, adds one to the kill count
 * shown in the text, plays a pop sound, and may drop one potion. A Bullet-tagged collider has its
 * velocity reversed. Start publishes the component through the static instance so other scripts
 * can read KillCounter.
 */
using Unity.Mathematics;
using UnityEngine;

public class AxeSC : MonoBehaviour
{
    public static AxeSC instance;

    [SerializeField] private AudioSource PopAudio;
    [SerializeField] private TMPro.TextMeshProUGUI KillCounterTxT;
    [SerializeField] TrailRenderer trail;

    [SerializeField] private GameObject upPotionPrefab;
    [SerializeField] private GameObject HealthPotionPrefab;

    private float possibilityForUp = 0.05f;
    private float possibilityForHealth = 0.05f;

    public float KillCounter;

    private void Start()
    {
        instance = this;
        KillCounter = 0;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            PopAudio.Play();

            KillCounter += 1;
            KillCounterTxT.text = KillCounter.ToString();

            Destroy(other.gameObject);

            // The two draws are independent, but the health potion is tried only when the up
            // potion misses. That gives 5 percent up, 0.95 × 0.05 = 4.75 percent health, and never
            // both.
            float possibility1 = UnityEngine.Random.value;
            float possibility2 = UnityEngine.Random.value;
            
            if (possibility1 < possibilityForUp)
            {
                // Reading the position after Destroy still works, because Unity removes the object
                // only at the end of the frame.
                Instantiate(upPotionPrefab, other.gameObject.transform.position, quaternion.identity);

            }
            else if (possibility2 < possibilityForHealth)
            {
                Instantiate(HealthPotionPrefab, other.gameObject.transform.position, quaternion.identity);

            }
        }

        if (other.CompareTag("Bullet"))
        {
            Rigidbody2D BulletRb = other.GetComponent<Rigidbody2D>();

            // Negating the velocity sends the bullet straight back along its path at the same
            // speed.
            BulletRb.velocity = -1 * BulletRb.velocity;
        }
    }
}
