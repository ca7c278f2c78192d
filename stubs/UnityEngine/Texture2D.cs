// Stand-in for the Unity engine, written from the project's callers (not the engine's source).
// Texture2D: an array of colours with Unity's origin at the bottom-left; PNG reading and
// writing go through the BigGustave package.
using System;
using BigGustave;

namespace UnityEngine;

public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

public class Texture : Object
{
    public virtual int width { get; set; }
    public virtual int height { get; set; }
    public TextureWrapMode wrapMode { get; set; }
}

public class Texture2D : Texture
{
    int w, h;
    Color[] pixels;     // row by row, bottom row first

    public Texture2D(int width, int height)
    {
        w = Math.Max(1, width);
        h = Math.Max(1, height);
        pixels = new Color[w * h];
    }

    public override int width { get => w; set { } }
    public override int height { get => h; set { } }

    internal override void OnCloned() => pixels = (Color[])pixels.Clone();

    // Reads a PNG and takes its size; false (texture unchanged) when the data is not a PNG.
    public bool LoadImage(byte[] data)
    {
        if (data == null || data.Length == 0) return false;
        Png png;
        try { png = Png.Open(data, (IChunkVisitor)null); }
        catch (Exception) { return false; }
        var next = new Color[png.Width * png.Height];
        for (int y = 0; y < png.Height; y++)
            for (int x = 0; x < png.Width; x++)
            {
                var p = png.GetPixel(x, y);     // PNG rows run top-down
                next[(png.Height - 1 - y) * png.Width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
            }
        w = png.Width;
        h = png.Height;
        pixels = next;
        return true;
    }

    public byte[] EncodeToPNG()
    {
        var builder = PngBuilder.Create(w, h, true);
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
                var c = pixels[(h - 1 - y) * w + x];
                builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, y);
            }
        return builder.Save();
    }

    static byte ToByte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);

    public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];

    public void SetPixel(int x, int y, Color color)
    {
        if (x >= 0 && x < w && y >= 0 && y < h) pixels[y * w + x] = color;
    }

    public Color[] GetPixels() => (Color[])pixels.Clone();

    // A block from (x, y) counted from the bottom-left corner; outside pixels are clear.
    public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
    {
        var block = new Color[blockWidth * blockHeight];
        for (int j = 0; j < blockHeight; j++)
            for (int i = 0; i < blockWidth; i++)
                if (x + i >= 0 && x + i < w && y + j >= 0 && y + j < h)
                    block[j * blockWidth + i] = pixels[(y + j) * w + x + i];
        return block;
    }

    public void SetPixels(Color[] colors)
    {
        if (colors == null || colors.Length != pixels.Length)
            throw new ArgumentException("SetPixels: the array must hold width × height colours");
        Array.Copy(colors, pixels, pixels.Length);
    }

    public void Apply() { }

    // New size; the contents are cleared.
    public bool Resize(int width, int height)
    {
        w = Math.Max(1, width);
        h = Math.Max(1, height);
        pixels = new Color[w * h];
        return true;
    }
}
