// Stand-in for the Unity engine (UnityEngine Texture2D.EncodeToJPG's encoder): a baseline JPEG writer
// (8x8 DCT, the standard quantisation and Huffman tables scaled by quality, 4:4:4, no subsampling).
using System;
using System.IO;

namespace UnityEngine
{
    internal static class JpegEncoder
    {
        static readonly int[] Zigzag = {
            0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21,
            28, 35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61,
            54, 47, 55, 62, 63 };

        static readonly int[] LumQ = {
            16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
            18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };
        static readonly int[] ChrQ = {
            17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
            99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99 };

        static readonly byte[] DcLumBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
        static readonly byte[] DcLumVal = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        static readonly byte[] DcChrBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
        static readonly byte[] DcChrVal = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        static readonly byte[] AcLumBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
        static readonly byte[] AcLumVal = {
            0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07, 0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08,
            0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0, 0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
            0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59,
            0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
            0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6,
            0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
            0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa };
        static readonly byte[] AcChrBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
        static readonly byte[] AcChrVal = {
            0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71, 0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91,
            0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0, 0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
            0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58,
            0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
            0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4,
            0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
            0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa };

        // Canonical Huffman codes from a (bits, values) table: code[symbol], size[symbol].
        static void BuildCodes(byte[] bits, byte[] vals, out int[] code, out int[] size)
        {
            code = new int[256]; size = new int[256];
            int c = 0, k = 0;
            for (int len = 1; len <= 16; len++)
            {
                for (int i = 0; i < bits[len - 1]; i++)
                {
                    code[vals[k]] = c; size[vals[k]] = len; k++; c++;
                }
                c <<= 1;
            }
        }

        sealed class BitWriter
        {
            readonly Stream m_Out;
            int m_Buffer, m_Count;
            public BitWriter(Stream s) { m_Out = s; }
            public void Write(int code, int size)
            {
                for (int i = size - 1; i >= 0; i--)
                {
                    m_Buffer = (m_Buffer << 1) | ((code >> i) & 1);
                    if (++m_Count == 8) Flush8();
                }
            }
            void Flush8()
            {
                m_Out.WriteByte((byte)m_Buffer);
                if (m_Buffer == 0xFF) m_Out.WriteByte(0);
                m_Buffer = 0; m_Count = 0;
            }
            public void Finish() { while (m_Count != 0) Write(1, 1); }
        }

        static int[] Scale(int[] table, int quality)
        {
            quality = Math.Min(100, Math.Max(1, quality));
            int s = quality < 50 ? 5000 / quality : 200 - quality * 2;
            int[] r = new int[64];
            for (int i = 0; i < 64; i++) r[i] = Math.Min(255, Math.Max(1, (table[i] * s + 50) / 100));
            return r;
        }

        static void Marker(Stream s, int m) { s.WriteByte(0xFF); s.WriteByte((byte)m); }
        static void Word(Stream s, int v) { s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

        static void WriteHuff(Stream s, int cls, int id, byte[] bits, byte[] vals)
        {
            s.WriteByte((byte)(cls << 4 | id));
            s.Write(bits, 0, 16);
            s.Write(vals, 0, vals.Length);
        }

        static int Category(int v)
        {
            v = Math.Abs(v);
            int n = 0;
            while (v > 0) { n++; v >>= 1; }
            return n;
        }

        static int Bits(int v, int cat) { return v >= 0 ? v : v + (1 << cat) - 1; }

        static readonly double[,] Cos = MakeCos();
        static double[,] MakeCos()
        {
            double[,] c = new double[8, 8];
            for (int x = 0; x < 8; x++)
                for (int u = 0; u < 8; u++)
                    c[x, u] = Math.Cos((2 * x + 1) * u * Math.PI / 16);
            return c;
        }

        static int EncodeBlock(BitWriter w, double[] block, int[] q, int prevDc, int[] dcCode, int[] dcSize, int[] acCode, int[] acSize)
        {
            // Separable forward DCT: rows, then columns.
            double[] tmp = new double[64];
            for (int y = 0; y < 8; y++)
                for (int u = 0; u < 8; u++)
                {
                    double sum = 0;
                    for (int x = 0; x < 8; x++) sum += block[y * 8 + x] * Cos[x, u];
                    tmp[y * 8 + u] = sum;
                }
            int[] coef = new int[64];
            for (int v = 0; v < 8; v++)
                for (int u = 0; u < 8; u++)
                {
                    double sum = 0;
                    for (int y = 0; y < 8; y++) sum += tmp[y * 8 + u] * Cos[y, v];
                    double cu = u == 0 ? 1 / Math.Sqrt(2) : 1, cv = v == 0 ? 1 / Math.Sqrt(2) : 1;
                    coef[v * 8 + u] = (int)Math.Round(0.25 * cu * cv * sum / q[v * 8 + u]);
                }
            int dc = coef[0], diff = dc - prevDc, cat = Category(diff);
            w.Write(dcCode[cat], dcSize[cat]);
            if (cat > 0) w.Write(Bits(diff, cat), cat);
            int run = 0;
            for (int i = 1; i < 64; i++)
            {
                int c = coef[Zigzag[i]];
                if (c == 0) { run++; continue; }
                while (run > 15) { w.Write(acCode[0xF0], acSize[0xF0]); run -= 16; }
                int ca = Category(c);
                int sym = (run << 4) | ca;
                w.Write(acCode[sym], acSize[sym]);
                w.Write(Bits(c, ca), ca);
                run = 0;
            }
            if (run > 0) w.Write(acCode[0], acSize[0]);
            return dc;
        }

        // Unity's rows run bottom-up; JPEG's run top-down.
        internal static byte[] Encode(int width, int height, Color32[] pixels, int quality)
        {
            int[] lq = Scale(LumQ, quality), cq = Scale(ChrQ, quality);
            MemoryStream s = new MemoryStream();
            Marker(s, 0xD8);
            Marker(s, 0xE0); Word(s, 16); s.Write(new byte[] { 0x4A, 0x46, 0x49, 0x46, 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 }, 0, 14);
            Marker(s, 0xDB); Word(s, 2 + 65 * 2);
            s.WriteByte(0); for (int i = 0; i < 64; i++) s.WriteByte((byte)lq[Zigzag[i]]);
            s.WriteByte(1); for (int i = 0; i < 64; i++) s.WriteByte((byte)cq[Zigzag[i]]);
            Marker(s, 0xC0); Word(s, 17); s.WriteByte(8); Word(s, height); Word(s, width); s.WriteByte(3);
            s.WriteByte(1); s.WriteByte(0x11); s.WriteByte(0);
            s.WriteByte(2); s.WriteByte(0x11); s.WriteByte(1);
            s.WriteByte(3); s.WriteByte(0x11); s.WriteByte(1);
            Marker(s, 0xC4); Word(s, 2 + 4 * 17 + DcLumVal.Length + AcLumVal.Length + DcChrVal.Length + AcChrVal.Length);
            WriteHuff(s, 0, 0, DcLumBits, DcLumVal);
            WriteHuff(s, 1, 0, AcLumBits, AcLumVal);
            WriteHuff(s, 0, 1, DcChrBits, DcChrVal);
            WriteHuff(s, 1, 1, AcChrBits, AcChrVal);
            Marker(s, 0xDA); Word(s, 12); s.WriteByte(3);
            s.WriteByte(1); s.WriteByte(0x00); s.WriteByte(2); s.WriteByte(0x11); s.WriteByte(3); s.WriteByte(0x11);
            s.WriteByte(0); s.WriteByte(63); s.WriteByte(0);

            int[] dlc, dls, alc, als, dcc, dcs, acc, acs;
            BuildCodes(DcLumBits, DcLumVal, out dlc, out dls);
            BuildCodes(AcLumBits, AcLumVal, out alc, out als);
            BuildCodes(DcChrBits, DcChrVal, out dcc, out dcs);
            BuildCodes(AcChrBits, AcChrVal, out acc, out acs);

            BitWriter w = new BitWriter(s);
            double[] yb = new double[64], cbb = new double[64], crb = new double[64];
            int py = 0, pcb = 0, pcr = 0;
            for (int by = 0; by < height; by += 8)
                for (int bx = 0; bx < width; bx += 8)
                {
                    for (int j = 0; j < 8; j++)
                        for (int i = 0; i < 8; i++)
                        {
                            int x = Math.Min(width - 1, bx + i), yTop = Math.Min(height - 1, by + j);
                            Color32 c = pixels[(height - 1 - yTop) * width + x];
                            double r = c.r, g = c.g, b = c.b;
                            yb[j * 8 + i] = 0.299 * r + 0.587 * g + 0.114 * b - 128;
                            cbb[j * 8 + i] = -0.168736 * r - 0.331264 * g + 0.5 * b;
                            crb[j * 8 + i] = 0.5 * r - 0.418688 * g - 0.081312 * b;
                        }
                    py = EncodeBlock(w, yb, lq, py, dlc, dls, alc, als);
                    pcb = EncodeBlock(w, cbb, cq, pcb, dcc, dcs, acc, acs);
                    pcr = EncodeBlock(w, crb, cq, pcr, dcc, dcs, acc, acs);
                }
            w.Finish();
            Marker(s, 0xD9);
            return s.ToArray();
        }
    }
}
