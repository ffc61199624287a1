/*
 * A back hair part that cycles backhair1 frames 0, 1 and 2 without end, moving one frame per 0.1
 * seconds.
 */
namespace EfSpecialAttack.PartsAnime
{
    class BackHair2 : global::EfSpecialAttack.PartsAnime.Base
    {
        public BackHair2(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("backhair1", 3);
            setTimeTable(0, 1, 2);

            frametime = 0.1f;
            loop = true;
        }
    }
}
