/*
 * A body part fixed on its single loaded image, body1_1, with no timing.
 */
namespace EfSpecialAttack.PartsAnime
{
    class Body1 : global::EfSpecialAttack.PartsAnime.Base
    {
        public Body1(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("body1", 1);
            setTimeTable( 0);

            frametime = 0f;
            loop = false;
        }
    }
}
