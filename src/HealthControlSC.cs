/*
 * Holds the player's health, reached through the static instance by enemies, bullets and potions.
 * TakeDamage and Heal change healthAmount and redraw the bar as health divided by 10. Update
 * refreshes healAble, true below 10, and calls dead. H and T heal or damage by 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthControlSC : MonoBehaviour
{
    public static HealthControlSC instance;
    
    [SerializeField] AudioSource getHitAudio;
    public Image healthBar; // Doluluk yüzdesini gösteren Image bileþeni
    public float healthAmount = 20f; // Saðlýk miktarý
    public bool healAble = true;
    public bool isDead;
    void Start()
    {
        
        instance = this;
    }

    void Update()
    {
        if (healthAmount < 10)
        {
            healAble = true;
        }
        else
        {
            healAble = false;
        }
        dead();

        if (Input.GetKeyDown(KeyCode.H))
        {
            Heal(2);
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            TakeDamage(2);
        }
    }

    public void TakeDamage(float damageAmount)
    {
        healthAmount -= damageAmount;
        // Damage is not clamped, so health can drop below zero. Image keeps fillAmount within 0 to
        // 1, so health 15 still shows a full bar.
        healthBar.fillAmount = healthAmount / 10;

        getHitAudio.Play();
    }

    public void Heal(float healAmount)
    {
        healthAmount += healAmount;

        // Example: at health -3, healing by 2 gives -1, which the clamp raises to 2. Healing never
        // goes above 20.
        healthAmount = Mathf.Clamp(healthAmount, 2, 20);
        healthBar.fillAmount = healthAmount / 10;
    }

    public void dead()
    {
        // This check runs every frame, so startFlyDown(99) is called repeatedly while health stays
        // at or below zero.
        if (healthAmount <= 0)
        {
            isDead = true;
            SlimeControlSC.instance.startFlyDown(99f);
        }
        else
        {
            isDead = false;
        }
    }
}
