namespace SwivelCheck.Common
{
    public static class DataDefine
    {
        /// <summary>
        /// Units are not stated here; the callers that compare against it fix whether this is
        /// milliseconds.
        /// </summary>
        public const int RT_DATA_TIMEOUT = 1000; // Check realtime data update
        /// <summary>
        /// Count of samples averaged into one reading.
        /// </summary>
        public const int NUMBER_OF_POINTS_FOR_AVERAGING = 200;
    }
}
