/*
 * Logs an analytics "Ping" event about every five seconds while the game runs.
 */
using UnityEngine;

public class PingGA : MonoBehaviour
{
    private const float PingInterval = 5f;

    /// <summary>
    /// Starts at 0, so the first ping fires once Time.time passes 5 seconds.
    /// </summary>
    private float lastPing;

    private void Update()
    {
        if (Time.time - lastPing > PingInterval)
        {
            lastPing = Time.time;
            GoogleAnalytics.instance.LogEvent("Ping", "ping");
        }
    }
}
