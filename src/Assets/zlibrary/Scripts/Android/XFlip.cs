/*
 * On Android only, mirrors the target horizontally by negating the x scale: the assigned Text's
 * object if there is one, otherwise this object, never both.
 */
using UnityEngine;
using UnityEngine.UI;
namespace MyAndroid{
public class XFlip : MonoBehaviour {
	public Text text;
	void Start () {
		if(Application.platform == RuntimePlatform.Android){
			if(text!=null){
				Vector3 s = text.gameObject.transform.localScale;
				s.x *= -1;
				text.transform.localScale = s;
				return;
			}
			Vector3 v = this.transform.localScale;
			v.x *= -1;
			this.transform.localScale = v;
		}
	}
	
	void Update () {
	}
}
}
