using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// UI明滅
/// </summary>
public class UIImageEffectBlink : MonoBehaviour
{


    private UnityEngine.UI.Image uiimg;

    private float alpha;
    /// <summary>
    /// 1フレームで変化する透明度量
    /// </summary>
    [Tooltip("1フレームで変化する透明度量")]
    public float speed = 1f;
    /// <summary>
    /// Starts at alpha 0 heading down, so the first frame clamps and turns to fade in.
    /// </summary>
    private int dir = -1;
	// Use this for initialization
	void Start ()
    {
        uiimg = gameObject.GetComponent<UnityEngine.UI.Image>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // speed is alpha per second; 1 means a full 0 to 1 fade takes one second.
        alpha += speed * dir * Time.deltaTime;

        if (alpha <= 0)
        {
            alpha = 0;
            dir *= -1;
        }
        else if (alpha >= 1)
        {
            alpha = 1f;
            dir *= -1;
        }

        // RGB is always forced to white.
        uiimg.color = new Color(1f,1f,1f,alpha);

	}
}
