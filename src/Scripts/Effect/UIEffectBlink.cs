/*
 * Fades a UI object's alpha through a CanvasGroup it adds at Start, from 1 down to 0 over looptime
 * seconds and back up again. In share mode the phase comes from wall-clock time since a fixed
 * date, so every shared instance shows the same alpha at the same moment; otherwise each instance
 * keeps its own counter and direction.
 */
using UnityEngine;

/// <summary>
/// 点滅
/// </summary>
public class UIEffectBlink : MonoBehaviour
{
  
    public float looptime = 1f;
    /// <summary>
    /// 明滅を全て同じタイミングで行いたい時
    /// </summary>
    [Tooltip("明滅を全て同じタイミングで行いたい時")]
    public bool share;

    private CanvasGroup cg;
    private double count;
    private System.DateTime basetime;
    private int dir = 1;
    private bool on = true;
    // Use this for initialization
    void Start()
    {
        cg = gameObject.AddComponent<CanvasGroup>();
        if (share)
        {
            basetime = new System.DateTime(2000, 1, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!on)
        {
            return;
        }

        if (share)
        {

            // Seconds since basetime, wrapped to one full 2*looptime cycle; with looptime 1, a
            // remainder of 0.25 gives alpha 0.75 and a remainder of 1.5 gives 0.5.
            count = (System.DateTime.Now - basetime).TotalMilliseconds / 1000 % (looptime*2);
            if (count < looptime)
            {
                cg.alpha = (float)(1f - 1*(count / (double)looptime));
            }
            else
            {
                cg.alpha = (float)(1*((count - looptime) / (double)looptime));
            }
        }
        else
        {
            count += Time.deltaTime;

            if (dir == 1)
            {
                cg.alpha = (float)(1f - 1*(count / (double)looptime));
            }
            else
            {
                cg.alpha = (float)(1*(count / (double)looptime));
            }
            // The counter restarts at each half cycle, and play resets both it and dir to begin a
            // fresh fade-out.
            if (count >= looptime)
            {
                count = 0;
                dir *= -1;
            }
        }
    }
    public void play()
    {
        on = true;
        count = 0;
        dir = 1;
    }
    public void stop()
    {
        on = false;
        // cg is null before Start has run, and in that case nothing is restored.
        if (cg != null)
        {
            cg.alpha = 1f;
        }
    }
}
