/*
 * Uses the looping 0.1-second hair parts BackHair2, SideHair2 and FrontHair2 with Body1 and
 * Mouth2. The eye is picked through MyWork.createInstance by the name Eye plus w.random(4) + 1, so
 * a value of 2 gives Eye3.
 */
namespace EfSpecialAttack.PartsSet
{
    class Set5 : global::EfSpecialAttack.PartsSet.Base {
        public Set5(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            setParts(
                  new global::EfSpecialAttack.PartsAnime.BackHair2(w, tDd, g),

                            new global::EfSpecialAttack.PartsAnime.SideHair2(w, tDd, g),
                            new global::EfSpecialAttack.PartsAnime.Body1(w, tDd, g),
                            new global::EfSpecialAttack.PartsAnime.FrontHair2(w, tDd, g),
                            MyWork.createInstance<PartsAnime.Base>("EfSpecialAttack.PartsAnime.Eye" + (w.random(4) + 1), w, tDd, g),
                            new global::EfSpecialAttack.PartsAnime.Mouth2(w, tDd, g)
                        );


        }
    }
}
