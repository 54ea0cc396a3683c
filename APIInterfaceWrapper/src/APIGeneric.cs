using System;
using System.Runtime.InteropServices;
using APITrackerWrapper;

namespace APIInterfaceWrapper
{
    /// <summary>
    /// Empty class with no members; the wrapper's shared types are declared in the same namespace.
    /// </summary>
    class APIGeneric
    {
    }

    /// <summary>
    /// A home (reference) position in polar form, as getHomePosition fills it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POLAR_REF
    {
        public double Azimuth;
        public double Elevation;
        public double Distance;
    }

    /// <summary>
    /// One scan line as getNextScanLine hands it out: nPoints points of the fixed block are valid.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ScanLine
    {
        public UInt32 nPoints;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BasicGeomStruct.ISCAN_MAX_POINTS_PER_LINE)]
        public Pt3D[] points;
    }

    /// <summary>
    /// Cartesian target of PointTo, in float like F_VECTOR3.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TARGET_Cartesian
    {
        public float x;
        public float y;
        public float z;
    }

    /// <summary>
    /// Cartesian target of PointTo2, in double like D_VECTOR3.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TARGET_CARTESIAN
    {
        public double x;
        public double y;
        public double z;
    }

    /// <summary>
    /// Position RemoteHome resets to; it comes back as REALTIME_INFO.ResetPosition.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RESET_CARTESIAN
    {
        public float x;
        public float y;
        public float z;
    }

    /// <summary>
    /// Bits choosing which fields of GDATCAP_TYPE TrackerCapturingOperation fills.
    /// </summary>
    [Flags]
    public enum TCKDATAMASK : uint
    {
        TCKDATA_NONE = 0x0,
        TCKDATA_TIMESTAMP = 0x1,
        TCKDATA_POSITION = 0x2,
        TCKDATA_ANGLES = 0x4
    }

    /// <summary>
    /// Buffer of TrackerCapturingOperation: the points captured so far and the fields of the mask.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GDATCAP_TYPE
    {
        public UInt32 Captured_Points;
        public TCKDATAMASK Mask;
        public UInt32 Time_Stamp;
        public D_VECTOR3 Position;
        public D_VECTOR2 Angles;
    }
}
