/*
 * Holds six axis entries, X, Y, Z, A, B and C, each a string paired with a float, as a bindable
 * object that saves itself after each edit. Every setter stores its value, raises PropertyChanged
 * and then SaveObject with this instance. When the value differs from the stored one, PropertyName
 * is first set to the pair { "Diagonal", property }. The only constructor takes all twelve values
 * and sets the fields directly, so no events fire and PropertyName starts null.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace XDDataModel
{
    public class Diagonal : INotifyPropertyChanged, IAutoSave
    {
        private string strAxisX;
        private float axisX;
        private string strAxisY;
        private float axisY;
        private string strAxisZ;
        private float axisZ;
        private string strAxisA;
        private float axisA;
        private string strAxisB;
        private float axisB;
        private string strAxisC;
        private float axisC;
        /// <summary>
        /// Arguments come as all six strings and then all six floats, each group in X, Y, Z, A, B,
        /// C order. Swapping the two groups would not compile, but swapping two axes within a group
        /// would compile unnoticed.
        /// </summary>
        public Diagonal(string strAxisX, string strAxisY, string strAxisZ, string strAxisA, string strAxisB, string strAxisC,
            float axisX, float axisY, float axisZ, float axisA, float axisB, float axisC)
        {
            this.strAxisX = strAxisX;
            this.strAxisY = strAxisY;
            this.strAxisZ = strAxisZ;
            this.strAxisA = strAxisA;
            this.strAxisB = strAxisB;
            this.strAxisC = strAxisC;
            this.axisX = axisX;
            this.axisY = axisY;
            this.axisZ = axisZ;
            this.axisA = axisA;
            this.axisB = axisB;
            this.axisC = axisC;
        }

        /// <summary>
        /// JsonIgnore leaves this marker out of the serialized data, so it only reflects changes
        /// made through setters since construction.
        /// </summary>
        [JsonIgnore]
        public string[] PropertyName { get; private set; }

        public string StrAxisX
        {
            get { return strAxisX; }
            set
            {
                // Strings compare by value here, and assigning the same text still raises both
                // events and saves.
                if (strAxisX != value)
                    PropertyName = new string[] { "Diagonal", "StrAxisX" };
                strAxisX = value;
                RaisedPropertyChanged("StrAxisX");
            }
        }

        public float AxisX
        {
            get { return axisX; }
            set
            {
                // Floats compare exactly, and NaN never equals itself, so assigning NaN always
                // sets PropertyName even when NaN is already stored.
                if (axisX != value)
                    PropertyName = new string[] { "Diagonal", "AxisX" };
                axisX = value;
                RaisedPropertyChanged("AxisX");
            }
        }
        public string StrAxisY
        {
            get { return strAxisY; }
            set
            {
                if (strAxisY != value)
                    PropertyName = new string[] { "Diagonal", "StrAxisY" };
                strAxisY = value;
                RaisedPropertyChanged("StrAxisY");
            }
        }
        public float AxisY
        {
            get { return axisY; }
            set
            {

                // Same check and event order as AxisX; the remaining axis setters differ only in
                // the field and name they use.
                if (axisY != value)
                    PropertyName = new string[] { "Diagonal", "AxisY" };
                axisY = value;
                RaisedPropertyChanged("AxisY");
            }
        }
        public string StrAxisZ
        {
            get { return strAxisZ; }
            set
            {
                if (strAxisZ != value)
                    PropertyName = new string[] { "Diagonal", "StrAxisZ" };
                strAxisZ = value;
                RaisedPropertyChanged("StrAxisZ");
            }
        }
        public float AxisZ
        {
            get { return axisZ; }
            set
            {
                if (axisZ != value)
                    PropertyName = new string[] { "Diagonal", "AxisZ" };
                axisZ = value;
                RaisedPropertyChanged("AxisZ");
            }
        }
        public string StrAxisA
        {
            get { return strAxisA; }
            set
            {
                if (strAxisA != value)
                    PropertyName = new string[] { "Diagonal", "StrAxisA" };
                strAxisA = value;
                RaisedPropertyChanged("StrAxisA");
            }
        }
        public float AxisA
        {
            get { return axisA; }
            set
            {
                if (axisA != value)
                    PropertyName = new string[] { "Diagonal", "AxisA" };
                axisA = value;
                RaisedPropertyChanged("AxisA");
            }
        }
        public string StrAxisB
        {
            get { return strAxisB; }
            set
            {
                if (strAxisB != value)
                    PropertyName = new string[] { "Diagonal", "StrAxisB" };
                strAxisB = value;
                RaisedPropertyChanged("StrAxisB");
            }
        }
        public float AxisB
        {
            get { return axisB; }
            set
            {

                if (axisB != value)
                    PropertyName = new string[] { "Diagonal", "AxisB" };
                axisB = value;
                RaisedPropertyChanged("AxisB");
            }
        }
        public string StrAxisC
        {
            get { return strAxisC; }
            set
            {
                if (strAxisC != value)
                    PropertyName = new string[] { "Diagonal", "StrAxisC" };
                strAxisC = value;
                RaisedPropertyChanged("StrAxisC");
            }
        }
        public float AxisC
        {
            get { return axisC; }
            set
            {

                if (axisC != value)
                    PropertyName = new string[] { "Diagonal", "AxisC" };
                axisC = value;
                RaisedPropertyChanged("AxisC");
            }
        }

        /// <summary>
        /// Subscribers to either event receive this instance, through the sender argument or the
        /// SaveObject parameter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<object> SaveObject;

        /// <summary>
        /// Runs after the field is written. Because SaveObject follows every PropertyChanged, a
        /// series of setter calls causes one save per assignment.
        /// </summary>
        private void RaisedPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            SaveObject?.Invoke(this);
        }
    }
}
