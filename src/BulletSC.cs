/*
 * When this bullet enters the player's aim box, it deals 3 damage, knocks the player down with
 * force 1, and destroys itself.
 */
using UnityEngine;

public class BulletSC : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("SlimeAimBox"))
        {
            HealthControlSC.instance.TakeDamage(3);
            SlimeControlSC.instance.startFlyDown(1f);
            Destroy(gameObject);
        }
    }


}
