/*
 * Plays BGM and sound effects through two AudioSources added by init, which must run before any
 * other call since it also fetches GameData. Update copies the saved BGM volume each frame, so
 * changes apply without replaying. se2 plays clips preloaded by seLoad2 from sound/se/ by index.
 */
using UnityEngine;

namespace My {
//BGMと効果音をAudioSourceで鳴らす（Resourcesの音）
public class MySound : MonoBehaviour {
	private AudioSource bgmSource;
	private AudioSource seSource;
	private AudioClip[] se2Clips;
	private GameData gd;

	//初期化
	public void init() {
		gd = GetComponent<GameData>();
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		seSource = gameObject.AddComponent<AudioSource>();
	}

	//音量はセーブデータのもの
	void Update() {
		bgmSource.volume = gd.sd.volumeBgm;
	}

	//BGMを鳴らす
	public void bgm(string path) {
		bgmSource.clip = Resources.Load<AudioClip>(path);
		bgmSource.volume = gd.sd.volumeBgm;
		bgmSource.Play();
	}
	public void bgmPause() {
		bgmSource.Pause();
	}
	public void bgmReplay() {
		bgmSource.UnPause();
	}

	//効果音
	public void se(string path) {
		seSource.PlayOneShot(Resources.Load<AudioClip>(path), gd.sd.volumeSe);
	}

	//番号で鳴らす効果音を読み込む
	public void seLoad2(string[] names) {
		se2Clips = new AudioClip[names.Length];
		for(int i = 0; i < names.Length; i++) {
			se2Clips[i] = Resources.Load<AudioClip>("sound/se/" + names[i]);
		}
	}
	public void se2(int index) {
		seSource.PlayOneShot(se2Clips[index], gd.sd.volumeSe);
	}
}
}
