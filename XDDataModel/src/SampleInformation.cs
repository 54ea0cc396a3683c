/*
 * Holds one auto-saved setting that raises change notification and a save request on every set.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace XDDataModel
{
    /// <summary>
    /// Measured-axis settings of a linear test, saved like CNCRunning.
    /// </summary>
    public class SampleInformation : INotifyPropertyChanged, IAutoSave
    {
        private bool disableOverTravel;

        public bool DisableOverTravel
        {
            get { return disableOverTravel; }
            set
            {
                // PropertyName changes only when the value differs, but both events fire on every
                // set, even with an unchanged value. PropertyName stays null until the first real
                // change.
                if (disableOverTravel != value)
                    PropertyName = new string[] { "SampleInformation", "DisableOverTravel" };
                disableOverTravel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DisableOverTravel"));
                SaveObject?.Invoke(this);
            }
        }

        /// <summary>
        /// Kept out of the JSON, so only the setting itself is saved.
        /// </summary>
        [JsonIgnore]
        public string[] PropertyName { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<object> SaveObject;
    }
}
