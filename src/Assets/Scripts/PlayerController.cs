/*
 * Flies the player craft. Each physics step it reads keyboard or on-screen button input, floors
 * forward input at 0.1, animates alternating paddle strokes with sound, and applies torque and
 * body-relative force. Triggers feed flow-zone forces, the level's Start, Middle and End hooks,
 * and scene choice through the menu's FadeOut. Contacts keep the camera shaking.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{

    Rigidbody2D rb;
    SpriteRenderer paddle;
    public float acc_mult, rot_mult;
    public Sprite[] paddle_sprites;
    public float paddle_delay;
    float paddle_timer;
    string last_paddle_side = "right";
    public float flow_rate;
    public Camera main_camera;
    string going_to_level = "";

    AudioSource au;
    public AudioClip paddle_sound, collision_sound;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        paddle = transform.Find("Paddle").GetComponent<SpriteRenderer>();
        au = GetComponent<AudioSource>();
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        float ax = 0, ay = 0;
        // INPUT SECTION----------------------------------------------------
        // check input- PC section
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
            ax = Input.GetAxis("Horizontal");
            ay = Input.GetAxis("Vertical");
        }

        // check input- Mobile section
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In the Windows editor both input sections run, so held on-screen buttons override
            // the keyboard axes. Both buttons held gives straight thrust; one gives a turn at half
            // thrust.
            if (m_right_down && m_left_down) ay = 1;
            else if (m_right_down){
                ax = 1;
                ay = 0.5f;
            }
            else if (m_left_down){
                ax = -1;
                ay = 0.5f;
            }
        }

        // air paddles - force them to like move
        if (ay <= 0.1)
            ay = 0.1f;

        // add a timer/gate to the paddle animation
        if (ay > 0.2)
        {
            // check if the timer has started before we do anything
            if (paddle_timer > paddle_delay){
                paddle_timer = 0;
                // Sprite 0 is the resting pose, and the cycle goes rest, one side, rest, other
                // side, with sound only when leaving rest. For example, after sprite 1 the last
                // side becomes right, so the next stroke shows sprite 2.
                if (paddle.sprite == paddle_sprites[1])
                {
                    paddle.sprite = paddle_sprites[0];
                    last_paddle_side = "right";
                }
                else if (paddle.sprite == paddle_sprites[2])
                {
                    paddle.sprite = paddle_sprites[0];
                    last_paddle_side = "left";
                }
                else
                {
                    if (last_paddle_side == "right") paddle.sprite = paddle_sprites[2];
                    else paddle.sprite = paddle_sprites[1];
                    au.PlayOneShot(paddle_sound);
                }
            }
            else
            {
                paddle_timer += Time.fixedDeltaTime;
            }
        }
        else
        {
            // Reached when ay is at most 0.2, which after the 0.1 floor means little or no forward
            // input, so the paddle rests.
            paddle.sprite = paddle_sprites[0];
        }
        // END INPUT SECTION ---------------------------------------------------

        // set the torque
        rb.AddTorque(-ax * rot_mult);
        // set the input vector depending on the orientation of the plane
        rb.AddRelativeForce(Vector2.up * new Vector2(0,ay * acc_mult));

        // Delivery Scene Check
        if (going_to_level != ""){
            // Once any unnamed-role trigger has been touched, this runs every physics step until
            // FadeOut loads the scene of that trigger's object name.
            GameObject.Find("TitleFloat").GetComponent<MenuController>().FadeOut(going_to_level);
        }
    }

    public bool m_right_down, m_left_down;
    /// <summary>
    /// The codes rd/ru and ld/lu set and clear the held flags for the right and left on-screen
    /// buttons. Any other string is ignored.
    /// </summary>
    public void MobileInput(string action){
        if (action == "rd") m_right_down = true;
        else if(action == "ru") m_right_down = false;
        else if (action == "ld") m_left_down = true;
        else if (action == "lu") m_left_down = false;
    }

    public void OnTriggerStay2D(Collider2D collision){
        if (collision.gameObject.CompareTag("FlowZone"))
        {
            rb.AddForce(collision.gameObject.transform.up * flow_rate);
        }
        else if(collision.gameObject.name == "Start")
        {
            GameObject.Find("LevelManager").GetComponent<LevelController>()._Start();
        }
        else if (collision.gameObject.name == "Middle")
        {
            GameObject.Find("LevelManager").GetComponent<LevelController>()._Middle();
        }
        else if (collision.gameObject.name == "End")
        {
            GameObject.Find("LevelManager").GetComponent<LevelController>()._End();
        }
        else
        {
            going_to_level = collision.gameObject.name;
        }
    }

    public void OnCollisionStay2D(Collision2D collision){
        // This is refreshed on every step of contact, so the camera keeps shaking while touching
        // and fades out 0.1 s after separating.
        main_camera.GetComponent<CameraController>().shake_time = 0.1f;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        au.PlayOneShot(collision_sound);
    }
}
