/*
 * The same looping three-frame front hair as FrontHair2, twice as fast, moving one frame every
 * 0.05 seconds.
 */
namespace EfSpecialAttack.PartsAnime
{
    class FrontHair3 : global::EfSpecialAttack.PartsAnime.Base
    {
        public FrontHair3(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("fronthair1", 3);
            setTimeTable(0, 1, 2);

            frametime = 0.05f;
            loop = true;
        }
    }
}
