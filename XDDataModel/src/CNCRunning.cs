/*
 * Describes a measurement run over a travel range: start and end points, a step size, a repeat
 * count and the multiplier IsUin1OrBir2. From these it derives MeasureCount. The steps are either
 * even, as the range divided by Increased, or listed in NonAverageIncrease, and IsAverageIncrease
 * picks which source the count uses. Each setter that feeds the count rounds or stores its value,
 * recalculates MeasureCount, and raises PropertyChanged and then SaveObject. StartPoint and
 * EndPoint also pass their rounded value to their own change events. While the public field smp
 * equals 3, CaculateMeasureCount and the IsAverageIncrease setter leave MeasureCount as it is.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace XDDataModel
{
    public class CNCRunning : INotifyPropertyChanged, IAutoSave
    {
        public int smp;
        private double startPoint;
        private double endPoint;
        private double increased;
        private int runtimes;
        private int measureCount;
        private int isUin1OrBir2;//測量行程數
        private bool isAverageIncrease;
        private List<double> nonAverageIncrease;

        public event Action<double> StartPointChanged;
        public event Action<double> EndPointChanged;

        /// <summary>
        /// measureCount starts at 10, not at the 306 that the defaults would give (see
        /// CaculateMeasureCount). It keeps 10 until a setter that recalculates runs.
        /// </summary>
        public CNCRunning()
        {
            startPoint = 0;
            endPoint = 100;
            increased = 2;
            runtimes = 3;
            isUin1OrBir2 = 2;
            measureCount = 10;
            isAverageIncrease = true;
            nonAverageIncrease = new List<double>();
        }

        public double StartPoint
        {
            get { return startPoint; }
            set
            {
                if (startPoint != value)
                    PropertyName = new string[] { "CNCRunning", "StartPoint" };
                // The change check above compares the unrounded input. Setting 1.0004 over a
                // stored 1.0 therefore sets PropertyName, although the stored value stays 1.0.
                startPoint = Math.Round(value, 3);
                CaculateMeasureCount();
                RaisedPropertyChanged("StartPoint");
                // Order of effects: MeasureCount is updated and announced first, then StartPoint,
                // then listeners get the rounded value, then the save.
                StartPointChanged?.Invoke(this.startPoint);
                SaveObject?.Invoke(this);
            }
        }

        public double EndPoint
        {
            get { return endPoint; }
            set
            {
                if (endPoint != value)
                    PropertyName = new string[] { "CNCRunning", "EndPoint" };
                endPoint = Math.Round(value, 3);
                CaculateMeasureCount();
                RaisedPropertyChanged("EndPoint");
                EndPointChanged?.Invoke(this.endPoint);
                SaveObject?.Invoke(this);
            }
        }

        public double Increased
        {
            get { return increased; }
            set
            {
                if (increased != value)
                    PropertyName = new string[] { "CNCRunning", "Increased" };

                increased = Math.Round(value, 3);
                CaculateMeasureCount();
                RaisedPropertyChanged("Increased");
                SaveObject?.Invoke(this);
            }
        }

        public int RunTimes
        {
            get { return runtimes; }
            set
            {
                if (runtimes != value)
                    PropertyName = new string[] { "CNCRunning", "RunTimes" };
                runtimes = value;
                CaculateMeasureCount();
                RaisedPropertyChanged("RunTimes");
                SaveObject?.Invoke(this);
            }
        }
        public int MeasureCount
        {
            // The getter returns the absolute value, so a negative stored count reads as positive.
            get { return Math.Abs(measureCount); }
            set
            {
                measureCount = value;
                // Zero or a negative input becomes 2. For example, an empty NonAverageIncrease
                // list gives 0 * 2 * 3 = 0, which is stored as 2. This setter raises no SaveObject
                // and leaves PropertyName unchanged.
                if (measureCount <= 0)
                    measureCount = 2;
                RaisedPropertyChanged("MeasureCount");
            }
        }
        public int IsUin1OrBir2
        {
            get { return isUin1OrBir2; }
            set
            {
                // Sets neither PropertyName nor raises PropertyChanged or SaveObject for itself;
                // only the recalculated MeasureCount is announced.
                isUin1OrBir2 = value;
                CaculateMeasureCount();
            }
        }
        public bool IsAverageIncrease
        {
            get { return isAverageIncrease; }
            set
            {
                if (isAverageIncrease != value)
                    PropertyName = new string[] { "CNCRunning", "IsAverageIncrease" };
                isAverageIncrease = value;
                // Turning even steps off counts the listed positions. Turning them on uses the
                // same range formula as CaculateMeasureCount.
                if (!value)
                {
                    if (nonAverageIncrease != null)
                    {
                        if (smp != 3)
                        {
                            MeasureCount = nonAverageIncrease.Count * isUin1OrBir2 * runtimes;
                        }
                    }
                }
                else
                {
                    if (smp != 3)
                    {
                        MeasureCount = (int)(Math.Truncate(Math.Abs(this.EndPoint - startPoint) / this.Increased + 1) * this.RunTimes) * this.IsUin1OrBir2;
                    }
                }

                RaisedPropertyChanged("IsAverageIncrease");
                SaveObject?.Invoke(this);
            }
        }
        public List<double> NonAverageIncrease
        {
            get { return nonAverageIncrease; }
            set
            {
                // value must not be null, because its Count is read before any null check. A
                // change is marked when the counts differ, or when the counts match but the items
                // differ in value or order.
                if (nonAverageIncrease.Count != value.Count)
                {
                    PropertyName = new string[] { "CNCRunning", "NonAverageIncrease" };
                }
                else
                {
                    if (nonAverageIncrease.Count == value.Count && !nonAverageIncrease.SequenceEqual(value))
                        PropertyName = new string[] { "CNCRunning", "NonAverageIncrease" };
                }
                nonAverageIncrease = value;

                if (nonAverageIncrease != null)
                {
                    // For example, 4 listed positions with IsUin1OrBir2 2 and RunTimes 3 give 24.
                    // This recount ignores both smp and IsAverageIncrease.
                    MeasureCount = nonAverageIncrease.Count * isUin1OrBir2 * runtimes;
                }

                RaisedPropertyChanged("NonAverageIncrease");
                SaveObject?.Invoke(this);
            }
        }


        [JsonIgnore]
        public string[] PropertyName { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<object> SaveObject;

        /// <summary>
        /// With the defaults, |100 - 0| / 2 + 1 = 51 positions, times RunTimes 3 = 153, times
        /// IsUin1OrBir2 2 = 306. Truncate drops a partial last step, so a range of 10 with step 3
        /// gives 4 positions.
        /// </summary>
        private void CaculateMeasureCount()
        {
            if (smp != 3)
            {
                if (IsAverageIncrease)
                {
                    MeasureCount = (int)(Math.Truncate(Math.Abs(this.EndPoint - startPoint) / this.Increased + 1) * this.RunTimes) * this.IsUin1OrBir2;
                }
            }

            if (smp != 3)
            {
                if (!IsAverageIncrease && nonAverageIncrease != null)
                {
                    MeasureCount = nonAverageIncrease.Count * IsUin1OrBir2 * this.RunTimes;
                }
            }
        }
        /// <summary>
        /// This raises only PropertyChanged. Each setter that should save calls SaveObject itself.
        /// </summary>
        private void RaisedPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
