/*
 * When the player's aim box reaches the gate, sets timeScale to zero, shows the win panel, and
 * prints the timer.
 */
using UnityEngine;

public class EndGateSC : MonoBehaviour
{
    [SerializeField] private GameObject winPanel;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("SlimeAimBox"))
        {
            Time.timeScale = 0f;
            winPanel.SetActive(true);
            TimerSC.instance.PrintTheTimer();

        }
    }
}
