/*
 * Holds the settings of an error compensation table as a bindable object: table layout,
 * compensation kind and sign, positions, spacing, backlash and output format. Each setter stores
 * its value and raises PropertyChanged, with no equality check, no change marker and no save
 * event. Only Equivalent checks its input, and only by showing a message box.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace XDDataModel
{
    public class ErrorTable : INotifyPropertyChanged
    {
        /// <summary>
        /// The fields are never initialized, so a new table starts at the first member of each
        /// enum: BidirectionAverage, Absolute and Pluse.
        /// </summary>
        public enum ErrorTableTypes
        {
            BidirectionAverage,
            ForwardBackward,
            BackwardForward
        }
        public enum CompensationTypes
        {
            Absolute,
            Incremental
        }
        public enum CompensationSigns
        {
            Pluse,
            Minus
        }
        /// <summary>
        /// No constructor sets these fields, so the numbers start at 0 and BacklashUnit starts
        /// null.
        /// </summary>
        ErrorTableTypes errorTableType;
        CompensationTypes compensationType;
        CompensationSigns compensationSign;
        double referencePos;
        double startpos;
        double endpos;
        double spacing;
        double backlash;
        int precisiondigits;
        double equivalent;
        int mIndex;
        string backlashUnit;
        ChooseUnit unit;
        /// <summary>
        /// Every assignment raises PropertyChanged, even when the value is equal to the stored one.
        /// </summary>
        public ErrorTableTypes ErrorTableType
        {
            get { return this.errorTableType; }
            set
            {
                this.errorTableType = value;
                this.RaisedPropertyChanged("ErrorTableType");
            }
        }
        public CompensationTypes CompensationType
        {
            get { return this.compensationType; }
            set
            {
                this.compensationType = value;
                this.RaisedPropertyChanged("CompensationType");
            }
        }
        public CompensationSigns CompensationSign
        {
            get { return this.compensationSign; }
            set
            {
                this.compensationSign = value;
                this.RaisedPropertyChanged("CompensationSign");
            }
        }
        public double ReferencePos
        {
            get { return this.referencePos; }
            set
            {
                this.referencePos = value;
                this.RaisedPropertyChanged("ReferencePos");
            }
        }
        public double StartPos
        {
            get { return this.startpos; }
            set
            {
                this.startpos = value;
                this.RaisedPropertyChanged("StartPos");
            }
        }
        public double EndPos
        {
            get { return this.endpos; }
            set
            {
                this.endpos = value;
                this.RaisedPropertyChanged("EndPos");
            }
        }
        public double Spacing
        {
            get { return this.spacing; }
            set
            {
                this.spacing = value;
                this.RaisedPropertyChanged("Spacing");
            }
        }
        public double Backlash
        {
            get { return this.backlash; }
            set
            {
                this.backlash = value;
                this.RaisedPropertyChanged("Backlash");
            }
        }
        /// <summary>
        /// Only stored here; nothing in this class rounds with it.
        /// </summary>
        public int PrecisionDigits
        {
            get { return this.precisiondigits; }
            set
            {
                this.precisiondigits = value;
                this.RaisedPropertyChanged("PrecisionDigits");
            }
        }
        public double Equivalent
        {
            get { return this.equivalent; }
            set
            {
                this.equivalent = value;
                // An out-of-range value is still stored and announced, and the modal box only
                // warns. The test excludes both ends, so 0 and 100 trigger the warning while 0.05
                // and 99.9 pass silently.
                if (this.equivalent <= 0 || this.equivalent >= 100)
                {
                    MessageBox.Show("Equivalent should between 0.1 and 100.", "LANTEBEX X-D Laser");
                }
                this.RaisedPropertyChanged("Equivalent");
            }
        }

        public int MIndex
        {

            get { return this.mIndex; }
            set
            {
                this.mIndex = value;
                this.RaisedPropertyChanged("MIndex");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisedPropertyChanged(string propertyName)
        {
            // Handlers run synchronously on the setter's thread after the field is written.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string BacklashUnit
        {
            get { return this.backlashUnit; }
            set
            {
                this.backlashUnit = value;
                this.RaisedPropertyChanged("BacklashUnit");
            }
        }

        public ChooseUnit Unit
        {
            get { return unit; }
            set
            {
                unit = value;
                RaisedPropertyChanged("Unit");
            }
        }
    }
}
