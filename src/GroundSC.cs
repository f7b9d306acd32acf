/*
 * Lets the player drop through a platform by making GroundCollider a trigger for 0.15 seconds.
 * This happens when the player's aim box enters this trigger, or when Down Arrow is pressed
 * anywhere. A delayed Invoke then makes the collider solid again.
 */
using UnityEngine;

public class GroundSC : MonoBehaviour
{
    [SerializeField] private Collider2D GroundCollider;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("SlimeAimBox"))
        {
            GroundCollider.isTrigger = true;
            // Invoke finds the method by its string name, so renaming MakeTheGroundsIsTriggerTrue
            // would stop the collider being restored.
            Invoke("MakeTheGroundsIsTriggerTrue", .15f);
        }
        
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            GroundCollider.isTrigger = true;
            Invoke("MakeTheGroundsIsTriggerTrue", .15f);

        }
    }
    void MakeTheGroundsIsTriggerTrue()
    {
        GroundCollider.isTrigger = false;
    }
}
