/*
 * Grows the object's scale to normal, then removes this component. With normal1 set, all three
 * axes rise together by speed per second up to 1. Otherwise the scale grows linearly from a tiny
 * start to the captured scale over time seconds.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトのFadeIn（大きさゼロから通常に）
/// </summary>
public class GOEffectFadeInSmallToNormal : MonoBehaviour {
	private Transform tra;

	private Vector3 baseScale;
	private Vector3 startScale;

	private Vector3 addScale;

	public float speed = 1;

	[TooltipAttribute("通常サイズがスケール1の時")]public bool normal1 = true;
	[TooltipAttribute("スケール１でない場合のエフェクトにかける時間（秒）")]public float time = 1;
	private float timeCount;

	private Vector3 v;

	void Start () {
		tra = this.transform;
		if(!normal1){
			baseScale = tra.localScale;
			// With base 2 and time 1, the step is 0.002 per millisecond, and that step is also the
			// start scale. The object therefore begins at 1/1000 of its size.
			addScale = baseScale/(time*1000);
			startScale = addScale;
			tra.localScale = startScale;
		}
	}

	void Update () {
		if(normal1){
			v = tra.localScale;
			// Only x is read, and y and z are overwritten with the same value, so the result is
			// always a uniform scale.
			float n = (speed * Time.deltaTime)+v.x;
			if(n > 1){
				n = 1;
			}
			v.x = n;
			v.y = n;
			v.z = n;
			tra.localScale = v;
			if(n>=1){
				Destroy(this);
			}
		}else{
			tra.localScale += addScale * Time.deltaTime * 1000;
			timeCount += Time.deltaTime;
			if(timeCount >= time){
				tra.localScale = baseScale;
				Destroy(this);
			}
		}
	}
}
