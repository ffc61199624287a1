/*
 * Shrinks the object's y scale linearly from its starting value toward zero over time seconds. At
 * the end it sets all axes to 0.1 and removes this component.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトのFadeOut（横に縮む）
/// </summary>
public class GOEffectFadeOutNormalToThin : MonoBehaviour {
	[TooltipAttribute("フェードアウト時間")]public float time = 0.5f;
	private Transform tra;
	private Vector3 baseScale;
	private float timeC;
	void Start () {
		tra = this.transform;
		Vector3 s = tra.localScale;
		baseScale = s;
	}
	
	void Update () {
		timeC += Time.deltaTime;
		Vector3 s = tra.localScale;
		s.y = (1 - timeC/time)*baseScale.y;
		tra.localScale = s;
		if(timeC >= time){
			// The end scale is a fixed 0.1 on every axis and does not depend on the starting
			// scale.
			tra.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			Destroy(this);
		}
	}
}
