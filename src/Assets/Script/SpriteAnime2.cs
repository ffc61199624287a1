/*
 * Cycles the attached Image through the inspector-set sprites in the order 0,1,2,1, advancing
 * every 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnime2 : MonoBehaviour {
    private MyWork w;

    private int[] table = new int[] { 0, 1, 2, 1 };
    private float frame_time = 0.2f;

    public string name;
    public Sprite[] sprites;
    private SpriteRenderer sr;
    private UnityEngine.UI.Image img;

    private int index = 0;
    private int row = 0;

    private float frame_time_c = 0;

    void Start()
    {
        w = new MyWork();
        img = gameObject.GetComponent<UnityEngine.UI.Image>();
    }

    void Update()
    {
        anime();
    }

    void anime()
    {
        frame_time_c -= Time.deltaTime;

        if (frame_time_c <= 0)
        {
            frame_time_c = frame_time;
            index++;
            if (index >= table.Length)
            {
                index = 0;
            }

            // Needs at least three entries in sprites, because table reaches index 2. The first
            // frame shown is table[1], which is sprite 1.
            img.sprite = sprites[table[index]];
        }
    }
}
