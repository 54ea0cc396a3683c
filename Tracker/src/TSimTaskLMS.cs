/*
 * Converts each realtime tracker frame into the values stored in DataStorehouse. Positions are
 * first scaled for the material temperature; then either the raw Y, X and Z axes are copied, or,
 * after GetCoordinatetTransformVectors has supplied a matrix and first point, the swapped axes are
 * transformed into the user frame and the current origin is subtracted. The origin is the first
 * point at first, SetOriginalOffset moves it to the latest filtered point and RecoverOriginal
 * moves it back, while RecoverCoordinateFlag turns transformation off. Intensity, velocity, air
 * values, timestamp and material temperature are copied alongside.
 */
using APITrackerWrapper;
using System;
using System.Collections.Concurrent;
using NordeRio;

namespace Tracker
{
    public class TSimTaskLMS : CSimTask
    {
        /// <summary>
        /// Set to true by the manager's connect callback when the warm-up task reports.
        /// </summary>
        public bool hasWarmUp = false;
        public REALTIME_INFO RT_Info { get; set; }

        private bool m_bStartMeasurement = false;
        /// <summary>
        /// True between GetCoordinatetTransformVectors and RecoverCoordinateFlag; it selects the
        /// transformed path in RealTime_PreProcessing.
        /// </summary>
        private bool coTsfmflag;
        /// <summary>
        ///  Current Coordinate Transformation Matrix
        /// </summary>
        private VectorsMathLib.D_MATRIX3 m;
        private D_VECTOR3 firstpoint;
        private REALTIME_INFO temp;
        private VectorsMathLib vectorsMathLib;
        private D_VECTOR3 rawpoint;
        private D_VECTOR3 rawpoint_New;
        private D_VECTOR3 propoint;
        private D_VECTOR3 propoint_New;

        public TSimTaskLMS()
        {
            m_bStartMeasurement = false;
            timeCycle = 1;
            velocitySolution = 0.24;
        }

        /// <summary>
        /// Gets the coordinate t transformation vectors.
        /// </summary>
        /// <param name="mat">The mat.</param>
        /// <param name="firstpoint">The firstpoint.</param>
        public void GetCoordinatetTransformVectors(VectorsMathLib.D_MATRIX3 mat, D_VECTOR3 firstpoint)
        {
            // Also resets the origin to the first point, so any earlier SetOriginalOffset is
            // discarded.
            this.m = mat;
            this.firstpoint = firstpoint;
            orginialpoint = firstpoint;
            coTsfmflag = true;
        }
        public void RecoverCoordinateFlag()
        {
            coTsfmflag = false;
            // originalOffset is the x offset used only by PointWithinCoordinate; before this call
            // it is 0.
            IniOrginalOffset();
        }
        protected override void RealTime_PreProcessing(object msg, ref DataStorehouse dataStorehouse)
        {
            // A null message leaves both the store and the laser-path state unchanged.
            if (msg == null)
            {
                return;
            }
            this.RT_Info = (REALTIME_INFO)msg;

            if (RT_Info.Laser_Path_Error)//Current Laser blocked.
            {
                laserPath = LaserStateType.Blocked;
            }
            else
            {
                laserPath = LaserStateType.NoBlocked;
            }

            dataStorehouse.ProcessedData.LaserIntensity = RT_Info.Laser_Intensity;
            dataStorehouse.ProcessedData.StraightIntensity = RT_Info.Laser_Intensity;

            // A property cannot be passed by ref, so the frame is copied into a field, compensated
            // in place and assigned back before any position is used.
            temp = RT_Info;
            Calculate_LaserDistance(ref temp);
            RT_Info = temp;

            // Untransformed mapping: tracker Y goes to LaserDistance, X to StraightXX and Z to
            // StraightYY, for both raw and filtered values.
            if (!coTsfmflag)//Current Coordiante System.
            {
                dataStorehouse.ProcessedData.LaserDistance = RT_Info.Current_Position_Y;
                dataStorehouse.ProcessedData.StraightXX = RT_Info.Current_Position_X;
                dataStorehouse.ProcessedData.StraightYY = RT_Info.Current_Position_Z;

                dataStorehouse.ProcessedDataNew.LaserDistance = RT_Info.Current_Position_Y_Filter;
                dataStorehouse.ProcessedDataNew.StraightXX = RT_Info.Current_Position_X_Filter;
                dataStorehouse.ProcessedDataNew.StraightYY = RT_Info.Current_Position_Z_Filter;

            }
            else//When Started Sampling. Their Tranformation matrix is Analyzed for us to calculate the real positon in tracker world.
            {
                // New zero vectors and a new math helper are created on every transformed frame
                // before the points are filled.
                Initpoint();
                RealTime_PreProcessing_Coordinate(ref dataStorehouse);
            }
            dataStorehouse.ProcessedData.Velocity = RT_Info.Target_Velocity;

            dataStorehouse.ProcessedData.AirTemperature = RT_Info.Air_Temperature;
            dataStorehouse.ProcessedData.AirPressure = RT_Info.Air_Pressure;
            dataStorehouse.ProcessedData.RelativeHumidity = RT_Info.Air_Humidity;

            dataStorehouse.ProcessedData.LTimeStamp = RT_Info.Time_Stamp;

            // MaterialComp values 0 to 3 use the configured MatTemperature; any other value uses
            // the first sensor reading in MatTemp.
            if (Settings.MaterialComp != 0 && Settings.MaterialComp != 1 &&
                Settings.MaterialComp != 2 && Settings.MaterialComp != 3)
            {
                dataStorehouse.ProcessedData.MaterialTemperature = RT_Info.MatTemp[0];
            }
            else
            {
                dataStorehouse.ProcessedData.MaterialTemperature = Settings.MatTemperature;
            }
        }
        public void Initpoint()
        {
            vectorsMathLib = new VectorsMathLib();
            rawpoint = new D_VECTOR3();
            propoint = new D_VECTOR3();
            rawpoint_New = new D_VECTOR3();
            propoint_New = new D_VECTOR3();
        }
        float originalOffset = 0.0f;
        float originaloffsetxx = 0.0f;
        float originaloffsetyy = 0.0f;
        bool isReset = false;

        /// <summary>
        /// Inits the original offset.
        /// </summary>
        public void IniOrginalOffset()
        {
            originalOffset = (float)firstpoint.x;
        }
        /// <summary>
        /// Resets the offset.
        /// </summary>
        public void SetOriginalOffset()
        {
            // Makes the latest filtered, transformed point the origin, so the next frame at the
            // same position reads zero.
            orginialpoint = propoint_New;
            isReset = true;
        }
        public void RecoverOriginal()
        {
            orginialpoint = firstpoint;
            isReset = false;
        }
        D_VECTOR3 orginialpoint;

        /// <summary>
        /// Gets the current point.
        /// </summary>
        /// <returns></returns>
        public D_VECTOR3 GetCurPoint()
        {
            // Measured from the first point, so a reset made by SetOriginalOffset does not affect
            // this result.
            return new D_VECTOR3
            {
                x = propoint_New.x - firstpoint.x,
                y = propoint_New.y - firstpoint.y,
                z = propoint_New.z - firstpoint.z
            };
        }
        public void RealTime_PreProcessing_Coordinate(ref DataStorehouse dataStorehouse)
        {
            // Tracker Y goes into x and X into y before the matrix is applied. Example: with an
            // identity matrix, zero translation and an origin of (100,0,0), a Current_Position_Y
            // of 150 gives a LaserDistance of 50.
            rawpoint.x = RT_Info.Current_Position_Y;
            rawpoint.y = RT_Info.Current_Position_X;
            rawpoint.z = RT_Info.Current_Position_Z;

            rawpoint_New.x = RT_Info.Current_Position_Y_Filter;
            rawpoint_New.y = RT_Info.Current_Position_X_Filter;
            rawpoint_New.z = RT_Info.Current_Position_Z_Filter;

            propoint = vectorsMathLib.VectorTransformByMatrix(rawpoint, m);
            propoint_New = vectorsMathLib.VectorTransformByMatrix(rawpoint_New, m);

            dataStorehouse.ProcessedData.LaserDistance = propoint.x - orginialpoint.x;
            dataStorehouse.ProcessedData.StraightXX = propoint.y - orginialpoint.y;
            dataStorehouse.ProcessedData.StraightYY = propoint.z - orginialpoint.z;

            dataStorehouse.ProcessedDataNew.LaserDistance = propoint_New.x - orginialpoint.x;
            dataStorehouse.ProcessedDataNew.StraightXX = propoint_New.y - orginialpoint.y;
            dataStorehouse.ProcessedDataNew.StraightYY = propoint_New.z - orginialpoint.z;
        }
        public D_VECTOR3 PointWithinCoordinate(D_VECTOR3 raw)
        {
            D_VECTOR3 res = new D_VECTOR3();
            res = vectorsMathLib.VectorTransformByMatrix(raw, m);
            // x uses originalOffset rather than firstpoint.x; the two are equal only after
            // RecoverCoordinateFlag has run.
            res.x = res.x - originalOffset;
            res.y = res.y - firstpoint.y;
            res.z = res.z - firstpoint.z;
            return res;
        }
        private void PreCalculate_LaserDistance()
        {
            double mat = 0.0;
            if (Settings.MaterialComp != 0 && Settings.MaterialComp != 1 &&
                Settings.MaterialComp != 2 && Settings.MaterialComp != 3)
            {
                mat = RT_Info.MatTemp[0];
            }
            else
            {
                mat = Settings.MatTemperature;
            }
            double MaterialCompute = 1 - Settings.ExpanCoeff / 1000000 * (mat - 20);
            rawpoint.x *= MaterialCompute;
            rawpoint_New.x *= MaterialCompute;
        }

        double tempAvgAmbientMT = 0d;

        private void Calculate_LaserDistance(ref REALTIME_INFO rtInfo)
        {
            double mat = 0.0;
            // While the environment flag is set, the chosen temperature is cached. Otherwise the
            // cached value is used and written into MatTemp[0]; if no earlier frame had the flag
            // set, that cached value is still 0.
            if (base.TrackerEnvironmentFlag)
            {
                if (Settings.MaterialComp != 0 && Settings.MaterialComp != 1 &&
                    Settings.MaterialComp != 2 && Settings.MaterialComp != 3)
                {
                    mat = RT_Info.MatTemp[0];
                }
                else
                {
                    mat = Settings.MatTemperature;
                }
                tempAvgAmbientMT = mat;
            }
            else
            {
                mat = tempAvgAmbientMT;
                RT_Info.MatTemp[0] = (float)mat;
            }
            // Scale factor is 1 minus ExpanCoeff per million times the difference from 20 degrees.
            // For ExpanCoeff 11.5 and 25 degrees it is 1 - 0.0000115*5 = 0.9999425, so a position
            // of 1000 becomes 999.9425; at 20 degrees it is exactly 1.
            double MaterialCompute = 1 - Settings.ExpanCoeff / 1000000 * (mat - 20);
            double AirCompute = 0.3836391 * RT_Info.Air_Pressure * ((1 + 0.000001 * RT_Info.Air_Pressure *
                (0.817 - 0.0133 * RT_Info.Air_Temperature)) /
                (1 + 0.003661 * RT_Info.Air_Temperature)) - 0.003033 * RT_Info.Air_Humidity *
                System.Math.Exp(0.057627 * RT_Info.Air_Temperature);
            double ACCompute = 0.999 + ((1000000000000 / (AirCompute + 1000000) - 999000) / 1000000);
            ACCompute = 1;

            // The same factor, reduced to float, is applied to all six raw and filtered
            // coordinates.
            rtInfo.Current_Position_Y *= (float)MaterialCompute * (float)ACCompute;
            rtInfo.Current_Position_X *= (float)MaterialCompute * (float)ACCompute;
            rtInfo.Current_Position_Z *= (float)MaterialCompute * (float)ACCompute;

            rtInfo.Current_Position_Y_Filter *= (float)MaterialCompute * (float)ACCompute;
            rtInfo.Current_Position_X_Filter *= (float)MaterialCompute * (float)ACCompute;
            rtInfo.Current_Position_Z_Filter *= (float)MaterialCompute * (float)ACCompute;
        }
    }
}
