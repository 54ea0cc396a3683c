/*
 * Turns each raw response from a laser measuring head into calibrated distance, angle,
 * straightness, level, temperature and ambient readings written into a DataStorehouse.
 * RealTime_PreProcessing is the per-message entry point. The word count selects measurement mode
 * (5 words) or interpolation mode (34 words), and in interpolation mode every third packet
 * releases a median of three. That median feeds crosstalk correction and calibration curves for
 * angles and straightness, a throttled CalculateAmbientEnv update, Calculate_LaserDistance and
 * then sliding-window smoothing into ProcessedDataNew. State that persists between messages lives
 * in housekeeping (IIR accumulators, window buffers and indexes, ambient values) and in this
 * class's latch and reset fields, which ResetLaser copies to re-zero later distances. housekeeping
 * and header are not created by this class and must be assigned before the first message.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices ;
using NordeRio;
using XWindriver;
using System.Security.Cryptography;
using static NordeRio.APIDataTypes;
namespace TorsaTec
{
    /// <summary>
    /// Processing task for the laser head. Members used below but not declared in this class, such
    /// as Settings, monGetData, laserPath, batteryState, triggerFired and startMeasurement, come
    /// from the CSimTask side. The caller drives it by passing each received response to
    /// RealTime_PreProcessing and calling ResetLaser to zero the distance.
    /// </summary>
    public class CSimTaskLMS : CSimTask
    {
        #region 註冊表
        /// <summary>
        /// Windows registry value type codes. The _LITTLE_ENDIAN aliases share their numbers with
        /// REG_DWORD (4) and REG_QWORD (11).
        /// </summary>
        private const uint REG_NONE = 0;
        private const uint REG_SZ = 1;
        private const uint REG_EXPAND_SZ = 2;
        private const uint REG_BINARY = 3;
        private const uint REG_DWORD = 4;
        private const uint REG_DWORD_LITTLE_ENDIAN = 4;
        private const uint REG_DWORD_BIG_ENDIAN = 5;
        private const uint REG_LINK = 6;
        private const uint REG_MULTI_SZ = 7;
        private const uint REG_RESOURCE_LIST = 8;
        private const uint REG_FULL_RESOURCE_DESCRIPTOR = 9;
        private const uint REG_RESOURCE_REQUIREMENTS_LIST = 10;
        private const uint REG_QWORD = 11;
        private const uint REG_QWORD_LITTLE_ENDIAN = 11;
        #endregion
        /// <summary>
        /// Range limit used by Calculate_LaserDistance when housekeeping.ControlBox is true;
        /// MaxLaserRange_N applies otherwise. The comparison is made before any inch conversion,
        /// and exceeding the limit sets DistanceRange to 1.
        /// </summary>
        private const double MaxLaserRange_O = 40000.0;//目前PLM760最大量測距離
        private const double MaxLaserRange_N = 170000.0;//最大量測距離
        private const double PHI = 3.1415926535897931;//圓周率
        /// <summary>
        /// DOUBLE_PHI is 2π, HALF_PHI is π/2, REV_HALF_PHI is 2/π and REV_DOUBLE_PHI is 1/(2π).
        /// Multiplying a radian angle by the last two gives the fraction of a quarter turn or of a
        /// full turn, which the phase interpolation in Calculate_LaserDistance relies on.
        /// </summary>
        private const double DOUBLE_PHI = 6.2831853071795862;
        private const double HALF_PHI = 1.5707963267948966;
        private const double REV_HALF_PHI = 0.63661977236758138;
        private const double REV_DOUBLE_PHI = 0.15915494309189535;
        /// <summary>
        /// Weight of every first-order IIR update in this class: each accumulator moves one eighth
        /// of the way toward the new sample, x += (new - x) / 8. Example: an accumulator at 20.0
        /// fed 28.0 becomes 21.0, so a step change takes many updates to settle.
        /// </summary>
        private const double FILTER_K8 = 8.0;
        private const bool ANGULAR_UNIT = true;//Angular unit index in getValue/setValue
        private const bool LINEAR_UNIT = false;//Linear unit index in getValue/setValue
        /// <summary>
        /// Used in two places. ImbComp_LaserDistance returns 0 when the temperature difference
        /// exceeds it, and the 4D sliding window restarts when a new distance differs from the
        /// average by more than this plus average/IIRFilter_K2000.
        /// </summary>
        private const int JitterBaseRange = 100;//use to compare the difference between ControllerMode 
        /// <summary>
        /// Divisor that makes the 4D window's jitter tolerance grow with distance. Example: an
        /// average of 20000 gives 100 + 20000/2000 = 110.
        /// </summary>
        private const int IIRFilter_K2000 = 2000;
        /// <summary>
        /// Order of each spline segment in CalcSpline. Every segment therefore owns SPLINE_ORDER +
        /// 1 = 4 coefficients, stored consecutively in ascending power and evaluated by PolyCalc.
        /// </summary>
        private const int SPLINE_ORDER = 3;
        internal const int FILTER_CHANNELS = 8;
        /// <summary>
        /// Receives the HardCheck word of the last interpolation-mode sample that produced a
        /// distance.
        /// </summary>
        private int g_rLastTS;
        /// <summary>
        /// 64-bit tick count built from HeartBeatHigh (upper 32 bits) and HeartBeatLow (lower 32
        /// bits). Dividing it by 50000 gives ProcessedData.LTimeStamp.
        /// </summary>
        private ulong g_i64LaserTTS;
        /// <summary>
        /// Dead-path counts captured by ResetLaser. Calculate_LaserDistance adds this back after
        /// subtracting the current dead-path counts, so while the air and material factors are
        /// unchanged since the reset, the two cancel. Only a change in conditions shifts the
        /// reading.
        /// </summary>
        private double g_Reset_Dead_Path_Counts;
        /// <summary>
        /// Dead-path distance expressed in counts under the current air and material factors,
        /// recomputed on every Calculate_LaserDistance call so ResetLaser can capture it.
        /// </summary>
        private double g_Current_Dead_Path_Counts;
        /// <summary>
        /// Countdown of the three-packet median group. It holds 3 between groups, is decremented
        /// before each store, and the value after decrementing is the buffer slot used for that
        /// packet.
        /// </summary>
        private byte m_bPickUp_Time = 3;
        private const int MED_FILTER_PICKUP = 3;
        /// <summary>
        /// Three slots per packet word for up to 64 words. Word i's sample for slot s sits at i*3 +
        /// s; for example word 10 on the first packet of a group (slot 2) goes to index 32.
        /// </summary>
        private long[] m_bPickUp_Buffer = new long[ (int)MED_FILTER_PICKUP * 64 ];
        /// <summary>
        /// Ambient refresh interval, in units of the response's DataTimeStamp. After each
        /// CalculateAmbientEnv call Clock_Ambient is set 48 ahead, and the next refresh waits until
        /// DataTimeStamp passes it.
        /// </summary>
        public const int AMBIENT_WAIT_TICKS_TIME = 48;
        /// <summary>
        /// Capacity of the three ambient history buffers filled by SlidWindowProcessWS; once
        /// reached, the buffers shift left by one per call.
        /// </summary>
        public const uint MAX_AMBIENT_ENV_SIZE = 300;
        /// <summary>
        /// Provides Avg and AvgStat, which the level and 4D sliding windows use to turn their
        /// buffers into the smoothed ProcessedDataNew values.
        /// </summary>
        public FilterUtils m_filter;
        /// <summary>
        /// Timeout for missing sensor readings in CalculateAmbientEnv. It is multiplied by 1000
        /// before comparing with an Environment.TickCount difference, so it is in seconds.
        /// </summary>
        public uint m_dwWsRedundTime;
        /// <summary>
        /// Counts calls in which laser status bit 15 is set while ImbStartTemp is still unlatched.
        /// When the count passes 200, it is cleared and the filtered bracket temperature is latched
        /// as ImbStartTemp.
        /// </summary>
        private uint iVebose = 0x00;

        /// <summary>
        /// Latch fields hold the most recent air-compensated distance and bracket compensation. The
        /// Rst fields hold the values captured by ResetLaser, which are subtracted from every later
        /// distance. The Rst air value is kept in the unconverted unit: ResetLaser multiplies by
        /// 25.4 when LinearUnitNo is 3, and the distance code divides by 25.4 again before
        /// subtracting.
        /// </summary>
        public double m_dbLatchAirCompDist;
        public double m_dbLatchBracketCompDist;
        public double m_dbRstAirCompDist;
        public double m_dbRstBracketCompDist;
        /// <summary>
        /// One RawData per response word, sized for 64 words. Each word is stored through UintValue
        /// and read back through IntValue in measurement mode and in the median buffer.
        /// </summary>
        public RawData[] m_pDataPacket;
        /// <summary>
        /// Per-device state carried between calls: calibration parameters (PLaserParam), IIR
        /// accumulators (IntermediateData), ambient values, sliding-window buffers and their
        /// indexes. Nearly every method reads or writes it.
        /// </summary>
        public Housekeeping housekeeping;
        /// <summary>
        /// Read at the start of each message for its Trigger flag.
        /// </summary>
        public Header header;
        #region 函數
        /// <summary>
        /// Zeroes the latch, reset and dead-path values so the first distance carries no reset
        /// offset. It also allocates the 64-entry packet array and the filter helper.
        /// </summary>
        public CSimTaskLMS()
        {
            this.startMeasurement = false;
            m_dbLatchAirCompDist = 0.0;
            m_dbLatchBracketCompDist = 0.0;
            m_dbRstAirCompDist = 0.0;
            m_dbRstBracketCompDist = 0.0;
            m_pDataPacket = new RawData[64];
            m_filter = new FilterUtils();
            g_Reset_Dead_Path_Counts = 0.0;
            g_Current_Dead_Path_Counts = 0.0;
        }
        /// <summary>
        /// Converts a value from base units to the selected display unit. In the angular branch,
        /// AngleUnitNo 0 and 1 return the arcsecond value unchanged; 2 and 3 take the tangent of
        /// the angle and scale it by 12 or 1000; any other number also returns the input unchanged.
        /// In the linear branch, StraightUnitNo 1 divides by 25.4, 2 returns the input, and every
        /// other number returns 0.
        /// </summary>
        private double Eng_Unit_Cnv(bool Cnv_Type, double Basic_Unit_Data)//True = Angular, Orthogonality(arcsec), False = Linear, Flatness(um)
        {
            double GoalUnit = Basic_Unit_Data;
            //UNIT: 0=arcsec, 1=sec, 2=inch@100ft, 3=m@100m
            if (Cnv_Type == true)
            {
                if (this.Settings.AngleUnitNo == 0)
                    GoalUnit = Basic_Unit_Data;//Orthogonality, CrossDBar
                else if (this.Settings.AngleUnitNo == 1)
                    GoalUnit = Basic_Unit_Data;//Straightness, Flatness
                else if (this.Settings.AngleUnitNo == 2 || this.Settings.AngleUnitNo == 3)
                {
                    // π/648000 converts arcseconds to radians. Example: 10 arcsec is 4.848e-5 rad,
                    // its tangent is about 4.848e-5, and unit 3 turns that into about 0.0485.
                    GoalUnit = Math.Tan(Basic_Unit_Data * PHI / 648000);
                    if (this.Settings.AngleUnitNo == 2)//"inch"
                        GoalUnit = GoalUnit * 12;
                    else if (this.Settings.AngleUnitNo == 3)//"m"
                        GoalUnit = GoalUnit * 1000;
                }
            }
            else
            {
                // For StraightUnitNo 1, divides by 25.4, e.g. 254 becomes 10. Unit 2 falls through
                // with GoalUnit still equal to the input.
                if (this.Settings.StraightUnitNo == 1)
                    GoalUnit = Basic_Unit_Data / 25.4f;
                else if (this.Settings.StraightUnitNo != 2)
                    GoalUnit = 0.0;
            }
            return GoalUnit;
        }
        /// <summary>
        /// Converts the fringe counter into a compensated distance. It folds in the sub-fringe
        /// phase from the X/Y signals in interpolation mode, removes the dead path relative to the
        /// last reset, and scales by wavelength, the air factor n1 and the material expansion
        /// factor Ep. It flags DistanceRange when the result exceeds the model's range and converts
        /// to inches when LinearUnitNo is 3. It reads the housekeeping Ambient values written by
        /// CalculateAmbientEnv or by the measurement-mode branch.
        /// </summary>
        private double Calculate_LaserDistance(double Curve_X, double Curve_Y, long CounterAQB, ref DataStorehouse dataStorehouse)
        {
            double Temp_Distance, Temp_Angle, Temp_Result, Air_Par_A, Ep, Epsilon, n1, Ratio;
            // Chooses the material temperature for expansion compensation. The case bits match
            // CalculateAmbientEnv: value 4 means MT1 comes from a sensor, value 2 means MT2 does,
            // value 1 means MT3 does. The chosen ones are averaged, and case 0 and unknown values
            // use MT1. Example: case 6 with MT1 20.0 and MT2 22.0 gives 21.0.
            switch (this.Settings.MaterialComp)
            {
                case 0x00:
                    Epsilon = housekeeping.AmbientMT1;
                    break;
                case 0x01:
                    Epsilon = housekeeping.AmbientMT3;
                    break;
                case 0x02:
                    Epsilon = housekeeping.AmbientMT2;
                    break;
                case 0x03:
                    Epsilon = (housekeeping.AmbientMT2 + housekeeping.AmbientMT3) / 2.0;
                    break;
                case 0x04:
                    Epsilon = housekeeping.AmbientMT1;
                    break;
                case 0x05:
                    Epsilon = (housekeeping.AmbientMT1 + housekeeping.AmbientMT3) / 2.0;
                    break;
                case 0x06:
                    Epsilon = (housekeeping.AmbientMT1 + housekeeping.AmbientMT2) / 2.0;
                    break;
                case 0x07:
                    Epsilon = (housekeeping.AmbientMT1 + housekeeping.AmbientMT2 + housekeeping.AmbientMT3) / 3.0;
                    break;
                default:
                    Epsilon = housekeeping.AmbientMT1;
                    break;
            }

            // Ep = 1 - ExpanCoeff·1e-6·(Epsilon - 20), with 20 as the reference temperature.
            // Example: ExpanCoeff 11.5 and Epsilon 25 give 1 - 11.5e-6·5 = 0.9999425, shrinking
            // the distance for a warmer part.
            Ep = 1.0 - (((this.Settings.ExpanCoeff) / 1000000.0) * (Epsilon - 20.0));
            // Air_Par_A combines ambient pressure and air temperature in its first term and
            // subtracts a humidity term that grows exponentially with air temperature. It is the
            // only place AmbientAP, AmbientAT and AmbientRH enter the distance.
            Air_Par_A = 0.3836391 * housekeeping.AmbientAP * ((1.0 + ((0.000001 * housekeeping.AmbientAP) * (0.817 - 0.0133 * housekeeping.AmbientAT))) / (1.0 + 0.00366100 * housekeeping.AmbientAT))
                - (0.003033 * housekeeping.AmbientRH * Math.Exp(0.057627 * housekeeping.AmbientAT));
            // Algebraically, n1 = 0.999 + 1e6/(A + 1e6) - 0.999 = 1/(1 + A·1e-6). Example:
            // Air_Par_A 270 gives n1 ≈ 0.99973, so a larger Air_Par_A scales the distance down.
            n1 = (0.999) + (((1000000000000.0) / ((Air_Par_A) + 1000000.0) - 999000.0) / 1000000.0);
            // ControllerMode 0 (measurement mode) skips phase interpolation; Temp_Result stays 0
            // and only the integer counter is used.
            if (this.Settings.ControllerMode != 0)
            {
                // Atan2 gives the phase of the X/Y signal pair in (-π, π].
                Temp_Angle = Math.Atan2(Curve_Y, Curve_X);
                // For a divider of 8, the angle is folded into a quarter turn [0, π/2). Angles in
                // [-π, -π/2) get +π, [-π/2, 0) get +π/2, [π/2, π) get -π/2, and [0, π/2) is kept.
                if (housekeeping.Ramda_Divider == 8.0)
                {
                    if (Temp_Angle >= -PHI && Temp_Angle < -HALF_PHI)
                        Temp_Angle = Temp_Angle + PHI;
                    else if (Temp_Angle >= -HALF_PHI && Temp_Angle < 0.0)
                        Temp_Angle = Temp_Angle + HALF_PHI;
                    else if (Temp_Angle >= HALF_PHI && Temp_Angle < PHI)
                        Temp_Angle = Temp_Angle - HALF_PHI;
                    else if (Temp_Angle >= 0.0) ;
                    // Scales the quarter-turn angle by 2/π so a full quarter turn spans
                    // Sub_Division steps. It is then truncated to a whole step count and divided
                    // by Sub_Division, which quantises the phase to 1/Sub_Division of a fringe.
                    Temp_Angle = Temp_Angle * REV_HALF_PHI * housekeeping.Sub_Division;
                    Temp_Result = (long)(Temp_Angle) / housekeeping.Sub_Division;
                }
                else if (housekeeping.PLaserParam.HardwareVersion == 5 || housekeeping.PLaserParam.HardwareVersion == 6)
                {
                    // For HardwareVersion 5 and 6, negative angles are moved into [0, 2π) and the
                    // turn fraction f = angle/2π is shifted back by a quarter turn, wrapping below
                    // zero. Example: angle 0 gives f 0, which becomes 0.75; angle π gives 0.25.
                    if (Temp_Angle >= -PHI && Temp_Angle < 0.0)
                        Temp_Angle = Temp_Angle + DOUBLE_PHI;
                    if (Temp_Angle * REV_DOUBLE_PHI - 0.25 < 0.0)
                        Temp_Angle = (Temp_Angle * REV_DOUBLE_PHI + 0.75) * housekeeping.Sub_Division;
                    else
                        Temp_Angle = (Temp_Angle * REV_DOUBLE_PHI - 0.25) * housekeeping.Sub_Division;
                    // Same truncate-then-divide quantisation as the divider-8 branch, applied to
                    // the shifted turn fraction.
                    Temp_Result = (long)(Temp_Angle) / housekeeping.Sub_Division;
                }
                else if (housekeeping.PLaserParam.HardwareVersion == 7 || housekeeping.PLaserParam.HardwareVersion == 8)
                {
                    // For HardwareVersion 7 and 8, the shift is half a turn instead. Example:
                    // angle 0 maps to 0.5 and angle π maps to 0.
                    if (Temp_Angle >= -PHI && Temp_Angle < 0.0)
                        Temp_Angle = Temp_Angle + DOUBLE_PHI;
                    if (Temp_Angle * REV_DOUBLE_PHI - 0.5 < 0.0)
                        Temp_Angle = (Temp_Angle * REV_DOUBLE_PHI + 0.5) * housekeeping.Sub_Division;
                    else
                        Temp_Angle = (Temp_Angle * REV_DOUBLE_PHI - 0.5) * housekeeping.Sub_Division;
                    Temp_Result = (long)(Temp_Angle) / housekeeping.Sub_Division;
                }
                else
                    Temp_Result = 0.0;
            }
            else
                Temp_Result = 0.0;

            // Starts from the integer counter. HardwareVersion 3 adds the phase fraction, 1
            // ignores it, and every other version subtracts it.
            Temp_Distance = CounterAQB;
            if (housekeeping.PLaserParam.HardwareVersion == 3)
                Temp_Distance = Temp_Distance + Temp_Result;
            else if (housekeeping.PLaserParam.HardwareVersion != 1)
                Temp_Distance = Temp_Distance - Temp_Result;

            // DeadPathDist converted to counts under the current conditions:
            // Ramda_Divider·DeadPathDist / (n1·Ep·WaveLength). This is exactly the inverse of the
            // scaling applied below, so subtracting it removes DeadPathDist from the final
            // distance.
            g_Current_Dead_Path_Counts = housekeeping.Ramda_Divider * this.Settings.DeadPathDist;
            g_Current_Dead_Path_Counts = g_Current_Dead_Path_Counts / (n1 * Ep * ((double)housekeeping.PLaserParam.WaveLength));
            // Removes the current dead path and restores the one captured at reset. Right after
            // ResetLaser the two are equal, so the dead path only moves the reading when n1 or Ep
            // drift afterwards.
            Temp_Distance = Temp_Distance - g_Current_Dead_Path_Counts + g_Reset_Dead_Path_Counts;
            // Counts per fringe, then refractive and expansion factors, then wavelength. Example:
            // 800 counts with divider 8, n1·Ep = 1 and WaveLength 0.5 gives 800/8·0.5 = 50.
            Temp_Distance = Temp_Distance / housekeeping.Ramda_Divider;
            Temp_Distance = Temp_Distance * n1 * Ep;
            Temp_Distance = Temp_Distance * ((double)housekeeping.PLaserParam.WaveLength);
            // ControlBox true selects the shorter MaxLaserRange_O limit. The flag is set or
            // cleared on every call, so it tracks the latest distance.
            if (Temp_Distance > (housekeeping.ControlBox == true ? MaxLaserRange_O : MaxLaserRange_N))
                dataStorehouse.ProcessedData.DistanceRange = 1;
            else
                dataStorehouse.ProcessedData.DistanceRange = 0;
            // Inch display: divides by 25.4. This is why the reset fields are stored in the
            // unconverted unit and converted again when used.
            if (this.Settings.LinearUnitNo == 3)
                Temp_Distance = Temp_Distance / 25.4;
            return Temp_Distance;
        }


        /// <summary>
        /// Bracket compensation term. It returns 0 unless bComp is 0x8000 (the caller passes
        /// LaserStatus &amp; 0x8000, so status bit 15 must be set) and flTempDiff is at most
        /// JitterBaseRange. A negative difference is not rejected. While the truncated timestamp is
        /// below lMaxImbCompTime, the result is flTempDiff·flImbCompCoef/1000; after that it is 0.
        /// Example: difference 2.0 and coefficient 5.0 give 0.01.
        /// </summary>
        public double ImbComp_LaserDistance(double dbCurrTs, double lMaxImbCompTime, double flTempDiff, double flImbCompCoef, ushort bComp)
        {
            long CurrTs = (long)dbCurrTs;
            double lfImbCompDis = 0.0;
            if (((bComp != 0x8000) || (flTempDiff > JitterBaseRange)))
            {
                return 0.0;
            }

            if (((CurrTs < lMaxImbCompTime)))
            {
                lfImbCompDis = flTempDiff * flImbCompCoef;
                lfImbCompDis = lfImbCompDis / 1000.0;
            }

            return lfImbCompDis;

        }
        /// <summary>
        /// Refreshes the ambient values used by Calculate_LaserDistance. WaveComp picks the source
        /// for air temperature and pressure: 3 uses both sensors, 2 a temperature sensor with fixed
        /// pressure, 1 fixed temperature with a pressure sensor, 0 both fixed; other values change
        /// neither. Each value passes the 1/8 IIR into an IntermediateData slot (0 air temperature,
        /// 1 pressure, 2/5/6 material, 3 humidity, 7 bracket, 8 base). It is then range-checked: an
        /// out-of-range display value becomes a marker (-273.15 or -1), and the housekeeping
        /// Ambient value falls back to the matching setting.
        /// </summary>
        private void CalculateAmbientEnv(LaserCNF PLaserParam, RealtimeBuffer pRealTimeBuffer
            , ref DataStorehouse dataStorehouse)
        {
            long AirTemperature = 0L, AirPressure = 0L, MatTemperature = 0L;
            bool AirTempMiss = false, AirPressMiss = false, MatTempMiss = false;
            uint dwStartTime = 0x0;

            // Records the raw MT2, MT3 and humidity words into the history buffers before the
            // switch, on every refresh whichever WaveComp is selected.
            SlidWindowProcessWS(ref dataStorehouse);
            double tempValue = 0.0;
            switch (this.Settings.WaveComp)
            {
                case 0x03:
                    // BAirFactors selects the calibrated path, which feeds the converted sensor
                    // temperature through CurveFitB with the Sy4 coefficients.
                    if (housekeeping.BAirFactors)
                    {
                        // A zero raw reading leaves AirTemperature at 0. It is still converted, to
                        // 20.04 + 350·0.4022 ≈ 160.8, which lands above 45 and so yields the
                        // -273.15 marker and the setting fallback.
                        if (pRealTimeBuffer.AirTemperature != 0)
                        {
                            AirTemperature = pRealTimeBuffer.AirTemperature;
                            AirTempMiss = false;
                        }
                        else
                        {
                            AirTempMiss = true;
                        }
                        tempValue = CurveFitB(PLaserParam.Sy4, CalculateTemperature((uint)AirTemperature));
                    }
                    else
                    {
                        if (pRealTimeBuffer.AirTemperature != 0)
                        {
                            AirTemperature = pRealTimeBuffer.AirTemperature;
                            AirTempMiss = false;
                        }
                        else
                        {
                            AirTempMiss = true;
                        }
                        tempValue = CalculateTemperature((uint)AirTemperature);
                    }
                    // Filtered air temperature in °C. The filtered value, not the raw one, is what
                    // gets range-checked and used.
                    housekeeping.IntermediateData[0] += (tempValue - housekeeping.IntermediateData[0]) / FILTER_K8;
                    // Valid range is -10 to 45 °C. Outside it the display gets -273.15; inside,
                    // TemperatureUnit false converts to °F, e.g. 25 °C shows as 77.
                    dataStorehouse.ProcessedData.AirTemperature =
                        ((housekeeping.IntermediateData[0] > 45.0) || (housekeeping.IntermediateData[0] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[0] * 1.8 + 32.0 : housekeeping.IntermediateData[0];
                    // Tests the displayed value against -10, so the -273.15 marker triggers the
                    // fallback to Settings.AirTemperature. A °F display of a valid reading is at
                    // least 14, so it does not. AmbientAT itself stays in °C.
                    housekeeping.AmbientAT = dataStorehouse.ProcessedData.AirTemperature < -10.0 ? this.Settings.AirTemperature : housekeeping.IntermediateData[0];
                    // Bracket temperature uses the nose conversion and a wider valid range of -20
                    // to 100. Its filtered slot 7 also drives bracket compensation.
                    tempValue = CalculateTemperatureNose((uint)pRealTimeBuffer.BracketTemperature);
                    housekeeping.IntermediateData[7] += (tempValue - housekeeping.IntermediateData[7]) / FILTER_K8;
                    dataStorehouse.ProcessedData.BracketTemperature = ((housekeeping.IntermediateData[7] > 100.0) || (housekeeping.IntermediateData[7] < -20.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[7] * 1.8 + 32.0 : housekeeping.IntermediateData[7];

                    // ImbStartTemp below -100 means not yet latched. While status bit 15 is set,
                    // qualifying calls are counted, and on the 201st the filtered bracket
                    // temperature becomes ImbStartTemp. That enables the bracket compensation
                    // branch in RealTime_PreProcessing.
                    if ((dataStorehouse.RealTimeBuffer.LaserStatus & 0x00008000) != 0 && housekeeping.ImbStartTemp < -100.0)
                    {
                        iVebose++;
                        if (iVebose > 200)
                        {
                            iVebose = 0;
                            housekeeping.ImbStartTemp = housekeeping.IntermediateData[7];
                        }
                    }

                    // Base temperature follows the same conversion, filtering and -20 to 100 range
                    // as the bracket temperature, in slot 8.
                    tempValue = CalculateTemperatureNose((uint)pRealTimeBuffer.BaseTemperature);
                    housekeeping.IntermediateData[8] += (tempValue - housekeeping.IntermediateData[8]) / FILTER_K8;
                    dataStorehouse.ProcessedData.BaseTemperature = ((housekeeping.IntermediateData[8] > 100.0) || (housekeeping.IntermediateData[8] < -20.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[8] * 1.8 + 32.0 : housekeeping.IntermediateData[8];

                    // BPrsFactors selects the calibrated pressure path through CurveFitB with Sy3.
                    if (housekeeping.BPrsFactors)
                    {
                        if (pRealTimeBuffer.AirPressure != 0)
                        {
                            AirPressure = pRealTimeBuffer.AirPressure;
                            AirPressMiss = false;
                        }
                        else
                        {
                            AirPressMiss = true;
                        }
                        // Raw pressure counts are scaled by 1100/43689.224110. Example: 30000
                        // counts give about 755.3.
                        tempValue = CurveFitB(PLaserParam.Sy3, AirPressure / 43689.224110 * 1100.0);
                    }
                    else
                    {
                        if (pRealTimeBuffer.AirPressure != 0)
                        {
                            AirPressure = pRealTimeBuffer.AirPressure;
                            AirPressMiss = false;
                        }
                        else
                        {
                            AirPressMiss = true;
                        }
                        tempValue = (AirPressure / 43689.224110 * 1100.0);
                    }
                    // Filtered pressure in slot 1, in the scaled unit above.
                    housekeeping.IntermediateData[1] += (tempValue - housekeeping.IntermediateData[1]) / FILTER_K8;
                    // Valid range is 412.5 to 800. Outside it the display gets -1; PressureUnit
                    // false divides by 25.4, so 760 shows as about 29.92.
                    dataStorehouse.ProcessedData.AirPressure =
                        ((housekeeping.IntermediateData[1] > 800.0) || (housekeeping.IntermediateData[1] < 412.5)) ? -1 :
                            (!this.Settings.PressureUnit) ? housekeeping.IntermediateData[1] / 25.4 : housekeeping.IntermediateData[1];
                    // The -1 marker makes AmbientAP fall back to Settings.AirPressure; otherwise
                    // the filtered value is used.
                    housekeeping.AmbientAP = dataStorehouse.ProcessedData.AirPressure == -1 ? this.Settings.AirPressure : housekeeping.IntermediateData[1];
                    break;

                // WaveComp 2: sensor air temperature (same logic as case 3) with pressure taken
                // from settings.
                case 0x02:
                    if (housekeeping.BAirFactors)
                    {
                        if (pRealTimeBuffer.AirTemperature != 0)
                        {
                            AirTemperature = pRealTimeBuffer.AirTemperature;
                            AirTempMiss = false;
                        }
                        else
                        {
                            AirTempMiss = true;
                        }
                        tempValue = CurveFitB(PLaserParam.Sy4, CalculateTemperature((uint)AirTemperature));
                    }
                    else
                    {
                        if (pRealTimeBuffer.AirTemperature != 0)
                        {
                            AirTemperature = pRealTimeBuffer.AirTemperature;
                            AirTempMiss = false;
                        }
                        else
                        {
                            AirTempMiss = true;
                        }
                        tempValue = (CalculateTemperature((uint)AirTemperature));
                    }
                    housekeeping.IntermediateData[0] += (tempValue - housekeeping.IntermediateData[0]) / FILTER_K8;
                    dataStorehouse.ProcessedData.AirTemperature =
                        ((housekeeping.IntermediateData[0] > 45.0) || (housekeeping.IntermediateData[0] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[0] * 1.8 + 32.0 : housekeeping.IntermediateData[0];
                    housekeeping.AmbientAT = dataStorehouse.ProcessedData.AirTemperature < -10.0 ? this.Settings.AirTemperature : housekeeping.IntermediateData[0];
                    // The fixed pressure setting still goes through the IIR and range check, so a
                    // changed setting reaches AmbientAP gradually, 1/8 of the gap per refresh.
                    tempValue = this.Settings.AirPressure;
                    housekeeping.IntermediateData[1] += (tempValue - housekeeping.IntermediateData[1]) / FILTER_K8;
                    dataStorehouse.ProcessedData.AirPressure =
                        ((housekeeping.IntermediateData[1] > 800.0) || (housekeeping.IntermediateData[1] < 412.5)) ? -1 :
                            (!this.Settings.PressureUnit) ? housekeeping.IntermediateData[1] / 25.4 : housekeeping.IntermediateData[1];
                    housekeeping.AmbientAP = dataStorehouse.ProcessedData.AirPressure == -1 ? this.Settings.AirPressure : housekeeping.IntermediateData[1];
                    break;

                // WaveComp 1: air temperature from settings, pressure from the sensor with the
                // same zero handling as case 3.
                case 0x01:
                    tempValue = this.Settings.AirTemperature;
                    housekeeping.IntermediateData[0] += (tempValue - housekeeping.IntermediateData[0]) / FILTER_K8;
                    dataStorehouse.ProcessedData.AirTemperature =
                        ((housekeeping.IntermediateData[0] > 45.0) || (housekeeping.IntermediateData[0] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[0] * 1.8 + 32.0 : housekeeping.IntermediateData[0];
                    housekeeping.AmbientAT = dataStorehouse.ProcessedData.AirTemperature < -10.0 ? this.Settings.AirTemperature : housekeeping.IntermediateData[0];
                    if (housekeeping.BPrsFactors)
                    {
                        if (pRealTimeBuffer.AirPressure != 0)
                        {
                            AirPressure = pRealTimeBuffer.AirPressure;
                            AirPressMiss = false;
                        }
                        else
                        {
                            AirPressMiss = true;
                        }
                        tempValue = CurveFitB(PLaserParam.Sy3, AirPressure / 43689.224110 * 1100.0);
                    }
                    else
                    {
                        if (pRealTimeBuffer.AirPressure != 0)
                        {
                            AirPressure = pRealTimeBuffer.AirPressure;
                            AirPressMiss = false;
                        }
                        else
                        {
                            AirPressMiss = true;
                        }
                        tempValue = (AirPressure / 43689.224110 * 1100.0);
                    }
                    housekeeping.IntermediateData[1] += (tempValue - housekeeping.IntermediateData[1]) / FILTER_K8;
                    dataStorehouse.ProcessedData.AirPressure =
                        ((housekeeping.IntermediateData[1] > 800.0) || (housekeeping.IntermediateData[1] < 412.5)) ? -1 :
                            (!this.Settings.PressureUnit) ? housekeeping.IntermediateData[1] / 25.4 : housekeeping.IntermediateData[1];
                    housekeeping.AmbientAP = dataStorehouse.ProcessedData.AirPressure == -1 ? this.Settings.AirPressure : housekeeping.IntermediateData[1];
                    break;

                // WaveComp 0: both values come from settings but are still filtered and
                // range-checked, so an out-of-range setting is displayed as a marker while
                // AmbientAT and AmbientAP receive the setting itself.
                case 0x00:
                    tempValue = this.Settings.AirTemperature;
                    housekeeping.IntermediateData[0] += (tempValue - housekeeping.IntermediateData[0]) / FILTER_K8;
                    dataStorehouse.ProcessedData.AirTemperature =
                        ((housekeeping.IntermediateData[0] > 45.0) || (housekeeping.IntermediateData[0] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[0] * 1.8 + 32.0 : housekeeping.IntermediateData[0];
                    housekeeping.AmbientAT = dataStorehouse.ProcessedData.AirTemperature < -10.0 ? this.Settings.AirTemperature : housekeeping.IntermediateData[0];
                    tempValue = this.Settings.AirPressure;
                    housekeeping.IntermediateData[1] += (tempValue - housekeeping.IntermediateData[1]) / FILTER_K8;
                    dataStorehouse.ProcessedData.AirPressure =
                        ((housekeeping.IntermediateData[1] > 800.0) || (housekeeping.IntermediateData[1] < 412.5)) ? -1 :
                            (!this.Settings.PressureUnit) ? housekeeping.IntermediateData[1] / 25.4 : housekeeping.IntermediateData[1];
                    housekeeping.AmbientAP = dataStorehouse.ProcessedData.AirPressure == -1 ? this.Settings.AirPressure : housekeeping.IntermediateData[1];
                    break;
            }
            // MaterialComp is a bit set of sensor sources: value 4 reads MT1 from a sensor, value
            // 2 reads MT2, value 1 reads MT3. Channels whose bit is clear use their setting. Each
            // channel then gets the same filter, -10 to 45 range check and fallback. Unknown
            // values leave the material values unchanged.
            switch (this.Settings.MaterialComp)
            {
                case 0x00:
                    tempValue = this.Settings.MatTemperature;
                    housekeeping.IntermediateData[2] += ((tempValue - housekeeping.IntermediateData[2]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature =
                        ((housekeeping.IntermediateData[2] > 45.0) || (housekeeping.IntermediateData[2] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[2] * 1.8 + 32.0 : housekeeping.IntermediateData[2];
                    housekeeping.AmbientMT1 = dataStorehouse.ProcessedData.MaterialTemperature < -10.0 ? this.Settings.MatTemperature : housekeeping.IntermediateData[2];
                    tempValue = this.Settings.MatTemperature_II;
                    housekeeping.IntermediateData[5] += ((tempValue - housekeeping.IntermediateData[5]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_II =
                        ((housekeeping.IntermediateData[5] > 45.0) || (housekeeping.IntermediateData[5] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[5] * 1.8 + 32.0 : housekeeping.IntermediateData[5];
                    housekeeping.AmbientMT2 = dataStorehouse.ProcessedData.MaterialTemperature_II < -10.0 ? this.Settings.MatTemperature_II : housekeeping.IntermediateData[5];
                    tempValue = this.Settings.MatTemperature_III;
                    housekeeping.IntermediateData[6] += ((tempValue - housekeeping.IntermediateData[6]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_III =
                        ((housekeeping.IntermediateData[6] > 45.0) || (housekeeping.IntermediateData[6] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[6] * 1.8 + 32.0 : housekeeping.IntermediateData[6];
                    housekeeping.AmbientMT3 = dataStorehouse.ProcessedData.MaterialTemperature_III < -10.0 ? this.Settings.MatTemperature_III : housekeeping.IntermediateData[6];

                    break;
                case 0x01:
                    tempValue = this.Settings.MatTemperature;
                    housekeeping.IntermediateData[2] += ((tempValue - housekeeping.IntermediateData[2]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature =
                        ((housekeeping.IntermediateData[2] > 45.0) || (housekeeping.IntermediateData[2] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[2] * 1.8 + 32.0 : housekeeping.IntermediateData[2];
                    housekeeping.AmbientMT1 = dataStorehouse.ProcessedData.MaterialTemperature < -10.0 ? this.Settings.MatTemperature : housekeeping.IntermediateData[2];
                    tempValue = this.Settings.MatTemperature_II;
                    housekeeping.IntermediateData[5] += ((tempValue - housekeeping.IntermediateData[5]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_II =
                        ((housekeeping.IntermediateData[5] > 45.0) || (housekeeping.IntermediateData[5] < -10.0)) ? -273.15 :
                          (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[5] * 1.8 + 32.0 : housekeeping.IntermediateData[5];
                    housekeeping.AmbientMT2 = dataStorehouse.ProcessedData.MaterialTemperature_II < -10.0 ? this.Settings.MatTemperature_II : housekeeping.IntermediateData[5];
                    // The MT3 sensor path (Sx4 calibration when BMatFactors_III is set) converts
                    // the raw word directly, without the zero check used for MT1.
                    if (housekeeping.BMatFactors_III)
                    {
                        tempValue = CurveFitB(PLaserParam.Sx4, CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_III));
                    }
                    else
                    {
                        tempValue = (CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_III));
                    }
                    housekeeping.IntermediateData[6] += ((tempValue - housekeeping.IntermediateData[6]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_III =
                        ((housekeeping.IntermediateData[6] > 45.0) || (housekeeping.IntermediateData[6] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[6] * 1.8 + 32.0 : housekeeping.IntermediateData[6];
                    housekeeping.AmbientMT3 = dataStorehouse.ProcessedData.MaterialTemperature_III < -10.0 ? this.Settings.MatTemperature_III : housekeeping.IntermediateData[6];

                    break;
                case 0x02:
                    tempValue = this.Settings.MatTemperature;
                    housekeeping.IntermediateData[2] += ((tempValue - housekeeping.IntermediateData[2]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature =
                        ((housekeeping.IntermediateData[2] > 45.0) || (housekeeping.IntermediateData[2] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[2] * 1.8 + 32.0 : housekeeping.IntermediateData[2];
                    housekeeping.AmbientMT1 = dataStorehouse.ProcessedData.MaterialTemperature < -10.0 ? this.Settings.MatTemperature : housekeeping.IntermediateData[2];
                    if (housekeeping.BMatFactors_II)
                    {
                        // The MT2 sensor path uses Sx3 calibration when BMatFactors_II is set and,
                        // like MT3, has no zero check.
                        tempValue = CurveFitB(PLaserParam.Sx3, CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_II));
                    }
                    else
                    {
                        tempValue = (CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_II));
                    }
                    housekeeping.IntermediateData[5] += ((tempValue - housekeeping.IntermediateData[5]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_II =
                        ((housekeeping.IntermediateData[5] > 45.0) || (housekeeping.IntermediateData[5] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[5] * 1.8 + 32.0 : housekeeping.IntermediateData[5];
                    housekeeping.AmbientMT2 = dataStorehouse.ProcessedData.MaterialTemperature_II < -10.0 ? this.Settings.MatTemperature_II : housekeeping.IntermediateData[5];
                    tempValue = this.Settings.MatTemperature_III;
                    housekeeping.IntermediateData[6] += ((tempValue - housekeeping.IntermediateData[6]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_III =
                        ((housekeeping.IntermediateData[6] > 45.0) || (housekeeping.IntermediateData[6] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[6] * 1.8 + 32.0 : housekeeping.IntermediateData[6];
                    housekeeping.AmbientMT3 = dataStorehouse.ProcessedData.MaterialTemperature_III < -10.0 ? this.Settings.MatTemperature_III : housekeeping.IntermediateData[6];
                    break;
                case 0x03:
                    tempValue = this.Settings.MatTemperature;
                    housekeeping.IntermediateData[2] += ((tempValue - housekeeping.IntermediateData[2]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature =
                        ((housekeeping.IntermediateData[2] > 45.0) || (housekeeping.IntermediateData[2] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[2] * 1.8 + 32.0 : housekeeping.IntermediateData[2];
                    housekeeping.AmbientMT1 = dataStorehouse.ProcessedData.MaterialTemperature < -10.0 ? this.Settings.MatTemperature : housekeeping.IntermediateData[2];
                    if (housekeeping.BMatFactors_II)
                    {
                        tempValue = CurveFitB(PLaserParam.Sx3, CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_II));
                    }
                    else
                    {
                        tempValue = (CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_II));
                    }
                    housekeeping.IntermediateData[5] += ((tempValue - housekeeping.IntermediateData[5]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_II =
                        ((housekeeping.IntermediateData[5] > 45.0) || (housekeeping.IntermediateData[5] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[5] * 1.8 + 32.0 : housekeeping.IntermediateData[5];
                    housekeeping.AmbientMT2 = dataStorehouse.ProcessedData.MaterialTemperature_II < -10.0 ? this.Settings.MatTemperature_II : housekeeping.IntermediateData[5];
                    if (housekeeping.BMatFactors_III)
                    {
                        tempValue = CurveFitB(PLaserParam.Sx4, CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_III));
                    }
                    else
                    {
                        tempValue = (CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_III));
                    }
                    housekeeping.IntermediateData[6] += ((tempValue - housekeeping.IntermediateData[6]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_III =
                        ((housekeeping.IntermediateData[6] > 45.0) || (housekeeping.IntermediateData[6] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[6] * 1.8 + 32.0 : housekeeping.IntermediateData[6];
                    housekeeping.AmbientMT3 = dataStorehouse.ProcessedData.MaterialTemperature_III < -10.0 ? this.Settings.MatTemperature_III : housekeeping.IntermediateData[6];
                    break;
                case 0x04:
                    // The MT1 sensor path has the same zero check as air temperature. A zero word
                    // stays 0, converts to about 160.8, fails the range check, and AmbientMT1
                    // falls back to Settings.MatTemperature.
                    if (housekeeping.BMatFactors)
                    {
                        if (pRealTimeBuffer.MatTemperature != 0)
                        {
                            MatTemperature = pRealTimeBuffer.MatTemperature;
                            MatTempMiss = false;
                        }
                        else
                        {
                            MatTempMiss = true;
                        }
                        // Calibrated MT1 uses the Sy5 coefficients.
                        tempValue = CurveFitB(PLaserParam.Sy5, CalculateTemperature((uint)MatTemperature));
                    }
                    else
                    {
                        if (pRealTimeBuffer.MatTemperature != 0)
                        {
                            MatTemperature = pRealTimeBuffer.MatTemperature;
                            MatTempMiss = false;
                        }
                        else
                        {
                            MatTempMiss = true;
                        }
                        tempValue = (CalculateTemperature((uint)MatTemperature));
                    }
                    housekeeping.IntermediateData[2] += ((tempValue - housekeeping.IntermediateData[2]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature =
                        ((housekeeping.IntermediateData[2] > 45.0) || (housekeeping.IntermediateData[2] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[2] * 1.8 + 32.0 : housekeeping.IntermediateData[2];
                    housekeeping.AmbientMT1 = dataStorehouse.ProcessedData.MaterialTemperature < -10.0 ? this.Settings.MatTemperature : housekeeping.IntermediateData[2];
                    tempValue = this.Settings.MatTemperature_II;
                    housekeeping.IntermediateData[5] += ((tempValue - housekeeping.IntermediateData[5]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_II =
                        ((housekeeping.IntermediateData[5] > 45.0) || (housekeeping.IntermediateData[5] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[5] * 1.8 + 32.0 : housekeeping.IntermediateData[5];
                    housekeeping.AmbientMT2 = dataStorehouse.ProcessedData.MaterialTemperature_II < -10.0 ? this.Settings.MatTemperature_II : housekeeping.IntermediateData[5];
                    tempValue = this.Settings.MatTemperature_III;
                    housekeeping.IntermediateData[6] += ((tempValue - housekeeping.IntermediateData[6]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_III =
                        ((housekeeping.IntermediateData[6] > 45.0) || (housekeeping.IntermediateData[6] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[6] * 1.8 + 32.0 : housekeeping.IntermediateData[6];

                    housekeeping.AmbientMT3 = dataStorehouse.ProcessedData.MaterialTemperature_III < -10.0 ? this.Settings.MatTemperature_III : housekeeping.IntermediateData[6];

                    break;
                case 0x05:
                    if (housekeeping.BMatFactors)
                    {
                        if (pRealTimeBuffer.MatTemperature != 0)
                        {
                            MatTemperature = pRealTimeBuffer.MatTemperature;
                            MatTempMiss = false;
                        }
                        else
                        {
                            MatTempMiss = true;
                        }
                        tempValue = CurveFitB(PLaserParam.Sy5, CalculateTemperature((uint)MatTemperature));
                    }
                    else
                    {
                        if (pRealTimeBuffer.MatTemperature != 0)
                        {
                            MatTemperature = pRealTimeBuffer.MatTemperature;
                            MatTempMiss = false;
                        }
                        else
                        {
                            MatTempMiss = true;
                        }
                        tempValue = (CalculateTemperature((uint)MatTemperature));
                    }
                    housekeeping.IntermediateData[2] += ((tempValue - housekeeping.IntermediateData[2]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature =
                        ((housekeeping.IntermediateData[2] > 45.0) || (housekeeping.IntermediateData[2] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[2] * 1.8 + 32.0 : housekeeping.IntermediateData[2];
                    housekeeping.AmbientMT1 = dataStorehouse.ProcessedData.MaterialTemperature < -10.0 ? this.Settings.MatTemperature : housekeeping.IntermediateData[2];
                    tempValue = this.Settings.MatTemperature_II;
                    housekeeping.IntermediateData[5] += ((tempValue - housekeeping.IntermediateData[5]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_II =
                        ((housekeeping.IntermediateData[5] > 45.0) || (housekeeping.IntermediateData[5] < -10.0)) ? -273.15 :
                           (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[5] * 1.8 + 32.0 : housekeeping.IntermediateData[5];
                    housekeeping.AmbientMT2 = dataStorehouse.ProcessedData.MaterialTemperature_II < -10.0 ? this.Settings.MatTemperature_II : housekeeping.IntermediateData[5];
                    if (housekeeping.BMatFactors_III)
                    {
                        tempValue = CurveFitB(PLaserParam.Sx4, CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_III));
                    }
                    else
                    {
                        tempValue = (CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_III));
                    }
                    housekeeping.IntermediateData[6] += ((tempValue - housekeeping.IntermediateData[6]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_III =
                        ((housekeeping.IntermediateData[6] > 45.0) || (housekeeping.IntermediateData[6] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[6] * 1.8 + 32.0 : housekeeping.IntermediateData[6];
                    housekeeping.AmbientMT3 = dataStorehouse.ProcessedData.MaterialTemperature_III < -10.0 ? this.Settings.MatTemperature_III : housekeeping.IntermediateData[6];

                    break;
                case 0x06:
                    if (housekeeping.BMatFactors)
                    {
                        if (pRealTimeBuffer.MatTemperature != 0)
                        {
                            MatTemperature = pRealTimeBuffer.MatTemperature;
                            MatTempMiss = false;
                        }
                        else
                        {
                            MatTempMiss = true;
                        }
                        tempValue = CurveFitB(PLaserParam.Sy5, CalculateTemperature((uint)MatTemperature));
                    }
                    else
                    {
                        if (pRealTimeBuffer.MatTemperature != 0)
                        {
                            MatTemperature = pRealTimeBuffer.MatTemperature;
                            MatTempMiss = false;
                        }
                        else
                        {
                            MatTempMiss = true;
                        }
                        tempValue = (CalculateTemperature((uint)MatTemperature));
                    }
                    housekeeping.IntermediateData[2] += ((tempValue - housekeeping.IntermediateData[2]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature =
                        ((housekeeping.IntermediateData[2] > 45.0) || (housekeeping.IntermediateData[2] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[2] * 1.8 + 32.0 : housekeeping.IntermediateData[2];
                    housekeeping.AmbientMT1 = dataStorehouse.ProcessedData.MaterialTemperature < -10.0 ? this.Settings.MatTemperature : housekeeping.IntermediateData[2];
                    if (housekeeping.BMatFactors_II)
                    {
                        tempValue = CurveFitB(PLaserParam.Sx3, CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_II));
                    }
                    else
                    {
                        tempValue = (CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_II));
                    }
                    housekeeping.IntermediateData[5] += ((tempValue - housekeeping.IntermediateData[5]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_II =
                        ((housekeeping.IntermediateData[5] > 45.0) || (housekeeping.IntermediateData[5] < -10.0)) ? -273.15 :
                           (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[5] * 1.8 + 32.0 : housekeeping.IntermediateData[5];
                    housekeeping.AmbientMT2 = dataStorehouse.ProcessedData.MaterialTemperature_II < -10.0 ? this.Settings.MatTemperature_II : housekeeping.IntermediateData[5];
                    tempValue = this.Settings.MatTemperature_III;
                    housekeeping.IntermediateData[6] += ((tempValue - housekeeping.IntermediateData[6]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_III =
                        ((housekeeping.IntermediateData[6] > 45.0) || (housekeeping.IntermediateData[6] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[6] * 1.8 + 32.0 : housekeeping.IntermediateData[6];
                    housekeeping.AmbientMT3 = dataStorehouse.ProcessedData.MaterialTemperature_III < -10.0 ? this.Settings.MatTemperature_III : housekeeping.IntermediateData[6];

                    break;
                case 0x07:
                    if (housekeeping.BMatFactors)
                    {
                        if (pRealTimeBuffer.MatTemperature != 0)
                        {
                            MatTemperature = pRealTimeBuffer.MatTemperature;
                            MatTempMiss = false;
                        }
                        else
                        {
                            MatTempMiss = true;
                        }
                        tempValue = CurveFitB(PLaserParam.Sy5, CalculateTemperature((uint)MatTemperature));
                    }
                    else
                    {
                        if (pRealTimeBuffer.MatTemperature != 0)
                        {
                            MatTemperature = pRealTimeBuffer.MatTemperature;
                            MatTempMiss = false;
                        }
                        else
                        {
                            MatTempMiss = true;
                        }
                        tempValue = (CalculateTemperature((uint)MatTemperature));
                    }
                    housekeeping.IntermediateData[2] += ((tempValue - housekeeping.IntermediateData[2]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature =
                        ((housekeeping.IntermediateData[2] > 45.0) || (housekeeping.IntermediateData[2] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[2] * 1.8 + 32.0 : housekeeping.IntermediateData[2];
                    housekeeping.AmbientMT1 = dataStorehouse.ProcessedData.MaterialTemperature < -10.0 ? this.Settings.MatTemperature : housekeeping.IntermediateData[2];
                    if (housekeeping.BMatFactors_II)
                    {
                        tempValue = CurveFitB(PLaserParam.Sx3, CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_II));
                    }
                    else
                    {
                        tempValue = (CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_II));
                    }
                    housekeeping.IntermediateData[5] += ((tempValue - housekeeping.IntermediateData[5]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_II =
                        ((housekeeping.IntermediateData[5] > 45.0) || (housekeeping.IntermediateData[5] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[5] * 1.8 + 32.0 : housekeeping.IntermediateData[5];
                    housekeeping.AmbientMT2 = dataStorehouse.ProcessedData.MaterialTemperature_II < -10.0 ? this.Settings.MatTemperature_II : housekeeping.IntermediateData[5];
                    if (housekeeping.BMatFactors_III)
                    {
                        tempValue = CurveFitB(PLaserParam.Sx4, CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_III));
                    }
                    else
                    {
                        tempValue = (CalculateTemperature((uint)pRealTimeBuffer.MatTemperature_III));
                    }
                    housekeeping.IntermediateData[6] += ((tempValue - housekeeping.IntermediateData[6]) / FILTER_K8);
                    dataStorehouse.ProcessedData.MaterialTemperature_III =
                        ((housekeeping.IntermediateData[6] > 45.0) || (housekeeping.IntermediateData[6] < -10.0)) ? -273.15 :
                            (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[6] * 1.8 + 32.0 : housekeeping.IntermediateData[6];
                    housekeeping.AmbientMT3 = dataStorehouse.ProcessedData.MaterialTemperature_III < -10.0 ? this.Settings.MatTemperature_III : housekeeping.IntermediateData[6];
                    break;
            }

            // The raw humidity word is filtered into slot 3 on every refresh, even when
            // Option_Humidity is off.
            housekeeping.IntermediateData[3] +=
                (pRealTimeBuffer.Humidity - housekeeping.IntermediateData[3]) / FILTER_K8;
            // With the humidity option and BRHFactors, the Sx2 calibration result is corrected by
            // (AmbientAT - 25)·(0.01 + 0.00008·raw). Example: AT 30 and filtered raw 50 add
            // 5·0.014 = 0.07. Without factors the value is set to -1, which fails the range check.
            if (this.Settings.Option_Humidity)
            {
                if (housekeeping.BRHFactors)
                {
                    double Epsilon1 = CurveFitB(PLaserParam.Sx2, housekeeping.IntermediateData[3]);
                    tempValue = ((housekeeping.AmbientAT - 25) * (0.01 + 0.00008 * housekeeping.IntermediateData[3])) + Epsilon1;
                }
                else
                {
                    tempValue = -1;
                }
                // Valid relative humidity is 0 to 100. A failing value displays -1 and AmbientRH
                // falls back to PLaserParam.RelHumidity, the laser parameter rather than the
                // setting.
                dataStorehouse.ProcessedData.RelativeHumidity = (((tempValue > 100.0) || (tempValue < 0.0)) ? -1 : tempValue);
                housekeeping.AmbientRH = dataStorehouse.ProcessedData.RelativeHumidity == -1 ? PLaserParam.RelHumidity : tempValue;
            }
            else
            {
                // With the option off, the setting goes straight to both the display and
                // AmbientRH, without filtering.
                dataStorehouse.ProcessedData.RelativeHumidity = this.Settings.RelHumidity;
                housekeeping.AmbientRH = this.Settings.RelHumidity;
            }
            if (AirTempMiss || AirPressMiss || MatTempMiss)
            {
                if (Environment.TickCount - dwStartTime > m_dwWsRedundTime * 1000)//逾時
                {
                    AirTemperature = 0;
                    AirPressure = 0;
                    MatTemperature = 0;
                }
            }
            else
            {
                dwStartTime = (uint)Environment.TickCount;
            }
        }

        /// <summary>
        /// Decodes status bits into laserPath and batteryState, overwriting both on every call. Bit
        /// 15 clear gives OpenBeam and Normal. Bit 15 set gives TooLow, with BlockedBeam when bit
        /// 14 is clear and OpenBeam when it is set. Example: 0x8000 gives BlockedBeam/TooLow;
        /// 0xC000 gives OpenBeam/TooLow.
        /// </summary>
        public void ParseLaserStatus(long status)
        {
            bool state = (status & 0x8000) > 0;//[Bit 15:0x8000]
            bool IsOpenBeam = (status & 0x4000) <= 0;//[Bit 14:0x4000]
            if (state)
            {
                if (IsOpenBeam)
                {
                    laserPath = LaserStateType.BlockedBeam;
                }
                else
                {
                    laserPath = LaserStateType.OpenBeam;
                }
                batteryState = BatteryStateType.TooLow;
            }
            else
            {
                laserPath = LaserStateType.OpenBeam;
                batteryState = BatteryStateType.Normal;
            }
        }

        /// <summary>
        /// Processes one response from the laser head. It returns early on a null, failed or
        /// wrong-length message, or when PLaserParam is unset. It then sets laser status, decodes
        /// and calibrates the signals, computes distance and time stamp, converts temperatures and
        /// fills ProcessedDataNew either through the sliding windows or by a direct copy.
        /// ProcessedData holds the unfiltered results; ProcessedDataNew holds what the smoothing
        /// produces.
        /// </summary>
        protected override void RealTime_PreProcessing(Object msg, ref DataStorehouse dataStorehouse)
        {
            // A sample whose header flags the sync trigger (the head's trigger counter changed) gives
            // code 5. Only under TRIGGER_SYNC, so a pending code 1 or 2 is not overwritten.
            if (header.Trigger == TrigStatType.SYNC_TRIGGER && TriggerType == TriggerType.TRIGGER_SYNC)
                triggerFired = 5;
            // The trigger update above runs before this check, so even an empty message can set
            // triggerFired.
            if (msg == null)
                return;

            CWinResponse wrp = (CWinResponse)msg;

            if (wrp.Status != CommStatus.Succeed)
                return;

            // NumParam is the number of valid words in ArrParam; its value decides the mode below.
            int iLength = wrp.NumParam;
            double tempValue;
            long lTempTS, lLaserStatus;
            int i, j;
            double Temperature;
            double dbTimeStamp;
            bool bOverLimit;
            for (int k = 0; k < iLength; k++)
            {
                (m_pDataPacket[k]).UintValue = wrp.ArrParam[k];
            }
            // Mode follows from the word count: 5 words set ControllerMode 0 with status in word
            // 4, and 34 words set ControllerMode 4 with status in word 10. The setting is
            // overwritten here, so the rest of this call and Calculate_LaserDistance follow the
            // current packet's format. Any other count beeps and returns with nothing updated.
            if (iLength == 5)//量測模式
            {
                this.Settings.ControllerMode = 0x00;
                lLaserStatus = wrp.ArrParam[4];
            }
            else if (iLength == 34)//插補模式
            {
                this.Settings.ControllerMode = 0x04;
                lLaserStatus = wrp.ArrParam[10];
            }
            else
            {
                NordeRio.APIDataTypes.MessageBeep(0x00000020);
                return;
            }
            // Calibration parameters are needed for everything that follows, so processing stops
            // before laser status is published.
            if (housekeeping.PLaserParam == null)
                return;
            // Status is parsed from the unfiltered word of this packet, so LaserStatus updates on
            // every packet even while the median group is incomplete.
            ParseLaserStatus(lLaserStatus);

            // After ParseLaserStatus, laserPath is BlockedBeam or OpenBeam and batteryState is
            // Normal or TooLow. The chain maps BlockedBeam to BlockedBeam and OpenBeam with Normal
            // to Normal. OpenBeam with TooLow becomes Alarm when isOverSpeedXD is set and OpenBeam
            // otherwise.
            if (laserPath == LaserStateType.BlockedBeam)
            {
                dataStorehouse.ProcessedData.LaserStatus = LaserStatus.BlockedBeam;
            }
            else if (batteryState == BatteryStateType.Normal && laserPath == LaserStateType.OpenBeam)
            {
                dataStorehouse.ProcessedData.LaserStatus = LaserStatus.Normal;
            }
            else if (batteryState == BatteryStateType.TooHigh_ThresholdAround10V || isOverSpeedXD == true)
            {
                dataStorehouse.ProcessedData.LaserStatus = LaserStatus.Alarm;
            }
            else if (laserPath == LaserStateType.OpenBeam)
            {
                dataStorehouse.ProcessedData.LaserStatus = LaserStatus.OpenBeam;
            }
            else
            {
                dataStorehouse.ProcessedData.LaserStatus = LaserStatus.Suspend;
            }



            if (this.Settings.ControllerMode != 0x00)//插補模式
            {
                if (this.Settings.ControllerMode == 0x04)//4
                {
                    // Median-of-three decimation. The first two packets of each group store their
                    // words and return here; the third restores the counter to 3 and replaces each
                    // RealTimeBuffer field with the median of its three samples. Output is
                    // therefore produced at one third of the packet rate.
                    if (m_bPickUp_Time > 0)
                    {
                        m_bPickUp_Time--;

                        for (i = 0; i < iLength; i++)
                        {
                            // Slot index is the counter after decrementing, so a group fills slots
                            // 2, 1, 0 in that order.
                            m_bPickUp_Buffer[i * (int)MED_FILTER_PICKUP + m_bPickUp_Time] = m_pDataPacket[i].IntValue;
                        }
                        if (m_bPickUp_Time == 0)//3次封包來計算
                        {
                            m_bPickUp_Time = MED_FILTER_PICKUP;
                            for (i = 0; i < iLength; i++)
                            {
                                // Copies the word's three samples out before MedFilter, which
                                // reorders the array it is given.
                                long[] pickup_data = new long[3];
                                System.Array.Copy(m_bPickUp_Buffer, i * (int)MED_FILTER_PICKUP, pickup_data, 0, MED_FILTER_PICKUP);
                                // Word order of the 34-word packet: 0 counter (AQB), 4 and 5 the
                                // phase signals, 6 to 9 straightness numerators and denominators,
                                // 10 status, 15 to 20 ambient sensors, 24 to 27 angle numerators
                                // and denominators, 30 and 31 the heartbeat time stamp.
                                if (iLength == 34)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            dataStorehouse.RealTimeBuffer.AQB = MedFilter(pickup_data);
                                            break;
                                        case 1:
                                            dataStorehouse.RealTimeBuffer.TubeIntensity = MedFilter(pickup_data);
                                            break;
                                        case 2:
                                            dataStorehouse.RealTimeBuffer.TubeTemperature = MedFilter(pickup_data);
                                            break;
                                        case 3:
                                            dataStorehouse.RealTimeBuffer.NoseTemperature = MedFilter(pickup_data);
                                            break;
                                        case 4:
                                            dataStorehouse.RealTimeBuffer.LaserCurveX = MedFilter(pickup_data);
                                            break;
                                        case 5:
                                            dataStorehouse.RealTimeBuffer.LaserCurveY = MedFilter(pickup_data);
                                            break;
                                        case 6:
                                            dataStorehouse.RealTimeBuffer.StrXnum = MedFilter(pickup_data);
                                            break;
                                        case 7:
                                            dataStorehouse.RealTimeBuffer.StrXden = MedFilter(pickup_data);
                                            break;
                                        case 8:
                                            dataStorehouse.RealTimeBuffer.StrYnum = MedFilter(pickup_data);
                                            break;
                                        case 9:
                                            dataStorehouse.RealTimeBuffer.StrYden = MedFilter(pickup_data);
                                            break;
                                        case 10:
                                            dataStorehouse.RealTimeBuffer.LaserStatus = MedFilter(pickup_data);
                                            break;
                                        case 11:
                                            dataStorehouse.RealTimeBuffer.TriggerCounter = MedFilter(pickup_data);
                                            break;
                                        case 12:
                                            dataStorehouse.RealTimeBuffer.LatchedTimeStamp = MedFilter(pickup_data);
                                            break;
                                        case 13:
                                            dataStorehouse.RealTimeBuffer.LatchedAQB = MedFilter(pickup_data);
                                            break;
                                        case 14:
                                            dataStorehouse.RealTimeBuffer.HardCheck = MedFilter(pickup_data);
                                            break;
                                        case 15:
                                            dataStorehouse.RealTimeBuffer.AirPressure = MedFilter(pickup_data);
                                            break;
                                        case 16:
                                            dataStorehouse.RealTimeBuffer.AirTemperature = MedFilter(pickup_data);
                                            break;
                                        case 17:
                                            dataStorehouse.RealTimeBuffer.MatTemperature = MedFilter(pickup_data);
                                            break;
                                        case 18:
                                            dataStorehouse.RealTimeBuffer.MatTemperature_II = MedFilter(pickup_data);
                                            break;
                                        case 19:
                                            dataStorehouse.RealTimeBuffer.MatTemperature_III = MedFilter(pickup_data);
                                            break;
                                        case 20:
                                            dataStorehouse.RealTimeBuffer.Humidity = MedFilter(pickup_data);
                                            break;
                                        case 21:
                                            dataStorehouse.RealTimeBuffer.Reserved = MedFilter(pickup_data);
                                            break;
                                        case 22:
                                            dataStorehouse.RealTimeBuffer.LevelMeasurement = MedFilter(pickup_data);
                                            break;
                                        case 23:
                                            dataStorehouse.RealTimeBuffer.LevelReference = MedFilter(pickup_data);
                                            break;
                                        case 24:
                                            dataStorehouse.RealTimeBuffer.AngAnum = MedFilter(pickup_data);
                                            break;
                                        case 25:
                                            dataStorehouse.RealTimeBuffer.AngAden = MedFilter(pickup_data);
                                            break;
                                        case 26:
                                            dataStorehouse.RealTimeBuffer.AngBnum = MedFilter(pickup_data);
                                            break;
                                        case 27:
                                            dataStorehouse.RealTimeBuffer.AngBden = MedFilter(pickup_data);
                                            break;
                                        case 28:
                                            dataStorehouse.RealTimeBuffer.WirelessBatteryVoltage = MedFilter(pickup_data);
                                            break;
                                        case 29:
                                            dataStorehouse.RealTimeBuffer.BracketTemperature = MedFilter(pickup_data);
                                            break;
                                        case 30:
                                            dataStorehouse.RealTimeBuffer.HeartBeatLow = MedFilter(pickup_data);
                                            break;
                                        case 31:
                                            dataStorehouse.RealTimeBuffer.HeartBeatHigh = MedFilter(pickup_data);
                                            break;
                                        case 32:
                                            dataStorehouse.RealTimeBuffer.BaseTemperature = MedFilter(pickup_data);
                                            break;
                                        case 33:
                                            dataStorehouse.RealTimeBuffer.BaseDuty = MedFilter(pickup_data);
                                            break;

                                        default:
                                            break;
                                    }
                                }
                                else if (iLength == 5)//量測模式
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            dataStorehouse.RealTimeBuffer.AQB = MedFilter(pickup_data);
                                            break;
                                        case 1:
                                            dataStorehouse.RealTimeBuffer.HardCheck = MedFilter(pickup_data);
                                            break;
                                        case 2:
                                            dataStorehouse.RealTimeBuffer.HeartBeatLow = MedFilter(pickup_data);
                                            break;
                                        case 3:
                                            dataStorehouse.RealTimeBuffer.HeartBeatHigh = MedFilter(pickup_data);
                                            break;
                                        case 4:
                                            dataStorehouse.RealTimeBuffer.LaserStatus = MedFilter(pickup_data);
                                            break;
                                    }
                                }
                            }
                        }
                        else
                            return;
                    }

                    //Orthogonality / Straightness parameter:
                    if (!this.Settings.FilterApply)
                    {
                        // With filtering off every Reset_Filter flag is raised. Slots 0 to 3 are
                        // then overwritten by CurveFitting's out flag whenever the polynomial
                        // angle and straightness paths run.
                        housekeeping.Reset_Filter[0] = true;
                        housekeeping.Reset_Filter[1] = true;
                        housekeeping.Reset_Filter[2] = true;
                        housekeeping.Reset_Filter[3] = true;
                        housekeeping.Reset_Filter[4] = true;
                        housekeeping.Reset_Filter[5] = true;
                        housekeeping.Reset_Filter[6] = true;
                        housekeeping.Reset_Filter[7] = true;
                    }

                    // Angle intensity is the weaker of the two denominator magnitudes relative to
                    // MaxAngleInt, further divided by Ax5[0] when a polygon is used. Example:
                    // 30000 and 28000 with MaxAngleInt 40000 give 0.7. Below 0.5 the intensity
                    // shows -1 and AngleA/AngleB keep their previous values.
                    double bb = Math.Abs(dataStorehouse.RealTimeBuffer.AngAden);
                    double aa = Math.Abs(dataStorehouse.RealTimeBuffer.AngBden);
                    tempValue = (Math.Min(bb, aa)) / housekeeping.PLaserParam.MaxAngleInt
                        / (this.Settings.UsePolygon ? housekeeping.PLaserParam.Ax5[0] : 1);
                    if (tempValue < 0.5)
                        dataStorehouse.ProcessedData.AngleIntensity = -1;
                    else
                    {
                        dataStorehouse.ProcessedData.AngleIntensity = tempValue;
                        // Denominator magnitudes of 1 or less are replaced by 1, so the division
                        // below cannot blow up on a near-zero denominator.
                        double bb1 = Math.Abs(dataStorehouse.RealTimeBuffer.AngAden);
                        if (bb1 <= 1.0)
                            bb1 = 1.0;
                        double aa1 = Math.Abs(dataStorehouse.RealTimeBuffer.AngBden);
                        if (aa1 <= 1.0)
                            aa1 = 1.0;
                        // Normalised position signal: numerator over denominator, times the
                        // channel gain.
                        double PSD_A = (dataStorehouse.RealTimeBuffer.AngAnum / bb1) * housekeeping.PLaserParam.GainAngleA;
                        double PSD_B = (dataStorehouse.RealTimeBuffer.AngBnum / aa1) * housekeeping.PLaserParam.GainAngleB;
                        // Both outputs use the same rotation from CrosstalkXY; index 0 returns the
                        // A-axis mix and 1 the B-axis mix.
                        double dbTempA = AngleCrosstalkCompensation(housekeeping.PLaserParam.CrosstalkXY, PSD_A, PSD_B, 0);
                        double dbTempB = AngleCrosstalkCompensation(housekeeping.PLaserParam.CrosstalkXY, PSD_A, PSD_B, 1);
                        // Polynomial calibration through CurveFitting with the LimitA1 output
                        // limit. Polygon mode swaps in the Ax2/Ay2 coefficient sets. The
                        // out-of-limit result becomes the OverLimit status for each axis.
                        if (!housekeeping.AngleUsePiecewise)//using polynomial
                        {
                            dataStorehouse.ProcessedData.AngleA =
                                Eng_Unit_Cnv(ANGULAR_UNIT, this.CurveFitting(housekeeping.PLaserParam.LimitA1,
                                (this.Settings.UsePolygon ? housekeeping.PLaserParam.Ax2 : housekeeping.PLaserParam.Ax1 ),
                                dbTempA, out housekeeping.Reset_Filter[0], out bOverLimit));
                            dataStorehouse.OverLimit.AngleA = bOverLimit == false ? RangeStatus.Good : RangeStatus.OutOfRange;//Out of limit status.
                            dataStorehouse.ProcessedData.AngleB =
                                Eng_Unit_Cnv(ANGULAR_UNIT, this.CurveFitting(housekeeping.PLaserParam.LimitA1,
                                (this.Settings.UsePolygon ? housekeeping.PLaserParam.Ay2 : housekeeping.PLaserParam.Ay1),
                                dbTempB, out housekeeping.Reset_Filter[1], out bOverLimit));
                            dataStorehouse.OverLimit.AngleB = bOverLimit == false ? RangeStatus.Good : RangeStatus.OutOfRange;//Out of limit status.
                        }
                        else//using Spline
                        {
                            // Spline calibration. The stored point count minus one is the last
                            // segment index n that CalcSpline expects.
                            dataStorehouse.ProcessedData.AngleA =
                                Eng_Unit_Cnv(ANGULAR_UNIT, CalcSpline(housekeeping.PAA_Xv,
                                housekeeping.PAA_Coeff,
                                housekeeping.NumberOfPiecewiseCalPointsAA - 1,
                                dbTempA, out bOverLimit));
                            dataStorehouse.OverLimit.AngleA = bOverLimit == false ? RangeStatus.Good : RangeStatus.OutOfRange;//Out of limit status.
                            dataStorehouse.ProcessedData.AngleB =
                                Eng_Unit_Cnv(ANGULAR_UNIT, CalcSpline(housekeeping.PBB_Xv,
                                housekeeping.PBB_Coeff,
                                housekeeping.NumberOfPiecewiseCalPointsBB - 1,
                                dbTempB, out bOverLimit));
                            dataStorehouse.OverLimit.AngleB = bOverLimit == false ? RangeStatus.Good : RangeStatus.OutOfRange;//Out of limit status.

                        }
                    }

                    //Straightness parameter:
                    double yy = Math.Abs(dataStorehouse.RealTimeBuffer.StrXden);
                    // Straightness intensity is computed like angle intensity, with MaxStrInt and
                    // Sx5[0]. Below 0.5 it shows -1, and StraightXX/YY and the
                    // straightness-to-angle correction are skipped for this sample.
                    double xx = Math.Abs(dataStorehouse.RealTimeBuffer.StrYden);
                    tempValue = (Math.Min(yy, xx)) / housekeeping.PLaserParam.MaxStrInt
                        / (this.Settings.UsePolygon ? housekeeping.PLaserParam.Sx5[0] : 1);
                    if (tempValue < 0.5)
                        dataStorehouse.ProcessedData.StraightIntensity = -1;
                    else
                    {
                        dataStorehouse.ProcessedData.StraightIntensity = tempValue;
                        double yy1 = Math.Abs(dataStorehouse.RealTimeBuffer.StrXden);
                        if (yy1 <= 1.0)
                            yy1 = 1.0;
                        double xx1 = Math.Abs(dataStorehouse.RealTimeBuffer.StrYden);
                        if (xx1 <= 1.0)
                            xx1 = 1.0;
                        // tempvalueXden and tempvalueYden hold the numerators, divided below by
                        // the clamped denominators.
                        long tempvalueXden = dataStorehouse.RealTimeBuffer.StrXnum;
                        long tempvalueYden = dataStorehouse.RealTimeBuffer.StrYnum;
                        double PSD_X = (tempvalueXden * 1.0 / yy1);
                        double PSD_Y = (tempvalueYden * 1.0 / xx1);

                        // Corrects sensor mounting by rotating the X/Y pair by -PsdTheta degrees
                        // and shearing X by tan(PsdBeta)·Y. The out parameters overwrite PSD_X and
                        // PSD_Y.
                        PSD_Rotate_Shear(PSD_X, PSD_Y, housekeeping.PLaserParam.PsdTheta, housekeeping.PLaserParam.PsdBeta, out PSD_X, out PSD_Y);
                        //Straightness

                        dataStorehouse.ProcessedData.StraightXX =
                            Eng_Unit_Cnv(LINEAR_UNIT, this.CurveFitting(housekeeping.PLaserParam.LimitS1, housekeeping.PLaserParam.Sx1,
                            PSD_X * (housekeeping.PLaserParam.GainStrX), out housekeeping.Reset_Filter[2], out bOverLimit));
                        // Both straightness axes share the LimitS1 limit, with gains applied to
                        // the corrected signals and results in the selected linear unit.
                        dataStorehouse.OverLimit.StraightnessXX = bOverLimit == false ? RangeStatus.Good : RangeStatus.OutOfRange;
                        dataStorehouse.ProcessedData.StraightYY =
                            Eng_Unit_Cnv(LINEAR_UNIT, this.CurveFitting(housekeeping.PLaserParam.LimitS1, housekeeping.PLaserParam.Sy1,
                            PSD_Y * (housekeeping.PLaserParam.GainStrY), out housekeeping.Reset_Filter[3], out bOverLimit));
                        dataStorehouse.OverLimit.StraightnessYY = (bOverLimit == false ? RangeStatus.Good : RangeStatus.OutOfRange);

                        //Angle crosstalk compensation by XY-Straightness

                        double StrAngleXCom = AngleStrCrosstalkCompensation(housekeeping.PLaserParam.Ax6, dataStorehouse.ProcessedData.StraightXX, dataStorehouse.ProcessedData.StraightYY);
                        double StrAngleYCom = AngleStrCrosstalkCompensation(housekeeping.PLaserParam.Ay6, dataStorehouse.ProcessedData.StraightXX, dataStorehouse.ProcessedData.StraightYY);
                        if (dataStorehouse.ProcessedData.AngleIntensity != -1)
                        {
                            dataStorehouse.ProcessedData.AngleA -= StrAngleXCom;
                            dataStorehouse.ProcessedData.AngleB -= StrAngleYCom;
                        }
                    }

                    //Flatness parameter:
                    if (housekeeping.RollAxis_LevelSensor)//Roll-type
                    {
                        // Roll-type level sensors go through splines; the reference channel is
                        // negated before unit conversion.
                        dataStorehouse.ProcessedData.LevelMeasurement =
                           Eng_Unit_Cnv(ANGULAR_UNIT, CalcSpline(housekeeping.PMea_Xv
                           , housekeeping.PMea_Coeff, housekeeping.NumberOfMeasurementDataPoints - 1, dataStorehouse.RealTimeBuffer.LevelMeasurement, out bOverLimit));
                        dataStorehouse.OverLimit.LevelMeasure = bOverLimit == false ? RangeStatus.Good : RangeStatus.OutOfRange;
                        dataStorehouse.ProcessedData.LevelReference =
                           Eng_Unit_Cnv(ANGULAR_UNIT, -CalcSpline(housekeeping.PRef_Xv
                           , housekeeping.PRef_Coeff, housekeeping.NumberOfReferenceDataPoints - 1, dataStorehouse.RealTimeBuffer.LevelReference, out bOverLimit));
                        dataStorehouse.OverLimit.LevelReference = bOverLimit == false ? RangeStatus.Good : RangeStatus.OutOfRange;
                    }
                    // Dual-axis level values are direct scalings of the raw words, ×3/32768 then
                    // ×3600, without Eng_Unit_Cnv. Example: 16384 gives 5400. This block runs
                    // after the roll-type block and overwrites its results when both options are
                    // set. Raw values beyond 32717 or below -32718 mark OutOfRange.
                    if (this.Settings.DualAxis_LevelSensor)//Dual-axis
                    {
                        dataStorehouse.OverLimit.LevelMeasure = RangeStatus.Good;
                        dataStorehouse.OverLimit.LevelReference = RangeStatus.Good;
                        dataStorehouse.ProcessedData.LevelMeasurement =
                            (double)(dataStorehouse.RealTimeBuffer.LevelMeasurement) * 3.0 / 32768 * 3600;
                        dataStorehouse.ProcessedData.LevelReference =
                            (double)(dataStorehouse.RealTimeBuffer.LevelReference) * 3.0 / 32768 * 3600;
                        if (dataStorehouse.RealTimeBuffer.LevelMeasurement > 32717 || dataStorehouse.RealTimeBuffer.LevelMeasurement < -32718)
                            dataStorehouse.OverLimit.LevelMeasure = RangeStatus.OutOfRange;
                        if (dataStorehouse.RealTimeBuffer.LevelReference > 32717 || dataStorehouse.RealTimeBuffer.LevelReference < -32718)
                            dataStorehouse.OverLimit.LevelReference = RangeStatus.OutOfRange;
                    }//end if
                }
            }
            else
            {
                // Measurement mode uses the five words as received, with no median filtering.
                if (iLength == 5)
                {
                    dataStorehouse.RealTimeBuffer.AQB = (long)m_pDataPacket[0].IntValue;
                    dataStorehouse.RealTimeBuffer.HardCheck = (long)m_pDataPacket[1].IntValue;
                    dataStorehouse.RealTimeBuffer.HeartBeatLow = (long)m_pDataPacket[2].IntValue;
                    dataStorehouse.RealTimeBuffer.HeartBeatHigh = (long)m_pDataPacket[3].IntValue;
                    dataStorehouse.RealTimeBuffer.LaserStatus = (long)m_pDataPacket[4].IntValue;
                }
            }
            //Ambient Envionment calculation 
            if (this.Settings.ControllerMode != 0x00)//插補模式
            {
                // Ambient refresh is throttled by the response time stamp: it runs once
                // DataTimeStamp passes Clock_Ambient and then schedules the next run
                // AMBIENT_WAIT_TICKS_TIME later.
                if (housekeeping.Clock_Ambient < wrp.DataTimeStamp)
                {
                    CalculateAmbientEnv(housekeeping.PLaserParam,
                             dataStorehouse.RealTimeBuffer,
                             ref dataStorehouse);
                    housekeeping.Clock_Ambient = wrp.DataTimeStamp + AMBIENT_WAIT_TICKS_TIME;
                }
            }
            else
            {
                // Measurement mode has no ambient sensor words, so the settings are copied
                // straight into the values Calculate_LaserDistance reads, without filtering.
                housekeeping.AmbientAT = this.Settings.AirTemperature;
                housekeeping.AmbientAP = this.Settings.AirPressure;
                housekeeping.AmbientMT1 = this.Settings.MatTemperature;
                housekeeping.AmbientMT2 = this.Settings.MatTemperature_II;
                housekeeping.AmbientMT3 = this.Settings.MatTemperature_III;
                housekeeping.AmbientRH = this.Settings.RelHumidity;
            }
            if (this.Settings.ControllerMode != 0x00)//插補模式
            {
                // Laser intensity is the X/Y signal magnitude over MaxLaserInt, filtered in slot
                // 4. Example: X 3000, Y 4000 and MaxLaserInt 10000 give 0.5. Below
                // MinLaserIntLimit it shows -1 and no new distance or time stamp is produced.
                double tmpLaserX = dataStorehouse.RealTimeBuffer.LaserCurveX;
                double tmpLaserY = dataStorehouse.RealTimeBuffer.LaserCurveY;
                housekeeping.IntermediateData[4] += (System.Math.Sqrt((tmpLaserX * tmpLaserX) +
                                                (tmpLaserY * tmpLaserY)) / housekeeping.PLaserParam.MaxLaserInt
                                                - housekeeping.IntermediateData[4]) / FILTER_K8;
                if (housekeeping.IntermediateData[4] < housekeeping.PLaserParam.MinLaserIntLimit)
                    dataStorehouse.ProcessedData.LaserIntensity = -1;
                else
                {
                    int Enterlock = -1;
                    // Distance fields and latch values are written under monGetData, the lock the
                    // sliding windows also take.
                    lock (monGetData)
                    {

                        dataStorehouse.ProcessedData.LaserIntensity = housekeeping.IntermediateData[4];

                        lTempTS = dataStorehouse.RealTimeBuffer.AQB;

                        tempValue = Calculate_LaserDistance(tmpLaserX, tmpLaserY, lTempTS, ref dataStorehouse);

                        // Latched before the reset offset is removed; ResetLaser turns this value
                        // into the new zero.
                        m_dbLatchAirCompDist = tempValue;
                        // The Temperature variable is reused here to hold the reset offset
                        // converted into the current linear unit.
                        if (this.Settings.LinearUnitNo == 3)
                            Temperature = m_dbRstAirCompDist / 25.4;
                        else
                            Temperature = m_dbRstAirCompDist;
                        tempValue -= Temperature;

                        // AirCompOnly is the reset-relative distance before bracket compensation.
                        dataStorehouse.ProcessedData.AirCompOnly = tempValue;
                        // Bracket compensation starts once ImbStartTemp is latched. It uses the
                        // filtered bracket temperature's rise since then and the time stamp in
                        // CalculateTimestamp units. The reset value is subtracted, so the term is
                        // also zero-relative after ResetLaser.
                        if (housekeeping.ImbStartTemp > -100.0)
                        {
                            Enterlock = 1;
                            dbTimeStamp = CalculateTimestamp((uint)dataStorehouse.RealTimeBuffer.HeartBeatHigh, (uint)(dataStorehouse.RealTimeBuffer.HeartBeatLow));
                            m_dbLatchBracketCompDist = ImbComp_LaserDistance(dbTimeStamp, housekeeping.PLaserParam.MaxImbCompTime,
                                housekeeping.IntermediateData[7] - housekeeping.ImbStartTemp, housekeeping.PLaserParam.ImbCompCoef, (ushort)(dataStorehouse.RealTimeBuffer.LaserStatus & 0x00008000));
                            tempValue += m_dbLatchBracketCompDist;
                            tempValue -= m_dbRstBracketCompDist;

                        }
                        else if (housekeeping.ImbStartTemp < -100.0 && Enterlock != -1)
                        {
                            Enterlock = 0;
                        }
                        dataStorehouse.ProcessedData.LaserDistance = tempValue;


                        // HeartBeatHigh supplies the upper 32 bits and HeartBeatLow the lower.
                        // Example: a combined 100,000,000 gives LTimeStamp 2000, while
                        // CalculateTimestamp on the same words gives 2.
                        g_i64LaserTTS = (ulong)(dataStorehouse.RealTimeBuffer.HeartBeatHigh << 32)
                                      | (uint)dataStorehouse.RealTimeBuffer.HeartBeatLow;
                        dataStorehouse.ProcessedData.LTimeStamp = (g_i64LaserTTS / 50000.0);

                        g_rLastTS = (int)dataStorehouse.RealTimeBuffer.HardCheck;
                    }
                }
            }
            else
            {
                lock (monGetData)
                {

                    // Measurement mode has no phase signals; zeros are passed and the mode check
                    // inside skips interpolation anyway.
                    tempValue = Calculate_LaserDistance(0.0, 0.0, dataStorehouse.RealTimeBuffer.AQB, ref dataStorehouse);
                    m_dbLatchAirCompDist = tempValue;
                    if (this.Settings.LinearUnitNo == 3)
                    {
                        Temperature = m_dbRstAirCompDist / 25.4;
                    }
                    else
                    {
                        Temperature = m_dbRstAirCompDist;
                    }
                    tempValue = tempValue - Temperature;
                }
                dataStorehouse.ProcessedData.LaserDistance = tempValue;
                // The low 16 bits of HardCheck act as a tick counter. A negative difference adds
                // 65535 for the wrap, and each tick counts 0.00131072/128 = 1.024e-5. Example:
                // previous 65000 and now 500 give 1035 ticks, i.e. 0.0105984 added to Time_Lapse.
                lTempTS = (ushort)dataStorehouse.RealTimeBuffer.HardCheck;

                long difftime = lTempTS - housekeeping.Pre_Count;

                double LapTime = ((difftime + (difftime < 0 ? 65535 : 0)) * 0.001310720 / 128);
                housekeeping.Time_Lapse += LapTime;
                dataStorehouse.ProcessedData.Time = housekeeping.Time_Lapse;
                housekeeping.Pre_Count = lTempTS;
                g_i64LaserTTS = ((ulong)(dataStorehouse.RealTimeBuffer.HeartBeatHigh << 32)
                              | (uint)dataStorehouse.RealTimeBuffer.HeartBeatLow);
                dataStorehouse.ProcessedData.LTimeStamp = (g_i64LaserTTS / 50000.0);
            }
            // Wireless battery voltage: 2·(2.5 + 2.5·raw/8192). Example: raw 4096 gives 7.5.
            if (this.Settings.LaserCommunicationType == LaserCommunicationType.Wireless)
                dataStorehouse.ProcessedData.WirelessBatteryVoltage = 2 * ((2.5) + (2.5 * (double)(dataStorehouse.RealTimeBuffer.WirelessBatteryVoltage) / 8192));
            //nose sensor
            Temperature = this.CalculateTemperatureNose((uint)dataStorehouse.RealTimeBuffer.NoseTemperature);
            // Nose temperature is filtered in slot 9 and shown with the same -20 to 100 range and
            // °F option as the bracket.
            housekeeping.IntermediateData[9] += (Temperature - housekeeping.IntermediateData[9]) / FILTER_K8;
            dataStorehouse.ProcessedData.NoseTemperature =
                    ((housekeeping.IntermediateData[9] > 100.0) || (housekeeping.IntermediateData[9] < -20.0)) ? -273.15 :
                        (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[9] * 1.8 + 32.0 : housekeeping.IntermediateData[9];
            //USB tube sensor		
            Temperature = CalculateTemperatureTube((uint)dataStorehouse.RealTimeBuffer.TubeTemperature);
            // Tube temperature uses its own linear conversion, slot 10, and the same range and
            // unit handling.
            housekeeping.IntermediateData[10] += (Temperature - housekeeping.IntermediateData[10]) / FILTER_K8;
            dataStorehouse.ProcessedData.TubeTemperature =
                    ((housekeeping.IntermediateData[10] > 100.0) || (housekeeping.IntermediateData[10] < -20.0)) ? -273.15 :
                        (!this.Settings.TemperatureUnit) ? housekeeping.IntermediateData[10] * 1.8 + 32.0 : housekeeping.IntermediateData[10];
            // Smoothing applies only in interpolation mode with FilterApply set; otherwise the
            // unfiltered values are copied to ProcessedDataNew below.
            if (this.Settings.FilterApply && this.Settings.ControllerMode != 0x00)
            {
                //for 10 That sampletime for interrupt gets significent change, therefore, use Distance to do mutation check in Window Process.
                if (preSampleTimeForInterrupt > 0.0)
                {
                    // A distance rate above 10 (change over time stamp change, times 1000)
                    // restarts both windows from empty, unless a measurement is running.
                    if ((Math.Abs((dataStorehouse.ProcessedData.LaserDistance - preDistanceForInterrupt) / (dataStorehouse.ProcessedData.LTimeStamp - preSampleTimeForInterrupt) * 1000)) > 10)
                    {
                        if (startMeasurement == false)
                        {
                            housekeeping.SlidDataIndexLevel = 0;
                            housekeeping.SlidDataIndex4D = 0;
                        }
                    }
                }
                // The level window runs when the model string contains '6' or a dual-axis level
                // sensor is configured; the 4D window runs in every case here.
                if (this.Settings.SlidWindowSize >= 0)
                {
                    if (housekeeping.PLaserParam.Model.Contains('6') || this.Settings.DualAxis_LevelSensor)
                        SlidWindowProcessLevel(ref dataStorehouse);
                    SlidWindowProcess4D(ref dataStorehouse);
                }
            }
            else
            {//do not apply filter.
                // Without smoothing, ProcessedDataNew mirrors this sample's raw results so
                // consumers can read one structure either way.
                dataStorehouse.ProcessedDataNew.LaserDistance = dataStorehouse.ProcessedData.LaserDistance;
                dataStorehouse.ProcessedDataNew.AngleA = dataStorehouse.ProcessedData.AngleA;
                dataStorehouse.ProcessedDataNew.AngleB = dataStorehouse.ProcessedData.AngleB;
                dataStorehouse.ProcessedDataNew.StraightXX = dataStorehouse.ProcessedData.StraightXX;
                dataStorehouse.ProcessedDataNew.StraightYY = dataStorehouse.ProcessedData.StraightYY;
                dataStorehouse.ProcessedDataNew.LevelMeasurement = dataStorehouse.ProcessedData.LevelMeasurement;
                dataStorehouse.ProcessedDataNew.LevelReference = dataStorehouse.ProcessedData.LevelReference;
            }
        }

        /// <summary>
        /// Makes the current reading the new zero. It copies the latched air-compensated distance,
        /// converted back to the unconverted unit when inches are shown, the latched bracket term
        /// and the current dead-path counts. Example: a latched 10 in is stored as 254 and divided
        /// by 25.4 again when subtracted. It uses whatever the last processed sample latched.
        /// </summary>
        public void ResetLaser()
        {
            if (this.Settings.LinearUnitNo == 3)
            {
                m_dbRstAirCompDist = m_dbLatchAirCompDist * 25.4;
            }
            else
            {
                m_dbRstAirCompDist = m_dbLatchAirCompDist;
            }
            m_dbRstBracketCompDist = m_dbLatchBracketCompDist;
            g_Reset_Dead_Path_Counts = g_Current_Dead_Path_Counts;
        }
        #region 環境補正
        /// <summary>
        /// Keeps a history of the raw MT2, MT3 and humidity words; the locals named Temperature and
        /// Pressure hold MT2 and MT3. Once at least 50 entries exist, a channel whose sum of
        /// absolute successive differences is zero is marked inactive through BAmbientMT2Active or
        /// BAmbientMT3Active.
        /// </summary>
        private void SlidWindowProcessWS(ref DataStorehouse dataStorehouse)
        {
            int Temperature = (int)(dataStorehouse.RealTimeBuffer.MatTemperature_II);
            int Pressure = (int)(dataStorehouse.RealTimeBuffer.MatTemperature_III);
            int Humidity = (int)(dataStorehouse.RealTimeBuffer.Humidity);
            // Fill phase appends; after 300 entries the buffers shift left by one so the newest
            // value lands in the last slot.
            if (housekeeping.SlidDataIndexWS < CSimTaskLMS.MAX_AMBIENT_ENV_SIZE)
            {
                housekeeping.Gbuffer_AmbientMT2[housekeeping.SlidDataIndexWS] = Temperature;
                housekeeping.Gbuffer_AmbientMT3[housekeeping.SlidDataIndexWS] = Pressure;
                housekeeping.Gbuffer_AmbientRH[housekeeping.SlidDataIndexWS] = Humidity;
                housekeeping.SlidDataIndexWS++;
            }
            else
            {
                for (int i = 1; i < CSimTaskLMS.MAX_AMBIENT_ENV_SIZE; i++)
                {
                    housekeeping.Gbuffer_AmbientMT2[i - 1] = housekeeping.Gbuffer_AmbientMT2[i];
                    housekeeping.Gbuffer_AmbientMT3[i - 1] = housekeeping.Gbuffer_AmbientMT3[i];
                    housekeeping.Gbuffer_AmbientRH[i - 1] = housekeeping.Gbuffer_AmbientRH[i];
                }
                // When full, SlidDataIndexWS equals MAX_AMBIENT_ENV_SIZE, so this writes index
                // 299.
                housekeeping.Gbuffer_AmbientMT2[housekeeping.SlidDataIndexWS - 1] = Temperature;
                housekeeping.Gbuffer_AmbientMT3[housekeeping.SlidDataIndexWS - 1] = Pressure;
                housekeeping.Gbuffer_AmbientRH[housekeeping.SlidDataIndexWS - 1] = Humidity;
            }
            if (housekeeping.SlidDataIndexWS >= 50)
            {
                long diffMT2 = 0;
                long diffMT3 = 0;
                long diffRH = 0;
                for (int i = 0; i < housekeeping.SlidDataIndexWS - 1; i++)
                {
                    diffMT2 = diffMT2 + Math.Abs(housekeeping.Gbuffer_AmbientMT2[i + 1] - housekeeping.Gbuffer_AmbientMT2[i]);
                    diffMT3 = diffMT3 + Math.Abs(housekeeping.Gbuffer_AmbientMT3[i + 1] - housekeeping.Gbuffer_AmbientMT3[i]);
                    diffRH = diffRH + Math.Abs(housekeeping.Gbuffer_AmbientRH[i + 1] - housekeeping.Gbuffer_AmbientRH[i]);
                }
                if (diffMT2 == 0)
                    housekeeping.BAmbientMT2Active = false;
                else
                    housekeeping.BAmbientMT2Active = true;

                if (diffMT3 == 0)
                    housekeeping.BAmbientMT3Active = false;
                else
                    housekeeping.BAmbientMT3Active = true;
            }
        }

        /// <summary>
        /// Moving average of the level channels. The window is halved for wireless links, e.g. 10
        /// becomes 5. Outside a measurement, a jump of at least the Sy6[0] threshold (converted to
        /// the angle unit) refills the whole window with the new value, so the average snaps
        /// instead of lagging.
        /// </summary>
        private void SlidWindowProcessLevel(ref DataStorehouse dataStorehouse)
        {
            lock (monGetData)
            {
                int MAX_FILTER_SIZE;
                if (this.Settings.LaserCommunicationType == LaserCommunicationType.Wireless)
                    MAX_FILTER_SIZE = this.Settings.SlidWindowSize / 2;
                else
                    MAX_FILTER_SIZE = this.Settings.SlidWindowSize;
                // Fill phase: samples are appended and the average covers only the entries stored
                // so far.
                if (housekeeping.SlidDataIndexLevel < MAX_FILTER_SIZE)
                {
                    housekeeping.Gbuffer_LevelMeasurement[housekeeping.SlidDataIndexLevel] =
                        dataStorehouse.ProcessedData.LevelMeasurement;
                    housekeeping.Gbuffer_LevelReference[housekeeping.SlidDataIndexLevel] =
                        dataStorehouse.ProcessedData.LevelReference;
                    housekeeping.SlidDataIndexLevel++;
                }
                else
                {
                    for (int i = 1; i < MAX_FILTER_SIZE; i++)
                    {
                        housekeeping.Gbuffer_LevelMeasurement[i - 1] = housekeeping.Gbuffer_LevelMeasurement[i];
                        housekeeping.Gbuffer_LevelReference[i - 1] = housekeeping.Gbuffer_LevelReference[i];
                    }
                    housekeeping.Gbuffer_LevelMeasurement[MAX_FILTER_SIZE - 1] =
                    dataStorehouse.ProcessedData.LevelMeasurement;
                    housekeeping.Gbuffer_LevelReference[MAX_FILTER_SIZE - 1] =
                    dataStorehouse.ProcessedData.LevelReference;
                    double dbTh = Eng_Unit_Cnv(ANGULAR_UNIT, housekeeping.PLaserParam.Sy6[0]);
                    if (startMeasurement == false)//測量中不濾除
                    {
                        // After the shift, index MAX_FILTER_SIZE - 2 holds the previous newest
                        // sample, so this compares consecutive samples.
                        if (Math.Abs(dataStorehouse.ProcessedData.LevelMeasurement - housekeeping.Gbuffer_LevelMeasurement[MAX_FILTER_SIZE - 2]) >= dbTh)
                            for (int i = 0; i < MAX_FILTER_SIZE; i++)
                                housekeeping.Gbuffer_LevelMeasurement[i] = dataStorehouse.ProcessedData.LevelMeasurement;
                        if (Math.Abs(dataStorehouse.ProcessedData.LevelReference - housekeeping.Gbuffer_LevelReference[MAX_FILTER_SIZE - 2]) >= dbTh)
                            for (int i = 0; i < MAX_FILTER_SIZE; i++)
                                housekeeping.Gbuffer_LevelReference[i] = dataStorehouse.ProcessedData.LevelReference;
                    }
                }
                // AvgStat averages the first SlidDataIndexLevel entries with 2.0 as its parameter.
                dataStorehouse.ProcessedDataNew.LevelMeasurement =
                        m_filter.AvgStat(housekeeping.SlidDataIndexLevel, housekeeping.Gbuffer_LevelMeasurement, 2.0);
                dataStorehouse.ProcessedDataNew.LevelReference =
                    m_filter.AvgStat(housekeeping.SlidDataIndexLevel, housekeeping.Gbuffer_LevelReference, 2.0);
            }
        }

        /// <summary>
        /// Moving average of distance, both angles and both straightness values. While filling, the
        /// first five samples pass through unchanged and later ones are averaged over the stored
        /// entries before the new sample is added. A distance farther from the average than
        /// JitterBaseRange + average/2000 restarts the window. When full, the buffers shift, angle
        /// and straightness jumps refill their windows outside a measurement, and AvgStat produces
        /// the outputs.
        /// </summary>
        private void SlidWindowProcess4D(ref DataStorehouse dataStorehouse)
        {
            lock (monGetData)
            {
                // SlidDataIndex4D counts stored samples; reaching SlidWindowSize switches to the
                // shifting phase.
                if (housekeeping.SlidDataIndex4D < this.Settings.SlidWindowSize)
                {
                    if (housekeeping.SlidDataIndex4D < 0x00000005)
                    {
                        dataStorehouse.ProcessedDataNew.LaserDistance = dataStorehouse.ProcessedData.LaserDistance;
                        dataStorehouse.ProcessedDataNew.AngleA = dataStorehouse.ProcessedData.AngleA;
                        dataStorehouse.ProcessedDataNew.AngleB = dataStorehouse.ProcessedData.AngleB;
                        dataStorehouse.ProcessedDataNew.StraightXX = dataStorehouse.ProcessedData.StraightXX;
                        dataStorehouse.ProcessedDataNew.StraightYY = dataStorehouse.ProcessedData.StraightYY;
                    }
                    else
                    {
                        dataStorehouse.ProcessedDataNew.LaserDistance =
                                    m_filter.Avg(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_LIN, null);
                        dataStorehouse.ProcessedDataNew.AngleA =
                                    m_filter.Avg(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_AA, null);
                        dataStorehouse.ProcessedDataNew.AngleB =
                                    m_filter.Avg(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_BB, null);
                        dataStorehouse.ProcessedDataNew.StraightXX =
                                    m_filter.Avg(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_StrXX, null);
                        dataStorehouse.ProcessedDataNew.StraightYY =
                                    m_filter.Avg(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_StrYY, null);
                    }
                    // Example: an average of 20000 tolerates 110; a new distance 150 away resets
                    // the index to 0 and is not stored.
                    double dbRange = CSimTaskLMS.JitterBaseRange + dataStorehouse.ProcessedDataNew.LaserDistance / IIRFilter_K2000;
                    if (Math.Abs(dataStorehouse.ProcessedData.LaserDistance - dataStorehouse.ProcessedDataNew.LaserDistance) > dbRange)
                    {
                        housekeeping.SlidDataIndex4D = 0;
                    }
                    else
                    {
                        // Accepted samples are stored only after the average above was computed,
                        // so each average excludes the current sample.
                        housekeeping.Gbuffer_LIN[housekeeping.SlidDataIndex4D] = dataStorehouse.ProcessedData.LaserDistance;
                        housekeeping.Gbuffer_AA[housekeeping.SlidDataIndex4D] = dataStorehouse.ProcessedData.AngleA;
                        housekeeping.Gbuffer_BB[housekeeping.SlidDataIndex4D] = dataStorehouse.ProcessedData.AngleB;
                        housekeeping.Gbuffer_StrXX[housekeeping.SlidDataIndex4D] = dataStorehouse.ProcessedData.StraightXX;
                        housekeeping.Gbuffer_StrYY[housekeeping.SlidDataIndex4D] = dataStorehouse.ProcessedData.StraightYY;
                        housekeeping.SlidDataIndex4D = housekeeping.SlidDataIndex4D + 1;
                    }
                }
                else
                {
                    // Shifting phase: the oldest sample leaves and the current one fills the last
                    // slot.
                    for (int i = 1; i < this.Settings.SlidWindowSize; i++)
                    {
                        housekeeping.Gbuffer_LIN[(i - 1)] = housekeeping.Gbuffer_LIN[i];
                        housekeeping.Gbuffer_AA[(i - 1)] = housekeeping.Gbuffer_AA[i];
                        housekeeping.Gbuffer_BB[(i - 1)] = housekeeping.Gbuffer_BB[i];
                        housekeeping.Gbuffer_StrXX[(i - 1)] = housekeeping.Gbuffer_StrXX[i];
                        housekeeping.Gbuffer_StrYY[(i - 1)] = housekeeping.Gbuffer_StrYY[i];
                    }
                    housekeeping.Gbuffer_LIN[this.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.LaserDistance;
                    housekeeping.Gbuffer_AA[this.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.AngleA;
                    housekeeping.Gbuffer_BB[this.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.AngleB;
                    housekeeping.Gbuffer_StrXX[this.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.StraightXX;
                    housekeeping.Gbuffer_StrYY[this.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.StraightYY;

                    // Sy6[0] is the angle jump threshold and Sy6[1] the straightness threshold,
                    // both converted to the display units before comparing.
                    double dbAngTh = Eng_Unit_Cnv(ANGULAR_UNIT, housekeeping.PLaserParam.Sy6[0]);
                    double dbStrTh = Eng_Unit_Cnv(LINEAR_UNIT, housekeeping.PLaserParam.Sy6[1]);
                    if (startMeasurement == false)//測量中不濾除
                    {
                        // Distance is not refilled on a jump; its jumps are handled by the restart
                        // check below.
                        if (Math.Abs(dataStorehouse.ProcessedData.AngleA - housekeeping.Gbuffer_AA[this.Settings.SlidWindowSize - 2]) >= dbAngTh)
                            for (int i = 0; i < this.Settings.SlidWindowSize; i++)
                                housekeeping.Gbuffer_AA[i] = dataStorehouse.ProcessedData.AngleA;
                        if (Math.Abs(dataStorehouse.ProcessedData.AngleB - housekeeping.Gbuffer_BB[this.Settings.SlidWindowSize - 2]) >= dbAngTh)
                            for (int i = 0; i < this.Settings.SlidWindowSize; i++)
                                housekeeping.Gbuffer_BB[i] = dataStorehouse.ProcessedData.AngleB;
                        if (Math.Abs(dataStorehouse.ProcessedData.StraightXX - housekeeping.Gbuffer_StrXX[this.Settings.SlidWindowSize - 2]) >= dbStrTh)
                            for (int i = 0; i < this.Settings.SlidWindowSize; i++)
                                housekeeping.Gbuffer_StrXX[i] = dataStorehouse.ProcessedData.StraightXX;
                        if (Math.Abs(dataStorehouse.ProcessedData.StraightYY - housekeeping.Gbuffer_StrYY[this.Settings.SlidWindowSize - 2]) >= dbStrTh)
                            for (int i = 0; i < this.Settings.SlidWindowSize; i++)
                                housekeeping.Gbuffer_StrYY[i] = dataStorehouse.ProcessedData.StraightYY;
                    }

                    dataStorehouse.ProcessedDataNew.LaserDistance =
                        m_filter.AvgStat(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_LIN, 2.0);
                    dataStorehouse.ProcessedDataNew.AngleA =
                        m_filter.AvgStat(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_AA, 2.0);
                    dataStorehouse.ProcessedDataNew.AngleB =
                        m_filter.AvgStat(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_BB, 2.0);
                    dataStorehouse.ProcessedDataNew.StraightXX =
                        m_filter.AvgStat(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_StrXX, 2.0);
                    dataStorehouse.ProcessedDataNew.StraightYY =
                        m_filter.AvgStat(housekeeping.SlidDataIndex4D, housekeeping.Gbuffer_StrYY, 2.0);

                    double dbRange = CSimTaskLMS.JitterBaseRange + dataStorehouse.ProcessedDataNew.LaserDistance / IIRFilter_K2000;

                    // Even in the full phase a distance jump restarts filling from index 0, which
                    // brings back the five-sample pass-through.
                    if (Math.Abs(dataStorehouse.ProcessedData.LaserDistance - dataStorehouse.ProcessedDataNew.LaserDistance) > dbRange)
                    {
                        housekeeping.SlidDataIndex4D = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Linear conversion of a nose-type sensor word. Example: raw 1000 gives 34.196 - 10.003 ≈
        /// 24.19.
        /// </summary>
        private double CalculateTemperatureNose(uint dwValue)
        {
            double Temp;
            Temp = 0.034196064 * (double)dwValue - 10.0033616;
            return Temp;
        }

        /// <summary>
        /// Joins the two 32-bit words and divides by 5e7, i.e. LTimeStamp/1000. Example: high 0 and
        /// low 50,000,000 give 1.0.
        /// </summary>
        private double CalculateTimestamp(uint high, uint low)
        {
            return ((((ulong)(high) & 0xFFFFFFFF) << 32 | (low)) / (50000.0 * 1000.0));
        }


        /// <summary>
        /// Tube sensor conversion falls as the raw value rises. Example: raw 50000 gives 280 -
        /// 251.75 = 28.25.
        /// </summary>
        private double CalculateTemperatureTube(uint dwValue)
        {
            double Temp;
            Temp = 280.0 - 0.005035 * (double)dwValue;
            return Temp;
        }

        /// <summary>
        /// 20.04 - 350·(raw·1.92e-5 - 0.4022). A raw value near 20948 gives about 20.04, each count
        /// lowers the result by about 0.0067, and raw 0 gives about 160.8.
        /// </summary>
        private double CalculateTemperature(uint dwValue)
        {
            double Temp;
            Temp = 20.04 - 350 * (dwValue * (double)0.0192e-3 - 0.4022);
            return Temp;
        }

        /// <summary>
        /// Same pressure scaling as CalculateAmbientEnv, but returns -1 for results outside 600 to
        /// 900.
        /// </summary>
        private double CalculatePress(uint dwValue)
        {
            double Press = dwValue / 43689.224110 * 1100.0;
            if (Press > 900 || Press < 600)
                return -1;
            return Press;
        }

        /// <summary>
        /// Median of the first three elements, found by three compare-and-swap steps that sort them
        /// in descending order in place. Example: {5, 9, 7} becomes {9, 5, 7}, then {9, 7, 5}, and
        /// 7 is returned.
        /// </summary>
        private long MedFilter(long[] pickup_data)
        {
            long Temp;
            if (pickup_data[0] < pickup_data[1])
            {
                Temp = pickup_data[1];
                pickup_data[1] = pickup_data[0];
                pickup_data[0] = Temp;
            }
            if (pickup_data[1] < pickup_data[2])
            {
                Temp = pickup_data[2];
                pickup_data[2] = pickup_data[1];
                pickup_data[1] = Temp;
            }
            if (pickup_data[0] < pickup_data[1])
            {
                Temp = pickup_data[1];
                pickup_data[1] = pickup_data[0];
                pickup_data[0] = Temp;
            }
            return pickup_data[1];
        }

        /// <summary>
        /// x0 = (limit + |Ax[0]|)/Ax[1] is where the linear part alone would reach the output
        /// limit. Inputs beyond 1.1·|x0| set checkLimitIndex and are evaluated by OverLimFit.
        /// overLimitIndex reflects the plain polynomial exceeding the limit. Example: limit 1000,
        /// Ax[0] 0 and Ax[1] 2 give x0 500 and a switch-over above 550.
        /// </summary>
        private double CurveFitting(double output_limit,
                                    double[] Ax,
                                    double input,
                                     out bool checkLimitIndex,
                                     out bool overLimitIndex)
        {
            double Temp;
            double x0 = ((output_limit + Math.Abs(Ax[0])) / Ax[1]);
            double spec_limit = Math.Abs(x0) * 1.1;
            checkLimitIndex = Math.Abs(input) > spec_limit;
            Temp = CurveFit(Ax, input);
            overLimitIndex = Math.Abs(Temp) > output_limit;
            if (Math.Abs(input) > spec_limit)
                Temp = OverLimFit(Ax, input, x0);
            return Temp;
        }

        /// <summary>
        /// Fifth-order polynomial in ss with coefficients A[0] to A[5] in ascending power, so A
        /// needs at least six entries.
        /// </summary>
        private double CurveFit(double[] A, double ss)
        {
            double SQUA, CUBE, QUART, QUIN;
            SQUA = ss * ss;
            CUBE = ss * SQUA;
            QUART = ss * CUBE;
            QUIN = ss * QUART;
            return (A[0] + A[1] * ss + A[2] * SQUA + A[3] * CUBE + A[4] * QUART + A[5] * QUIN);
        }

        /// <summary>
        /// Quartic centred on A[5]: it evaluates A[0..4] on (ss - A[5]) and adds A[5] back.
        /// Example: A = {0, 1, 0, 0, 0, 10} returns ss unchanged, e.g. 25 gives 15 + 10 = 25.
        /// </summary>
        private double CurveFitB(double[] A, double ss)
        {
            double temp1, SQUA, CUBE, QUART;
            temp1 = A[5];
            SQUA = (ss - temp1) * (ss - temp1);
            CUBE = (ss - temp1) * SQUA;
            QUART = (ss - temp1) * CUBE;
            return (A[0] + A[1] * (ss - temp1) + A[2] * SQUA + A[3] * CUBE + A[4] * QUART + temp1);
        }
        /// <summary>
        /// Keeps the linear term on the real input but freezes the higher-order terms at x0. Beyond
        /// the switch-over the curve continues as a straight line of slope A[1], with the powers of
        /// x0 used whatever the input's sign.
        /// </summary>
        private double OverLimFit(double[] A, double xx, double x0)
        {
            double x02, x03, x04, x05;
            x02 = x0 * x0;
            x03 = x0 * x02;
            x04 = x0 * x03;
            x05 = x0 * x04;
            return (A[0] + A[1] * xx + A[2] * x02 + A[3] * x03 + A[4] * x04 + A[5] * x05);
        }

        /// <summary>
        /// Evaluates a piecewise cubic. xv holds knots xv[0..n], then the allowed output range
        /// xv[n+1] and xv[n+2], then a divisor xv[n+3]. coef holds four ascending-power
        /// coefficients per segment 0 to n. Outside the knot range the result becomes x / xv[n+3],
        /// and overLimitIndex reports an input outside the knots or an output outside the range.
        /// With n below 0 only the divisor path runs.
        /// </summary>
        private double CalcSpline(double[] xv,
                                  double[] coef,
                                   int n,
                                   double x,
                                   out bool overLimitIndex)
        {
            double Temp;
            if (n >= 0)
            {
                int index, j;
                double[] CoefVector = new double[(SPLINE_ORDER + 1)];
                bool index_flag;
                index = -1;
                // Segment search: stops at the first interval [xv[i], xv[i+1]) containing x, or at
                // index n when none does. Inputs below xv[0] or at or above xv[n] end on segment
                // n.
                do
                {
                    index++;
                    index_flag = ((x >= xv[index]) && (x < xv[(index + 1)]))
                        || (index == n);
                } while (!index_flag);
                // Coefficients are relative to the segment start, so the polynomial takes x -
                // xv[index].
                double xIn = x - xv[index];
                j = index * (SPLINE_ORDER + 1);

                for (int i = 0; i <= SPLINE_ORDER; i++)
                {
                    CoefVector[i] = coef[(j + i)];
                }
                Temp = PolyCalc(xIn, CoefVector, SPLINE_ORDER);
                overLimitIndex = xv[0] > x || x > xv[n] || xv[n + 1] > Temp || Temp > xv[n + 2];

                if (xv[0] > x || x > xv[n])
                {
                    Temp = x / xv[n + 3];
                }
            }
            else
            {
                overLimitIndex = false;
                Temp = x / xv[n + 3];
            }
            return Temp;
        }

        /// <summary>
        /// Horner evaluation with coefficients in ascending power. Example: {1, 2, 3, 4} at 2 gives
        /// ((4·2 + 3)·2 + 2)·2 + 1 = 49.
        /// </summary>
        private double PolyCalc(double XIn, double[] CoefVector, int order)
        {
            double YVal = CoefVector[order];
            for (int i = order - 1; i >= 0; i--)
            {
                YVal = YVal * XIn + CoefVector[i];
            }
            return YVal;
        }

        /// <summary>
        /// Converts both angles from degrees to radians, rotates (u, v) by -theta, then shears u by
        /// tan(beta)·v; the returned 1 carries no status. Example: theta 90 and beta 0 map (1, 0)
        /// to about (0, -1).
        /// </summary>
        private int PSD_Rotate_Shear(double u, double v, double theta, double beta, out double ub, out double vb)
        {
            double cos_theta;
            double sin_theta;
            double u1;
            double v1;
            double bb;
            theta = (theta / 180.0) * Math.PI;
            beta = (beta / 180.0) * Math.PI;
            cos_theta = Math.Cos(-theta);
            sin_theta = Math.Sin(-theta);
            u1 = cos_theta * u - sin_theta * v;
            v1 = sin_theta * u + cos_theta * v;
            bb = Math.Tan(beta);
            double ubr = u1 + bb * v1;
            double vbr = v1;
            ub = ubr;
            vb = vbr;
            return 1;
        }

        /// <summary>
        /// Linear correction of angle from straightness. Coefficients 0 and 1 act on XX and 2 and 3
        /// on YY, and all four near zero return 0. StraightUnitNo 1 multiplies the straightness
        /// values by 25.4 to undo the inch display, 2 uses them as they are, and other units leave
        /// both terms 0. The arcsecond sum is converted like Eng_Unit_Cnv, with 206264.806 arcsec
        /// per radian. Example: {0, 0.5, 0, 0} with XX 2 in unit 2 gives 1 arcsec.
        /// </summary>
        private double AngleStrCrosstalkCompensation(double[] ptrAgnlePar, double StrXXValue, double StrYYValue)//output, unit=model-dependent
        {
            if ((Math.Abs(ptrAgnlePar[0]) < 0.0001f) &&
               (Math.Abs(ptrAgnlePar[1]) < 0.0001f) &&
               (Math.Abs(ptrAgnlePar[2]) < 0.0001f) &&
               (Math.Abs(ptrAgnlePar[3]) < 0.0001f))
                return (0);
            double dbXX = 0.0;
            double dbYY = 0.0;
            if (this.Settings.StraightUnitNo == 1)
            {
                dbXX = (ptrAgnlePar[0]) + (ptrAgnlePar[1]) * (StrXXValue) * 25.4;
                dbYY = (ptrAgnlePar[2]) + (ptrAgnlePar[3]) * (StrYYValue) * 25.4;
            }
            else if (this.Settings.StraightUnitNo == 2)
            {
                dbXX = (ptrAgnlePar[0]) + (ptrAgnlePar[1]) * (StrXXValue);
                dbYY = (ptrAgnlePar[2]) + (ptrAgnlePar[3]) * (StrYYValue);
            }
            double dbComp = dbXX + dbYY; //arcsec
            if (this.Settings.AngleUnitNo == 2 || this.Settings.AngleUnitNo == 3)
                dbComp = Math.Tan(dbComp / 206264.806029167);
            if (this.Settings.AngleUnitNo == 2)
                dbComp = dbComp * 12;
            else if (this.Settings.AngleUnitNo == 3)
                dbComp = dbComp * 1000;
            return dbComp;
        }

        /**
        *@ AngleCrosstalkCompensation--角度交叉干擾補償
        *@ long fValueXX;//XX-軸 (avg_num/ avg_den) 
        *@	long fValueYY;//YY-軸 (avg_num/ avg_den) 
        *@ ptrAnglePar[0~3];xx, xY, Yx, YY
        *@ STEP 1: Compute the magnification theta of XY.
        *@ STEP 2: Using fValueXX, fValueYY, ptrAnglePar[0~4], to compute the result.
        *@ NOTE: The compensation is applied in Angle-aixs.
        *@ xtalk: (cos(theta)*fValueXX - sin(theta)*fValueYY)
        *@ ytalk: (cos(theta)*fValueYY - sin(theta)*fValueXX)
        */
        private double AngleCrosstalkCompensation(double[] ptrAnglePar, double fValueXX, double fValueYY, int index)//output, unit=model-dependent
        {
            // theta is the hyperbolic tangent of (p3 - p1)/(p2 - p0), or 0 when all four
            // coefficients are near zero, in which case the inputs come back unchanged. An index
            // other than 0 or 1 returns 0.
            double theta = 0.0;
            double xtalk = 0.0;
            if ((Math.Abs(ptrAnglePar[0]) < 0.0001) &&
                (Math.Abs(ptrAnglePar[1]) < 0.0001) &&
                (Math.Abs(ptrAnglePar[2]) < 0.0001) &&
                (Math.Abs(ptrAnglePar[3]) < 0.0001))
            {
                theta = 0.0;
            }
            else
            {
                theta = Math.Tanh((ptrAnglePar[3] - ptrAnglePar[1]) / (ptrAnglePar[2] - ptrAnglePar[0]));
            }
            if (index == 0x00)
            {
                xtalk = fValueXX * Math.Cos(theta) - fValueYY * Math.Sin(theta);
            }
            else if (index == 0x01)
            {
                xtalk = fValueYY * Math.Cos(theta) - fValueXX * Math.Sin(theta);
            }
            return xtalk;
        }
        #endregion
        #endregion
    }
}
