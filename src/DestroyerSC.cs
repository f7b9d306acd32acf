/*
 * Destroys every object that enters this trigger, whatever its tag.
 */
using UnityEngine;

public class DestroyerSC : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(other.gameObject);
    }
}
