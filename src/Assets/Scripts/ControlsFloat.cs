using UnityEngine;

public class ControlsFloat : MonoBehaviour
{

    public Sprite pc, m;

    // Start is called before the first frame update
    void Start()
    {
        // Only the Windows player shows pc; every other platform, the editor included, shows m.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
            GetComponent<SpriteRenderer>().sprite = pc;
            
        else GetComponent<SpriteRenderer>().sprite = m;
    }
}
