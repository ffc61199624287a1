/*
 * Keeps an image-number display and a Gauge showing the same value. init sets the gauge's range
 * and value and initializes the number, and up passes a new value to both.
 */
using UnityEngine;
/// <summary>
/// 画像数字＋ゲージ
/// </summary>
public class HPNumAndGauge : MonoBehaviour {
    public MyUIImageNum num;
    public Gauge gauge;
    void Start () {
    }
    
    void Update () {
    }
    public void init(int max, int now){
        gauge.setInit(max, now);
        num.init();
        num.setNum(now);
    }
    public void up(int x){
        gauge.setNum(x);
        num.setNum(x);
    }
}
