
/*
 * Pairs an image path string with a MeasureType value, and both start unset.
 */
namespace XDDataModel
{
    public class LaserMeasureType
    {
        //图片地址
        public string ImagePath { get; set; }
        //测量类型
        public MeasureType MeasureType { get; set; }
    }
}
