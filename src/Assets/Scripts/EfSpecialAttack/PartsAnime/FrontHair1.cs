/*
 * A front hair part that shows frame 0 of three fronthair1 images; loop is set, but a one-entry
 * table always wraps back to 0.
 */
namespace EfSpecialAttack.PartsAnime
{
    class FrontHair1 : global::EfSpecialAttack.PartsAnime.Base
    {
        public FrontHair1(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("fronthair1", 3);
            setTimeTable(0);

            frametime = 0f;
            loop = true;
        }
    }
}
