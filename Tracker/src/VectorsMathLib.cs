/*
 * Double-precision 3D vector helpers built on D_VECTOR3, together with a frame type whose three
 * rows hold axes and whose dvt field holds a translation. VectorTransformByMatrix maps a point as
 * the translation plus the dot product with each axis row, and TSimTaskLMS uses it for live and
 * sigma points. VectorsCalCulateAlignment builds such a frame from three points and two axis
 * strings, making the axes orthogonal with cross products and scaling them to unit length, and
 * sets the translation so the first point lands on OriginOffset.
 */
using APITrackerWrapper;
using System;
namespace Tracker
{
    public class VectorsMathLib
    {
        /// <summary>
        /// Scale factors at or below this threshold make VectorScale normalize instead of multiply.
        /// </summary>
        private const double DOUBLE_ZERO = 0.0000000001;

        /// <summary>
        /// dvx, dvy and dvz are rows dotted with the input vector; dvt is added afterwards as the
        /// translation.
        /// </summary>
        public struct D_MATRIX3
        {
            public D_VECTOR3 dvx;
            public D_VECTOR3 dvy;
            public D_VECTOR3 dvz;
            public D_VECTOR3 dvt;
        }
        public D_VECTOR3 VectorsAdd(ref D_VECTOR3 A, ref D_VECTOR3 B)
        {
            return new D_VECTOR3
            {
                x = A.x + B.x,
                y = A.y + B.y,
                z = A.z + B.z
            };
        }
        public D_VECTOR3 VectorsSub(ref D_VECTOR3 A, ref D_VECTOR3 B)
        {
            return new D_VECTOR3
            {
                x = A.x - B.x,
                y = A.y - B.y,
                z = A.z - B.z
            };
        }

        public D_VECTOR3 VectorScale(ref D_VECTOR3 A, double dScaleFactor)
        {
            D_VECTOR3 res;
            // A factor of 0 or less requests a unit vector, for example (3,0,4) becomes
            // (0.6,0,0.8).
            if (dScaleFactor <= DOUBLE_ZERO)
            {
                double dLength = VectorLength(ref A);
                res.x = A.x / dLength;
                res.y = A.y / dLength;
                res.z = A.z / dLength;

            }
            else
            {
                res.x = A.x * dScaleFactor;
                res.y = A.y * dScaleFactor;
                res.z = A.z * dScaleFactor;
            }
            return res;
        }

        public double VectorLength(ref D_VECTOR3 A)
        {
            return Math.Sqrt( A.x * A.x + A.y * A.y + A.z * A.z);
        }

        public double VectorsDotProduct(ref D_VECTOR3 A, ref D_VECTOR3 B)
        {
            return A.x * B.x + A.y * B.y + A.z * B.z;
        }

        public D_VECTOR3 VectorsCrossProduct(ref D_VECTOR3 A, ref D_VECTOR3 B)
        {
            return new D_VECTOR3
            {
                x = A.y * B.z - A.z * B.y,
                y = A.z * B.x - A.x * B.z,
                z = A.x * B.y - A.y * B.x
            };
        }

        public double VectorsAngle(ref D_VECTOR3 A, ref D_VECTOR3 B)
        {
            // Returns the angle in radians, from 0 to pi.
            return Math.Acos(VectorsDotProduct(ref A, ref B) / VectorLength(ref A) / VectorLength(ref B));
        }

        public D_VECTOR3 VectorTransformByMatrix(D_VECTOR3 A, D_MATRIX3 M)
        {
            // Example: axis rows equal to the identity, dvt (5,0,0) and A (1,2,3) give (6,2,3).
            return new D_VECTOR3
            {
                x = M.dvt.x + VectorsDotProduct(ref A, ref M.dvx),
                y = M.dvt.y + VectorsDotProduct(ref A, ref M.dvy),
                z = M.dvt.z + VectorsDotProduct(ref A, ref M.dvz)
            };
        }

        public D_MATRIX3 MatrixTranspose(ref D_MATRIX3 M)
        {
            D_MATRIX3 res;
            res = new D_MATRIX3();
            // Only the three axis rows are transposed; dvt stays zero from the new struct.
            res.dvx.x = M.dvx.x; res.dvx.y = M.dvy.x; res.dvx.z = M.dvz.x;
            res.dvy.x = M.dvx.y; res.dvy.y = M.dvy.y; res.dvy.z = M.dvz.y;
            res.dvz.x = M.dvx.z; res.dvz.y = M.dvy.z; res.dvz.z = M.dvz.z;
            return res;
        }

        public bool VectorsCalCulateAlignment(ref D_VECTOR3 A, ref D_VECTOR3 B, ref D_VECTOR3 C,
         ref D_VECTOR3 OriginOffset, string strDefAxis1, string strDefAxis2, ref D_MATRIX3 dmUserFrame)
        {
            // strDefAxis1 is tested for X, then Y, then Z, and its sign for "+" before "-". With
            // neither sign, that axis keeps its previous value in dmUserFrame.
            if (strDefAxis1.Contains("X"))
            {
                if (strDefAxis1.Contains("+")) { dmUserFrame.dvx = VectorsSub(ref B, ref A); }
                else if (strDefAxis1.Contains("-")) { dmUserFrame.dvx = VectorsSub(ref A, ref B); }
                // Returns false when both strings name the same axis, leaving dmUserFrame partly
                // written.
                if (strDefAxis2.Contains("X")) { return false; }
                if (strDefAxis2.Contains("Y"))
                {
                    if (strDefAxis2.Contains("+")) { dmUserFrame.dvy = VectorsSub(ref C, ref A); }
                    else if (strDefAxis2.Contains("-")) { dmUserFrame.dvy = VectorsSub(ref A, ref C); }
                    // The third axis is the cross product of the two measured axes, and the second
                    // is then rebuilt from the third and the first, so all three are perpendicular
                    // even when the point C does not lie exactly square to A to B.
                    dmUserFrame.dvz = VectorsCrossProduct(ref dmUserFrame.dvx, ref dmUserFrame.dvy);
                    dmUserFrame.dvy = VectorsCrossProduct(ref dmUserFrame.dvz, ref dmUserFrame.dvx);

                }
                else if (strDefAxis2.Contains("Z"))
                {
                    if (strDefAxis2.Contains("+")) { dmUserFrame.dvz = VectorsSub(ref C, ref A); }
                    else if (strDefAxis2.Contains("-")) { dmUserFrame.dvz = VectorsSub(ref A, ref C); }
                    dmUserFrame.dvy = VectorsCrossProduct(ref dmUserFrame.dvz, ref dmUserFrame.dvx);
                    dmUserFrame.dvz = VectorsCrossProduct(ref dmUserFrame.dvx, ref dmUserFrame.dvy);

                }




            }
            else if (strDefAxis1.Contains("Y"))
            {
                if (strDefAxis1.Contains("+")) { dmUserFrame.dvy = VectorsSub(ref B, ref A); }
                else if (strDefAxis1.Contains("-")) { dmUserFrame.dvy = VectorsSub(ref A, ref B); }
                if (strDefAxis2.Contains("X"))
                {
                    if (strDefAxis2.Contains("+")) { dmUserFrame.dvx = VectorsSub(ref C, ref A); }
                    else if (strDefAxis2.Contains("-")) { dmUserFrame.dvx = VectorsSub(ref A, ref C); }
                    dmUserFrame.dvz = VectorsCrossProduct(ref dmUserFrame.dvx, ref dmUserFrame.dvy);
                    dmUserFrame.dvx = VectorsCrossProduct(ref dmUserFrame.dvy, ref dmUserFrame.dvz);
                }
                else if (strDefAxis2.Contains("Y"))
                {
                    return false;
                }
                else if (strDefAxis2.Contains("Z"))
                {
                    if (strDefAxis2.Contains("+")) { dmUserFrame.dvz = VectorsSub(ref C, ref A); }
                    else if (strDefAxis2.Contains("-")) { dmUserFrame.dvz = VectorsSub(ref A, ref C); }
                    dmUserFrame.dvx = VectorsCrossProduct(ref dmUserFrame.dvy, ref dmUserFrame.dvz);
                    dmUserFrame.dvz = VectorsCrossProduct(ref dmUserFrame.dvx, ref dmUserFrame.dvy);
                }

            }
            else if (strDefAxis1.Contains("Z"))
            {
                if (strDefAxis1.Contains("+")) { dmUserFrame.dvz = VectorsSub(ref B, ref A); }
                else if (strDefAxis1.Contains("-")) { dmUserFrame.dvz = VectorsSub(ref A, ref B); }
                if (strDefAxis2.Contains("X"))
                {
                    if (strDefAxis2.Contains("+")) { dmUserFrame.dvx = VectorsSub(ref C, ref A); }
                    else if (strDefAxis2.Contains("-")) { dmUserFrame.dvx = VectorsSub(ref A, ref C); }
                    dmUserFrame.dvy = VectorsCrossProduct(ref dmUserFrame.dvz, ref dmUserFrame.dvx);
                    dmUserFrame.dvx = VectorsCrossProduct(ref dmUserFrame.dvy, ref dmUserFrame.dvz);
                }
                else if (strDefAxis2.Contains("Y"))
                {
                    if (strDefAxis2.Contains("+")) { dmUserFrame.dvy = VectorsSub(ref C, ref A); }
                    else if (strDefAxis2.Contains("-")) { dmUserFrame.dvy = VectorsSub(ref A, ref C); }
                    dmUserFrame.dvx = VectorsCrossProduct(ref dmUserFrame.dvy, ref dmUserFrame.dvz);
                    dmUserFrame.dvy = VectorsCrossProduct(ref dmUserFrame.dvz, ref dmUserFrame.dvx);
                }
                else if (strDefAxis2.Contains("Z")) { return false; }

            }

            // A factor of 0 makes VectorScale normalize, giving unit-length axes.
            dmUserFrame.dvx = VectorScale(ref dmUserFrame.dvx, 0);
            dmUserFrame.dvy = VectorScale(ref dmUserFrame.dvy, 0);
            dmUserFrame.dvz = VectorScale(ref dmUserFrame.dvz, 0);
            
            dmUserFrame.dvt.x = 0;
            dmUserFrame.dvt.y = 0;
            dmUserFrame.dvt.z = 0;

            // Rotates the negated first point A with the translation still zero; adding
            // OriginOffset then makes A map exactly onto OriginOffset under the finished frame.
            D_VECTOR3 temp = VectorsSub(ref dmUserFrame.dvt, ref A);
            D_VECTOR3 temp1 = VectorTransformByMatrix(temp, dmUserFrame);


            dmUserFrame.dvt = VectorsAdd(ref temp1, ref OriginOffset);

            return true;
        }

        public D_VECTOR3 VectorsDefine(double x, double y, double z)
        {
            return new D_VECTOR3
            {
                x = x,
                y = y,
                z = z
            };
        }
    }
}
