/*
 * Draws a smoothed FPS label at the top left. It averages unscaled frame time, so a zero timeScale
 * does not distort it.
 */
using UnityEngine;

public class FPSSC : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Each frame moves the average 10 percent toward the latest frame time.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int fps = Mathf.RoundToInt(1f / deltaTime);
        string text = string.Format("FPS: {0}", fps);
        GUI.Label(new Rect(10, 10, 100, 20), text);
    }
}
