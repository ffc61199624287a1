/*
 * An eye part that runs the 0-to-3-to-0 sequence twice at 0.04 seconds per entry, then stops on
 * frame 0.
 */
namespace EfSpecialAttack.PartsAnime
{
    class Eye3 : global::EfSpecialAttack.PartsAnime.Base
    {
        public Eye3(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("eye1", 4);
            setTimeTable(0, 1, 2, 3, 3, 2, 1, 0, 0, 1, 2, 3, 3, 2, 1, 0);

            frametime = 0.04f;
            loop = false;
        }
    }
}
