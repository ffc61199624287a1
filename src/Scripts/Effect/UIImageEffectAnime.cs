/*
 * Loops a UI Image through every sprite loaded from a Resources path, switching frames every
 * frameTime seconds. init can be called before Start to choose the path, and Start then skips its
 * own load.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageEffectAnime : MonoBehaviour
{
    public string spriteName = "img/BadState_Poison";
    public float frameTime = 0.2f;
    private Sprite[] sprites;
    private UnityEngine.UI.Image baseImage;
    private float time;
    private int animeC = 0;
    private bool initOK;
    // Use this for initialization
    void Start()
    {
        if (initOK)
        {
            return;
        }
        init(spriteName);
    }
    public void init(string spritename)
    {
       
        initOK = true;

        this.spriteName = spritename;
        // Loads all sprites under the path; init needs at least one, since index 0 is shown
        // straight away.
        sprites = Resources.LoadAll<Sprite>(spriteName);
        baseImage = transform.GetComponent<UnityEngine.UI.Image>();

        baseImage.sprite = sprites[0];
        baseImage.SetNativeSize();
        animeC = 0;
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if (time >= frameTime)
        {
            time = 0;
            // animeC is 0 after init, so sprite 0 stays up for two intervals before sprite 1
            // appears.
            baseImage.sprite = sprites[animeC];
            animeC++;
            if (animeC >= sprites.GetLength(0))
            {
                animeC = 0;
            }
        }
    }
}
