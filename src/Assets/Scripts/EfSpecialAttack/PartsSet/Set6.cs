/*
 * One number, rand, names all three hair parts, so back, side and front hair share one speed: rand
 * 1 is still, and 2 to 4 loop at 0.1, 0.05 and 0.025 seconds per frame. The eye gets its own
 * separate w.random draw, and the body and mouth stay fixed as Body1 and Mouth2.
 */
namespace EfSpecialAttack.PartsSet
{
    class Set6 : global::EfSpecialAttack.PartsSet.Base
    {
        public Set6(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            int rand = w.random(4) + 1;
            setParts(
                 MyWork.createInstance<PartsAnime.Base>("EfSpecialAttack.PartsAnime.BackHair" + rand, w, tDd, g),

                            MyWork.createInstance<PartsAnime.Base>("EfSpecialAttack.PartsAnime.SideHair" + rand, w, tDd, g),
                            new global::EfSpecialAttack.PartsAnime.Body1(w, tDd, g),
                            MyWork.createInstance<PartsAnime.Base>("EfSpecialAttack.PartsAnime.FrontHair" + rand, w, tDd, g),
                            MyWork.createInstance<PartsAnime.Base>("EfSpecialAttack.PartsAnime.Eye" + (w.random(4) + 1), w, tDd, g),
                            new global::EfSpecialAttack.PartsAnime.Mouth2(w, tDd, g)
                        );


        }
    }
}
