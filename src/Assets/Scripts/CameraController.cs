/*
 * Keeps the camera locked to the target each frame, raised by y_adjust and pulled back 10 units on
 * z. While shake_time is positive it adds a Perlin-noise shake that fades out, and it sets the
 * global listener volume from the Sound preference.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject target;
    public float y_adjust;

    [HideInInspector]
    public float shake_time;
    public float amplitude;
    public float frequency;

    // Update is called once per frame
    void Update()
    {
        // The position is rebuilt from the target every frame, so shake offsets never add up
        // across frames.
        transform.position = target.transform.position + new Vector3(0, y_adjust, -10);

        // CAMERA SHAKE SECTION ------------------------------------
        if (shake_time > 0)
        {
            // Each axis samples its own noise row, mapped from 0..1 to -1..1. Scaling by
            // shake_time squared fades the shake; for example, 0.1 gives 0.01 times amplitude.
            transform.position += new Vector3(
                Mathf.PerlinNoise(0f, Time.time * frequency) * 2 - 1,
                Mathf.PerlinNoise(1f, Time.time * frequency) * 2 - 1,
                Mathf.PerlinNoise(2f, Time.time * frequency) * 2 - 1) * amplitude * Mathf.Pow(shake_time, 2);
            shake_time -= Time.deltaTime;
        }
        // END CAMERA SHAKE SECTION ------------------

        // UTILITY SECTION ---------------------------
        // SOUND
        if (PlayerPrefs.GetInt("Sound") == 1) AudioListener.volume = 1;
        else AudioListener.volume = 0;
    }
}
