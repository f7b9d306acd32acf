/*
 * Moves this object in a circle of the given radius around its parent's origin, and sends the
 * player upward with startFlyUp(2) when the aim box touches it.
 */
using UnityEngine;

public class IfNeeded : MonoBehaviour
{
    // Rotasyonun hýzýný belirlemek için kullanýlan deðer
    public float rotationSpeed = 50f;

    // Küçük Slime'ýn döneceði daire çapý
    public float radius = 5f;

    // Küçük Slime'ýn dikey hareketini kontrol etmek için kullanýlan deðer
    public float verticalSpeed = 2f;

    // Zamaný takip etmek için kullanýlan deðer
    private float timeElapsed = 0f;

    private void Update()
    {
        // Zamaný güncelleyin
        timeElapsed += Time.deltaTime;

        // Kosinüs ve sinüs fonksiyonlarýný kullanarak küçük topun döngüsünü hesaplayýn
        float angle = rotationSpeed * timeElapsed;
        // Mathf.Cos and Mathf.Sin take radians, so rotationSpeed 50 means 50 radians per second,
        // about eight turns per second. The angle grows without limit, which is harmless for the
        // trigonometry.
        float x = Mathf.Cos(angle) * radius;
        float y = Mathf.Sin(angle) * radius;

        // Küçük Slime'ýn pozisyonunu güncelleyin
        transform.localPosition = new Vector3(x, y, 0f);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The push happens on every entry, so each new contact with the orbiting object launches
        // the player again.
        if (other.CompareTag("SlimeAimBox"))
        {
            SlimeControlSC.instance.startFlyUp(2);
        }
    }
}
