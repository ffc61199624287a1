/*
 * A side hair part that stays on frame 0 of three sidehair1 images; its one-entry table wraps back
 * to 0.
 */
namespace EfSpecialAttack.PartsAnime
{
    class SideHair1 : global::EfSpecialAttack.PartsAnime.Base
    {
        public SideHair1(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            loadImage("sidehair1", 3);
            setTimeTable(0);

            frametime = 0f;
            loop = true;
        }
    }
}
