/*
 * Jitters this object's position for a set time, with a shake that fades linearly to nothing, then
 * eases it back toward (0, 0, -10). Shake starts the countdown; Update drives it each frame.
 */
using UnityEngine;

public class CameraShake : Singleton<CameraShake>
{
    private float shakeTime;
    private float shakeWeight;
    private float startTime;
    float shakeOffset;
    private Vector2 shakeDir;
    // Update is called once per frame
    private void Update()
    {
        UpdateShake();
    }

    public void Shake(float time, float offset)
    {
        startTime = time;
        shakeTime = time;
        shakeOffset = offset;
    }

    private void UpdateShake()
    {   
        // Counts down by the unscaled frame time, ignoring timeScale.
        shakeTime -= Time.unscaledDeltaTime;
        // Weight is the fraction of the shake left: Shake(0.5f, 1f) after 0.25 s gives 0.5, so
        // offsets fall within radius 0.5.
        shakeWeight = shakeTime / startTime;
        if (shakeTime > 0f)
        {
            
            shakeDir = Random.insideUnitCircle * shakeOffset * shakeWeight;
            transform.position = new Vector3(shakeDir.x, shakeDir.y, transform.position.z);
        }
        else
        {
            shakeTime = 0f;
            shakeOffset = 0f;
            transform.position = Vector3.Lerp(transform.position, 
                new Vector3(0f, 0f, -10f), 
                Time.deltaTime);
        }
    }
}
