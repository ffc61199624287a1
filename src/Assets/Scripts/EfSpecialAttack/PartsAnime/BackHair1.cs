/*
 * A back hair part that stays on frame 0 of three loaded backhair1 images, because its table has
 * one entry.
 */
namespace EfSpecialAttack.PartsAnime
{
    class BackHair1 : global::EfSpecialAttack.PartsAnime.Base
    {
        public BackHair1(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("backhair1", 3);
            setTimeTable(0);

            frametime = 0f;
            loop = false;
        }
    }
}
