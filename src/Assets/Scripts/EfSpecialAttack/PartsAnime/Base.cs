/*
 * Plays one flip-book part. loadImage fills img, setTimeTable gives the order of image indices,
 * and draw shows the current index, then steps through the table as time passes. Subclasses call
 * both setup methods in their constructors and set frametime and loop there, so draw can run only
 * after construction.
 */
using UnityEngine;
namespace EfSpecialAttack.PartsAnime
{
    class Base
    {
        MyWork w;
        tips_Doja3_draw tDd;
        Graphics g;

        public Image[] img;

        /// <summary>
        /// 描画するフレーム
        /// </summary>
        public int[] timetable;

        public float frametime;

        /// <summary>
        /// ループするか
        /// </summary>
        public bool loop;


        int frameindex;
        float frametime_c;

        public Base(MyWork w, tips_Doja3_draw tDd, Graphics g)
        {

            this.w = w;
            this.tDd = tDd;
            this.g = g;
        }

        public void loadImage(string filename, int num)
        {
            this.img = new Image[num];
            string filepath = filename;
            string filepath2 = string.Empty;
            Image img;

            //画像をロードする
            for (int i = 1; i <= num; i++)
            {
                // Files are numbered from 1, so name_1 lands in img[0]. Every timetable entry must
                // stay below num.
                filepath2 = filepath + "_" + i;
                img = tDd.load_image("img/dangeon/special/" + filepath2);
                this.img[i - 1] = img;

            }

        }

        /// <summary>
        /// アニメーション用のテーブルをセットする
        /// </summary>
        public void setTimeTable(params int[] x)
        {
            timetable = x;
        }

        public void draw(int x, int y)
        {


            tDd.drawImage(g,img[timetable[frameindex]], x, y);

            frametime_c += Time.deltaTime;



            // At most one entry moves per call, and any overshoot is dropped: with frametime 0.1
            // and deltaTime 0.04, the sum goes 0.04, 0.08, 0.12, moves on the third call and
            // resets to 0.
            if (frametime_c >= frametime)
            {
                frameindex++;
                frametime_c = 0;
            }

            if (frameindex >= timetable.Length)
            {
                if (loop)
                    frameindex = 0;
                else
                    frameindex = timetable.Length - 1;
            }

        }
    }
}
