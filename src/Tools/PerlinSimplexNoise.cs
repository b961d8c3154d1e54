/*
 * Computes 2D simplex noise with no state that changes. noise skews the point with F2 to find its
 * lattice cell and which of the cell's two triangles holds it. It unskews with G2 to get the
 * offsets to the triangle's three corners. It then hashes each corner through _perm to pick a
 * gradient, and Corner turns each offset and gradient into a fading contribution that noise sums.
 */
namespace Planet.Tools
{
    /// <summary>
    /// Two-dimensional simplex noise (Perlin's improved gradient noise on a triangular grid).
    /// </summary>
    public static class PerlinSimplexNoise
    {
        /// <summary>
        /// F2 skews (x, y) onto the triangular lattice and G2 undoes the skew; they come to about
        /// 0.366 and 0.211.
        /// </summary>
        private static readonly float F2 = 0.5f * (MathU.Sqrt(3f) - 1f);
        private static readonly float G2 = (3f - MathU.Sqrt(3f)) / 6f;

        /// <summary>
        /// Corner picks one of these eight directions from the low three bits of a corner's hash.
        /// </summary>
        private static readonly int[][] _gradients =
        {
            new[] { 1, 1 }, new[] { -1, 1 }, new[] { 1, -1 }, new[] { -1, -1 },
            new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 }
        };

        /// <summary>
        /// Ken Perlin's permutation of 0..255, repeated so that indices up to 511 need no wrap.
        /// </summary>
        private static readonly int[] _perm = BuildPermutation();

        /// <summary>
        /// Smooth noise in about [-1, 1]; the same point always gives the same value.
        /// </summary>
        public static float noise(float x, float y)
        {
            var s = (x + y) * F2;
            var i = MathU.FastFloor(x + s);
            var j = MathU.FastFloor(y + s);
            var t = (i + j) * G2;
            var x0 = x - (i - t);
            var y0 = y - (j - t);
            // Example: (0.2, 0.1) gives s ≈ 0.11 and cell (0, 0); since x0 > y0, the middle corner
            // is (1, 0). On a tie the middle corner is (0, 1).
            int i1 = x0 > y0 ? 1 : 0;
            int j1 = 1 - i1;
            var x1 = x0 - i1 + G2;
            var y1 = y0 - j1 + G2;
            var x2 = x0 - 1f + 2f * G2;
            var y2 = y0 - 1f + 2f * G2;
            // Masking wraps the lattice every 256 cells, and negative cells wrap too: -1 & 255 is
            // 255.
            var ii = i & 255;
            var jj = j & 255;
            // The largest index reached is 255 + 1 + 255 = 511, inside the 512 entries of _perm.
            var n = Corner(_perm[ii + _perm[jj]], x0, y0)
                    + Corner(_perm[ii + i1 + _perm[jj + j1]], x1, y1)
                    + Corner(_perm[ii + 1 + _perm[jj + 1]], x2, y2);
            // 70 scales the sum of the three corners to about [-1, 1].
            return 70f * n;
        }

        private static float Corner(int hash, float x, float y)
        {
            // A corner adds nothing once the squared distance reaches 0.5, so each corner only
            // affects nearby points.
            var t = 0.5f - x * x - y * y;
            if (t < 0f)
            {
                return 0f;
            }
            var g = _gradients[hash & 7];
            // Squaring twice gives (0.5 - r²)^4 times the gradient's dot product with the offset.
            t *= t;
            return t * t * (g[0] * x + g[1] * y);
        }

        private static int[] BuildPermutation()
        {
            int[] p =
            {
                151, 160, 137, 91, 90, 15, 131, 13, 201, 95, 96, 53, 194, 233, 7, 225, 140, 36, 103, 30, 69, 142,
                8, 99, 37, 240, 21, 10, 23, 190, 6, 148, 247, 120, 234, 75, 0, 26, 197, 62, 94, 252, 219, 203, 117,
                35, 11, 32, 57, 177, 33, 88, 237, 149, 56, 87, 174, 20, 125, 136, 171, 168, 68, 175, 74, 165, 71,
                134, 139, 48, 27, 166, 77, 146, 158, 231, 83, 111, 229, 122, 60, 211, 133, 230, 220, 105, 92, 41,
                55, 46, 245, 40, 244, 102, 143, 54, 65, 25, 63, 161, 1, 216, 80, 73, 209, 76, 132, 187, 208, 89,
                18, 169, 200, 196, 135, 130, 116, 188, 159, 86, 164, 100, 109, 198, 173, 186, 3, 64, 52, 217, 226,
                250, 124, 123, 5, 202, 38, 147, 118, 126, 255, 82, 85, 212, 207, 206, 59, 227, 47, 16, 58, 17, 182,
                189, 28, 42, 223, 183, 170, 213, 119, 248, 152, 2, 44, 154, 163, 70, 221, 153, 101, 155, 167, 43,
                172, 9, 129, 22, 39, 253, 19, 98, 108, 110, 79, 113, 224, 232, 178, 185, 112, 104, 218, 246, 97,
                228, 251, 34, 242, 193, 238, 210, 144, 12, 191, 179, 162, 241, 81, 51, 145, 235, 249, 14, 239, 107,
                49, 192, 214, 31, 181, 199, 106, 157, 184, 84, 204, 176, 115, 121, 50, 45, 127, 4, 150, 254, 138,
                236, 205, 93, 222, 114, 67, 29, 24, 72, 243, 141, 128, 195, 78, 66, 215, 61, 156, 180
            };
            // Holding the 256 values twice lets noise add two lookups without masking the sum
            // again.
            var perm = new int[512];
            for (var i = 0; i < 512; i++)
            {
                perm[i] = p[i & 255];
            }
            return perm;
        }
    }
}
