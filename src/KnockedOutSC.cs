/*
 * Freezes the knocked-out body in place by making its Rigidbody2D static once it enters a
 * Ground-tagged collider.
 */
using UnityEngine;

public class KnockedOutSC : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Ground"))
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }
}
