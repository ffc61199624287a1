/*
 * An eye part that plays frames 0 to 3 and back once, 0.1 seconds each, then holds on frame 0.
 */
namespace EfSpecialAttack.PartsAnime
{
    class Eye2 : global::EfSpecialAttack.PartsAnime.Base
    {
        public Eye2(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("eye1", 4);
            setTimeTable(0, 1, 2, 3, 3, 2, 1, 0);

            frametime = 0.1f;
            loop = false;
        }
    }
}
