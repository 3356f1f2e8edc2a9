/*
 * Shakes the camera in response to static requests from anywhere in the game. A caller sets preset
 * to a named shake, or sets shake to a raw (intensity, speed, duration) vector, and Update reads
 * and clears it once per frame. Each shake is a coroutine that offsets the camera from
 * CameraController.actualCameraPos with Perlin noise.
 */
using System.Collections;
using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    public enum Presets
    {
        None,
        EnemyKilled,
        TakingDamage,
        BossDying,
        BossKilled,
        Stomp,
        BigStomp,
        BigLanding,
        Death
    }
    public static Vector3 shake;
    /// <summary>
    /// Values without a branch in Update, such as None, start no shake.
    /// </summary>
    public static Presets? preset; //holds the preset to use
    /// <summary>
    /// Shared by every running shake coroutine, so the last preset chosen decides whether all
    /// active shakes fade.
    /// </summary>
    bool easeOut;

    void Update()
    {
        if (preset == Presets.EnemyKilled)
        {
            Shake(0.1f, 40f, 0.4f);
            easeOut = false;
        }
        if (preset == Presets.TakingDamage)
        {
            Shake(0.16f, 50f, 0.6f);
            easeOut = false;
        }
        if (preset == Presets.BossKilled)
        {
            Shake(1.5f, 50f, 3f);
            easeOut = true;
        }
        if (preset == Presets.Stomp)
        {
            Shake(0.3f, 40f, 0.25f);
            easeOut = true;
        }
        if (preset == Presets.BigStomp)
        {
            Shake(0.6f, 40f, 0.5f);
            easeOut = true;
        }
        if (preset == Presets.BigLanding)
        {
            // easeOut isn't set here, so this shake keeps the fade setting of the preset before
            // it.
            Shake(1f, 50f, 1f);
        }
        preset = null;
        // A raw shake requested while paused is held until the game resumes.
        if (shake != Vector3.zero && !GameControl.paused)
        {
            Shake(shake.x, shake.y, shake.z);
            shake = Vector3.zero;
        }
    }

    public void Shake(float intensity, float speed, float time)
    {
        StartCoroutine(CoScreenShake(intensity, speed, time));
    }
    IEnumerator CoScreenShake(float intensity, float speed, float time)
    {
        // Halved and then scaled by the player's option: 0.16 at level 1 becomes an amplitude of
        // 0.08.
        intensity = (intensity / 2) * Options.screenShakeLevel;
        float startTime = Time.time;
        while (Time.time < startTime + time)
        {
            // Perlin noise gives a value from 0 to 1, and subtracting 0.5 centres the offset on
            // zero. The two axes sample separate lines of the noise.
            float offsetX = Mathf.PerlinNoise(Time.time * speed, 0) - 0.5f;
            float offsetY = Mathf.PerlinNoise(0, Time.time * speed) - 0.5f;
            Vector3 shakeAmount = new Vector3(offsetX * intensity, offsetY * intensity, 0);
            // Each frame starts again from the camera's real position, so offsets never add up.
            // When several shakes overlap, the one that runs last in a frame sets the position.
            transform.position = CameraController.actualCameraPos;
            transform.position += shakeAmount;
            if (easeOut)
            {
                // Fades by 0.5 per second and never goes below zero.
                intensity = Mathf.Max(0, intensity - 0.5f * Time.deltaTime);
            }
            yield return null;
        }
        transform.position = CameraController.actualCameraPos;
    }
}
