/*
 * Shared double constants: a 0.01 tolerance, a quarter turn in radians, and pi.
 */
namespace SwivelCheck.Common
{
    public static class MathDefine
    {
        public const double FLOAT_ERROR_RANGE = 0.01;
        public const double RADIAN_90 = 1.570796326795;
        public const double PI = 3.14159265358;
    }
}
