/*
 * Turns each incoming RealtimeData message into the fields of a DataStorehouse for a laser
 * measuring task. RealTime_PreProcessing copies raw values into RealTimeBuffer and processed
 * values into ProcessedData, OverLimit and ProcessedDataNew. It then applies a thermal correction
 * to the laser distance and, when the settings enable filtering, passes the result through
 * SlidWindowProcess4D. That step keeps five parallel sample buffers and a fill index across calls,
 * and writes smoothed values back into ProcessedDataNew. Eng_Unit_Cnv turns housekeeping step
 * thresholds into the display units chosen in Settings.
 */
using System;
using NordeRio;
using TorsaTec;
using XdLaserComm;

namespace XDEmbedProtobuf
{
    /// <summary>
    /// Overrides the pre-processing hook of CSimTask and keeps per-instance filter state between
    /// calls, so each instance should serve a single data stream.
    /// </summary>
    public class ESimTaskLMS : CSimTask
    {
        /// <summary>
        /// Fixed capacity of every sample buffer; SlidWindowSize from Settings indexes into these
        /// arrays, so it has to stay within this size.
        /// </summary>
        private const uint MAX_SLID_WINDOW_SIZE_HF = 10000u;
        public FilterUtils m_filter;
        private const int JitterBaseRange = 100;
        private const int IIRFilter_K2000 = 2000;
        /// <summary>
        /// Number of samples stored during warm-up, from 0 up to SlidWindowSize. It stops growing
        /// once it equals SlidWindowSize and drops back to 0 whenever a distance jump is detected.
        /// </summary>
        private int SlidDataIndex4D;
        private double[] Gbuffer_LevelMeasurement;
        private double[] Gbuffer_LevelReference;
        private double[] Gbuffer_StrXX;
        private double[] Gbuffer_StrYY;
        /// <summary>
        /// Parallel buffers: the same index in Gbuffer_LIN, Gbuffer_AA, Gbuffer_BB, Gbuffer_StrXX
        /// and Gbuffer_StrYY holds one sample's distance, angles and straightness values.
        /// </summary>
        private double[] Gbuffer_AA;
        private double[] Gbuffer_BB;
        private double[] Gbuffer_LIN;
        private const bool ANGULAR_UNIT = true;
        private const bool LINEAR_UNIT = false;
        /// <summary>
        /// Optional; while it is null, the full-window branch skips step detection and leaves the
        /// angle outputs as pre-processing set them.
        /// </summary>
        private Housekeeping m_hsp;

        public ESimTaskLMS()
        {
            timeCycle = 8.0;
            velocitySolution = 0.16;
            Gbuffer_LevelMeasurement = new double[MAX_SLID_WINDOW_SIZE_HF];
            Gbuffer_LevelReference = new double[MAX_SLID_WINDOW_SIZE_HF];
            Gbuffer_StrXX = new double[MAX_SLID_WINDOW_SIZE_HF];
            Gbuffer_StrYY = new double[MAX_SLID_WINDOW_SIZE_HF];
            Gbuffer_AA = new double[MAX_SLID_WINDOW_SIZE_HF];
            Gbuffer_BB = new double[MAX_SLID_WINDOW_SIZE_HF];
            Gbuffer_LIN = new double[MAX_SLID_WINDOW_SIZE_HF];
            SlidDataIndex4D = 0;
            // The filter object lives with the task so its helpers are reused on every call.
            m_filter = new FilterUtils();
        }

        /// <summary>
        /// Passing null turns off the housekeeping-based step handling in SlidWindowProcess4D.
        /// </summary>
        public void SetHousekeeping(Housekeeping housekeeping)
        {
            m_hsp = housekeeping;
        }

        /// <summary>
        /// Each branch runs only when its packet part is present, so fields of a missing part keep
        /// their values from earlier calls. Processing order is fixed: copy raw values, copy
        /// processed values, correct distance for temperature, then filter. Because of this, the
        /// window always sees temperature-corrected distances.
        /// </summary>
        protected override void RealTime_PreProcessing(object msg, ref DataStorehouse dataStorehouse)
        {
            // A message of any other type throws InvalidCastException from this cast.
            RealtimeData sdata = (RealtimeData)msg;
            if (sdata.RXdData != null)
            {
                if (sdata.RXdData.RXd3D != null)
                {
                    dataStorehouse.RealTimeBuffer.AQB = sdata.RXdData.RXd3D.AQB;
                    // These RealTimeBuffer fields are filled with constant zeros and are not read
                    // from the packet.
                    dataStorehouse.RealTimeBuffer.TubeIntensity = 0L;
                    dataStorehouse.RealTimeBuffer.TubeTemperature = sdata.RXdData.RXd3D.TubeTemp;
                    dataStorehouse.RealTimeBuffer.NoseTemperature = sdata.RXdData.RXd3D.NoseTemp;
                    dataStorehouse.RealTimeBuffer.LaserCurveX = sdata.RXdData.RXd3D.Sin;
                    dataStorehouse.RealTimeBuffer.LaserCurveY = sdata.RXdData.RXd3D.Cos;
                    dataStorehouse.RealTimeBuffer.StrXnum = sdata.RXdData.RXd3D.StraightnessXX;
                    // The X and Y straightness denominators both take the same StraightnessInt
                    // value.
                    dataStorehouse.RealTimeBuffer.StrXden = sdata.RXdData.RXd3D.StraightnessInt;
                    dataStorehouse.RealTimeBuffer.StrYnum = sdata.RXdData.RXd3D.StraightnessYY;
                    dataStorehouse.RealTimeBuffer.StrYden = sdata.RXdData.RXd3D.StraightnessInt;
                    dataStorehouse.RealTimeBuffer.LaserStatus = sdata.RXdData.RXd3D.Status;
                    dataStorehouse.RealTimeBuffer.TriggerCounter = sdata.RXdData.RXd3D.LatchedCounter;
                    dataStorehouse.RealTimeBuffer.LatchedTimeStamp = sdata.RXdData.RXd3D.LatchedTimestamp;
                    dataStorehouse.RealTimeBuffer.LatchedAQB = sdata.RXdData.RXd3D.LatchedAQB;
                    dataStorehouse.RealTimeBuffer.HardCheck = 0L;
                    dataStorehouse.RealTimeBuffer.WirelessBatteryVoltage = 0L;
                    dataStorehouse.RealTimeBuffer.BracketTemperature = sdata.RXdData.RXd3D.BracketTemp;
                    // HeartBeatLow keeps bits 0–7 of Timestamp and HeartBeatHigh keeps bits 32–39.
                    // For example, Timestamp 0x0000001200000034 gives low 0x34 and high 0x12.
                    dataStorehouse.RealTimeBuffer.HeartBeatLow = (long)(sdata.RXdData.RXd3D.Timestamp & 0xFF);
                    dataStorehouse.RealTimeBuffer.HeartBeatHigh = (long)((sdata.RXdData.RXd3D.Timestamp >> 32) & 0xFF);
                    dataStorehouse.RealTimeBuffer.BaseTemperature = sdata.RXdData.RXd3D.BaseTemp;
                    dataStorehouse.RealTimeBuffer.BaseDuty = sdata.RXdData.RXd3D.Dutycycle;
                }
                if (sdata.RXdData.RXdAngle != null)
                {
                    dataStorehouse.RealTimeBuffer.AngAnum = sdata.RXdData.RXdAngle.AngleA;
                    // Both angle denominators share the single Intensity value.
                    dataStorehouse.RealTimeBuffer.AngAden = sdata.RXdData.RXdAngle.Intensity;
                    dataStorehouse.RealTimeBuffer.AngBnum = sdata.RXdData.RXdAngle.AngleB;
                    dataStorehouse.RealTimeBuffer.AngBden = sdata.RXdData.RXdAngle.Intensity;
                }
                if (sdata.RXdData.RXdLevel != null)
                {
                    dataStorehouse.RealTimeBuffer.LevelMeasurement = sdata.RXdData.RXdLevel.MeaLevel;
                    dataStorehouse.RealTimeBuffer.LevelReference = sdata.RXdData.RXdLevel.RefLevel;
                }
                // A temperature packet whose AirTemp is 0 is ignored entirely, so the previous
                // air, material and humidity values stay in RealTimeBuffer.
                if (sdata.RXdData.RXdTemp != null && sdata.RXdData.RXdTemp.AirTemp != 0)
                {
                    dataStorehouse.RealTimeBuffer.AirPressure = sdata.RXdData.RXdTemp.Pressure;
                    dataStorehouse.RealTimeBuffer.AirTemperature = sdata.RXdData.RXdTemp.AirTemp;
                    dataStorehouse.RealTimeBuffer.MatTemperature = sdata.RXdData.RXdTemp.Mat1Temp;
                    dataStorehouse.RealTimeBuffer.MatTemperature_II = sdata.RXdData.RXdTemp.Mat2Temp;
                    dataStorehouse.RealTimeBuffer.MatTemperature_III = sdata.RXdData.RXdTemp.Mat3Temp;
                    dataStorehouse.RealTimeBuffer.Humidity = sdata.RXdData.RXdTemp.Humidity;
                }
            }

            if (sdata.PXdData != null)
            {
                if (sdata.PXdData.PXd3D != null)
                {
                    dataStorehouse.ProcessedData.LTimeStamp = sdata.PXdData.PXd3D.Timestamp;
                    if (sdata.PXdData.PXd3D.RtData != null)
                    {
                        // Casting a numeric code to an enum does not check it, so an undefined
                        // code is stored as a bare enum value.
                        dataStorehouse.ProcessedData.LaserStatus = (NordeRio.LaserStatus)sdata.PXdData.PXd3D.RtData.LaserStatus;
                        dataStorehouse.ProcessedData.LaserDistance = sdata.PXdData.PXd3D.RtData.LaserPos;
                        dataStorehouse.ProcessedData.StraightXX = sdata.PXdData.PXd3D.RtData.StraightnessXX;
                        dataStorehouse.ProcessedData.StraightYY = sdata.PXdData.PXd3D.RtData.StraightnessYY;
                        dataStorehouse.ProcessedData.DistanceRange = (int)sdata.PXdData.PXd3D.RtData.PosRange;
                        dataStorehouse.ProcessedData.LaserIntensity = sdata.PXdData.PXd3D.RtData.LaserInt;
                        dataStorehouse.ProcessedData.StraightIntensity = sdata.PXdData.PXd3D.RtData.StraightnessInt;
                        dataStorehouse.ProcessedData.BracketTemperature = sdata.PXdData.PXd3D.RtData.BracketTemp;
                        dataStorehouse.ProcessedData.BaseTemperature = sdata.PXdData.PXd3D.RtData.BaseTemp;
                        // AirCompOnly takes the same raw LaserPos as LaserDistance. The thermal
                        // correction below changes only LaserDistance, so AirCompOnly keeps the
                        // uncorrected value.
                        dataStorehouse.ProcessedData.AirCompOnly = sdata.PXdData.PXd3D.RtData.LaserPos;
                        dataStorehouse.ProcessedData.NoseTemperature = sdata.PXdData.PXd3D.RtData.NoseTemp;
                        dataStorehouse.ProcessedData.TubeTemperature = sdata.PXdData.PXd3D.RtData.TubeTemp;
                        dataStorehouse.OverLimit.StraightnessXX = (NordeRio.RangeStatus)sdata.PXdData.PXd3D.RtData.StrXXRange;
                        dataStorehouse.OverLimit.StraightnessYY = (NordeRio.RangeStatus)sdata.PXdData.PXd3D.RtData.StrYYRange;
                        // ProcessedDataNew takes RtData values only when no FltData exists;
                        // otherwise the FltData block below supplies them.
                        if (sdata.PXdData.PXd3D.FltData == null)
                        {
                            dataStorehouse.ProcessedDataNew.LaserDistance = sdata.PXdData.PXd3D.RtData.LaserPos;
                            dataStorehouse.ProcessedDataNew.StraightXX = sdata.PXdData.PXd3D.RtData.StraightnessXX;
                            dataStorehouse.ProcessedDataNew.StraightYY = sdata.PXdData.PXd3D.RtData.StraightnessYY;
                        }
                    }
                    // FltData takes precedence in ProcessedDataNew for distance, angles,
                    // straightness and level. The angle and level blocks below check for it before
                    // writing their own values.
                    if (sdata.PXdData.PXd3D.FltData != null)
                    {
                        dataStorehouse.ProcessedDataNew.LaserDistance = sdata.PXdData.PXd3D.FltData.LaserPos;
                        dataStorehouse.ProcessedDataNew.AngleA = sdata.PXdData.PXd3D.FltData.AngleA;
                        dataStorehouse.ProcessedDataNew.AngleB = sdata.PXdData.PXd3D.FltData.AngleB;
                        dataStorehouse.ProcessedDataNew.StraightXX = sdata.PXdData.PXd3D.FltData.StraightnessXX;
                        dataStorehouse.ProcessedDataNew.StraightYY = sdata.PXdData.PXd3D.FltData.StraightnessYY;
                        dataStorehouse.ProcessedDataNew.LevelMeasurement = sdata.PXdData.PXd3D.FltData.MeaLevel;
                        dataStorehouse.ProcessedDataNew.LevelReference = sdata.PXdData.PXd3D.FltData.RefLevel;
                    }
                }
                if (sdata.PXdData.PXdAngle != null)
                {
                    dataStorehouse.ProcessedData.AngleA = sdata.PXdData.PXdAngle.AngleA;
                    dataStorehouse.ProcessedData.AngleB = sdata.PXdData.PXdAngle.AngleB;
                    dataStorehouse.ProcessedData.AngleIntensity = sdata.PXdData.PXdAngle.Intensity;
                    dataStorehouse.OverLimit.AngleA = (NordeRio.RangeStatus)sdata.PXdData.PXdAngle.AngleARange;
                    dataStorehouse.OverLimit.AngleB = (NordeRio.RangeStatus)sdata.PXdData.PXdAngle.AngleBRange;
                    // Angles reach ProcessedDataNew from the angle packet only when there is no 3D
                    // packet or it carries no FltData.
                    if (sdata.PXdData.PXd3D == null || sdata.PXdData.PXd3D.FltData == null)
                    {
                        dataStorehouse.ProcessedDataNew.AngleA = sdata.PXdData.PXdAngle.AngleA;
                        dataStorehouse.ProcessedDataNew.AngleB = sdata.PXdData.PXdAngle.AngleB;
                    }
                }
                if (sdata.PXdData.PXdLevel != null)
                {
                    dataStorehouse.ProcessedData.LevelMeasurement = sdata.PXdData.PXdLevel.MeaLevel;
                    dataStorehouse.ProcessedData.LevelReference = sdata.PXdData.PXdLevel.RefLevel;
                    dataStorehouse.OverLimit.LevelMeasure = (NordeRio.RangeStatus)sdata.PXdData.PXdLevel.MeaLevelRange;
                    dataStorehouse.OverLimit.LevelReference = (NordeRio.RangeStatus)sdata.PXdData.PXdLevel.RefLevelRange;
                    // Same precedence rule as for angles: level values from FltData win over the
                    // level packet.
                    if (sdata.PXdData.PXd3D == null || sdata.PXdData.PXd3D.FltData == null)
                    {
                        dataStorehouse.ProcessedDataNew.LevelMeasurement = sdata.PXdData.PXdLevel.MeaLevel;
                        dataStorehouse.ProcessedDataNew.LevelReference = sdata.PXdData.PXdLevel.RefLevel;
                    }
                }
                if (sdata.PXdData.PXdTemp != null)
                {
                    dataStorehouse.ProcessedData.AirTemperature = sdata.PXdData.PXdTemp.AirTemp;
                    dataStorehouse.ProcessedData.AirPressure = sdata.PXdData.PXdTemp.Pressure;
                    dataStorehouse.ProcessedData.MaterialTemperature = sdata.PXdData.PXdTemp.Mat1Temp;
                    dataStorehouse.ProcessedData.MaterialTemperature_II = sdata.PXdData.PXdTemp.Mat2Temp;
                    dataStorehouse.ProcessedData.MaterialTemperature_III = sdata.PXdData.PXdTemp.Mat3Temp;
                    dataStorehouse.ProcessedData.RelativeHumidity = sdata.PXdData.PXdTemp.Humidity;
                    dataStorehouse.ProcessedData.WirelessBatteryVoltage = 0.0;
                    // A negative pressure is replaced by a fixed 760.0; a pressure of exactly zero
                    // is kept as received.
                    if (dataStorehouse.ProcessedData.AirPressure < 0.0)
                    {
                        dataStorehouse.ProcessedData.AirPressure = 760.0;
                    }
                }
            }
            // Thermal correction: tempDelta is the material temperature minus 20.0, taken from the
            // live material temperature when a temperature packet came in, else from
            // Settings.MatTemperature when that is non-zero, else 0. With tempDelta = 0 both factors
            // are 1 and distance is unchanged.
            if (sdata.PXdData != null && sdata.PXdData.PXd3D != null && sdata.PXdData.PXd3D.RtData != null)
            {
                double tempDelta = 0.0;
                if (sdata.PXdData.PXdTemp != null)
                {
                    tempDelta = dataStorehouse.ProcessedData.MaterialTemperature - 20.0;
                }
                else if (base.Settings.MatTemperature != 0.0)
                {
                    tempDelta = base.Settings.MatTemperature - 20.0;
                }
                // Settings.ExpanCoeff is scaled by 1e-6, so it is read as parts per million per
                // degree. Example: ExpanCoeff 11.7 at 25 °C gives expansionFactor = 1 - 11.7e-6*5 =
                // 0.9999415.
                double expansionFactor = 1.0 - base.Settings.ExpanCoeff / 1000000.0 * tempDelta;
                // referenceFactor uses a fixed 11.7e-6 per degree. When ExpanCoeff is 11.7,
                // expansionFactor equals referenceFactor and the distance comes out unchanged; other
                // coefficients scale it by referenceFactor/expansionFactor.
                double referenceFactor = 1.0 - 1.17E-05 * tempDelta;
                // Both distances are scaled by referenceFactor/expansionFactor. For example,
                // ExpanCoeff 23 at 25 °C gives 0.999885 and 0.9999415, so a distance of 1,000,000
                // becomes about 1,000,056.5. ProcessedDataNew may hold an FltData or RtData
                // distance here, and it is corrected the same way.
                dataStorehouse.ProcessedData.LaserDistance = dataStorehouse.ProcessedData.LaserDistance / expansionFactor * referenceFactor;
                dataStorehouse.ProcessedDataNew.LaserDistance = dataStorehouse.ProcessedDataNew.LaserDistance / expansionFactor * referenceFactor;
            }
            // The sliding window runs where the laser head's task runs its own: with the filter on.
            if (base.Settings.FilterApply && base.Settings.ControllerMode != 0x00 && base.Settings.SlidWindowSize >= 0)
            {
                // ControllerMode 0 disables the window even with FilterApply set. When the window
                // is skipped, ProcessedDataNew keeps the values copied above.
                SlidWindowProcess4D(ref dataStorehouse);
            }
        }

        /// <summary>
        /// Works in two phases. During warm-up (index below SlidWindowSize), the first five samples
        /// pass through unchanged; after that, outputs come from m_filter.Avg over the samples
        /// stored so far. Once the window is full, the buffers shift by one and outputs come from
        /// m_filter.AvgStat with parameter 2.0. In both phases a raw distance that differs from the
        /// filtered one by more than jumpLimit sends the index back to 0, which restarts warm-up.
        /// </summary>
        private void SlidWindowProcess4D(ref DataStorehouse dataStorehouse)
        {
            // Buffer and index updates run under the base-class monGetData lock, which serialises
            // them with any other code that takes the same lock.
            lock (monGetData)
            {
                if (SlidDataIndex4D < base.Settings.SlidWindowSize)
                {
                    if (SlidDataIndex4D < 5)
                    {
                        dataStorehouse.ProcessedDataNew.LaserDistance = dataStorehouse.ProcessedData.LaserDistance;
                        dataStorehouse.ProcessedDataNew.AngleA = dataStorehouse.ProcessedData.AngleA;
                        dataStorehouse.ProcessedDataNew.AngleB = dataStorehouse.ProcessedData.AngleB;
                        dataStorehouse.ProcessedDataNew.StraightXX = dataStorehouse.ProcessedData.StraightXX;
                        dataStorehouse.ProcessedDataNew.StraightYY = dataStorehouse.ProcessedData.StraightYY;
                    }
                    else
                    {
                        // The current index is passed as the sample count, so at index 5 only
                        // entries 0–4 feed the average.
                        dataStorehouse.ProcessedDataNew.LaserDistance = m_filter.Avg(SlidDataIndex4D, Gbuffer_LIN, null);
                        dataStorehouse.ProcessedDataNew.AngleA = m_filter.Avg(SlidDataIndex4D, Gbuffer_AA, null);
                        dataStorehouse.ProcessedDataNew.AngleB = m_filter.Avg(SlidDataIndex4D, Gbuffer_BB, null);
                        dataStorehouse.ProcessedDataNew.StraightXX = m_filter.Avg(SlidDataIndex4D, Gbuffer_StrXX, null);
                        dataStorehouse.ProcessedDataNew.StraightYY = m_filter.Avg(SlidDataIndex4D, Gbuffer_StrYY, null);
                    }
                    // The tolerance grows with distance. At a filtered distance of 200,000 it is
                    // 100 + 200,000/2000 = 300.
                    double jumpLimit = JitterBaseRange + dataStorehouse.ProcessedDataNew.LaserDistance / IIRFilter_K2000;
                    if (Math.Abs(dataStorehouse.ProcessedData.LaserDistance - dataStorehouse.ProcessedDataNew.LaserDistance) > jumpLimit)
                    {
                        // On a jump the current sample is neither stored nor counted. The early
                        // return also leaves this call's outputs as the filtered values just
                        // computed.
                        SlidDataIndex4D = 0;
                        return;
                    }
                    Gbuffer_LIN[SlidDataIndex4D] = dataStorehouse.ProcessedData.LaserDistance;
                    Gbuffer_AA[SlidDataIndex4D] = dataStorehouse.ProcessedData.AngleA;
                    Gbuffer_BB[SlidDataIndex4D] = dataStorehouse.ProcessedData.AngleB;
                    Gbuffer_StrXX[SlidDataIndex4D] = dataStorehouse.ProcessedData.StraightXX;
                    Gbuffer_StrYY[SlidDataIndex4D] = dataStorehouse.ProcessedData.StraightYY;
                    SlidDataIndex4D++;
                }
                else
                {
                    // Moves every entry one slot toward index 0, dropping the oldest sample so the
                    // newest can go in the last slot.
                    int i = 1;
                    while (i < base.Settings.SlidWindowSize)
                    {
                        Gbuffer_LIN[i - 1] = Gbuffer_LIN[i];
                        Gbuffer_AA[i - 1] = Gbuffer_AA[i];
                        Gbuffer_BB[i - 1] = Gbuffer_BB[i];
                        Gbuffer_StrXX[i - 1] = Gbuffer_StrXX[i];
                        Gbuffer_StrYY[i - 1] = Gbuffer_StrYY[i];
                        i++;
                    }
                    Gbuffer_LIN[base.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.LaserDistance;
                    Gbuffer_AA[base.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.AngleA;
                    Gbuffer_BB[base.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.AngleB;
                    Gbuffer_StrXX[base.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.StraightXX;
                    Gbuffer_StrYY[base.Settings.SlidWindowSize - 1] = dataStorehouse.ProcessedData.StraightYY;
                    if (m_hsp != null)
                    {
                        // Thresholds come from the first two entries of Sy6, converted into the
                        // units set in Settings. A linear unit other than 1 or 2 yields a
                        // threshold of 0, so any difference, including none, triggers a refill.
                        double angleStep = Eng_Unit_Cnv(ANGULAR_UNIT, m_hsp.PLaserParam.Sy6[0]);
                        double straightStep = Eng_Unit_Cnv(LINEAR_UNIT, m_hsp.PLaserParam.Sy6[1]);
                        // Step handling runs only while startMeasurement is false.
                        if (!startMeasurement)
                        {
                            // Index SlidWindowSize - 2 holds the previous sample after the shift.
                            // A change of at least one step overwrites the whole buffer with the
                            // new value, so the average jumps at once instead of lagging for a
                            // full window.
                            if (Math.Abs(dataStorehouse.ProcessedData.AngleA - Gbuffer_AA[base.Settings.SlidWindowSize - 2]) >= angleStep)
                            {
                                i = 0;
                                while (i < base.Settings.SlidWindowSize)
                                {
                                    Gbuffer_AA[i] = dataStorehouse.ProcessedData.AngleA;
                                    i++;
                                }
                            }
                            if (Math.Abs(dataStorehouse.ProcessedData.AngleB - Gbuffer_BB[base.Settings.SlidWindowSize - 2]) >= angleStep)
                            {
                                i = 0;
                                while (i < base.Settings.SlidWindowSize)
                                {
                                    Gbuffer_BB[i] = dataStorehouse.ProcessedData.AngleB;
                                    i++;
                                }
                            }
                            if (Math.Abs(dataStorehouse.ProcessedData.StraightXX - Gbuffer_StrXX[base.Settings.SlidWindowSize - 2]) >= straightStep)
                            {
                                i = 0;
                                while (i < base.Settings.SlidWindowSize)
                                {
                                    Gbuffer_StrXX[i] = dataStorehouse.ProcessedData.StraightXX;
                                    i++;
                                }
                            }
                            if (Math.Abs(dataStorehouse.ProcessedData.StraightYY - Gbuffer_StrYY[base.Settings.SlidWindowSize - 2]) >= straightStep)
                            {
                                i = 0;
                                while (i < base.Settings.SlidWindowSize)
                                {
                                    Gbuffer_StrYY[i] = dataStorehouse.ProcessedData.StraightYY;
                                    i++;
                                }
                            }
                        }
                        // Inside this block only the angles are refiltered; without housekeeping
                        // they keep the values set during pre-processing.
                        dataStorehouse.ProcessedDataNew.AngleA = m_filter.AvgStat(SlidDataIndex4D, Gbuffer_AA, 2.0);
                        dataStorehouse.ProcessedDataNew.AngleB = m_filter.AvgStat(SlidDataIndex4D, Gbuffer_BB, 2.0);
                    }
                    // The index equals SlidWindowSize here, so every window entry is passed to
                    // AvgStat.
                    dataStorehouse.ProcessedDataNew.LaserDistance = m_filter.AvgStat(SlidDataIndex4D, Gbuffer_LIN, 2.0);
                    dataStorehouse.ProcessedDataNew.StraightXX = m_filter.AvgStat(SlidDataIndex4D, Gbuffer_StrXX, 2.0);
                    dataStorehouse.ProcessedDataNew.StraightYY = m_filter.AvgStat(SlidDataIndex4D, Gbuffer_StrYY, 2.0);
                    double jumpLimit = JitterBaseRange + dataStorehouse.ProcessedDataNew.LaserDistance / IIRFilter_K2000;
                    if (Math.Abs(dataStorehouse.ProcessedData.LaserDistance - dataStorehouse.ProcessedDataNew.LaserDistance) > jumpLimit)
                    {
                        // Unlike the warm-up branch, this sample has already been stored and its
                        // filtered outputs are kept. Only the next call starts warm-up again,
                        // overwriting the buffers from index 0.
                        SlidDataIndex4D = 0;
                    }
                }
            }
        }

        /// <summary>
        /// For angular input, unit numbers 2 and 3 turn the value into a tangent scaled by 12 or
        /// 1000; other angle units return the input unchanged. For example, with unit 3 an input of
        /// 10 gives tan(10 × 4.848136811095e-06) × 1000 ≈ 0.0485. For linear input, unit 1 divides
        /// by 25.39999961853027, unit 2 returns the input unchanged, and every other unit returns
        /// 0.
        /// </summary>
        private double Eng_Unit_Cnv(bool Cnv_Type, double Basic_Unit_Data)
        {
            double result = Basic_Unit_Data;
            if (Cnv_Type == ANGULAR_UNIT)
            {
                if (base.Settings.AngleUnitNo == 2u || base.Settings.AngleUnitNo == 3u)
                {
                    result = Math.Tan(Basic_Unit_Data * 4.848136811095e-06);
                    if (base.Settings.AngleUnitNo == 2u)
                    {
                        result *= 12.0;
                    }
                    else if (base.Settings.AngleUnitNo == 3u)
                    {
                        result *= 1000.0;
                    }
                }
            }
            else
            {
                if (base.Settings.StraightUnitNo == 1u)
                {
                    result = Basic_Unit_Data / 25.39999961853027;
                }
                else if (base.Settings.StraightUnitNo != 2u)
                {
                    result = 0.0;
                }
            }
            return result;
        }
    }
}
