/*
 * Records the time this clock started and keeps it alive across scene loads.
 */
using UnityEngine;

public class ClockScript : MonoBehaviour
{
    public float StartTime;

    // Use this for initialization
    void Start()
    {
        StartTime = Time.time;
        DontDestroyOnLoad(this.gameObject);
    }
}
