/*
 * Builds on Set2 by using Eye2, so the eyes play one open-close pass at 0.1 seconds per frame
 * beside the Mouth2 animation, while the hair and body stay static.
 */
namespace EfSpecialAttack.PartsSet
{
    class Set3 : global::EfSpecialAttack.PartsSet.Base
    {
        public Set3(MyWork w, tips_Doja3_draw tDd, Graphics g) : base(w, tDd, g)
        {
            setParts(
                  new global::EfSpecialAttack.PartsAnime.BackHair1(w, tDd, g),

                            new global::EfSpecialAttack.PartsAnime.SideHair1(w, tDd, g),
                            new global::EfSpecialAttack.PartsAnime.Body1(w, tDd, g),
                            new global::EfSpecialAttack.PartsAnime.FrontHair1(w, tDd, g),
                            new global::EfSpecialAttack.PartsAnime.Eye2(w, tDd, g),
                            new global::EfSpecialAttack.PartsAnime.Mouth2(w, tDd, g)
                        );


        }
    }
}
