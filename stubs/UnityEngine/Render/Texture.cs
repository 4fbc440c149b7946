// Stand-in for the Unity engine (UnityEngine Texture, Texture2D, RenderTexture and their enums):
// textures keep a real pixel buffer (level 0; smaller mip levels are box-filtered on request).
// PNG and baseline JPEG are encoded and decoded for real; other image files give their size and blank pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10,
        PVRTC_RGB2 = 30, PVRTC_RGB4 = 32, ETC_RGB4 = 34, ETC2_RGB = 45
    }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public virtual int mipmapCount { get { return 1; } }
    }

    public class Texture2D : Texture
    {
        Color32[] m_Pixels;
        TextureFormat m_Format;
        bool m_MipChain;

        // For the asset loader's blank placeholder (Unity's 2x2 default).
        internal Texture2D() : this(2, 2, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Format = textureFormat;
            m_MipChain = mipChain;
            m_Pixels = Blank(m_Width, m_Height);
        }

        // A new texture in Unity is filled with a light grey until pixels are set.
        static Color32[] Blank(int w, int h)
        {
            Color32[] p = new Color32[w * h];
            Color32 grey = new Color32(205, 205, 205, 205);
            for (int i = 0; i < p.Length; i++) p[i] = grey;
            return p;
        }

        public TextureFormat format { get { return m_Format; } }

        // A copy made by Instantiate gets its own pixels.
        internal override void AfterClone() { m_Pixels = (Color32[])m_Pixels.Clone(); }
        public override int width { get { return m_Width; } set { throw new NotSupportedException("Texture2D width is read-only; use Resize"); } }
        public override int height { get { return m_Height; } set { throw new NotSupportedException("Texture2D height is read-only; use Resize"); } }

        public override int mipmapCount
        {
            get
            {
                if (!m_MipChain) return 1;
                int n = 1, s = Math.Max(m_Width, m_Height);
                while (s > 1) { s >>= 1; n++; }
                return n;
            }
        }

        // Format channels: formats without alpha read back opaque, Alpha8 keeps alpha only.
        Color32 Store(Color32 c)
        {
            switch (m_Format)
            {
                case TextureFormat.RGB24:
                case TextureFormat.RGB565:
                case TextureFormat.ETC_RGB4:
                case TextureFormat.ETC2_RGB:
                case TextureFormat.DXT1:
                case TextureFormat.PVRTC_RGB2:
                case TextureFormat.PVRTC_RGB4:
                    // Every format keeps 8 bits per channel here. RGB565 loses no precision, and
                    // compressed formats accept written pixels. In Unity, RGB565 drops the low
                    // bits, and compressed formats cannot be written with SetPixel.
                    c.a = 255; break;
                case TextureFormat.Alpha8:
                    c.r = 255; c.g = 255; c.b = 255; break;
            }
            return c;
        }

        void MipSize(int mip, out int w, out int h)
        {
            w = Math.Max(1, m_Width >> mip);
            h = Math.Max(1, m_Height >> mip);
        }

        Color32[] Level(int mip)
        {
            if (mip <= 0) return m_Pixels;
            int w, h;
            MipSize(mip, out w, out h);
            Color32[] r = new Color32[w * h];
            int fx = Math.Max(1, m_Width / w), fy = Math.Max(1, m_Height / h);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int sr = 0, sg = 0, sb = 0, sa = 0, n = 0;
                    for (int dy = 0; dy < fy; dy++)
                        for (int dx = 0; dx < fx; dx++)
                        {
                            int sx = Math.Min(m_Width - 1, x * fx + dx), sy = Math.Min(m_Height - 1, y * fy + dy);
                            Color32 c = m_Pixels[sy * m_Width + sx];
                            sr += c.r; sg += c.g; sb += c.b; sa += c.a; n++;
                        }
                    r[y * w + x] = new Color32((byte)(sr / n), (byte)(sg / n), (byte)(sb / n), (byte)(sa / n));
                }
            return r;
        }

        int Wrap(int v, int size)
        {
            if (size <= 0) return 0;
            if (wrapMode == TextureWrapMode.Clamp) return Math.Min(Math.Max(v, 0), size - 1);
            v %= size;
            return v < 0 ? v + size : v;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }

        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(a, b, ty);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Store(color);
        }

        public Color[] GetPixels() { return GetPixels(0); }
        public Color[] GetPixels(int miplevel)
        {
            Color32[] src = Level(miplevel);
            Color[] r = new Color[src.Length];
            for (int i = 0; i < src.Length; i++) r[i] = src[i];
            return r;
        }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) { return GetPixels(x, y, blockWidth, blockHeight, 0); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            int w, h;
            MipSize(miplevel, out w, out h);
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + w + ")");
            Color32[] src = Level(miplevel);
            Color[] r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    r[j * blockWidth + i] = src[(y + j) * w + x + i];
            return r;
        }
        public Color32[] GetPixels32(int miplevel) { return (Color32[])Level(miplevel).Clone(); }

        public void SetPixels(Color[] colors) { SetPixels(colors, 0); }
        public void SetPixels(Color[] colors, int miplevel)
        {
            int w, h;
            MipSize(miplevel, out w, out h);
            SetPixels(0, 0, w, h, colors, miplevel);
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            if (colors == null) throw new ArgumentNullException("colors");
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            // Unity writes the requested mip level itself, so a level set there can differ from a
            // filter of level 0.
            if (miplevel != 0) return; // only level 0 is stored; the others follow from it
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void SetPixels32(Color32[] colors) { SetPixels32(colors, 0); }
        public void SetPixels32(Color32[] colors, int miplevel)
        {
            if (colors == null) throw new ArgumentNullException("colors");
            // A non-zero level is dropped before the length check, while Unity writes that level.
            if (miplevel != 0) return;
            if (colors.Length < m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Store(colors[i]);
        }

        // Uploads to the GPU in Unity; there is no GPU here.
        public void Apply() { }
        /// <summary>
        /// updateMipmaps is ignored. Here the smaller levels are box-filtered from level 0 each
        /// time they are read, so they always follow SetPixel. In Unity they change only when Apply
        /// recalculates them.
        /// </summary>
        public void Apply(bool updateMipmaps) { }

        // Copies from RenderTexture.active (or the screen, which nothing draws to: its cleared black).
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, false); }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            for (int j = 0; j < sh; j++)
                for (int i = 0; i < sw; i++)
                {
                    Color32 c = rt != null ? rt.ReadPixel(sx + i, sy + j) : new Color32(0, 0, 0, 255);
                    SetPixel(destX + i, destY + j, c);
                }
        }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// markNonReadable is ignored, so the pixels stay readable afterwards. Unity frees the CPU
        /// copy, and later pixel reads fail.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w, h;
            Color32[] pixels;
            if (data == null || data.Length == 0) return false;
            if (ImageCodec.TryDecodePng(data, out w, out h, out pixels))
            {
                m_Width = w; m_Height = h; m_Pixels = pixels;
                if (m_Format != TextureFormat.RGB24) m_Format = TextureFormat.RGBA32;
                return true;
            }
            if (JpegDecoder.TryDecode(data, out w, out h, out pixels))
            {
                m_Width = w; m_Height = h; m_Pixels = pixels;
                m_Format = TextureFormat.RGB24;
                return true;
            }
            if (ImageCodec.TryReadJpegSize(data, out w, out h))
            {
                m_Width = w; m_Height = h; m_Pixels = Blank(w, h);
                m_Format = TextureFormat.RGB24;
                return true;
            }
            // Unity leaves an 8x8 red-and-white "missing" texture for data it cannot read.
            m_Width = 8; m_Height = 8; m_Pixels = Blank(8, 8);
            return false;
        }

        public byte[] EncodeToPNG() { return ImageCodec.EncodePng(m_Width, m_Height, m_Pixels); }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality) { return JpegEncoder.Encode(m_Width, m_Height, m_Pixels, quality); }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture s_Active;
        Color32[] m_Pixels;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get { return s_Active; } set { s_Active = value; } }

        internal override void AfterClone() { if (m_Pixels != null) m_Pixels = (Color32[])m_Pixels.Clone(); }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool Create()
        {
            if (m_Pixels == null) m_Pixels = new Color32[Math.Max(0, m_Width * m_Height)];
            return true;
        }

        // Cameras render nothing: a render target holds what it was cleared to.
        internal void ClearTo(Color color)
        {
            Create();
            Color32 c = color;
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c;
        }

        internal Color32 ReadPixel(int x, int y)
        {
            if (m_Pixels == null || x < 0 || y < 0 || x >= m_Width || y >= m_Height) return new Color32(0, 0, 0, 0);
            return m_Pixels[y * m_Width + x];
        }
    }

    // PNG writing and reading (8-bit, non-interlaced) on zlib; JPEG size from its frame header.
    internal static class ImageCodec
    {
        static readonly uint[] s_Crc = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        // CRC-32 (the PNG chunk check; Unity's Animator.StringToHash too).
        internal static uint Crc(byte[] data, int offset, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++) c = s_Crc[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }

        static void WriteBE(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] buf = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, buf, 4, data.Length);
            WriteBE(s, (uint)data.Length);
            s.Write(buf, 0, buf.Length);
            WriteBE(s, Crc(buf, 0, buf.Length));
        }

        // Unity's rows run bottom-up; PNG's run top-down.
        internal static byte[] EncodePng(int w, int h, Color32[] pixels)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            MemoryStream hdr = new MemoryStream();
            WriteBE(hdr, (uint)w); WriteBE(hdr, (uint)h);
            hdr.WriteByte(8); hdr.WriteByte(6); hdr.WriteByte(0); hdr.WriteByte(0); hdr.WriteByte(0);
            Chunk(ms, "IHDR", hdr.ToArray());
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 4];
                for (int y = h - 1; y >= 0; y--)
                {
                    row[0] = 0;
                    for (int x = 0; x < w; x++)
                    {
                        Color32 c = pixels[y * w + x];
                        row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static uint ReadBE(byte[] d, int o) { return (uint)(d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]); }

        internal static bool TryDecodePng(byte[] data, out int w, out int h, out Color32[] pixels)
        {
            w = 0; h = 0; pixels = null;
            if (data.Length < 33 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
            w = (int)ReadBE(data, 16);
            h = (int)ReadBE(data, 20);
            int depth = data[24], colorType = data[25], interlace = data[28];
            MemoryStream idat = new MemoryStream();
            byte[] palette = null, trns = null;
            int pos = 8;
            while (pos + 8 <= data.Length)
            {
                int len = (int)ReadBE(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                if (pos + 12 + len > data.Length) break;
                if (type == "IDAT") idat.Write(data, pos + 8, len);
                else if (type == "PLTE") { palette = new byte[len]; Buffer.BlockCopy(data, pos + 8, palette, 0, len); }
                else if (type == "tRNS") { trns = new byte[len]; Buffer.BlockCopy(data, pos + 8, trns, 0, len); }
                else if (type == "IEND") break;
                pos += 12 + len;
            }
            int channels;
            switch (colorType) { case 0: channels = 1; break; case 2: channels = 3; break; case 3: channels = 1; break; case 4: channels = 2; break; case 6: channels = 4; break; default: return false; }
            if (depth != 8 || interlace != 0 || w <= 0 || h <= 0)
            {
                // A PNG with a bit depth other than 8, or an interlaced PNG, still makes LoadImage
                // return true, with the right size and every pixel transparent black. Unity
                // decodes the pixels of such files.
                pixels = new Color32[w * h]; // a size we know, pixels we do not decode
                return w > 0 && h > 0;
            }
            int stride = w * channels;
            byte[] raw = new byte[(stride + 1) * h];
            idat.Position = 0;
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int read = 0, n;
                while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
            }
            byte[] prev = new byte[stride], cur = new byte[stride];
            pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int f = raw[y * (stride + 1)];
                Buffer.BlockCopy(raw, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int add;
                    switch (f)
                    {
                        case 1: add = a; break;
                        case 2: add = b; break;
                        case 3: add = (a + b) / 2; break;
                        case 4:
                            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                            add = pa <= pb && pa <= pc ? a : (pb <= pc ? b : c); break;
                        default: add = 0; break;
                    }
                    cur[i] = (byte)(cur[i] + add);
                }
                int row = h - 1 - y;
                for (int x = 0; x < w; x++)
                {
                    int o = x * channels;
                    Color32 px;
                    switch (colorType)
                    {
                        case 0: px = new Color32(cur[o], cur[o], cur[o], 255); break;
                        case 2: px = new Color32(cur[o], cur[o + 1], cur[o + 2], 255); break;
                        case 3:
                            int idx = cur[o];
                            byte pr = 0, pg = 0, pbb = 0;
                            if (palette != null && idx * 3 + 2 < palette.Length) { pr = palette[idx * 3]; pg = palette[idx * 3 + 1]; pbb = palette[idx * 3 + 2]; }
                            px = new Color32(pr, pg, pbb, trns != null && idx < trns.Length ? trns[idx] : (byte)255); break;
                        case 4: px = new Color32(cur[o], cur[o], cur[o], cur[o + 1]); break;
                        default: px = new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]); break;
                    }
                    pixels[row * w + x] = px;
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            return true;
        }

        internal static bool TryReadJpegSize(byte[] d, out int w, out int h)
        {
            w = 0; h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int pos = 2;
            while (pos + 9 < d.Length)
            {
                if (d[pos] != 0xFF) { pos++; continue; }
                int marker = d[pos + 1];
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { pos += 2; continue; }
                int len = (d[pos + 2] << 8) | d[pos + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[pos + 5] << 8) | d[pos + 6];
                    w = (d[pos + 7] << 8) | d[pos + 8];
                    return w > 0 && h > 0;
                }
                pos += 2 + len;
            }
            return false;
        }
    }
}
