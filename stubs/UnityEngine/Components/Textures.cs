// Stand-in for Unity's engine (UnityEngine.Texture, Texture2D, RenderTexture, Sprite): sizes are kept, pixels are blank, EncodeToPNG writes a real PNG; a plain working replacement so the game's code runs; not Unity's code.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }

        /// <summary>
        /// Does nothing in this stub, so the texture's pixels stay blank; in Unity it copies the
        /// given rectangle of the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        /// <summary>
        /// Empty in this stub; in Unity it uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        // A blank (black) PNG of the texture's size: RGB for RGB24, RGBA otherwise.
        public byte[] EncodeToPNG()
        {
            bool rgb = format == TextureFormat.RGB24 || format == TextureFormat.RGB565;
            int bpp = rgb ? 3 : 4, rowLen = 1 + width * bpp;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[rowLen];   // filter byte 0, then zero pixels
                for (int y = 0; y < height; y++) z.Write(row, 0, rowLen);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            PutInt(ihdr, 0, width);
            PutInt(ihdr, 4, height);
            ihdr[8] = 8;                     // bit depth
            ihdr[9] = (byte)(rgb ? 2 : 6);   // colour type: RGB or RGBA
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Takes the size from a PNG header; other data is refused.
        public bool LoadImage(byte[] data)
        {
            // Unity also accepts JPG data and replaces the texture's pixels; this stub refuses a
            // JPG and keeps only a PNG's size.
            if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
            width = GetInt(data, 16);
            height = GetInt(data, 20);
            return true;
        }

        static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static int GetInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[12 + data.Length];
            PutInt(buf, 0, data.Length);
            for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
            data.CopyTo(buf, 8);
            PutInt(buf, 8 + data.Length, (int)Crc32Util.Compute(buf, 4, 4 + data.Length));
            s.Write(buf, 0, buf.Length);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }   // in pixels from the rect's bottom-left
        public float pixelsPerUnit { get; private set; } = 100f;

        public Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = "" };
        }
    }
}
