/*
 * Scales angles between radians, degrees and a byte unit; for example, 128 × ByteToRad ≈ 3.14 rad.
 */
namespace Planet.Tools
{
    public static class Angles
    {
        public const float RadToByte = 40.76433f;
        public const float ByteToRad = 0.0245313f;
        public const float ByteToDeg = 1.4055399f;
    }
}
