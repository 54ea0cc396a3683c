/*
 * A bindable, auto-saving settings model for one linear measurement job: laser kind, direction,
 * sampling mode, CNC and sample sub-objects, two diagonals, step size, file name, comment and
 * several enable flags. Each tracked setter raises PropertyChanged and then SaveObject, which
 * fires only while CanWrite is true. While MasterChanging is true, a setter whose value differs
 * records its own name in PropertyName, so a save listener can tell which field changed.
 * RegisterEvent forwards the child objects' SaveObject events through SaveObjectHandler, which
 * copies the child's PropertyName and re-raises the save for the whole config. Setting SampleMode
 * or DirectionType also writes derived values into CNCRunning.
 */
using CommonCommand;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace XDDataModel
{
    /// <summary>
    /// Listeners subscribe to SaveObject and receive this whole config as the argument, whether the
    /// change came from one of its own setters or from a child object forwarded by
    /// SaveObjectHandler.
    /// </summary>
    public class LinearConfig : INotifyPropertyChanged, IAutoSave
    {
	/// <summary>
	/// Not serialized and not set by the constructor, so it starts false and every SaveObjectMethod
	/// call does nothing until the owner sets it to true.
	/// </summary>
	[JsonIgnore]
        public bool CanWrite { get; set; }
        public int StyleNo 
        {
            get => 0;
            set
            {
                // Writes the backing field and saves, but unlike the other persisted setters it
                // never updates PropertyName, so a tracked save from here carries whatever name
                // was recorded last.
                styleNo = value;
                RaisedPropertyChanged(nameof(StyleNo));
		SaveObjectMethod(this);
            }
        }
        /// <summary>
        /// Receives SaveObject from the five child objects wired in RegisterEvent and turns each
        /// one into a save of this config, so a listener only needs to subscribe here.
        /// </summary>
        private void SaveObjectHandler(object obj)
        {
            // MasterChanging is nullable, and both null and false skip the name copy, while the
            // save below still runs.
            if (MasterChanging == true)
            {
                if (obj is CNCInfo info)
                {
                    PropertyName = info.PropertyName;
                }
                else if (obj is CNCRunning running)
                {
                    PropertyName = running.PropertyName;
                }
                else if (obj is SampleInformation sample)
                {
                    PropertyName = sample.PropertyName;
                }
                else if (obj is Diagonal diagonal && diagonal == this.diagonal)
                {
                    PropertyName = diagonal.PropertyName;
                }
                else if (obj is Diagonal dia && dia == this.diagonal5D6D)
                {
                    // This writes into the child's own array, so the child keeps the altered name
                    // afterwards, and it needs that array to hold at least one entry. If the
                    // object matches neither diagonal field, PropertyName keeps its earlier value.
                    dia.PropertyName[0] = "Diagonal5D6D";
                    PropertyName = dia.PropertyName;
                }
            }
            // Runs whatever MasterChanging is, so every child save leads to a config save while
            // CanWrite is true.
            SaveObjectMethod(this);
        }
        /// <summary>
        /// The constructor does not call this, so child saves are not forwarded until it runs. It
        /// binds the instances held at call time, and the child setters below do not re-subscribe,
        /// so a child replaced later is not forwarded. It is virtual, so a subclass can add more
        /// subscriptions.
        /// </summary>
        public virtual void RegisterEvent()
        {
            cNCInfo.SaveObject += SaveObjectHandler;
            cNCRunning.SaveObject += SaveObjectHandler;
            sampleInformation.SaveObject += SaveObjectHandler;
            diagonal.SaveObject += SaveObjectHandler;
            diagonal5D6D.SaveObject += SaveObjectHandler;
        }
        /// <summary>
        /// Laser Kind
        /// </summary>
        public LaserKind LaserKind 
        { 
            get => laserKind;
            set
            {
                // The same pattern is used by each tracked setter: the name is recorded only when
                // tracking is on and the value really differs. If the value is unchanged, the
                // earlier name stays in PropertyName.
                if (MasterChanging == true)
                {
                    if (laserKind != value)
                    {
                        PropertyName = new string[] { nameof(LaserKind) };
                    }
                }

                // The store, the notification and the save all run even when the value did not
                // change.
                laserKind = value;
                RaisedPropertyChanged(nameof(LaserKind));
		SaveObjectMethod(this);
            }
        }

        /// <summary>
        /// 单双向类型
        /// </summary>
        public DirectionType DirectionType 
        { 
            get => directionType;
            set
            {
                if (MasterChanging == true)
                {
                    if (directionType != value)
                    {
                        PropertyName = new string[] { nameof(DirectionType) };
                    }
                }

                // Kept so the save below names this change, not the sample information's save it
                // sets off on the way.
                string[] changedName = PropertyName;
                directionType = value;
                if (CNCRunning != null)
                {
                    // The code for CNCRunning is 2 for bidirectional and 1 for anything else.
                    CNCRunning.IsUin1OrBir2 = DirectionType == DirectionType.Bidirection ? 2 : 1;
                }
                if (DirectionType == DirectionType.Bidirection)
                {
                    DirectionTypeString = Properties.Resources.Bidirection;
                }
                else
                {
                    DirectionTypeString = Properties.Resources.Unidirection;
                    // Only the unidirectional branch touches DisableOverTravel; switching back to
                    // bidirectional leaves it as it was.
                    if (sampleInformation != null)
                    {
                        sampleInformation.DisableOverTravel = true;
                    }
                }

                PropertyName = changedName;
                RaisedPropertyChanged(nameof(DirectionType));
		SaveObjectMethod(this);
            }
        }

        /// <summary>
        /// 单双向类型文字
        /// </summary>
        public string DirectionTypeString 
        { 
            get => directionTypeString;
            set
            {
                // Display text only: it is set from the resources by the DirectionType setter, and
                // it raises no save.
                directionTypeString = value;
                RaisedPropertyChanged(nameof(DirectionTypeString));
            }
        }

        public string SampleModeString
        {
            get => sampleModeString;
            set
            {
                sampleModeString = value;
                RaisedPropertyChanged(nameof(SampleModeString));
            }
        }

        /// <summary>
        /// 采样模式
        /// </summary>
        public SampleMode SampleMode 
        {
            get => sampleMode;
            set
            {
                if (MasterChanging == true)
                {
                    if (sampleMode != value)
                    {
                        PropertyName = new string[] { nameof(SampleMode) };
                    }
                }

                sampleMode = value;
                // MeasureCount is worked out from the current DirectionType, and the DirectionType
                // setter does not recompute it, so the count reflects direction only as of the
                // last SampleMode assignment.
                switch (sampleMode)
				{
					// Auto, CNCManual and ExTrigger run the same count logic and differ only in
					// the smp code (0, 1, 2). Each of them dereferences cNCRunning without a null
					// check.
					case XDDataModel.SampleMode.Auto:
						cNCRunning.smp = 0;
                        if (DirectionType == DirectionType.Bidirection)
                        {
                            if (cNCRunning.IsAverageIncrease)
                            {
                                // Points per pass are |EndPoint − StartPoint| / |Increased| + 1,
                                // cast to int, then doubled for the two directions and multiplied
                                // by RunTimes. Example: Start 0, End 100, Increased 10 gives
                                // 100/10 + 1 = 11 points, ×2 = 22, and with RunTimes 3 the count
                                // is 66. A zero Increased gives no meaningful count.
                                cNCRunning.MeasureCount = (int)(Math.Abs(cNCRunning.EndPoint - cNCRunning.StartPoint) / Math.Abs(cNCRunning.Increased) + 1) * 2 * cNCRunning.RunTimes;
                            }
                            else if (cNCRunning.NonAverageIncrease != null)
                            {
                                // With uneven increments each listed position is one point, so 5
                                // positions, bidirectional, RunTimes 2 give 5 × 2 × 2 = 20. If
                                // IsAverageIncrease is false and the list is null, MeasureCount
                                // keeps its previous value.
                                cNCRunning.MeasureCount = cNCRunning.NonAverageIncrease.Count * 2 * cNCRunning.RunTimes;
                            }
                        }
                        else
                        {
                            if (cNCRunning.IsAverageIncrease)
                            {
                                // Unidirectional runs measure each point once per run, so the same
                                // 0 to 100 by 10 example gives 11 × RunTimes.
                                cNCRunning.MeasureCount = (int)(Math.Abs(cNCRunning.EndPoint - cNCRunning.StartPoint) / Math.Abs(cNCRunning.Increased) + 1) * cNCRunning.RunTimes;
                            }
                            else if (cNCRunning.NonAverageIncrease != null)
                            {
                                cNCRunning.MeasureCount = cNCRunning.NonAverageIncrease.Count * cNCRunning.RunTimes;
                            }
                        }
						break;
					case XDDataModel.SampleMode.CNCManual:
						cNCRunning.smp = 1;
                        if (DirectionType == DirectionType.Bidirection)
                        {
                            if (cNCRunning.IsAverageIncrease)
                            {
                                cNCRunning.MeasureCount = (int)(Math.Abs(cNCRunning.EndPoint - cNCRunning.StartPoint) / Math.Abs(cNCRunning.Increased) + 1) * 2 * cNCRunning.RunTimes;
                            }
                            else if (cNCRunning.NonAverageIncrease != null)
                            {
                                cNCRunning.MeasureCount = cNCRunning.NonAverageIncrease.Count * 2 * cNCRunning.RunTimes;
                            }
                        }
                        else
                        {
                            if (cNCRunning.IsAverageIncrease)
                            {
                                cNCRunning.MeasureCount = (int)(Math.Abs(cNCRunning.EndPoint - cNCRunning.StartPoint) / Math.Abs(cNCRunning.Increased) + 1) * cNCRunning.RunTimes;
                            }
                            else if (cNCRunning.NonAverageIncrease != null)
                            {
                                cNCRunning.MeasureCount = cNCRunning.NonAverageIncrease.Count * cNCRunning.RunTimes;
                            }
                        }
						break;
					case XDDataModel.SampleMode.ExTrigger:
						cNCRunning.smp = 2;
                        if (DirectionType == DirectionType.Bidirection)
                        {
                            if (cNCRunning.IsAverageIncrease)
                            {
                                cNCRunning.MeasureCount = (int)(Math.Abs(cNCRunning.EndPoint - cNCRunning.StartPoint) / Math.Abs(cNCRunning.Increased) + 1) * 2 * cNCRunning.RunTimes;
                            }
                            else if (cNCRunning.NonAverageIncrease != null)
                            {
                                cNCRunning.MeasureCount = cNCRunning.NonAverageIncrease.Count * 2 * cNCRunning.RunTimes;
                            }
                        }
                        else
                        {
                            if (cNCRunning.IsAverageIncrease)
                            {
                                cNCRunning.MeasureCount = (int)(Math.Abs(cNCRunning.EndPoint - cNCRunning.StartPoint) / Math.Abs(cNCRunning.Increased) + 1) * cNCRunning.RunTimes;
                            }
                            else if (cNCRunning.NonAverageIncrease != null)
                            {
                                cNCRunning.MeasureCount = cNCRunning.NonAverageIncrease.Count * cNCRunning.RunTimes;
                            }
                        }
						break;
					// Manual only sets smp to 3 and leaves MeasureCount as it was.
					case XDDataModel.SampleMode.Manual:
						cNCRunning.smp = 3;
						break;
					default:
						break;
				}
                
                // The notification and save come after the CNCRunning fields are written, so
                // listeners see the updated count.
                RaisedPropertyChanged(nameof(SampleMode));
		SaveObjectMethod(this);
            }
        }

        /// <summary>
		/// CNC控制面板
		/// </summary>
        public CNCInfo CNCInfo 
        { 
            get => cNCInfo;
            set 
            { 
                // Replacing the child here does not save and does not move the SaveObject
                // subscription made in RegisterEvent.
                cNCInfo = value; 
                RaisedPropertyChanged(nameof(CNCInfo));
            }
        }
        /// <summary>
		/// CNC运行参数
		/// </summary>
        public CNCRunning CNCRunning 
        { 
            get => cNCRunning;
            set 
            { 
                cNCRunning = value;
                RaisedPropertyChanged(nameof(CNCRunning));
            }
        }
        /// <summary>
		/// 测量轴信息
		/// </summary>
        public SampleInformation SampleInformation 
        {
            get => sampleInformation;
            set 
            { 
                sampleInformation = value; 
                RaisedPropertyChanged(nameof(SampleInformation));
            }
        }

        /// <summary>
        /// Raised by the LaserDistanceIncrease setter with the new value, even when the value is
        /// unchanged.
        /// </summary>
        public event Action<bool> LaserDistanceIncreaseChanged;

        /// <summary>
		/// CNC激光坐标是否正向
		/// </summary>
        public bool LaserDistanceIncrease 
        { 
            get => laserDistanceIncrease;
            set
            {
                if (MasterChanging == true)
                {
                    if (laserDistanceIncrease != value)
                    {
                        PropertyName = new string[] { nameof(LaserDistanceIncrease) };
                    }
                }

                laserDistanceIncrease = value;
                RaisedPropertyChanged(nameof(LaserDistanceIncrease));
                // Fires after PropertyChanged and before the save, so a handler that changes other
                // state runs before the config is written out.
                LaserDistanceIncreaseChanged?.Invoke(value);
		SaveObjectMethod(this);
            }
        }
        /// <summary>
		/// 对角线信息
		/// </summary>
        public Diagonal Diagonal 
        { 
            get => diagonal;
            set
            {
                // Like the other child setters, this neither saves nor re-subscribes the new
                // Diagonal to SaveObjectHandler.
                diagonal = value;
                RaisedPropertyChanged(nameof(Diagonal));
            }
        }
        /// <summary>
		/// 9D9T矩阵中的步进误差数值
		/// </summary>
        public int StepSize 
        { 
            get => stepSize;
            set
            {
                if (MasterChanging == true)
                {
                    if (stepSize != value)
                    {
                        PropertyName = new string[] { nameof(StepSize) };
                    }
                }

                stepSize = value;
                RaisedPropertyChanged(nameof(StepSize));
		SaveObjectMethod(this);
            }
        }

        /// <summary>
		/// 5D6D对角线信息
		/// </summary>
        public Diagonal Diagonal5D6D 
        { 
            get => diagonal5D6D;
            set
            {
                // SaveObjectHandler recognizes the 5D6D diagonal by comparing against this field,
                // so a replacement object is only treated as 5D6D once it is stored here and
                // subscribed.
                diagonal5D6D = value;
                RaisedPropertyChanged(nameof(Diagonal5D6D));
            }
        }
        /// <summary>
        /// 程序保存位置
        /// </summary>
        public string FileName 
        { 
            get => fileName;
            set
            {
                if (MasterChanging == true)
                {
                    if (fileName != value)
                    {
                        PropertyName = new string[] { nameof(FileName) };
                    }
                }

                fileName = value;
                RaisedPropertyChanged(nameof(FileName));
		SaveObjectMethod(this);
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Comment 
        { 
            get => comment;
            set
            {
                if (MasterChanging == true)
                {
                    if (comment != value)
                    {
                        PropertyName = new string[] { nameof(Comment) };
                    }
                }

                comment = value;
                RaisedPropertyChanged(nameof(Comment));
		SaveObjectMethod(this);
            }
        }



        /// <summary>
        /// 延长采样
        /// </summary>
        public bool AvgTimeEnable 
        {
            get => avgTimeEnable;
            set
            {
                if (MasterChanging == true)
                {
                    if (avgTimeEnable != value)
                    {
                        PropertyName = new string[] { nameof(AvgTimeEnable) };
                    }
                }
                avgTimeEnable = value;
                RaisedPropertyChanged(nameof(AvgTimeEnable));
                SaveObjectMethod(this);
            }
		}

        /// <summary>
        /// 测量轴点数
        /// </summary>
        public bool MeasureCountEnable
        {
            get => measureCountEnable;
            set
            {
                if (MasterChanging == true)
                {
                    if (measureCountEnable != value)
                    {
                        PropertyName = new string[] { nameof(MeasureCountEnable) };
                    }
                }

                measureCountEnable = value;
                RaisedPropertyChanged(nameof(MeasureCountEnable));
                SaveObjectMethod(this);
            }
        }

        /// <summary>
        /// 驻留时间
        /// </summary>
        public bool DwellTimeEnable
        {
            get => dwellTimeEnable;
            set
            {
                if (MasterChanging == true)
                {
                    if (dwellTimeEnable != value)
                    {
                        PropertyName = new string[] { nameof(DwellTimeEnable) };
                    }
                }
                dwellTimeEnable = value;
                RaisedPropertyChanged(nameof(DwellTimeEnable));
                SaveObjectMethod(this);
            }
        }

        /// <summary>
        /// 自动采样间隔
        /// </summary>
        public bool AutoSamplingEnable
        {
            get => autoSamplingEnable;
            set
            {
                if (MasterChanging == true)
                {
                    if (autoSamplingEnable != value)
                    {
                        PropertyName = new string[] { nameof(AutoSamplingEnable) };
                    }
                }

                autoSamplingEnable = value;
                RaisedPropertyChanged(nameof(AutoSamplingEnable));
                SaveObjectMethod(this);
            }
        }

        /// <summary>
        /// 采样窗口
        /// </summary>
        public bool WindowEnable
        {
            get => windowEnable;
            set
            {
                if (MasterChanging == true)
                {
                    if (windowEnable != value)
                    {
                        PropertyName = new string[] { nameof(WindowEnable) };
                    }
                }

                windowEnable = value;
                RaisedPropertyChanged(nameof(WindowEnable));
                SaveObjectMethod(this);
            }
        }

        /// <summary>
        /// 等增量模式
        /// </summary>
        public bool IncrementEnable
        {
            get => increamentEnable;
            set
            {
                if (MasterChanging == true)
                {
                    if (increamentEnable != value)
                    {
                        PropertyName = new string[] { nameof(IncrementEnable) };
                    }
                }

                increamentEnable = value;
                RaisedPropertyChanged(nameof(IncrementEnable));
                SaveObjectMethod(this);
            }
        }

        public bool UnevenIncreamentEnable
        {
            get => unevenIncreamentEnable;
            set
            {
                if (MasterChanging == true)
                {
                    if (unevenIncreamentEnable != value)
                    {
                        PropertyName = new string[] { nameof(UnevenIncreamentEnable) };
                    }
                }
                unevenIncreamentEnable = value;
                RaisedPropertyChanged(nameof(UnevenIncreamentEnable));
                SaveObjectMethod(this);
            }
        }

        /// <summary>
		/// 轴列表
		/// </summary>
        public List<string> CoordinateList { get; set; }
        public string LinearName { get; set; }
        public string FirstStrightnessName { get; set; }


        public DCommand LoadConfigCommand { get; set; }
        public DCommand SaveConfigCommand { get; set; }
        public DCommand GenerateXDCodeCommand { get; set; }
        public DCommand GenerateDiagonalCodeCommand { get; set; }
        public DCommand RunNoUpCommand { get; set; }

        private void RunNoUp()
        {
            // There is no upper bound here. RunTimes feeds MeasureCount only the next time
            // SampleMode is set, and this command does not trigger that.
            CNCRunning.RunTimes++;
        }

        public DCommand RunNoDownCommand { get; set; }

        private void RunNoDown()
        {
            // No lower bound is applied in this method; any floor has to come from CNCRunning.
            CNCRunning.RunTimes--;
        }

        /// <summary>
        /// Assigns backing fields directly instead of going through the setters, so construction
        /// raises no PropertyChanged or SaveObject and leaves PropertyName unset.
        /// </summary>
        public LinearConfig(string directory = "")
		{
            laserKind = LaserKind.T1D;
			// Because the setters are bypassed, DirectionTypeString, CNCRunning.IsUin1OrBir2 and
			// CNCRunning.smp are not brought in line with these defaults until DirectionType and
			// SampleMode are assigned.
			directionType = DirectionType.Bidirection;
            sampleMode = SampleMode.Auto;
			cNCInfo = new CNCInfo();
			cNCRunning = new CNCRunning();
			sampleInformation = new SampleInformation();
            laserDistanceIncrease = true;
            // Sets the default labels and numbers for the diagonal; the 5D6D diagonal below gets
            // its own labels with all six numbers at zero.
            diagonal = new Diagonal("(X1)", "(Y1)", "(Z1)", "(X2)", "(Y2)", "(Z2)", 0, 0, 0, 10, 10, 10);
            stepSize = 10;
            diagonal5D6D = new Diagonal("(X)", "(Y)", "(Z)", "(U)", "(V)", "(W)", 0,0,0,0,0,0);
            fileName = directory;
            comment = string.Empty;
            // Only the run-count commands are created here, bound to the private RunNoUp and
            // RunNoDown methods.
            RunNoUpCommand = new DCommand(RunNoUp, null, null);
            RunNoDownCommand = new DCommand(RunNoDown, null, null);
        }

        /// <summary>
        /// Backing fields behind the public properties; the setters above write them, and the
        /// constructor sets most of them directly.
        /// </summary>
        int styleNo;
        protected LaserKind laserKind;
        DirectionType directionType;
        string directionTypeString;
        string sampleModeString;
        SampleMode sampleMode;
        CNCInfo cNCInfo;
        CNCRunning cNCRunning;
        SampleInformation sampleInformation;
        bool laserDistanceIncrease;
        Diagonal diagonal;
        int stepSize;
        Diagonal diagonal5D6D;
        string fileName;
        string comment;
        bool increamentEnable;
        bool unevenIncreamentEnable;
        /// <summary>
        /// These five enable flags start true, while the two increment flags above start false.
        /// </summary>
        bool avgTimeEnable = true;
        bool measureCountEnable = true;
        bool dwellTimeEnable = true;
        bool autoSamplingEnable = true;
        bool windowEnable = true;
        /// <summary>
        /// 值改变事件，也可以用来选择性保存
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 对象保存事件
        /// </summary>
        public event Action<object> SaveObject;
        /// <summary>
        /// 强制改变
        /// </summary>
        [JsonIgnore]
        public bool? MasterChanging { get; set; }
        /// <summary>
        /// 当前改变值的属性名称
        /// </summary>
        [JsonIgnore]
        public string[] PropertyName { get; set; }
        /// <summary>
        /// 属性改变方法
        /// </summary>
        /// <param name="propertyName"></param>
        protected void RaisedPropertyChanged(string propertyName)
        {
            // Every setter calls this, including those that do not save, so binding updates stay
            // separate from persistence.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
		/// 保存方法
		/// </summary>
        protected void SaveObjectMethod(object obj)
        {
            // Every call in this class passes this, so subscribers always receive the whole
            // config, and nothing is raised while CanWrite is false.
            if (CanWrite)
                SaveObject?.Invoke(obj);
        }
    }
}
