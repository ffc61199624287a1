/*
 * Loads the sprites under "dot/" + name and every 0.2 seconds shows the next frame from the
 * 1,0,1,2 table. After a random w.random(3) + 1 seconds it switches to a row chosen by
 * w.random(3).
 */
using UnityEngine;

public class SpriteAnime : MonoBehaviour {
    private MyWork w;

    private int[] table = new int[]{ 1, 0, 1, 2 };
    private float frame_time = 0.2f;

    public string name;

    private Sprite[] sprites;
    private SpriteRenderer sr;

    private int index = 0;
    private int row = 0;

    private float frame_time_c = 0;
    private float row_time = 0;
	
	void Start () {
        w = new MyWork();

        sr = gameObject.GetComponent<SpriteRenderer>();

        sprites = w.loadRSprites("dot/"+ name);

    }
	
	void Update () {
        anime();
    }

    void anime()
    {
        frame_time_c -= Time.deltaTime;
        row_time -= Time.deltaTime;

        if(frame_time_c <= 0)
        {
            frame_time_c = frame_time;
            // index moves forward before use, so the first frame shown is table[1], which is 0.
            index++;
            if (index >= table.Length)
            {
                index = 0;
            }
            if(row_time <= 0)
            {
                row = w.random(3);
                row_time = w.random(3) + 1;
            }
            // Rows are three sprites wide. For example, row 2 with table value 2 shows sprites[8].
            sr.sprite = sprites[table[index] + row * 3];
        }
    }
}
