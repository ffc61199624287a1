/*
 * An eye part that loads four eye1 images but shows only image 0, because its table holds just 0.
 */
namespace EfSpecialAttack.PartsAnime
{
    class Eye1 : global::EfSpecialAttack.PartsAnime.Base
    {
        public Eye1(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("eye1", 4);
            setTimeTable(0);

            frametime = 0f;
            loop = false;
        }
    }
}
