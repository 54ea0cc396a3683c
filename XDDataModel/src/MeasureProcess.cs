
namespace XDDataModel
{
    /// <summary>
    /// Progress of the running measurement; the percent fields have no range check here, and
    /// SampleStatus is a plain int code.
    /// </summary>
    public class MeasureProcess
    {
        //采样点数
        public int SampledPoints { get; set; }
        //测试次数
        public int RunNumber { get; set; }
        //当前测试点
        public int ReadingNum { get; set; }
        //'目标位置Position
        public double Position { get; set; }
        //'下一步位置list 增加允许跳点后 多个位置list
        public string NextPosition { get; set; }
        //'实际采样百分比 
        public double SampledPecent { get; set; }

        //'已完成的采集点百分比 
        public double CollectPercent { get; set; }

        //'已完成的驻留时间百分比
        public double DwellPercent { get; set; }

        //'采样过程状态 over collects Dwells
        public int SampleStatus { get; set; }
    }
}
