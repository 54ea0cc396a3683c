using Newtonsoft.Json;
using System.ComponentModel;

namespace XDDataModel
{
    /// <summary>
    /// Base of the result models: change notices for bound views, and a copy that shares no list
    /// with the original.
    /// </summary>
    public class SaveDA : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisedPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public SaveDA Clone()
        {
            return (SaveDA)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(this), GetType());
        }
    }
}
