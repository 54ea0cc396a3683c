/*
 * Holds a CNC job's controller and program settings as a bindable object that saves itself after
 * each edit. Each setter stores its value, raises PropertyChanged and then SaveObject with this
 * instance, so a listener can persist the whole object after every assignment. When the new value
 * differs from the stored one, PropertyName is first set to the pair { "CNCInfo", property }.
 * OpenControllerCommand wraps OpenController, which lets the user pick a controller file and fills
 * ControllerPath and ControllerName from it.
 */
using CommonCommand;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace XDDataModel
{
    public class CNCInfo : INotifyPropertyChanged, IAutoSave
    {
        private string controllerPath;
        private string controllerName;
        private int cNCProgram;
        private int cNCSubprogram;
        private double feedrate;
        private string opt;
        private string title;

        /// <summary>
        /// Defaults are the user name of the running process as Operator, program 1, subprogram
        /// 1001, feedrate 1000 and no title. The fields are assigned directly, so construction
        /// raises no events and leaves PropertyName null.
        /// </summary>
        public CNCInfo()
        {
            opt = Environment.UserName;
            controllerPath = string.Empty;
            controllerName = "Generic";
            cNCProgram = 1;
            cNCSubprogram = 1001;
            feedrate = 1000;
            title = null;
            this.OpenControllerCommand = new DCommand(OpenController);
        }

        /// <summary>
        /// All setters in this class share one pattern: PropertyName is replaced only when the
        /// value changes, but both events fire on every assignment, including one with an equal
        /// value.
        /// </summary>
        public string ControllerPath
        {
            get { return controllerPath; }
            set
            {
                if (controllerPath != value)
                    PropertyName = new string[] { "CNCInfo", "ControllerPath" };
                controllerPath = value;
                RaisedPropertyChanged("ControllerPath");
            }
        }
        public string ControllerName
        {
            get { return controllerName; }
            set
            {
                if (controllerName != value)
                    PropertyName = new string[] { "CNCInfo", "ControllerName" };
                controllerName = value;
                RaisedPropertyChanged("ControllerName");
            }
        }
        public int CNCProgram
        {
            get { return cNCProgram; }
            set
            {
                if (cNCProgram != value)
                    PropertyName = new string[] { "CNCInfo", "CNCProgram" };
                cNCProgram = value;
                RaisedPropertyChanged("CNCProgram");
            }
        }
        public int CNCSubprogram
        {
            get { return cNCSubprogram; }
            set
            {
                if (cNCSubprogram != value)
                    PropertyName = new string[] { "CNCInfo", "CNCSubprogram" };
                cNCSubprogram = value;
                RaisedPropertyChanged("CNCSubprogram");
            }
        }
        public double Feedrate
        {
            get { return feedrate; }
            set
            {
                if (feedrate != value)
                    PropertyName = new string[] { "CNCInfo", "Feedrate" };
                feedrate = value;
                RaisedPropertyChanged("Feedrate");
            }
        }
        public string Operator
        {
            get { return opt; }
            set
            {
                if (opt != value)
                    PropertyName = new string[] { "CNCInfo", "Operator" };
                opt = value;
                RaisedPropertyChanged("Operator");
            }
        }
        public string Title
        {
            get { return title; }
            set
            {
                if (title != value)
                    PropertyName = new string[] { "CNCInfo", "Title" };
                title = value;
                RaisedPropertyChanged("Title");
            }
        }
        public DCommand OpenControllerCommand { get; set; }

        /// <summary>
        /// Shows the file dialog modally and blocks the calling thread until it closes. The dialog
        /// opens in the shared Documents folder under API\Controllers.
        /// </summary>
        private void OpenController()
        {
            using (var fileDlg = new OpenFileDialog())
            {
                {   string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\API\Controllers";
                    // The folder is created when absent so the dialog always has that folder to
                    // open in.
                    if (!System.IO.Directory.Exists(path))
                        System.IO.Directory.CreateDirectory(path);
                    // The pattern *actl lists only files whose names end in actl.
                    fileDlg.Filter = "Controller Config|*actl";
                    fileDlg.InitialDirectory = path;
                    // Cancel, or a blank file name, leaves both properties as they were.
                    if (fileDlg.ShowDialog() == DialogResult.OK && string.IsNullOrWhiteSpace(fileDlg.FileName) == false)
                    {
                        // The name is the file name without folder and extension, so Mill01.actl
                        // gives Mill01. The path is set before the name, and each assignment
                        // raises its own PropertyChanged and SaveObject, so one pick saves twice.
                        string controllername = System.IO.Path.GetFileNameWithoutExtension(fileDlg.FileName);
                        this.ControllerPath = fileDlg.FileName;
                        this.ControllerName = controllername;
                    }
                };
            }

        }

        /// <summary>
        /// JsonIgnore keeps this change marker out of the serialized settings. Nothing in this
        /// class clears it, so it keeps the last changed property until another change replaces it.
        /// </summary>
        [JsonIgnore]
        public string[] PropertyName { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<object> SaveObject;

        private void RaisedPropertyChanged(string fileanme)
        {
            // Both events run after the field has been written, so handlers and the save listener
            // read the new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(fileanme));
            SaveObject?.Invoke(this);
        }
    }


}
