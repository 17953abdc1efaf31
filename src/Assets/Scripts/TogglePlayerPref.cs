using UnityEngine;
using UnityEngine.UI;

public class TogglePlayerPref : MonoBehaviour
{
    public string setting;

    // Start is called before the first frame update
    void Start()
    {
        // Keys never set read as 0, so the toggle starts off.
        GetComponent<Toggle>().isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt(setting));
    }

    public void OnChange()
    {
        PlayerPrefs.SetInt(setting, System.Convert.ToInt32(GetComponent<Toggle>().isOn));
    }
}
