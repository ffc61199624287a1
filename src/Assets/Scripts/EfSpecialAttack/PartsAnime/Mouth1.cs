/*
 * A mouth part fixed on frame 0 of the four loaded mouth1 images.
 */
namespace EfSpecialAttack.PartsAnime
{
    class Mouth1 : global::EfSpecialAttack.PartsAnime.Base
    {
        public Mouth1(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("mouth1", 4);
            setTimeTable(0);

            frametime = 0f;
            loop = false;
        }
    }
}
