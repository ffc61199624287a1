/*
 * Checks the screen four times a second, and when the width changes it switches the CanvasScaler
 * between an 850x640 landscape and a 640x850 portrait reference resolution. It turns itself off on
 * platforms that are neither phone nor editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenRotation : MonoBehaviour {
    private CanvasScaler canvasscaler;

    private int oldwidth;
    private float wait;
	
	void Start () {
        canvasscaler = gameObject.GetComponent<CanvasScaler>();
        if (!MyWork.isPhoneOrEditor()) enabled = false;
    }
	
	void Update () {
        wait -= Time.deltaTime;

        if (wait > 0) return;
        wait = 0.25f;

        // oldwidth starts at 0, so the first check always applies a layout. A square screen counts
        // as portrait.
        if (Screen.width != oldwidth)
        {
            oldwidth = Screen.width;
        
            if(Screen.width > Screen.height)
            {
                canvasscaler.referenceResolution = new Vector2(850, 640);
                canvasscaler.scaleFactor = 1;
            }
            else
            {
                canvasscaler.referenceResolution = new Vector2(640, 850);
                canvasscaler.scaleFactor = 0;      
            }
        }
    }
}
