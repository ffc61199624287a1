/*
 * Starts the object with a y scale of 0.1, then grows y linearly back to its original value over
 * time seconds. At the end it restores the full original scale and removes itself.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトのFadeIn（横が線状から通常に）
/// </summary>
public class GOEffectFadeInThinToNormal : MonoBehaviour {
	[TooltipAttribute("フェードイン時間")]public float time = 0.5f;
	private Vector3 baseScale;
	private Transform tra;
	private float timeC;
	void Start () {
		tra = this.transform;
		Vector3 s = tra.localScale;
		baseScale = s;
		s.y = 0.1f;
		tra.localScale = s;
	}
	
	void Update () {
		timeC += Time.deltaTime;
		Vector3 s = tra.localScale;
		// Example: with time 0.5 and a base y of 2, y is 1 after 0.25 seconds.
		s.y = (timeC/time)*baseScale.y;
		tra.localScale = s;
		if(timeC >= time){
			tra.localScale = baseScale;
			Destroy(this);
		}
	}
}
