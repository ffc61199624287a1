/*
 * Shows an integer with digit sprites on the child Images. init must run first to collect them,
 * and setNum treats the last child as the ones digit.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 画像数字：子のImage（自身はImageを持たない）を桁として並べ、数字画像で数を表示する（左が上の桁）
/// </summary>
public class MyUIImageNum : MonoBehaviour {
	[TooltipAttribute("0～9の数字画像")]public Sprite[] numSprites;
	private UnityEngine.UI.Image[] keta;

	public void init(){
		keta = this.gameObject.GetComponentsInChildren<UnityEngine.UI.Image>(true);
	}

	public void setNum(int x){
		//一の位から順に入れ、上の桁の0は表示しない
		for(int i = keta.Length - 1; i >= 0; i--){
			// The ones digit always shows, and higher digits show only while x is still above 0.
			// With three digits and x = 7, only the last one is active.
			keta[i].gameObject.SetActive(i == keta.Length - 1 || x > 0);
			keta[i].sprite = numSprites[x % 10];
			x /= 10;
		}
	}
}
