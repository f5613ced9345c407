/*
 * Turns a string into a square grid of QR modules (true = dark), using byte mode, error correction
 * level L, versions 1 to 9 and a fixed mask 0. Encode picks the smallest version that fits, packs
 * the header, data, terminator and pad bytes with AppendBits, and adds Reed-Solomon codewords per
 * block from ComputeReedSolomon. It then interleaves the blocks. A parallel isFunction grid marks
 * the finder, timing, alignment, format and version cells, so the zigzag data placement skips
 * them. The static constructor must fill the GF(256) tables before GfMul is used.
 */
using System;
using System.Text;

namespace DALNELOR.TheThucVanBan
{
    public static class QrMatrixEncoder
    {
        // Mã hóa cấp độ L (Low): Tối ưu giới hạn dung lượng mã Byte (Byte mode) cho phiên bản Version 1..9
        private static readonly int[] DataCapacityL = { 0, 19, 34, 55, 80, 108, 136, 156, 194, 232 };
        /// <summary>
        /// Indexed by version, with a dummy entry at 0. Read together, the tables give, e.g.,
        /// version 6 as 136 data codewords in 2 blocks with 18 ECC codewords each.
        /// </summary>
        private static readonly int[] EcCodewordsPerBlockL = { 0, 7, 10, 15, 20, 26, 18, 20, 24, 30 };
        private static readonly int[] NumBlocksL = { 0, 1, 1, 1, 1, 1, 2, 2, 2, 2 };

        // Tọa độ tâm mẫu Alignment Patterns cho phiên bản Version 1..9
        private static readonly int[][] AlignmentCenters = {
            new int[]{},
            new int[]{},
            new int[]{6, 18},
            new int[]{6, 22},
            new int[]{6, 26},
            new int[]{6, 30},
            new int[]{6, 34},
            new int[]{6, 22, 38},
            new int[]{6, 24, 42},
            new int[]{6, 26, 46}
        };

        // Trường hữu hạn GF(256) với phương trình generator đa thức x^8 + x^4 + x^3 + x^2 + 1 (0x11D)
        private static readonly byte[] GfExp = new byte[512];
        /// <summary>
        /// GfLog[0] is never read, because GfMul returns 0 for a zero operand before it looks up
        /// logs.
        /// </summary>
        private static readonly byte[] GfLog = new byte[256];

        static QrMatrixEncoder()
        {
            // x steps through the powers of 2. Each step doubles x, and when bit 8 appears the
            // value is reduced by 0x11D, so the value after 128 is 256 ^ 0x11D = 0x1D.
            int x = 1;
            for (int i = 0; i < 255; i++)
            {
                GfExp[i] = (byte)x;
                GfLog[x] = (byte)i;
                x <<= 1;
                if ((x & 0x100) != 0)
                {
                    x ^= 0x11D;
                }
            }
            // The table repeats up to index 511, so GfMul can index by a sum of two logs (at most
            // 508) without a modulo.
            for (int i = 255; i < 512; i++)
            {
                GfExp[i] = GfExp[i - 255];
            }
        }

        private static byte GfMul(byte a, byte b)
        {
            if (a == 0 || b == 0) return 0;
            return GfExp[GfLog[a] + GfLog[b]];
        }

        // Sinh các mã số ECC Reed-Solomon
        private static byte[] ComputeReedSolomon(byte[] data, int ecLen)
        {
            // Builds the generator polynomial as the product of (x + 2^i) for i from 0 to ecLen-1,
            // highest coefficient first. Walking j downwards lets each coefficient use the old
            // value of its left neighbour in place.
            byte[] generator = new byte[ecLen + 1];
            generator[0] = 1;
            for (int i = 0; i < ecLen; i++)
            {
                for (int j = i + 1; j >= 1; j--)
                {
                    generator[j] = (byte)(generator[j] ^ GfMul(generator[j - 1], GfExp[i]));
                }
            }

            // res holds the running remainder of data·x^ecLen divided by the generator, and it is
            // updated like a shift register.
            byte[] res = new byte[ecLen];
            for (int i = 0; i < data.Length; i++)
            {
                // Each data byte is added to the leading remainder term, and the remainder shifts
                // left one place. Unless that sum is zero, factor times the generator is then
                // added back; the generator's leading 1 is implied, hence j + 1.
                byte factor = (byte)(data[i] ^ res[0]);
                Array.Copy(res, 1, res, 0, ecLen - 1);
                res[ecLen - 1] = 0;
                if (factor != 0)
                {
                    for (int j = 0; j < ecLen; j++)
                    {
                        res[j] = (byte)(res[j] ^ GfMul(generator[j + 1], factor));
                    }
                }
            }
            return res;
        }

        public static bool[,] Encode(string text)
        {
            // Null becomes empty, and the text is encoded as UTF-8, so a letter such as ế takes
            // three bytes.
            byte[] dataBytes = Encoding.UTF8.GetBytes(text ?? "");
            int version = 1;
            for (version = 1; version <= 9; version++)
            {
                // The extra 2 bytes cover the 4-bit mode, the 8-bit length and the 4-bit
                // terminator. For example, 17 bytes need 19 and fit version 1, while 18 bytes move
                // to version 2.
                if (dataBytes.Length + 2 <= DataCapacityL[version])
                {
                    break;
                }
            }
            // When even version 9 is too small, only the first 230 bytes are kept; with the 2
            // header bytes they exactly fill its 232 codewords.
            if (version > 9)
            {
                byte[] trimmed = new byte[230];
                Array.Copy(dataBytes, 0, trimmed, 0, 230);
                dataBytes = trimmed;
                version = 9;
            }

            int totalDataCodewords = DataCapacityL[version];
            int eccCodewordsPerBlock = EcCodewordsPerBlockL[version];
            int numBlocks = NumBlocksL[version];

            // Mã hóa chuỗi dữ liệu vào bit stream (Low-level encoding)
            byte[] encodedData = new byte[totalDataCodewords];
            int bitPos = 0;
            // Mode 4 bits ("0100" = Byte mode)
            AppendBits(encodedData, ref bitPos, 4, 4);
            // Character count 8 bits
            AppendBits(encodedData, ref bitPos, dataBytes.Length, 8);
            // Byte data
            for (int i = 0; i < dataBytes.Length; i++)
            {
                AppendBits(encodedData, ref bitPos, dataBytes[i], 8);
            }
            // Terminator 4 bits (or less)
            int totalBits = totalDataCodewords * 8;
            // The terminator is shortened when fewer than 4 bits remain, so AppendBits never
            // writes past the buffer.
            int termBits = Math.Min(4, totalBits - bitPos);
            AppendBits(encodedData, ref bitPos, 0, termBits);
            // Byte alignment padding up to bit 8 boundary
            while (bitPos % 8 != 0)
            {
                AppendBits(encodedData, ref bitPos, 0, 1);
            }
            // Padding Pad Bytes (0xEC, 0x11)
            byte[] padBytes = { 0xEC, 0x11 };
            int padIdx = 0;
            // The remaining whole bytes alternate 0xEC and 0x11. For example, "ABC" in version 1
            // uses 4+8+24+4 = 40 bits, or 5 bytes, then 14 pad bytes to reach 19.
            while (bitPos < totalBits)
            {
                AppendBits(encodedData, ref bitPos, padBytes[padIdx % 2], 8);
                padIdx++;
            }

            // Phân chia khối dữ liệu và tính toán sửa lỗi ECC Reed-Solomon
            int shortBlockLen = totalDataCodewords / numBlocks;
            byte[][] blocks = new byte[numBlocks][];
            byte[][] eccBlocks = new byte[numBlocks][];
            for (int b = 0; b < numBlocks; b++)
            {
                blocks[b] = new byte[shortBlockLen];
                Array.Copy(encodedData, b * shortBlockLen, blocks[b], 0, shortBlockLen);
                eccBlocks[b] = ComputeReedSolomon(blocks[b], eccCodewordsPerBlock);
            }

            // Interleave data codewords and ECC codewords
            byte[] finalMessage = new byte[totalDataCodewords + eccCodewordsPerBlock * numBlocks];
            // Codewords are taken column by column: block 0 byte 0, block 1 byte 0, block 0 byte 1
            // and so on, first for data and then for ECC. With one block this is plain
            // concatenation.
            int msgIdx = 0;
            for (int col = 0; col < shortBlockLen; col++)
            {
                for (int b = 0; b < numBlocks; b++)
                {
                    finalMessage[msgIdx++] = blocks[b][col];
                }
            }
            for (int col = 0; col < eccCodewordsPerBlock; col++)
            {
                for (int b = 0; b < numBlocks; b++)
                {
                    finalMessage[msgIdx++] = eccBlocks[b][col];
                }
            }

            // Vẽ lưới đồ họa Matrix
            int size = 17 + 4 * version;
            // The side length is 17 + 4·version, so 21 for version 1 and 53 for version 9.
            bool[,] modules = new bool[size, size];
            bool[,] isFunction = new bool[size, size];

            // 1. Vẽ Finder Patterns ở 3 góc
            PlaceFinderPattern(modules, isFunction, 0, 0, size);
            // The other two finders sit at the bottom-left and top-right corners.
            // PlaceFinderPattern also lays a light separator around each finder, clipped at the
            // grid edge.
            PlaceFinderPattern(modules, isFunction, size - 7, 0, size);
            PlaceFinderPattern(modules, isFunction, 0, size - 7, size);

            // 2. Vẽ Timing Patterns
            for (int i = 8; i < size - 8; i++)
            {
                // Row 6 and column 6 are dark at even indices between the finders, from index 8 to
                // size-9.
                modules[6, i] = (i % 2 == 0);
                isFunction[6, i] = true;
                modules[i, 6] = (i % 2 == 0);
                isFunction[i, 6] = true;
            }

            // 3. Vẽ Alignment Patterns (từ Version 2 trở lên)
            int[] centers = AlignmentCenters[version];
            // Every pair of centers is tried except the pairs near a finder. Version 7 (centers 6,
            // 22, 38, size 45) skips (6,6), (6,38) and (38,6), which keeps 6 of 9 patterns.
            for (int ir = 0; ir < centers.Length; ir++)
            {
                for (int ic = 0; ic < centers.Length; ic++)
                {
                    int cRow = centers[ir];
                    int cCol = centers[ic];
                    if (cRow < 9 && cCol < 9) continue;
                    if (cRow < 9 && cCol > size - 10) continue;
                    if (cRow > size - 10 && cCol < 9) continue;
                    PlaceAlignmentPattern(modules, isFunction, cRow, cCol);
                }
            }

            // 4. Reserved format bits
            modules[size - 8, 8] = true;
            // The cell at (size-8, 8) is dark. The loops reserve row 8 and column 8 beside the
            // three finders for format bits, so data placement leaves them free.
            isFunction[size - 8, 8] = true;
            for (int i = 0; i < 9; i++)
            {
                isFunction[8, i] = true;
                isFunction[i, 8] = true;
            }
            for (int i = 0; i < 8; i++)
            {
                isFunction[8, size - 1 - i] = true;
                isFunction[size - 1 - i, 8] = true;
            }

            // 5. Reserved Version bits (Version >= 7)
            if (version >= 7)
            {
                int versionBits;
                if (version == 7) versionBits = 0x07C94;
                else if (version == 8) versionBits = 0x085BC;
                else versionBits = 0x09A99; // Version 9
                for (int i = 0; i < 18; i++)
                {
                    bool bit = GetBit(versionBits, i);
                    // Bit i goes at row size-11 + i%3 and column i/3 near the bottom-left, and at
                    // the transposed cell near the top-right. For example, bit 4 goes to (size-10,
                    // 1) and (1, size-10).
                    int r = size - 11 + (i % 3);
                    int c = i / 3;
                    modules[r, c] = bit;
                    isFunction[r, c] = true;
                    modules[c, r] = bit;
                    isFunction[c, r] = true;
                }
            }

            // 6. Zigzag Upward Data Placement
            int bitIdx = 0;
            int totalMessageBits = finalMessage.Length * 8;
            bool upward = true;
            // Data fills two-column strips from the right edge, alternating upward and downward.
            // Column 6 holds timing, so when right reaches 6 it moves to 5, and the strips
            // continue 5-4, 3-2 and 1-0.
            for (int right = size - 1; right >= 1; right -= 2)
            {
                if (right == 6) right = 5;
                for (int vert = 0; vert < size; vert++)
                {
                    int rr = upward ? (size - 1 - vert) : vert;
                    for (int j = 0; j < 2; j++)
                    {
                        int cc = right - j;
                        if (!isFunction[rr, cc])
                        {
                            bool val = false;
                            // Cells left after the message ends take a light bit before masking.
                            if (bitIdx < totalMessageBits)
                            {
                                val = ((finalMessage[bitIdx >> 3] >> (7 - (bitIdx & 7))) & 1) != 0;
                                bitIdx++;
                            }
                            // Apply Mask Pattern 0: (row + col) % 2 == 0
                            if ((rr + cc) % 2 == 0)
                            {
                                // Mask 0 flips every data cell where row + col is even.
                                val = !val;
                            }
                            modules[rr, cc] = val;
                        }
                    }
                }
                upward = !upward;
            }

            // 7. Ghi chuỗi định dạng mã Format Information cho mặt nạ Mask 0, cấp sửa lỗi Mức L
            int formatBits = 0x77C4;
            // First copy: bits 14 to 9 go on row 8 across columns 0 to 5. Bits 8, 7 and 6 step
            // around the timing cells at (8,6) and (6,8). Bits 5 to 0 go up column 8, with bit k
            // at row k.
            for (int i = 0; i <= 5; i++) modules[8, i] = GetBit(formatBits, 14 - i);
            modules[8, 7] = GetBit(formatBits, 8);
            modules[8, 8] = GetBit(formatBits, 7);
            modules[7, 8] = GetBit(formatBits, 6);
            for (int i = 0; i <= 5; i++) modules[5 - i, 8] = GetBit(formatBits, 5 - i);
            // Second copy: bits 14 to 8 run up column 8 from the bottom row. Bits 7 to 0 run along
            // row 8 from column size-8 to the right edge.
            for (int i = 0; i <= 6; i++) modules[size - 1 - i, 8] = GetBit(formatBits, 14 - i);
            for (int i = 0; i <= 7; i++) modules[8, size - 8 + i] = GetBit(formatBits, 7 - i);
            // Sets the dark module at (size-8, 8) again after the format writes.
            modules[size - 8, 8] = true;

            return modules;
        }

        private static bool GetBit(int val, int bitIndex)
        {
            return ((val >> bitIndex) & 1) != 0;
        }

        private static void AppendBits(byte[] buf, ref int bitPos, int val, int numBits)
        {
            // Writes the low numBits of val, most significant first. It only ORs in ones, so buf
            // must start zeroed, as a new array does; e.g. (4, 4 bits) writes 0100.
            for (int i = numBits - 1; i >= 0; i--)
            {
                if (((val >> i) & 1) != 0)
                {
                    buf[bitPos >> 3] |= (byte)(1 << (7 - (bitPos & 7)));
                }
                bitPos++;
            }
        }

        private static void PlaceFinderPattern(bool[,] modules, bool[,] isFunction, int row, int col, int n)
        {
            for (int dy = -1; dy <= 7; dy++)
            {
                for (int dx = -1; dx <= 7; dx++)
                {
                    int r = row + dy;
                    int c = col + dx;
                    if (r >= 0 && r < n && c >= 0 && c < n)
                    {
                        // Within the 7×7 square, a cell is dark on its outer ring or in the
                        // central 3×3, so (1,1) is light and (3,3) is dark. Offsets -1 and 7 form
                        // the light separator.
                        bool onBorder = (dy >= 0 && dy <= 6 && dx >= 0 && dx <= 6) &&
                                        (dy == 0 || dy == 6 || dx == 0 || dx == 6 ||
                                        (dy >= 2 && dy <= 4 && dx >= 2 && dx <= 4));
                        modules[r, c] = onBorder;
                        isFunction[r, c] = true;
                    }
                }
            }
        }

        private static void PlaceAlignmentPattern(bool[,] modules, bool[,] isFunction, int centerRow, int centerCol)
        {
            for (int dy = -2; dy <= 2; dy++)
            {
                for (int dx = -2; dx <= 2; dx++)
                {
                    int r = centerRow + dy;
                    int c = centerCol + dx;
                    // Draws a dark outer ring and center with a light ring between them. There is
                    // no bounds check, so each center must be at least 2 cells from the edge,
                    // which AlignmentCenters keeps.
                    bool onBorder = Math.Abs(dy) == 2 || Math.Abs(dx) == 2 || (dy == 0 && dx == 0);
                    modules[r, c] = onBorder;
                    isFunction[r, c] = true;
                }
            }
        }
    }
}
