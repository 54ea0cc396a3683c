/*
 * Collects bit-mask constants and three Win32 sound imports in a class with no instance state, so
 * every member is used through the type name. In the uint USE_ group and in the long realtime,
 * processed and motion groups, each name holds a single power of two. Options are combined with
 * bitwise OR and tested by ANDing with one mask. The realtime and processed groups are typed long
 * because some of their masks, from bit 31 up, do not fit a signed int. The MB_ group follows the
 * Win32 MessageBox style layout, where small numbers are packed into four-bit fields that the MASK
 * constants separate, and MessageBeep takes the icon values of that layout.
 */
using System;
using System.Runtime.InteropServices;

namespace NordeRio
{
  public class APIDataTypes
  {
    /// <summary>
    /// Several flags come in sensor/manual or inch/metric pairs, but each member of a pair is its
    /// own bit, so both can be set at once and nothing in this class prevents it.
    /// </summary>
    public const uint USE_SENSOR_AIR_INFO = 0x0001;
    public const uint USE_MAN_AIR_INFO = 0x0002;
    public const uint USE_SENSOR_HUM_INFO = 0x0004;
    public const uint USE_MAN_HUM_INFO = 0x0008;
    public const uint USE_SENSOR_MAT_INFO = 0x0010;
    public const uint USE_MAN_MAT_INFO = 0x0020;
    public const uint VELOCITY_MODE_ON = 0x0040;
    public const uint NORMAL_MODE_ON = 0x0080;
    public const uint LINEAR_INCH = 0x0100;
    public const uint LINEAR_METRIC = 0x0200;
    public const uint ANGULAR_ARCSEC = 0x0400;
    public const uint ANGULAR_METRIC = 0x0800;
    public const uint ANGULAR_INCH = 0x1000;
    public const uint STRAIGHT_INCH = 0x2000;
    public const uint STRAIGHT_METRIC = 0x4000;
    public const uint TEMP_FAHRENHEIT = 0x8000;
    /// <summary>
    /// Worked combination: USE_SENSOR_AIR_INFO | TEMP_CELSIUS | ENABLE_FILTER = 0x1 | 0x10000 |
    /// 0x80000 = 0x90001, and 0x90001 &amp; TEMP_CELSIUS is non-zero, so that option reads as set.
    /// </summary>
    public const uint TEMP_CELSIUS = 0x00010000;
    public const uint AIR_PRESSURE_INCH = 0x00020000;
    public const uint AIR_PRESSURE_METRIC = 0x00040000;
    public const uint ENABLE_FILTER = 0x00080000;
    public const uint DISABLE_FILTER = 0x00100000;
    public const uint NOT_IN_USE_POLYGON = 0x00200000;
    public const uint IN_USE_POLYGON = 0x00400000;
    public const uint USE_SENSOR_AIRPRESS_INFO = 0x00800000;
    public const uint USE_MAN_AIRPRESS_INFO = 0x01000000;
    public const uint USE_SENSOR_MAT_II_INFO = 0x02000000;
    public const uint USE_MAN_MAT_II_INFO = 0x04000000;
    public const uint USE_SENSOR_MAT_III_INFO = 0x08000000;
    /// <summary>
    /// This is the highest flag of the uint group, at bit 28, so bits 29 to 31 carry no name here.
    /// </summary>
    public const uint USE_MAN_MAT_III_INFO = 0x10000000;


    //----- CALSANEX realtime ---------------------------------------------

    public const long rAQB = 0x0000001;
    /// <summary>
    /// Realtime masks continue one bit per name, from rAQB at bit 0 (0x1) up to rBaseDuty at bit 33
    /// (0x200000000).
    /// </summary>
    public const long rTubeIntensity = 0x0000002;
    public const long rTubeTemperature = 0x0000004;
    public const long rNoseTemperature = 0x0000008;
    public const long rLaserCurveX = 0x0000010;
    public const long rLaserCurveY = 0x0000020;
    public const long rStrXnum = 0x0000040;
    public const long rStrXden = 0x0000080;
    public const long rStrYnum = 0x0000100;
    public const long rStrYden = 0x0000200;
    public const long rLaserStatus = 0x0000400;
    public const long rTriggerCounter = 0x0000800;
    public const long rLatchedTimeStamp = 0x0001000;
    public const long rLatchedAQB = 0x0002000;
    public const long rHardCheck = 0x0004000;
    public const long rAirPressure = 0x0008000;
    public const long rAirTemperature = 0x0010000;
    public const long rMatTemperature = 0x0020000;
    public const long rMatTemperature_II = 0x0040000;
    public const long rMatTemperature_III = 0x0080000;
    public const long rHumidity = 0x0100000;
    public const long rReserved = 0x0200000;
    public const long rLevelMeasurement = 0x0400000;
    public const long rLevelReference = 0x0800000;
    public const long rAngAnum = 0x01000000;
    public const long rAngAden = 0x02000000;
    public const long rAngBnum = 0x04000000;
    public const long rAngBden = 0x08000000;
    /// <summary>
    /// The leading zero does not change the value: 0x010000000 equals 0x10000000, bit 28, directly
    /// after rAngBden at bit 27.
    /// </summary>
    public const long rWirelessBatteryVoltage = 0x010000000;
    public const long rIntrTemperature = 0x20000000;
    public const long rHeartBeatLow = 0x40000000;
    /// <summary>
    /// 0x80000000 is 2147483648, one past int.MaxValue; as a long constant it stays positive,
    /// whereas the same bit pattern in an int would be the sign bit.
    /// </summary>
    public const long rHeartBeatHigh = 0x80000000;
    /// <summary>
    /// Bit 32 is 4294967296; from here on, a variable combining these masks must be 64-bit, because
    /// casting the combination to int or uint drops these bits.
    /// </summary>
    public const long rBaseTemperature = 0x100000000;
    public const long rBaseDuty = 0x200000000;
    public const long rCounter = 0x02;

    // ----- CALSANEX processed ---------------------------------------------

    public const long pLaserStatus = 0x00000001;
    public const long pLaserDistance = 0x00000002;
    public const long pAngleAFlt = 0x00000004;
    public const long pAngleBFlt = 0x00000008;
    public const long pRoll = 0x00000010;
    public const long pXXvalueFlt = 0x00000020;
    public const long pYYvalueFlt = 0x00000040;
    public const long pLaserIntensity = 0x00000080;
    public const long pAngleIntensity = 0x00000100;
    public const long pStraightIntensity = 0x00000200;
    public const long pAirTemperature = 0x00000400;
    public const long pAirPressure = 0x00000800;
    public const long pRelativeHumidity = 0x00001000;
    public const long pMaterialTemperature = 0x00002000;
    public const long pDistanceRange = 0x00004000;
    public const long pAngleARange = 0x00008000;
    public const long pAngleBRange = 0x00010000;
    public const long pXXvalueRange = 0x00020000;
    public const long pYYvalueRange = 0x00040000;
    public const long pTiltRange = 0x00080000;
    public const long pRollRange = 0x00080000;
    public const long pLevelMeasurementFlt = 0x00100000;
    public const long pLevelReferenceFlt = 0x00200000;
    public const long pLevelMeasurementRange = 0x00400000;
    public const long pLevelReferenceRange = 0x00800000;
    public const long pMaterialTemperature_II = 0x01000000;
    public const long pMaterialTemperature_III = 0x02000000;
    public const long pWirelessBatteryVoltage = 0x04000000;
    public const long pFilteredLaserDistance = 0x08000000;
    public const long pTimeStamp = 0x10000000;
    public const long pIntrTemperature = 0x20000000;
    public const long pBaseTemperature = 0x40000000;
    /// <summary>
    /// At 0x80000000 (bit 31) this is the last mask of the processed group that fits in 32 bits.
    /// </summary>
    public const long pAirCompOnly = 0x80000000;

    /// <summary>
    /// The processed group continues past 32 bits, from pAngleA at bit 32 to pTubeTemperature
    /// (0x10000000000) at bit 40. A mask with pAngleAFlt (bit 2) and pAngleA is therefore
    /// 0x100000004.
    /// </summary>
    public const long pAngleA = 0x100000000;
    public const long pAngleB = 0x200000000;
    public const long pXXvalue = 0x400000000;
    public const long pYYvalue = 0x800000000;
    public const long pLevelMeasurement = 0x1000000000;
    public const long pLevelReference = 0x2000000000;
    public const long pLatchedDistance = 0x4000000000;
    public const long pNoseTemperature = 0x8000000000;
    public const long pTubeTemperature = 0x10000000000;

    //-------------- motion algorithm ---------
    public const long pVelocity = 0x000000004;
    /// <summary>
    /// Values in this group reuse bits of the processed group; pAcceleration (0x8), for example, is
    /// the same bit as pAngleBFlt. A mask holding them only has meaning once it is known which
    /// group it was built from.
    /// </summary>
    public const long pAcceleration = 0x000000008;
    public const long pTime = 0x000000010;
    public const long pSamplingInterval = 0x000000020;
    public const long pTimestamp64 = 0x000000040;

    // WINAPI32 MessageBox / MessageBeep ----
    public const UInt32 MB_OK = 0x00000000;
    /// <summary>
    /// Button-set values 0 to 6 are plain numbers in the low four bits, not separate flags. They
    /// must be compared after masking with MB_TYPEMASK: MB_YESNOCANCEL (3) shares bits with
    /// MB_OKCANCEL (1) and MB_ABORTRETRYIGNORE (2), so a bit test would confuse them.
    /// </summary>
    public const UInt32 MB_OKCANCEL = 0x00000001;
    public const UInt32 MB_ABORTRETRYIGNORE = 0x00000002;
    public const UInt32 MB_YESNOCANCEL = 0x00000003;
    public const UInt32 MB_YESNO = 0x00000004;
    public const UInt32 MB_RETRYCANCEL = 0x00000005;
    public const UInt32 MB_CANCELTRYCONTINUE = 0x00000006;
    /// <summary>
    /// Icon values are likewise numbers in the 0xF0 field; MB_ICONEXCLAMATION (0x30) contains both
    /// the 0x10 and 0x20 bits, so only an equality test after MB_ICONMASK tells it apart.
    /// </summary>
    public const UInt32 MB_ICONHAND = 0x00000010;
    public const UInt32 MB_ICONQUESTION = 0x00000020;
    public const UInt32 MB_ICONEXCLAMATION = 0x00000030;
    public const UInt32 MB_ICONASTERISK = 0x00000040;
    public const UInt32 MB_USERICON = 0x00000080;
    /// <summary>
    /// These four names repeat existing values, so MB_ICONSTOP and MB_ICONERROR, for instance,
    /// cannot be told apart once stored.
    /// </summary>
    public const UInt32 MB_ICONWARNING = MB_ICONEXCLAMATION;
    public const UInt32 MB_ICONERROR = MB_ICONHAND;
    public const UInt32 MB_ICONINFORMATION = MB_ICONASTERISK;
    public const UInt32 MB_ICONSTOP = MB_ICONHAND;
    /// <summary>
    /// The default button sits in bits 8 and 9. MB_YESNO | MB_ICONQUESTION | MB_DEFBUTTON2 = 0x4 |
    /// 0x20 | 0x100 = 0x124, and 0x124 &amp; MB_DEFMASK gives back 0x100.
    /// </summary>
    public const UInt32 MB_DEFBUTTON1 = 0x00000000;
    public const UInt32 MB_DEFBUTTON2 = 0x00000100;
    public const UInt32 MB_DEFBUTTON3 = 0x00000200;
    public const UInt32 MB_DEFBUTTON4 = 0x00000300;
    /// <summary>
    /// Modality values 0x0, 0x1000 and 0x2000 share the field isolated by MB_MODEMASK (0x3000).
    /// </summary>
    public const UInt32 MB_APPLMODAL = 0x00000000;
    public const UInt32 MB_SYSTEMMODAL = 0x00001000;
    public const UInt32 MB_TASKMODAL = 0x00002000;
    public const UInt32 MB_HELP = 0x00004000;
    public const UInt32 MB_NOFOCUS = 0x00008000;
    public const UInt32 MB_SETFOREGROUND = 0x00010000;
    public const UInt32 MB_DEFAULT_DESKTOP_ONLY = 0x00020000;
    public const UInt32 MB_TOPMOST = 0x00040000;
    public const UInt32 MB_RIGHT = 0x00080000;
    public const UInt32 MB_RTLREADING = 0x00100000;
    public const UInt32 MB_SERVICE_NOTIFICATION = 0x00040000;
    public const UInt32 MB_SERVICE_NOTIFICATION_NT3X = 0x00040000;
    /// <summary>
    /// Each mask spans one field; with the 0x124 example, &amp; MB_TYPEMASK yields 0x4 and &amp;
    /// MB_ICONMASK yields 0x20.
    /// </summary>
    public const UInt32 MB_TYPEMASK = 0x0000000F;
    public const UInt32 MB_ICONMASK = 0x000000F0;
    public const UInt32 MB_DEFMASK = 0x00000F00;
    public const UInt32 MB_MODEMASK = 0x00003000;
    public const UInt32 MB_MISCMASK = 0x0000C000;

    /// <summary>
    /// MessageBeep plays the system sound tied to a MessageBox icon type; its bool result is
    /// marshaled from the Win32 BOOL.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool MessageBeep(UInt32 uType);

    /// <summary>
    /// Beep takes a frequency in hertz and a duration in milliseconds and returns only after the
    /// tone ends.
    /// </summary>
    [DllImport("kernel32.dll")]
    public static extern int Beep(int dwFreq, int dwDuration);

    /// <summary>
    /// The sound name is marshaled with the default ANSI character set. hmod and fdwSound are
    /// passed as plain ints, and no sound flags are defined in this class, so the caller supplies
    /// them.
    /// </summary>
    [DllImport("winmm.dll")]
    public static extern bool PlaySound(
      string pszSound,
      int hmod,
      int fdwSound);
  }
}
