/*
 * Builds a square bool matrix for a string, where true means a dark cell, laid out like a QR
 * symbol. EncodeMatrix picks the side length from the UTF-8 byte count and draws three finder
 * squares, the timing lines and one alignment square. It then fills, row by row, every cell that
 * IsReserved does not protect. The fill bits come from the payload bytes and, past their end, from
 * an FNV-1a hash of those bytes, and they are flipped on a checkerboard.
 */
using System;
using Localization;

namespace App.Formatting
{
    public static class QrMatrixBuilder
    {
        public static bool[,] EncodeMatrix(string v)
        {
            var d = System.Text.Encoding.UTF8.GetBytes(v ?? StringResources.A());
            // The side grows with the payload: up to 20 bytes gives 25, 21 to 40 bytes gives 29,
            // 41 to 80 gives 33, and more gives 37. For example, 30 bytes gives 29.
            int size = 25;
            if (d.Length > 20) size = 29;
            if (d.Length > 40) size = 33;
            if (d.Length > 80) size = 37;
            var matrix = new bool[size, size];
            DrawFinderPattern(matrix, 0, 0);
            DrawFinderPattern(matrix, size - 7, 0);
            DrawFinderPattern(matrix, 0, size - 7);
            for (int i = 8; i < size - 8; i++)
            {
                matrix[6, i] = i % 2 == 0;
                matrix[i, 6] = i % 2 == 0;
            }
            // The 5x5 square is centred at (size-9, size-9), so it covers rows and columns size-11
            // to size-7, the same block IsReserved protects.
            if (size >= 25) DrawAlignmentPattern(matrix, size - 9, size - 9);
            uint seed = 2166136261;
            for (int i = 0; i < d.Length; i++) seed = (seed ^ d[i]) * 16777619u;
            int idx = 0;
            for (int r = 0; r < size; r++)
                for (int c = 0; c < size; c++)
                {
                    if (!IsReserved(r, c, size))
                    {
                        // Fill bit idx is bit idx%8 (lowest bit first) of byte idx/8. Once the
                        // bytes run out, the hash shifted right by idx%24 and cut to a byte
                        // supplies the bits.
                        byte b = (idx / 8) < d.Length ? d[idx / 8] : (byte)(seed >> (idx % 24));
                        bool bit = ((b >> (idx % 8)) & 1) == 1;
                        if ((r + c) % 2 == 0) bit = !bit;
                        matrix[r, c] = bit;
                        idx++;
                    }
                }
            return matrix;
        }

        private static void DrawFinderPattern(bool[,] m, int row, int col)
        {
            for (int r = 0; r < 7; r++)
                for (int c = 0; c < 7; c++)
                {
                    if ((r == 0 || r == 6 || c == 0 || c == 6 || (r >= 2 && r <= 4 && c >= 2 && c <= 4)))
                        m[row + r, col + c] = true;
                    else m[row + r, col + c] = false;
                }
        }

        private static void DrawAlignmentPattern(bool[,] m, int row, int col)
        {
            for (int r = -2; r <= 2; r++)
                for (int c = -2; c <= 2; c++)
                {
                    if (Math.Abs(r) == 2 || Math.Abs(c) == 2 || (r == 0 && c == 0))
                        m[row + r, col + c] = true; else m[row + r, col + c] = false;
                }
        }

        private static bool IsReserved(int r, int c, int n)
        {
            // Each 8x8 corner block covers a 7x7 finder plus a one-cell border, which is never
            // drawn and so stays false.
            if (r < 8 && c < 8) return true;
            if (r >= n - 8 && c < 8) return true;
            if (r < 8 && c >= n - 8) return true;
            if (r == 6 || c == 6) return true;
            if (n >= 25 && r >= n - 11 && r <= n - 7 && c >= n - 11 && c <= n - 7) return true;
            return false;
        }
    }
}
