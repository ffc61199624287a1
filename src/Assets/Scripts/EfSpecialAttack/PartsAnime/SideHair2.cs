/*
 * A side hair part that cycles sidehair1 frames 0, 1 and 2 without end, moving one frame per 0.1
 * seconds.
 */
namespace EfSpecialAttack.PartsAnime
{
    class SideHair2 : global::EfSpecialAttack.PartsAnime.Base
    {
        public SideHair2(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("sidehair1", 3);
            setTimeTable(0, 1, 2);

            frametime = 0.1f;
            loop = true;
        }
    }
}
