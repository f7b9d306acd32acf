/*
 * Counts play time, shows it as minutes and seconds, and copies the shown value to the win panel
 * when the slime reaches the end gate.
 */
using UnityEngine;
using TMPro;
using System;


public class TimerSC : MonoBehaviour
{
    public static TimerSC instance;

    public TextMeshProUGUI timerText;
    public TextMeshProUGUI timerTextForWinPanel;
    private float elapsedTime;


    void Start()
    {
        instance = this;
        Debug.Log("Bu script, " + gameObject.name + " GameObject'inde çalışıyor.");

    }

    void Update()
    {
        // Uses scaled delta time, so the count stops while timeScale is 0.
        elapsedTime += Time.deltaTime;

        TimeSpan timeSpan = TimeSpan.FromSeconds(elapsedTime);
        UpdateTimerUI(timeSpan);


    }
    void UpdateTimerUI(TimeSpan timeSpan)
    {

        // Index 0 (hours) is not used: 3725 seconds is 1:02:05 and shows as 02:05.
        string formattedTime = string.Format("{1:D2}:{2:D2}",
            timeSpan.Hours,
            timeSpan.Minutes,
            timeSpan.Seconds
            );
        timerText.text = formattedTime;


    }

    public void PrintTheTimer()
    {
        timerTextForWinPanel.text = timerText.text; // Orijinal zaman bilgisini alt panele aktar

        Debug.Log("Current Timer: " + timerText.text);

    }



}
