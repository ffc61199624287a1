/*
 * Builds one parts set at construction by passing MyWork.createInstance the name
 * EfSpecialAttack.PartsSet.Set plus animeID (3 names Set3), then forwards every draw to it.
 */
namespace EfSpecialAttack
{
    public class EfSpecialAttack
    {
        global::EfSpecialAttack.PartsSet.Base partsset;

        public EfSpecialAttack(int animeID, MyWork w, tips_Doja3_draw tDd, Graphics g)
        {

            partsset = MyWork.createInstance<PartsSet.Base>("EfSpecialAttack.PartsSet.Set" + animeID, w, tDd, g);
        }

        public void draw(int x, int y)
        {
            partsset.draw(x, y);
        }

    }
}
