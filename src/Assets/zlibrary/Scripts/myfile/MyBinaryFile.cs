/*
 * Packs several files into one byte array and unpacks such an array back into files. The layout is
 * a header of three FILESIZE_MAX-character lengths (names block, sizes block, data block),
 * followed by comma-separated UTF-8 names, comma-separated sizes, and the file contents
 * concatenated in the same order. The Mobile variants first pass paths through
 * MyWork.getDPathStatic. Reading and writing go through MyWork.loadDbyteStatic and
 * saveDbyteStatic.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Linq;

/// <summary>
/// 複数ファイルを一つのバイナリーにまとめる・展開する
/// </summary>

public class MyBinaryFile
{
    /// <summary>
    /// バイナリーファイルにする
    /// </summary>
    /// <param name="folderPath">Folder path.</param>
    public static byte[] MakeMobile(string folderPath)
    {
        return Make(MyWork.getDPathStatic(folderPath));
    }

    public static byte[] Make(string folderPath)
    {
        // Directory.GetFiles lists only the top-level files, not subfolders.
        string[] fp = System.IO.Directory.GetFiles(folderPath);
        return Make(fp);
    }
    public static byte[] MakeMobile(string[] filePaths)
    {
        // This writes the converted paths back into the caller's array.
        for (int i = 0; i < filePaths.Length; i++)
        {
            filePaths[i] = MyWork.getDPathStatic(filePaths[i]);
        }
        return Make(filePaths);
    }
    public static byte[] Make(string[] filePaths)
    {
        File[] f = new File[filePaths.Length];
        char sl = '/';
        // On Windows editor or player the path is split on a backslash; elsewhere it is split on a
        // slash.
        if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform ==  RuntimePlatform.WindowsPlayer){
            sl = '\\';
        }
        for (int i = 0; i < f.Length; i ++)
        {
            string[] h = filePaths[i].Split(sl);
            string fname = h[h.Length - 1];
            f[i] = new File(fname, MyWork.loadDbyteStatic(filePaths[i]));
        }
        string names = string.Empty;
        string sizes = string.Empty;
        byte[] fdatas = new byte[0];
        for (int i = 0; i < f.Length; i++)
        {
            File fff = f[i];
            names += fff.name;
            // Separators go only between entries, so Split on unpacking yields one item per file;
            // for that to line up, names must contain no comma.
            if (i < f.Length - 1)
            {
                names += sep;
            }
            // Sizes are split by comma on unpacking, so the field width does not matter here, only
            // that each size parses as an int.
            sizes += MyWork.zeroStatic(fff.size, FILESIZE_MAX);
            if (i < f.Length - 1)
            {
                sizes += sep;
            }

            // Concat followed by ToArray copies all the data gathered so far on each iteration.
            fdatas = Enumerable.ToArray<byte>(Enumerable.Concat(fdatas, fff.file));
        }
        byte[] nameb = System.Text.Encoding.UTF8.GetBytes(names);
        byte[] sizeb = System.Text.Encoding.UTF8.GetBytes(sizes);
        // The header holds the names, sizes and data lengths in that order, and save reads them
        // back in the same order. Each length must come out exactly FILESIZE_MAX characters long,
        // because save reads fixed-width slices.
        string f3 = MyWork.zeroStatic(nameb.Length, FILESIZE_MAX) + MyWork.zeroStatic(sizeb.Length, FILESIZE_MAX) + MyWork.zeroStatic(fdatas.Length, FILESIZE_MAX);

        byte[] b = System.Text.Encoding.UTF8.GetBytes(f3);
        b = Enumerable.ToArray<byte>(Enumerable.Concat(b, nameb));
        b = Enumerable.ToArray<byte>(Enumerable.Concat(b, sizeb));
        b = Enumerable.ToArray<byte>(Enumerable.Concat(b, fdatas));
        return b;
    }
    public static string errorlog = string.Empty;
    private class File
    {
        public string name;
        public int size;
        public byte[] file;
        public File(string name, byte[] file)
        {
            this.name = name;
            this.file = file;
            size = file.Length;
        }
    }

    /// <summary>
    /// This is the header field width; the header is 3*9 = 27 bytes.
    /// </summary>
    static int FILESIZE_MAX = 9;
    static char sep = ',';

    public static void saveMobile(byte[] data, string saveFolderPath){
        save (null, MyWork.getDPathStatic(saveFolderPath), data);
    }
    public static void save(byte[] data, string saveFolderPath){
        save (null, saveFolderPath, data);
    }
    public static void saveMobile(string filePath, string saveFolderPath)
    {
        save(MyWork.getDPathStatic(filePath), MyWork.getDPathStatic(saveFolderPath), null);
    }
    public static void save(string filePath, string saveFolderPath)
    {
        save(filePath, saveFolderPath, null);
    }
    public static void save(string filePath, string saveFolderPath, byte[] data)
    {
        // filePath wins; data is used only when filePath is null.
        byte[] b = null;
        if (filePath != null)
        {
            b = MyWork.loadDbyteStatic(filePath);
        }
        else
        {
            b = data;
        }
        byte[] head = new byte[FILESIZE_MAX * 3];
        // Input shorter than the 27-byte header makes BlockCopy throw.
        System.Buffer.BlockCopy(b, 0, head, 0, head.Length);
        string sum = Encoding.UTF8.GetString(head);
        byte[][] sumxbyte = new byte[3][];
        int a = 0;
        for (int i = 0; i < 3; i++)
        {
            // Each block starts at 27 plus the lengths of the earlier blocks. For example, names
            // of 11 bytes and sizes of 13 bytes put the sizes block at 38 and the data at 51.
            int lenn = int.Parse(sum.Substring(i * FILESIZE_MAX, FILESIZE_MAX));
            sumxbyte[i] = new byte[lenn];
            System.Buffer.BlockCopy(b, head.Length + a, sumxbyte[i], 0, lenn);
            a += lenn;
        }
        string[] name = Encoding.UTF8.GetString(sumxbyte[0]).Split(sep);
        string[] size = Encoding.UTF8.GetString(sumxbyte[1]).Split(sep);
        int[] sizeint = new int[size.Length];
        for (int i = 0; i < sizeint.Length; i++)
        {
            sizeint[i] = int.Parse(size[i]);
        }
        // File contents begin after the names and sizes blocks, and sizelength is the running
        // offset from the end of the header.
        int sizelength = sumxbyte[0].Length + sumxbyte[1].Length;
        for (int i = 0; i < name.Length; i++)
        {
            byte[] nbyte = new byte[sizeint[i]];
            System.Buffer.BlockCopy(b, head.Length + sizelength, nbyte, 0, nbyte.Length);
            // The offset advances before the name check, so a skipped entry still consumes its
            // bytes and later files stay aligned.
            sizelength += nbyte.Length;
            if (!IsPlainFileName(name[i]))
            {
                continue;
            }
            // The path is joined with a forward slash.
            MyWork.saveDbyteStatic(saveFolderPath + "/" + name[i], nbyte);
        }
    }

    private static bool IsPlainFileName(string n)
    {
        // A name passes only if it is non-empty, is not . or .., and has no directory part, so
        // each write goes directly into saveFolderPath.
        return !string.IsNullOrEmpty(n) && n != "." && n != ".." && Path.GetFileName(n) == n;
    }
}
