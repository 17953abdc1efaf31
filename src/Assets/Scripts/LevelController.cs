using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Timer is 0 while idle or finished, counts down once started, and failing is detected only when
/// it drops below zero.
/// </summary>
public class LevelController : MonoBehaviour
{

    public float time_limit;
    public float timer;

    public GameObject level_end;
    public Text timer_text;

    public float fade_delay;
    bool level_over, transitioning;
    string next_scene;

    GameObject[] garrys;
    AudioSource au;
    public AudioClip level_complete, level_failed;

    // Start is called before the first frame update
    void Start()
    {
        // Looked up once, so only geese tagged at scene start can ever be woken.
        garrys = GameObject.FindGameObjectsWithTag("Goose");
        // "#.00" drops the leading zero, e.g. 0.5 shows as ".50".
        timer_text.text = time_limit.ToString("#.00");
        au = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // TIMER SECTION ---------------------------------------------------
        if(timer > 0){ // if it is above 0, decrement
            timer -= Time.deltaTime;
            timer_text.text = timer.ToString("#.00");
        }
        else if (timer < 0){ // if it goes negative
            au.PlayOneShot(level_failed);
            level_end.SetActive(true);
            level_end.transform.Find("Text").GetComponent<Text>().text = "OUT OF TIME!";
            level_end.transform.Find("TimeRemaining").GetComponent<Text>().text = "Better Luck Next Time...";
            timer = 0; // reset time
            level_over = true;
            next_scene = SceneManager.GetActiveScene().name;
        }
        // END TIMER SECTION ------------------------------------------------

        // TRANSITION SECTION ----------------------------------------------
        if (level_over){
            // transitioning is never cleared, so from here on a new Transition coroutine starts
            // every frame.
            transitioning = true;
        }

        // check if the player wants to restart
        if (Input.GetKeyDown(KeyCode.Space)){
            Reset();
        }

        // if so...
        if (transitioning){
            StartCoroutine(Transition());
        }

        // Runs even during a transition and subtracts from the same alpha the coroutines add to.
        FadeIn();

        // check for simple toggles
        CheckToggles();

        // END TRANSITION SECTION ------------------------------------------
        
    }

    public void Reset(){
        // The wait is skipped only for a restart while the timer runs; after the level ends
        // fade_delay stays as set.
        if (timer > 0)
        {
            fade_delay = 0;
        }

        transitioning = true; // let the level know that we'll be using the transition function
        next_scene = SceneManager.GetActiveScene().name;
    }

    void CheckToggles(){
        // GAME OPTION TOGGLES
        if (PlayerPrefs.GetInt("Sound") == 1) GetComponent<AudioSource>().volume = 0.1f;
        else GetComponent<AudioSource>().volume = 0;
    }

    IEnumerator Transition(){ // zoom in and fade the cover in, then load the next scene
        yield return new WaitForSeconds(fade_delay);

        foreach(Camera camera in Camera.allCameras)
        {
            // With several cameras, the scene loads as soon as any one has zoomed to 0.75 or
            // below.
            if (camera.orthographicSize > 0.75) // only zoom in so far
            {
                camera.orthographicSize -= Time.deltaTime;
                if(camera.GetComponent<CameraController>() != null) camera.GetComponent<CameraController>().y_adjust *= 0.99f;
                Color fc = GameObject.Find("Fade").GetComponent<Image>().color;
                GameObject.Find("Fade").GetComponent<Image>().color = new Color(fc.r, fc.g, fc.b, fc.a + Time.deltaTime);
            }
            else{
                SceneManager.LoadScene(next_scene);
            }
        }
    }

    public void FadeIn(){ // reset the alpha channel of the background cover
        Color fc = GameObject.Find("Fade").GetComponent<Image>().color;
        if (fc.a > 0)
        {
            GameObject.Find("Fade").GetComponent<Image>().color = new Color(fc.r, fc.g, fc.b, fc.a - Time.deltaTime);
        }
    }

    public void _Start(){
        // The player trigger calls this every physics step while overlapping, so only a stopped
        // timer is started.
        if (timer == 0)
        {
            timer = time_limit;
        }
    }

    public void _Middle(){
        foreach (GameObject garry in garrys){
            // Geese wake only during the first half of the time limit; passing Middle before Start
            // or later does nothing.
            if (timer > time_limit / 2 && !garry.GetComponent<GooseController>().active)
            {
                garry.GetComponent<GooseController>().active = true;
                garry.GetComponent<SpriteRenderer>().enabled = true;
                garry.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                garry.GetComponent<Collider2D>().enabled = true;
            }
        }
    }

    public void _End(){
        // if the timer is running (the level was started and time is left)
        if (timer < time_limit && timer != 0){
            // the level is complete, let the player know how well they did
            au.PlayOneShot(level_complete);
            level_end.SetActive(true);
            level_end.transform.Find("Text").GetComponent<Text>().text = "LEVEL\nCOMPLETE";
            level_end.transform.Find("TimeRemaining").GetComponent<Text>().text = "Time Remaining: " + timer.ToString("#.00") + "s";
            timer = 0; // reset time
            level_over = true;
            next_scene = "Menu"; // next level should be...
        }
    }


}
