/*
 * When the player's aim box touches this potion, it adds one to SlimeControlSC's
 * healthPotionCounter. It then shows the inventory icon matching the new count, caps the count at
 * 8, and destroys itself.
 */
using UnityEngine;

public class HealthPotionSC : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("SlimeAimBox"))
        {
            SlimeControlSC.instance.healthPotionCounter += 1;
            // The counter is raised before the switch, so the first pickup shows icon 1 and the
            // eighth shows icon 8.
            switch (SlimeControlSC.instance.healthPotionCounter)
        {
            case 1:
                SlimeControlSC.instance.HealthPotionUI1.SetActive(true);
                break;
            case 2:
                SlimeControlSC.instance.HealthPotionUI2.SetActive(true);
                break;
            case 3:
                SlimeControlSC.instance.HealthPotionUI3.SetActive(true);
                break;
            case 4:
                SlimeControlSC.instance.HealthPotionUI4.SetActive(true);
                break;
            case 5:
                SlimeControlSC.instance.HealthPotionUI5.SetActive(true);
                break;
            case 6:
                SlimeControlSC.instance.HealthPotionUI6.SetActive(true);
                break;
            case 7:
                SlimeControlSC.instance.HealthPotionUI7.SetActive(true);
                break;
            case 8:
                SlimeControlSC.instance.HealthPotionUI8.SetActive(true);
                break;

        }
            print(SlimeControlSC.instance.healthPotionCounter);
            // The cap comes after the switch. A ninth pickup makes the count 9, matches no case,
            // and is set back to 8, so all eight icons stay shown.
            if (SlimeControlSC.instance.healthPotionCounter >= 8)
            {
                SlimeControlSC.instance.healthPotionCounter = 8;
            }
            // Destroying the potion stops a second trigger from counting it again.
            Destroy(this.gameObject);
        }
    }
}
