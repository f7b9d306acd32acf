/*
 * Launches the bullet to the right at bulletSpeed, once, when it starts.
 */
using UnityEngine;

public class BulletControllerSc : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rb;

    [SerializeField] private float bulletSpeed;
    void Start()
    {
        rb.velocity = Vector2.right * bulletSpeed;
    }

    
}
