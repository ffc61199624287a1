/*
 * Binds the canvas to the main camera at Start and tags its object. When the landscape flag is set
 * or the app runs as a Windows or Mac player, a portrait reference resolution is switched to match
 * height.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UICanvasSetCamera : MonoBehaviour
{
    public Canvas canvas;
    public bool landscape;

    static public List<GraphicRaycaster> rays = new List<GraphicRaycaster>();

	// Use this for initialization
	void Start ()
    {
        canvas.worldCamera = Camera.main;
        gameObject.tag = "uicanvas";

        if (landscape || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Expects a CanvasScaler on the same object.
            CanvasScaler scaler = gameObject.GetComponent<CanvasScaler>();

            // x < y, for example 720 by 1280, means a portrait layout, so scaling follows screen
            // height.
            if (scaler.referenceResolution.x < scaler.referenceResolution.y)
            {
                scaler.matchWidthOrHeight = 1;
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void addRaycaster(GraphicRaycaster ray)
    {
    }
    static void cleanRaycaster()
    {
    }
    static public void only(Canvas can)
    {
    }
    static public void onlyOff()
    {
    }
}
