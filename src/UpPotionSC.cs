/*
 * When the slime's aim box enters this trigger, it launches the slime upward with flyTime 2 and
 * removes the potion.
 */
using UnityEngine;

public class UpPotionSC : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("SlimeAimBox"))
        {
            SlimeControlSC.instance.startFlyUp(2);
            Destroy(gameObject);
        }
    }
}
