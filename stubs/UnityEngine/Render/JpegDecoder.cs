// Stand-in for the Unity engine (UnityEngine Texture2D.LoadImage's JPEG reader): a baseline JPEG decoder
// (Huffman, any sampling factors, restart intervals, grey or YCbCr). Progressive files are not decoded.
using System;

namespace UnityEngine
{
    internal static class JpegDecoder
    {
        static readonly int[] Zigzag = {
            0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21,
            28, 35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61,
            54, 47, 55, 62, 63 };

        sealed class Huffman
        {
            public readonly int[] MaxCode = new int[18];
            public readonly int[] ValPtr = new int[17];
            public readonly int[] MinCode = new int[17];
            public byte[] Values;

            public Huffman(byte[] bits, byte[] values)
            {
                Values = values;
                int code = 0, k = 0;
                for (int len = 1; len <= 16; len++)
                {
                    ValPtr[len] = k;
                    MinCode[len] = code;
                    code += bits[len - 1];
                    k += bits[len - 1];
                    MaxCode[len] = bits[len - 1] > 0 ? code - 1 : -1;
                    code <<= 1;
                }
                MaxCode[17] = int.MaxValue;
            }
        }

        sealed class Component
        {
            public int Id, H, V, Tq, Td, Ta, Pred;
            public int BlocksW, BlocksH;
            public byte[] Plane;
        }

        sealed class BitReader
        {
            readonly byte[] m_Data;
            public int Pos;
            int m_Buffer, m_Count;
            public BitReader(byte[] data, int pos) { m_Data = data; Pos = pos; }

            public int Bit()
            {
                if (m_Count == 0)
                {
                    int b = 0;
                    if (Pos < m_Data.Length)
                    {
                        b = m_Data[Pos];
                        if (b == 0xFF)
                        {
                            int next = Pos + 1 < m_Data.Length ? m_Data[Pos + 1] : 0;
                            if (next == 0) Pos += 2;      // stuffed zero
                            else b = 0;                    // a marker: feed zeros, stay put
                        }
                        else Pos++;
                    }
                    m_Buffer = b;
                    m_Count = 8;
                }
                m_Count--;
                return (m_Buffer >> m_Count) & 1;
            }

            public int Bits(int n)
            {
                int v = 0;
                for (int i = 0; i < n; i++) v = (v << 1) | Bit();
                return v;
            }

            // After a restart interval: drop the partial byte and step over the RSTn marker.
            public void Restart()
            {
                m_Count = 0;
                while (Pos + 1 < m_Data.Length && !(m_Data[Pos] == 0xFF && m_Data[Pos + 1] >= 0xD0 && m_Data[Pos + 1] <= 0xD7)) Pos++;
                Pos += 2;
            }
        }

        static int Decode(BitReader r, Huffman h)
        {
            int code = r.Bit(), len = 1;
            while (len <= 16 && code > h.MaxCode[len]) { code = (code << 1) | r.Bit(); len++; }
            if (len > 16) throw new FormatException("bad Huffman code");
            return h.Values[h.ValPtr[len] + code - h.MinCode[len]];
        }

        static int Extend(int v, int t) { return t == 0 ? 0 : (v < (1 << (t - 1)) ? v - (1 << t) + 1 : v); }

        static readonly float[,] Cos = MakeCos();
        static float[,] MakeCos()
        {
            float[,] c = new float[8, 8];
            for (int x = 0; x < 8; x++)
                for (int u = 0; u < 8; u++)
                    c[x, u] = (float)((u == 0 ? 1 / Math.Sqrt(2) : 1) * Math.Cos((2 * x + 1) * u * Math.PI / 16));
            return c;
        }

        // Separable inverse DCT into an 8x8 block of the component plane.
        static void Idct(int[] coef, byte[] plane, int stride, int ox, int oy)
        {
            float[] tmp = new float[64];
            for (int v = 0; v < 8; v++)
                for (int x = 0; x < 8; x++)
                {
                    float s = 0;
                    for (int u = 0; u < 8; u++) s += Cos[x, u] * coef[v * 8 + u];
                    tmp[v * 8 + x] = s;
                }
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++)
                {
                    float s = 0;
                    for (int v = 0; v < 8; v++) s += Cos[y, v] * tmp[v * 8 + x];
                    int val = (int)Math.Round(s / 4f + 128f);
                    plane[(oy + y) * stride + ox + x] = (byte)(val < 0 ? 0 : val > 255 ? 255 : val);
                }
        }

        static int Word(byte[] d, int p) { return (d[p] << 8) | d[p + 1]; }

        // Unity's rows run bottom-up; JPEG's run top-down.
        internal static bool TryDecode(byte[] d, out int width, out int height, out Color32[] pixels)
        {
            width = 0; height = 0; pixels = null;
            try { return Run(d, out width, out height, out pixels); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                return false;
            }
        }

        static bool Run(byte[] d, out int width, out int height, out Color32[] pixels)
        {
            width = 0; height = 0; pixels = null;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int[][] quant = new int[4][];
            Huffman[] dc = new Huffman[4], ac = new Huffman[4];
            Component[] comps = null;
            int restart = 0, hmax = 1, vmax = 1, mcusX = 0, mcusY = 0;
            int pos = 2;
            while (pos + 4 <= d.Length)
            {
                if (d[pos] != 0xFF) { pos++; continue; }
                int marker = d[pos + 1];
                if (marker == 0xFF) { pos++; continue; }
                if (marker == 0xD8 || (marker >= 0xD0 && marker <= 0xD7)) { pos += 2; continue; }
                if (marker == 0xD9) break;
                int len = Word(d, pos + 2), seg = pos + 4, end = pos + 2 + len;
                switch (marker)
                {
                    case 0xDB:
                        while (seg < end)
                        {
                            int pq = d[seg] >> 4, tq = d[seg] & 15;
                            seg++;
                            int[] q = new int[64];
                            for (int i = 0; i < 64; i++) { q[Zigzag[i]] = pq == 0 ? d[seg] : Word(d, seg); seg += pq == 0 ? 1 : 2; }
                            quant[tq & 3] = q;
                        }
                        break;
                    case 0xC4:
                        while (seg < end)
                        {
                            int tc = d[seg] >> 4, th = d[seg] & 15;
                            byte[] bits = new byte[16];
                            Array.Copy(d, seg + 1, bits, 0, 16);
                            int n = 0;
                            foreach (byte b in bits) n += b;
                            byte[] vals = new byte[n];
                            Array.Copy(d, seg + 17, vals, 0, n);
                            if (tc == 0) dc[th & 3] = new Huffman(bits, vals); else ac[th & 3] = new Huffman(bits, vals);
                            seg += 17 + n;
                        }
                        break;
                    case 0xDD:
                        restart = Word(d, seg);
                        break;
                    case 0xC0:
                    case 0xC1:
                        height = Word(d, seg + 1);
                        width = Word(d, seg + 3);
                        int nc = d[seg + 5];
                        comps = new Component[nc];
                        for (int i = 0; i < nc; i++)
                        {
                            int o = seg + 6 + i * 3;
                            comps[i] = new Component { Id = d[o], H = d[o + 1] >> 4, V = d[o + 1] & 15, Tq = d[o + 2] };
                            hmax = Math.Max(hmax, comps[i].H);
                            vmax = Math.Max(vmax, comps[i].V);
                        }
                        mcusX = (width + 8 * hmax - 1) / (8 * hmax);
                        mcusY = (height + 8 * vmax - 1) / (8 * vmax);
                        foreach (Component c in comps)
                        {
                            c.BlocksW = mcusX * c.H;
                            c.BlocksH = mcusY * c.V;
                            c.Plane = new byte[c.BlocksW * 8 * c.BlocksH * 8];
                        }
                        break;
                    case 0xC2:
                    case 0xC3:
                    case 0xC5: case 0xC6: case 0xC7: case 0xC9: case 0xCA: case 0xCB: case 0xCD: case 0xCE: case 0xCF:
                        return false;   // progressive, lossless or arithmetic: not read here
                    case 0xDA:
                        if (comps == null) return false;
                        int ns = d[seg];
                        Component[] scan = new Component[ns];
                        for (int i = 0; i < ns; i++)
                        {
                            int id = d[seg + 1 + i * 2], t = d[seg + 2 + i * 2];
                            foreach (Component c in comps) if (c.Id == id) scan[i] = c;
                            if (scan[i] == null) return false;
                            scan[i].Td = t >> 4; scan[i].Ta = t & 15;
                        }
                        end = DecodeScan(d, end, scan, mcusX, mcusY, restart, quant, dc, ac, width, height, hmax, vmax);
                        break;
                }
                pos = end;
            }
            if (comps == null || width == 0 || height == 0) return false;
            pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    byte Y = Sample(comps[0], x, y, hmax, vmax);
                    Color32 px;
                    if (comps.Length >= 3)
                    {
                        float cb = Sample(comps[1], x, y, hmax, vmax) - 128f, cr = Sample(comps[2], x, y, hmax, vmax) - 128f;
                        px = new Color32(Clamp(Y + 1.402f * cr), Clamp(Y - 0.344136f * cb - 0.714136f * cr), Clamp(Y + 1.772f * cb), 255);
                    }
                    else px = new Color32(Y, Y, Y, 255);
                    pixels[(height - 1 - y) * width + x] = px;
                }
            return true;
        }

        static byte Clamp(float v) { int i = (int)Math.Round(v); return (byte)(i < 0 ? 0 : i > 255 ? 255 : i); }

        static byte Sample(Component c, int x, int y, int hmax, int vmax)
        {
            int sx = x * c.H / hmax, sy = y * c.V / vmax;
            return c.Plane[sy * c.BlocksW * 8 + sx];
        }

        static int DecodeScan(byte[] d, int pos, Component[] scan, int mcusX, int mcusY, int restart,
            int[][] quant, Huffman[] dcT, Huffman[] acT, int width, int height, int hmax, int vmax)
        {
            BitReader r = new BitReader(d, pos);
            foreach (Component c in scan) c.Pred = 0;
            int[] coef = new int[64];
            bool single = scan.Length == 1;
            // A single-component scan is not interleaved: it runs over the blocks that cover that
            // component's own (subsampled) image, row by row.
            int perRow = 0, total = mcusX * mcusY;
            if (single)
            {
                Component c = scan[0];
                perRow = ((width * c.H + hmax - 1) / hmax + 7) / 8;
                total = perRow * (((height * c.V + vmax - 1) / vmax + 7) / 8);
            }
            for (int m = 0; m < total; m++)
            {
                if (restart > 0 && m > 0 && m % restart == 0)
                {
                    r.Restart();
                    foreach (Component c in scan) c.Pred = 0;
                }
                if (single)
                {
                    Block(r, scan[0], coef, quant, dcT, acT, (m % perRow) * 8, (m / perRow) * 8);
                    continue;
                }
                int mx = m % mcusX, my = m / mcusX;
                foreach (Component c in scan)
                    for (int by = 0; by < c.V; by++)
                        for (int bx = 0; bx < c.H; bx++)
                            Block(r, c, coef, quant, dcT, acT, (mx * c.H + bx) * 8, (my * c.V + by) * 8);
            }
            // Step to the next marker after the entropy-coded data.
            int p = r.Pos;
            while (p + 1 < d.Length && !(d[p] == 0xFF && d[p + 1] != 0 && !(d[p + 1] >= 0xD0 && d[p + 1] <= 0xD7))) p++;
            return p;
        }

        static void Block(BitReader r, Component c, int[] coef, int[][] quant, Huffman[] dcT, Huffman[] acT, int ox, int oy)
        {
            Array.Clear(coef, 0, 64);
            int[] q = quant[c.Tq & 3];
            Huffman dc = dcT[c.Td & 3], ac = acT[c.Ta & 3];
            if (q == null || dc == null || ac == null) throw new FormatException("missing table");
            int t = Decode(r, dc);
            c.Pred += Extend(r.Bits(t), t);
            coef[0] = c.Pred * q[0];
            for (int k = 1; k < 64;)
            {
                int rs = Decode(r, ac), run = rs >> 4, size = rs & 15;
                if (size == 0)
                {
                    if (run != 15) break;
                    k += 16;
                    continue;
                }
                k += run;
                if (k > 63) break;
                int z = Zigzag[k];
                coef[z] = Extend(r.Bits(size), size) * q[z];
                k++;
            }
            if (ox + 8 > c.BlocksW * 8 || oy + 8 > c.BlocksH * 8) return;
            Idct(coef, c.Plane, c.BlocksW * 8, ox, oy);
        }
    }
}
