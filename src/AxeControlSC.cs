/*
 * Destroys any object tagged Enemy that enters this object's trigger collider.
 */
using UnityEngine;

public class AxeControlSC : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            Destroy(other.gameObject);
        }
    }
   
}
