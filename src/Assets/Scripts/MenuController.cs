/*
 * Runs the menu scene. Each frame it lowers the Fade image's alpha by a third of the frame time
 * and sets its own volume from the Sound preference. FadeOut is called each physics step by the
 * player once a level is chosen; it zooms the cameras in, raises the alpha, and loads the scene
 * once alpha passes 0.99.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        FadeIn();
        CheckToggles();
    }

    void CheckToggles()
    {
        // GAME OPTION TOGGLES
        if (PlayerPrefs.GetInt("Sound") == 1) GetComponent<AudioSource>().volume = 0.1f;
        else GetComponent<AudioSource>().volume = 0;
    }

    public void FadeIn()
    { // reset the alpha channel of the background cover
        Color fc = GameObject.Find("Fade").GetComponent<Image>().color;
        if (fc.a > 0)
        {
            GameObject.Find("Fade").GetComponent<Image>().color = new Color(fc.r, fc.g, fc.b, fc.a - Time.deltaTime / 3);
        }
    }

    public void FadeOut(string level)
    {
        Color fc = GameObject.Find("Fade").GetComponent<Image>().color;

        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.orthographicSize > 0.75f) // only zoom in so far
            {
                camera.orthographicSize -= Time.deltaTime;
                if (camera.GetComponent<CameraController>() != null) camera.GetComponent<CameraController>().y_adjust *= 0.99f;
                fc = GameObject.Find("Fade").GetComponent<Image>().color;
                GameObject.Find("Fade").GetComponent<Image>().color = new Color(fc.r, fc.g, fc.b, fc.a + Time.deltaTime);
            }
        }

        // fc holds the alpha read just before the last increment, so loading happens one call
        // after the alpha crosses 0.99.
        if(fc.a > 0.99){
            SceneManager.LoadScene(level);
        }
    }
}
