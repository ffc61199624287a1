/*
 * Swings a UI Image's color between the color it had at Start and the color in rgba, reversing
 * whenever it reaches either end. Start stores both colors and a per-millisecond step for each
 * channel. Update adds the step, scaled by frame time and direction, to the image's current color,
 * snaps channels that reach the end they are heading for, and flips direction once the whole color
 * matches that end. stop halts the cycle, either directly or when stopTime runs out, and restores
 * the start color; play resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageEffectBlinkColor : MonoBehaviour
{
    /// <summary>
    /// Four 0-255 values in r, g, b, a order; at least four entries are read.
    /// </summary>
    public int[] rgba;
    /// <summary>
    /// 指定すると、指定秒後に停止
    /// </summary>
    [Tooltip("指定すると、指定秒後に停止")]
    public float stopTime;
    /// <summary>
    /// 一回変化するまでの秒
    /// </summary>
    [Tooltip("一回変化するまでの秒")]
    public float time = 0.3f;

    private UnityEngine.UI.Image img;
    private int dir = 1;
    private Color baseColor;
    private Color targetColor;
    private float[] add = new float[4];
    private float timeC;
    private bool stopFlag;
    // Use this for initialization
    void Start()
    {
        img = gameObject.GetComponent<UnityEngine.UI.Image>();
        baseColor = img.color;

        targetColor = new Color(rgba[0] / 255f, rgba[1] / 255f, rgba[2] / 255f, rgba[3] / 255f);

        // Dividing the distance by time*1000 here and multiplying by deltaTime*1000 in Update
        // gives a sweep lasting about time seconds: alpha going from 1 to 0 with time 0.3 moves
        // about 0.053 in a 0.016 s frame.
        add[0] = (targetColor.r - baseColor.r) / (time * 1000);
        add[1] = (targetColor.g - baseColor.g) / (time * 1000);
        add[2] = (targetColor.b - baseColor.b) / (time * 1000);
        add[3] = (targetColor.a - baseColor.a) / (time * 1000);

    }
    // Update is called once per frame
    void Update()
    {
        if (stopFlag)
        {
            return;
        }
        // With stopTime above 0, the countdown runs only while playing, and stop resets it, so
        // each play gets a full stopTime.
        if (stopTime > 0)
        {
            timeC += Time.deltaTime;

            if (timeC >= stopTime)
            {
                timeC = 0;
                stop();
                return;
            }
        }
        // Steps from the image's current color, so changes made elsewhere feed into the next step;
        // beyond the end-point snaps below, the channels are not clamped to 0..1.
        Color col = img.color;

        col.r += add[0] * dir * Time.deltaTime * 1000;
        col.g += add[1] * dir * Time.deltaTime * 1000;
        col.b += add[2] * dir * Time.deltaTime * 1000;
        col.a += add[3] * dir * Time.deltaTime * 1000;

        //targetとbaseの順番で値が増減する場合。
        //つまり、暗い状態から明るい状態に変化するか、透明状態から不透明状態に変化する場合
        if (dir == 1)
        {
            // A channel that reaches or passes its target is set exactly to it; channels whose
            // target equals base have a zero step and skip both branches.
            if (targetColor.r > baseColor.r && col.r >= targetColor.r)
            {
                col.r = targetColor.r;
            }
            else if (targetColor.r < baseColor.r && col.r <= targetColor.r)
            {
                col.r = targetColor.r;
            }
            if (targetColor.g > baseColor.g && col.g >= targetColor.g)
            {
                col.g = targetColor.g;
            }
            else if (targetColor.g < baseColor.g && col.g <= targetColor.g)
            {
                col.g = targetColor.g;
            }
            if (targetColor.b > baseColor.b && col.b >= targetColor.b)
            {
                col.b = targetColor.b;
            }
            else if (targetColor.b < baseColor.b && col.b <= targetColor.b)
            {
                col.b = targetColor.b;
            }
            if (targetColor.a > baseColor.a && col.a >= targetColor.a)
            {
                col.a = targetColor.a;
            }
            else if (targetColor.a < baseColor.a && col.a <= targetColor.a)
            {
                col.a = targetColor.a;
            }
            //色が最小状態になったら戻ってくる

            if (col == targetColor)
            {
                // All channels arrive together because each step is proportional to its own
                // distance; the snaps make the colors compare equal, so the direction flips.
                dir *= -1;

            }
        }
        //targetとbaseの順番で値が減る場合。
        //つまり、明るい状態から暗い状態に変化するか、不透明状態から透明状態に変化する場合
        else if (dir == -1)
        {

            // Same snapping on the way back, with baseColor as the end.
            if (targetColor.r > baseColor.r && col.r <= baseColor.r)
            {
                col.r = baseColor.r;
            }
            else if (targetColor.r < baseColor.r && col.r >= baseColor.r)
            {
                col.r = baseColor.r;
            }
            if (targetColor.g > baseColor.g && col.g <= baseColor.g)
            {
                col.g = baseColor.g;
            }
            else if (targetColor.g < baseColor.g && col.g >= baseColor.g)
            {
                col.g = baseColor.g;
            }
            if (targetColor.b > baseColor.b && col.b <= baseColor.b)
            {
                col.b = baseColor.b;
            }
            else if (targetColor.b < baseColor.b && col.b >= baseColor.b)
            {
                col.b = baseColor.b;
            }
            if (targetColor.a > baseColor.a && col.a <= baseColor.a)
            {
                col.a = baseColor.a;
            }
            else if (targetColor.a < baseColor.a && col.a >= baseColor.a)
            {
                col.a = baseColor.a;
            }

            //色が最小状態になったら戻ってくる

            if (col == baseColor)
            {
                dir *= -1;

            }
        }

        img.color = col;

    }
    public void stop()
    {
        
        stopFlag = true;
        timeC = 0;
        // img is assigned in Start, so a stop called earlier changes only the flags.
        if (img != null)
        {
            img.color = baseColor;//戻す。
        }
    }
    public void play()
    {
        // dir is kept, so after stop the cycle restarts from baseColor in the last direction.
        stopFlag = false;
    }
}
