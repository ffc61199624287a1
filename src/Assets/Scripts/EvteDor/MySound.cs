/*
 * Sound front end: BGM and sound effects are played by path through My.GameData with the file
 * extension cut off, and volume settings are pushed to four AudioPresenter channels, index 0 for
 * BGM and 1-3 for effects. The constructor fetches those channels and registers this object on the
 * BGM one; loadSe() must run before se().
 */
using System;

namespace EvteDor {
    public class MySound {
        private MediaSound bgmdata;
        private MediaSound[] sedata;
        private int seApC;
        private AudioPresenter[] aP = new AudioPresenter[4];
        public int volumeStep = 5;
        public int volumeAll = 100;
        public int volumeBgm = 100;
        public int volumeSe = 100;
        private String bgmName = "";
        private bool[] aPCheck;
        private bool bgmStopNow;
        private string[] se_names;
        private tips_Doja3_sound tDs = new tips_Doja3_sound();
        public MySound() {
            aPCheck = new bool[aP.Length];
            set_aP();
        }
        public void bgm(String name) {
            // Only text before the first '.' is kept, so "title.mid" plays bgm/title under the
            // sound path.
            String[] tmp = name.Split('.');
            My.GameData.BGM(Etc.getSoundPath() + "bgm/" + tmp[0]);
        }
        public void stop() {
            My.GameData.BGMpause();
        }
        public void loadSe(string[] name) {
            // The caller's array is kept as is, and se(x) indexes it.
            se_names = name;
        }
        public void se(int x) {
            String[] tmp = se_names[x].Split('.');
            My.GameData.SE(Etc.getSoundPath() + "se/" + tmp[0]);
        }
        public MediaSound loadSe2(string name) {
            String[] tmp = name.Split('.');
            return tDs.load_sound(tmp[0]);
        }
        public void se2(MediaSound ms) {
            My.GameData.SE(Etc.getRootPath() + ms.filename);
        }
        public void volume() {
            // Applied level is channel volume times master / 100, e.g. BGM 60 with master 50 gives
            // 30.
            tDs.volume(aP[0], volumeBgm * volumeAll / 100);
            for (int n = 1; n < aP.Length; n++) {
                tDs.volumeSe(aP[n], volumeSe * volumeAll / 100);
            }
        }
        public void volumeUp() {
            // Master moves in steps of 100 / volumeStep (20 when volumeStep is 5) and wraps: 100 +
            // 20 becomes 0 here, 0 - 20 becomes 100 in volumeDown(); BGM and SE levels clamp at 0
            // and 100 instead.
            int num = 100 / volumeStep;
            volumeAll += num;
            if (volumeAll > 100) {
                volumeAll = 0;
            }
            volume();
        }
        public void volumeDown() {
            int num = 100 / volumeStep;
            volumeAll -= num;
            if (volumeAll < 0) {
                volumeAll = 100;
            }
            volume();
        }
        public void volumeUpBgm() {
            int num = 100 / volumeStep;
            volumeBgm += num;
            if (volumeBgm > 100) {
                volumeBgm = 100;
            }
            volume();
        }
        public void volumeDownBgm() {
            int num = 100 / volumeStep;
            volumeBgm -= num;
            if (volumeBgm < 0) {
                volumeBgm = 0;
            }
            volume();
        }
        public void volumeUpSe() {
            int num = 100 / volumeStep;
            volumeSe += num;
            if (volumeSe > 100) {
                volumeSe = 100;
            }
            volume();
        }
        public void volumeDownSe() {
            int num = 100 / volumeStep;
            volumeSe -= num;
            if (volumeSe < 0) {
                volumeSe = 0;
            }
            volume();
        }
        public void set_aP() {
            for (int n = 0; n < aP.Length; n++) {
                aP[n] = AudioPresenter.getAudioPresenter(n);
            }
            aP[0].setMediaListener(this);
        }
    }
}
