/// <summary>
/// Plays keyframed effect animations described by data files. anime(x, p) loads file a{x}.dat into
/// images, sound effects and per-layer keyframes, then starts playback at the given screen
/// positions. draw, called once per frame, renders every layer at the current count, interpolating
/// between keyframes when they are flagged for it. It also plays any sound effect scheduled for
/// that count and advances count by Etc.getFrameIncrement until frameMax is reached, when isEnd
/// turns true. anime must run before the first draw, since draw reads the loaded arrays.
/// </summary>
public class AnimeSys
{
    private Graphics g;

    private EvteDor.MySound s;

    private tips_Doja5_draw tDd = new tips_Doja5_draw();

    private tips_Doja3_work tDw = new tips_Doja3_work();

    private tips_CLDC1_work tCw = new tips_CLDC1_work();

    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

    private tips_txt_load ttl = new tips_txt_load();

    private bool on;

    private int frameMax;

    private int target;

    private Image[] img;

    /// <summary>
    /// One row per image: [0] id used by keyframes, [1] frames stacked vertically in the sheet, [2]
    /// extra frames to wait between sprite steps, and [3] loop flag (0 holds the last frame).
    /// </summary>
    private int[][] imgPara;

    private MediaSound[] se;

    private int[] sePara;

    /// <summary>
    /// Indexed [layer][key]; each key holds frame, image id, x offset, y offset, scale percent,
    /// alpha percent and an interpolate flag (1 on).
    /// </summary>
    private int[][][] data;

    private int[][] dataSe;

    /// <summary>
    /// Current sprite frame per layer; animeCimgID (next field) remembers which image that frame
    /// belongs to, and -1 forces a reset on first use.
    /// </summary>
    private int[] animeC;

    private int[] animeCimgID;

    /// <summary>
    /// Animation time compared with keyframe frames; fc (next field) counts draw calls even while
    /// stopped and paces sprite cycling.
    /// </summary>
    private int count;

    private int fc;

    /// <summary>
    /// Draw origins; every layer is drawn once at each position.
    /// </summary>
    private int[][] pos;

    public AnimeSys(Graphics g, EvteDor.MySound s)
    {
        this.g = g;
        this.s = s;
    }
    
    public void draw()
    {
        if (this.on)
        {
            for (int i = 0; i < this.data.Length; i++)
            {
                bool found = false;
                for (int j = 0; j < this.data[i].Length; j++)
                {
                    // An exact keyframe match is drawn as is, with no deltas.
                    if (this.count == this.data[i][j][0])
                    {
                        found = true;
                        this.drawAnime(i, this.data[i][j], 0, 0, 0, 0);
                        break;
                    }
                }
                if (!found)
                {
                    // Otherwise the nearest keyframe after count is found; with none, the layer is
                    // not drawn this frame.
                    int nextIndex = -1;
                    int nextFrame = -1;
                    for (int j = 0; j < this.data[i].Length; j++)
                    {
                        int[] key = this.data[i][j];
                        if (key[0] > this.count && (nextFrame == -1 || key[0] < nextFrame))
                        {
                            nextFrame = key[0];
                            nextIndex = j;
                        }
                    }
                    if (nextIndex != -1)
                    {
                        // A keyframe before count is then looked for; without one, the layer stays
                        // hidden until its first key.
                        int prevIndex = -1;
                        int prevFrame = -1;
                        for (int j = 0; j < this.data[i].Length; j++)
                        {
                            int[] key = this.data[i][j];
                            if (key[0] < this.count && (nextFrame == -1 || key[0] > prevFrame))
                            {
                                prevFrame = key[0];
                                prevIndex = j;
                            }
                        }
                        if (prevIndex != -1)
                        {
                            int[] prev = this.data[i][prevIndex];
                            int[] next = this.data[i][nextIndex];
                            // Tweening needs the earlier key's flag set and the same image on both
                            // keys. Example: keys at frames 10 and 20 with x 0 and 40, at count
                            // 15, give elapsed 5 and dx = 40 * 5 / 10 = 20.
                            if (prev[6] == 1 && prev[1] == next[1])
                            {
                                int elapsed = this.count - prev[0];
                                int dx = (next[2] - prev[2]) * elapsed / (next[0] - prev[0]);
                                int dy = (next[3] - prev[3]) * elapsed / (next[0] - prev[0]);
                                int ds = (next[4] - prev[4]) * elapsed / (next[0] - prev[0]);
                                int da = (next[5] - prev[5]) * elapsed / (next[0] - prev[0]);
                                this.drawAnime(i, prev, dx, dy, ds, da);
                            }
                        }
                    }
                }
            }
            // Only the first entry whose frame equals count plays, and the match is exact, so a
            // frame increment larger than 1 can step over a scheduled sound.
            if (this.se != null)
            {
                for (int j = 0; j < this.dataSe.Length; j++)
                {
                    if (this.dataSe[j][0] == this.count)
                    {
                        this.s.se2(this.getSe(this.dataSe[j][1]));
                        break;
                    }
                }
            }
            this.count += Etc.getFrameIncrement();
            if (this.count >= this.frameMax)
            {
                this.on = false;
            }
        }
        this.fc++;
    }

    /// <summary>
    /// Loading resets per-layer sprite state and count; target 1 replaces the given positions with
    /// the single screen centre (120, 120).
    /// </summary>
    public void anime(int x, int[][] p)
    {
        this.load(x);
        this.animeC = new int[this.data.Length];
        this.animeCimgID = new int[this.data.Length];
        for (int i = 0; i < this.animeCimgID.Length; i++)
        {
            this.animeCimgID[i] = -1;
        }
        this.count = 0;
        this.pos = p;
        if (this.target == 1)
        {
            this.pos = Etc.newInt(1, 2);
            this.pos[0][0] = 120;
            this.pos[0][1] = 120;
        }
        this.on = true;
    }

    public bool isEnd()
    {
        return !this.on;
    }

    private void drawAnime(int l, int[] dd, int dx, int dy, int ds, int da)
    {
        int[] imgPara = this.getImgPara(dd[1]);
        Image image = this.getImg(dd[1]);
        // Switching a layer to a different image restarts its sprite from frame 0.
        if (dd[1] != this.animeCimgID[l])
        {
            this.animeC[l] = 0;
            this.animeCimgID[l] = dd[1];
        }
        if (imgPara[1] > 1)
        {
            // With delay d the frame steps every 1 + d draw calls; for example d = 2 steps on
            // every third call.
            if (this.fc % (1 + imgPara[2]) == 0)
            {
                this.animeC[l]++;
            }
            // Reaching the frame count either holds the last frame (loop flag 0) or wraps to 0.
            if (this.animeC[l] == imgPara[1])
            {
                if (imgPara[3] == 0)
                {
                    this.animeC[l] = imgPara[1] - 1;
                }
                else
                {
                    this.animeC[l] = 0;
                }
            }
        }
        for (int i = 0; i < this.pos.Length; i++)
        {
            // The scaled frame is centred on position plus key offset plus tween delta. Example:
            // width 40 at scale 150 gives dw 60, so x = pos + offset - 30.
            int dx2 = this.pos[i][0] + dd[2] - image.getWidth() * (dd[4] + ds) / 100 / 2 + dx;
            int dy2 = this.pos[i][1] + dd[3] - image.getHeight() / imgPara[1] * (dd[4] + ds) / 100 / 2 + dy;
            int dw = image.getWidth() * (dd[4] + ds) / 100;
            int dh = image.getHeight() / imgPara[1] * (dd[4] + ds) / 100;
            // Alpha is a percentage turned into 0..1 and is restored to 1 after drawing, so the
            // shared image is not left translucent.
            this.tDd.setAlpha(image, (dd[5] + da) / 100f);
            this.tDd.drawScaledImage(this.g, image, dx2, dy2, dw, dh, 0, this.animeC[l] * image.getHeight() / imgPara[1], image.getWidth(), image.getHeight() / imgPara[1]);
            this.tDd.setAlpha(image, 1f);
        }
    }

    /// <summary>
    /// Finds a loaded sound by its id through the parallel sePara array; returns null when no id
    /// matches.
    /// </summary>
    private MediaSound getSe(int x)
    {
        for (int i = 0; i < this.se.Length; i++)
        {
            if (this.sePara[i] == x)
            {
                return this.se[i];
            }
        }
        return null;
    }

    /// <summary>
    /// imgPara and img are parallel, so getImg below returns the image at the same index as the
    /// parameter row found here.
    /// </summary>
    private int[] getImgPara(int x)
    {
        for (int i = 0; i < this.imgPara.Length; i++)
        {
            if (this.imgPara[i][0] == x)
            {
                return this.imgPara[i];
            }
        }
        return null;
    }

    private Image getImg(int x)
    {
        for (int i = 0; i < this.imgPara.Length; i++)
        {
            if (this.imgPara[i][0] == x)
            {
                return this.img[i];
            }
        }
        return null;
    }

    private void load(int x)
    {
        string src = this.ttl.load_txt("data/anime/a" + x + ".dat");
        string[] lines = this.tCw.split(src, "\n");
        this.frameMax = Integer.parseInt(lines[1]);
        this.target = Integer.parseInt(lines[2]);
        string[] parts = tCw.split(lines[3], ";");
        this.img = new Image[parts.Length];
        this.imgPara = Etc.newInt(this.img.Length, 4);
        for (int i = 0; i < parts.Length; i++)
        {
            string[] imgFields = this.tCw.split(parts[i], ",");
            string[] imgName = this.tCw.split(imgFields[0], ".");
            // Only the part before the first dot of the listed name is used; ".gif" is appended
            // for images and ".mld" for sounds.
            this.img[i] = this.tDd.load_image("img/dangeon/anime/" + imgName[0] + ".gif");
            for (int j = 0; j < this.imgPara[0].Length; j++)
            {
                this.imgPara[i][j] = Integer.parseInt(imgFields[j + 1]);
            }
        }
        this.se = null;
        if (lines[4].Length > 1)
        {
            parts = tCw.split(lines[4], ";");
            this.se = new MediaSound[parts.Length];
            this.sePara = new int[this.se.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                string[] seFields = this.tCw.split(parts[i], ",");
                string[] seName = this.tCw.split(seFields[0], ".");
                this.se[i] = this.s.loadSe2("sound/se/" + seName[0] + ".mld");
                this.sePara[i] = Integer.parseInt(seFields[1]);
            }
        }
        parts = this.tCw.split(lines[5], ";");
        // Scratch table of 30 layers, each sized for every key, so layer numbers must fall within
        // 0..29.
        int[][][] keys = Etc.newInt(30, parts.Length, 7);
        int maxLayer = 0;
        int[] layerCount = new int[30];
        for (int i = 0; i < parts.Length; i++)
        {
            string[] fields = this.tCw.split(parts[i], ",");
            int[] key = new int[7];
            for (int j = 0; j < key.Length; j++)
            {
                key[j] = Integer.parseInt(fields[j + 1]);
            }
            int layer = Integer.parseInt(fields[0]);
            keys[layer][layerCount[layer]] = key;
            layerCount[layer]++;
            if (layer > maxLayer)
            {
                maxLayer = layer;
            }
        }
        // The table is compacted to maxLayer + 1 layers with exactly their key counts; a layer
        // number with no keys becomes an empty array and draws nothing.
        this.data = new int[maxLayer + 1][][];
        for (int i = 0; i < this.data.Length; i++)
        {
            int[][] layerKeys = Etc.newInt(layerCount[i], 7);
            for (int j = 0; j < layerKeys.Length; j++)
            {
                layerKeys[j] = keys[i][j];
            }
            this.data[i] = layerKeys;
        }
        if (lines[4].Length > 1)
        {
            parts = this.tCw.split(lines[6], ";");
            this.dataSe = Etc.newInt(parts.Length, 2);
            for (int i = 0; i < parts.Length; i++)
            {
                string[] seTiming = this.tCw.split(parts[i], ",");
                this.dataSe[i][0] = Integer.parseInt(seTiming[0]);
                this.dataSe[i][1] = Integer.parseInt(seTiming[1]);
            }
        }
    }
}
