/*
 * Presents an audio player interface whose play, stop, pause, restart, sound, attribute and
 * listener methods have empty bodies, so calls change no state; getAudioPresenter ignores its
 * argument and returns a new instance on every call.
 */
using System;

public class AudioPresenter {


	public int SET_VOLUME = 1;
	public int CHANGE_TEMPO = 2;

	public AudioPresenter() {}

	public void play() {}

	public void stop() {}

	public void pause() {}

	public void restart() {}

	public void setSound(MediaSound ms) {}

	public void setAttribute(int mode, int volume) {}

	public void setMediaListener(Object o) {}

	public static AudioPresenter getAudioPresenter(int x) {
		return new AudioPresenter();
	}

}
