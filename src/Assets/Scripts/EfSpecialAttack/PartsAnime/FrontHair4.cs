/*
 * A looping three-frame front hair part at 0.025 seconds per frame, about four times FrontHair2's
 * pace when draw keeps up.
 */
namespace EfSpecialAttack.PartsAnime
{
    class FrontHair4 : global::EfSpecialAttack.PartsAnime.Base
    {
        public FrontHair4(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("fronthair1", 3);
            setTimeTable(0, 1, 2);

            frametime = 0.025f;
            loop = true;
        }
    }
}
