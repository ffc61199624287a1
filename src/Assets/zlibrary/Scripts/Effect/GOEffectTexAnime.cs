/*
 * Cycles the renderer's material through tex like a flipbook, showing one texture every frameTime
 * seconds and wrapping back to the start at the end.
 */
using UnityEngine;
/// <summary>
/// ゲームオブジェクトに貼り付いたテクスチャをパラパラ漫画して表示
/// </summary>
public class GOEffectTexAnime : MonoBehaviour {
	public Texture[] tex;
	private Material mat;
	private float time;
	private int animeC;
	public float frameTime = 0.15f;
	void Start () {
		// Reading Renderer.material gives this renderer its own material instance, so other
		// objects that share the material are not changed.
		mat = this.gameObject.GetComponent<Renderer>().material;
		mat.mainTexture = tex[0];
		// Start shows frame 0 and advances the index, so the first swap in Update shows frame 1.
		animeC++;
		if(animeC >= tex.GetLength(0)){
			animeC = 0;
		}
	}
	
	void Update () {
		time += Time.deltaTime;
		if(time >= frameTime){
			time = 0;
			mat.mainTexture = tex[animeC];
			animeC ++;
			if(animeC >= tex.GetLength(0)){
				animeC = 0;
			}
		}
	}
}
