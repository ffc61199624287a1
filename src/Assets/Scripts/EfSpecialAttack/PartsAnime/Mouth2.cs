/*
 * A mouth part that holds frame 0 for two entries, then steps up to frame 3 at 0.1 seconds each
 * and stays there.
 */
namespace EfSpecialAttack.PartsAnime
{
    class Mouth2 : global::EfSpecialAttack.PartsAnime.Base
    {
        public Mouth2(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("mouth1", 4);
            setTimeTable(0, 0, 1, 2, 3);

            frametime = 0.1f;
            loop = false;
        }
    }
}
