/*
 * Shrinks the object from bigsizebairitu times its scale back to its original scale over time
 * seconds, then removes this component.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトのFadeIn（大きい状態から通常に）
/// </summary>
public class GOEffectFadeInBigToNormal : MonoBehaviour {
	private Transform tra;

	private Vector3 baseScale;
	private Vector3 startScale;//初期の大きい状態

	private Vector3 addScale;


	[TooltipAttribute("初期の大きい時のサイズを基本サイズの何倍かで指定")]public float bigsizebairitu=2;
	public float time = 1;
	private float timeCount;

	private Vector3 v;

	void Start () {
		tra = this.transform;
		baseScale = tra.localScale;
		// This is the step per millisecond. With base 1, bairitu 2 and time 1 it is (1-2)/1000 =
		// -0.001, and Update multiplies it by deltaTime*1000, so one second covers -1.
		addScale = (baseScale - (baseScale*bigsizebairitu))/(time*1000);
		startScale = baseScale*bigsizebairitu;
		tra.localScale = startScale;
	}
	
	void Update () {
		tra.localScale += addScale * Time.deltaTime * 1000;
		timeCount += Time.deltaTime;
		if(timeCount >= time){
			// Snaps to the base scale, since frame steps rarely land on it exactly.
			tra.localScale = baseScale;
			Destroy(this);
		}
	}
}
