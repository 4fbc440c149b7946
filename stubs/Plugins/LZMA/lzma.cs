// Stand-in for the LZMA Unity plugin (class lzma): decompressBuffer unpacks an LZMA-alone stream
// (5 property bytes, 8 bytes of unpacked size, then the range-coded data) into a new buffer.
// Returns 0 on success and a non-zero code for a damaged or truncated stream.
using System;
using System.IO;

public static class lzma
{
    public static int decompressBuffer(byte[] inBuffer, ref byte[] outBuffer)
    {
        if (inBuffer == null || inBuffer.Length < 13) return 1;
        try
        {
            outBuffer = new LzmaDecoder(inBuffer).Decode();
            return 0;
        }
        catch (Exception)
        {
            return 2;
        }
    }

    private sealed class LzmaDecoder
    {
        const int NumStates = 12, PosStatesMax = 16, EndPosModelIndex = 14, NumFullDistances = 128;
        const uint TopValue = 1u << 24;

        readonly byte[] input;
        int inPos;
        uint range = 0xFFFFFFFF, code;

        readonly int lc, lp, pb;
        readonly long outSize;

        readonly ushort[] isMatch = Probs(NumStates * PosStatesMax), isRep = Probs(NumStates), isRepG0 = Probs(NumStates);
        readonly ushort[] isRepG1 = Probs(NumStates), isRepG2 = Probs(NumStates), isRep0Long = Probs(NumStates * PosStatesMax);
        readonly ushort[][] posSlot = { Probs(64), Probs(64), Probs(64), Probs(64) };
        readonly ushort[] specPos = Probs(1 + NumFullDistances - EndPosModelIndex), align = Probs(16);
        readonly ushort[] literals;
        readonly LenDecoder lenDecoder = new LenDecoder(), repLenDecoder = new LenDecoder();

        public LzmaDecoder(byte[] input)
        {
            this.input = input;
            int d = input[0];
            if (d >= 9 * 5 * 5) throw new InvalidDataException("bad LZMA properties");
            lc = d % 9; d /= 9; lp = d % 5; pb = d / 5;
            outSize = BitConverter.ToInt64(input, 5);
            literals = Probs(0x300 << (lc + lp));
            inPos = 13;
            NextByte();
            for (int i = 0; i < 4; i++) code = (code << 8) | NextByte();
        }

        static ushort[] Probs(int count)
        {
            ushort[] p = new ushort[count];
            for (int i = 0; i < count; i++) p[i] = 1024;
            return p;
        }

        byte NextByte()
        {
            if (inPos >= input.Length) throw new EndOfStreamException("LZMA stream truncated");
            return input[inPos++];
        }

        int Bit(ushort[] probs, int index)
        {
            uint bound = (range >> 11) * probs[index];
            int bit;
            if (code < bound)
            {
                range = bound;
                probs[index] += (ushort)((2048 - probs[index]) >> 5);
                bit = 0;
            }
            else
            {
                range -= bound;
                code -= bound;
                probs[index] -= (ushort)(probs[index] >> 5);
                bit = 1;
            }
            if (range < TopValue) { range <<= 8; code = (code << 8) | NextByte(); }
            return bit;
        }

        uint DirectBits(int count)
        {
            uint result = 0;
            for (; count > 0; count--)
            {
                range >>= 1;
                uint bit = code >= range ? 1u : 0u;
                if (bit == 1) code -= range;
                result = (result << 1) | bit;
                if (range < TopValue) { range <<= 8; code = (code << 8) | NextByte(); }
            }
            return result;
        }

        int Tree(ushort[] probs, int offset, int numBits)
        {
            int m = 1;
            for (int i = 0; i < numBits; i++) m = (m << 1) + Bit(probs, offset + m);
            return m - (1 << numBits);
        }

        int ReverseTree(ushort[] probs, int offset, int numBits)
        {
            int m = 1, symbol = 0;
            for (int i = 0; i < numBits; i++)
            {
                int bit = Bit(probs, offset + m);
                m = (m << 1) + bit;
                symbol |= bit << i;
            }
            return symbol;
        }

        sealed class LenDecoder
        {
            public readonly ushort[] choice = Probs(2), low = Probs(PosStatesMax << 3), mid = Probs(PosStatesMax << 3), high = Probs(256);
        }

        int Length(LenDecoder d, int posState)
        {
            if (Bit(d.choice, 0) == 0) return Tree(d.low, posState << 3, 3);
            if (Bit(d.choice, 1) == 0) return 8 + Tree(d.mid, posState << 3, 3);
            return 16 + Tree(d.high, 0, 8);
        }

        public byte[] Decode()
        {
            int state = 0;
            uint rep0 = 0, rep1 = 0, rep2 = 0, rep3 = 0;
            long pos = 0;
            int pbMask = (1 << pb) - 1, lpMask = (1 << lp) - 1;
            System.Collections.Generic.List<byte> outBytes = new System.Collections.Generic.List<byte>(outSize > 0 ? (int)outSize : 4096);

            while (outSize < 0 || pos < outSize)
            {
                int posState = (int)(pos & pbMask);
                if (Bit(isMatch, (state << 4) + posState) == 0)
                {
                    int prevByte = pos > 0 ? outBytes[(int)pos - 1] : 0;
                    int baseIndex = 0x300 * ((((int)pos & lpMask) << lc) + (prevByte >> (8 - lc)));
                    int symbol = 1;
                    if (state >= 7)
                    {
                        int matchByte = outBytes[(int)(pos - rep0 - 1)];
                        while (symbol < 0x100)
                        {
                            int matchBit = (matchByte >> 7) & 1;
                            matchByte <<= 1;
                            int bit = Bit(literals, baseIndex + ((1 + matchBit) << 8) + symbol);
                            symbol = (symbol << 1) | bit;
                            if (matchBit != bit) break;
                        }
                    }
                    while (symbol < 0x100) symbol = (symbol << 1) | Bit(literals, baseIndex + symbol);
                    outBytes.Add((byte)symbol);
                    pos++;
                    state = state < 4 ? 0 : (state < 10 ? state - 3 : state - 6);
                    continue;
                }

                int len;
                if (Bit(isRep, state) == 1)
                {
                    if (pos == 0) throw new InvalidDataException("LZMA repeat before any data");
                    if (Bit(isRepG0, state) == 0)
                    {
                        if (Bit(isRep0Long, (state << 4) + posState) == 0)
                        {
                            state = state < 7 ? 9 : 11;
                            outBytes.Add(outBytes[(int)(pos - rep0 - 1)]);
                            pos++;
                            continue;
                        }
                    }
                    else
                    {
                        uint distance;
                        if (Bit(isRepG1, state) == 0)
                        {
                            distance = rep1;
                        }
                        else
                        {
                            if (Bit(isRepG2, state) == 0)
                            {
                                distance = rep2;
                            }
                            else
                            {
                                distance = rep3;
                                rep3 = rep2;
                            }
                            rep2 = rep1;
                        }
                        rep1 = rep0;
                        rep0 = distance;
                    }
                    len = Length(repLenDecoder, posState);
                    state = state < 7 ? 8 : 11;
                }
                else
                {
                    rep3 = rep2; rep2 = rep1; rep1 = rep0;
                    len = Length(lenDecoder, posState);
                    state = state < 7 ? 7 : 10;
                    int slot = Tree(posSlot[Math.Min(len, 3)], 0, 6);
                    if (slot >= 4)
                    {
                        int numDirectBits = (slot >> 1) - 1;
                        rep0 = (uint)((2 | (slot & 1)) << numDirectBits);
                        if (slot < EndPosModelIndex)
                        {
                            rep0 += (uint)ReverseTree(specPos, (int)rep0 - slot - 1, numDirectBits);
                        }
                        else
                        {
                            rep0 += DirectBits(numDirectBits - 4) << 4;
                            rep0 += (uint)ReverseTree(align, 0, 4);
                            if (rep0 == 0xFFFFFFFF) break; // end marker
                        }
                    }
                    else
                    {
                        rep0 = (uint)slot;
                    }
                    if (rep0 >= pos) throw new InvalidDataException("LZMA distance out of range");
                }

                for (int i = 0; i < len + 2 && (outSize < 0 || pos < outSize); i++)
                {
                    outBytes.Add(outBytes[(int)(pos - rep0 - 1)]);
                    pos++;
                }
            }
            return outBytes.ToArray();
        }
    }
}
