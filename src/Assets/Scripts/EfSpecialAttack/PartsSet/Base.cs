/*
 * Groups animation parts into one effect. setParts stores them, and draw calls each part's draw at
 * the same point in array order, so later parts are painted after earlier ones.
 */
using UnityEngine;
namespace EfSpecialAttack.PartsSet
{
    class Base
    {
        MyWork w;
        tips_Doja3_draw tDd;
        Graphics g;

        public global::EfSpecialAttack.PartsAnime.Base[] parts;

        public Base(MyWork w, tips_Doja3_draw tDd, Graphics g)
        {

            this.w = w;
            this.tDd = tDd;
            this.g = g;
        }

        /// <summary>
        /// 使用するパーツを追加する
        /// </summary>
        public void setParts(params global::EfSpecialAttack.PartsAnime.Base[] parts)
        {
            this.parts = parts;
        }

        /// <summary>
        /// 特攻エフェクトを描画する
        /// </summary>
        public void draw(int x, int y)
        {
            // parts must already be set; each subclass does this by calling setParts in its
            // constructor.
            foreach (global::EfSpecialAttack.PartsAnime.Base part in this.parts)
            {
                part.draw(x, y);
            }
        }


    }
}
