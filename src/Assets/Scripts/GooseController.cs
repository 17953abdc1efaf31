/*
 * A goose that starts hidden and without collision until something sets active. It then eases
 * toward its target each physics step, faces it, and honks at random 1 to 5 second intervals. Flow
 * zones push it using the target's PlayerController flow_rate.
 */
using UnityEngine;

public class GooseController : MonoBehaviour
{

    public GameObject target;
    Rigidbody2D rb;
    [HideInInspector]
    public bool active;
    AudioSource au;
    float honk_break = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        GetComponent<SpriteRenderer>().enabled = false;
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<Collider2D>().enabled = false;
        au = GetComponent<AudioSource>();
    }

    void FixedUpdate(){
        if (active){
            // Lerping by 3 times fixedDeltaTime covers a fixed fraction of the remaining gap each
            // step, so the goose slows as it closes in.
            rb.MovePosition( Vector2.Lerp(transform.position, target.transform.position, 3f * Time.fixedDeltaTime));
            transform.up = target.transform.position - transform.position;

            if (honk_break < 0){
                au.Play();
                honk_break = Random.Range(1f, 5f);
            }
            else{
                honk_break -= Time.fixedDeltaTime;
            }
        }
    }

    public void OnTriggerStay2D(Collider2D collision){
        if (collision.gameObject.CompareTag("FlowZone") && active){
            rb.AddForce(collision.gameObject.transform.up * target.GetComponent<PlayerController>().flow_rate);
        }
    }
}
