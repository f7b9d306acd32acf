/*
 * Keeps the Cinemachine framing transposer's screen anchor inside a box set in the inspector. The
 * virtual camera is fetched once in Start and logs an error if it is missing. Each LateUpdate then
 * clamps the transposer's screen X and Y, and does nothing if the camera or the transposer is
 * absent.
 */
using Cinemachine;
using UnityEngine;

public class CameraSC : MonoBehaviour
{
    // Limits for the framing transposer's screen position
    public float minX, maxX, minY, maxY;

    private CinemachineVirtualCamera virtualCamera;

    void Start()
    {
        // Get the Cinemachine Virtual Camera component
        virtualCamera = GetComponent<CinemachineVirtualCamera>();

        if (virtualCamera == null)
        {
            Debug.LogError("Cinemachine Virtual Camera component not found on the same GameObject!");
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so screen values changed earlier this frame are clamped
    /// before use.
    /// </summary>
    void LateUpdate()
    {
        if (virtualCamera != null)
        {
            // Apply the range limitation to the composer's screen position
            var composer = virtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
            if (composer != null)
            {
                // Screen positions are fractions of the screen. Example: with minX 0.4 and maxX
                // 0.6, a ScreenX of 0.7 becomes 0.6. Keep each min at or below its max.
                composer.m_ScreenX = Mathf.Clamp(composer.m_ScreenX, minX , maxX );
                composer.m_ScreenY = Mathf.Clamp(composer.m_ScreenY,  minY , maxY );
            }
        }
    }
}
