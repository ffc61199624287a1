using UnityEngine;
using UnityEngine.UI;

public class UITextEffectBlink : MonoBehaviour
{
    public Text target;
    public float blinktime = 0.3f;

    private float timecount;
    private Transform tra;

    // Use this for initialization
    void Start()
    {
        tra = transform;
    }

    // Update is called once per frame
    void Update()
    {
        timecount += Time.deltaTime;

        if (timecount >= blinktime)
        {
            timecount = 0;
            // Toggles visibility every blinktime, so one on/off cycle takes 2*blinktime.
            target.enabled = !target.enabled;
        }
    }
}
