namespace SwivelCheck.Common
{
    class Tasks
    {
        /// <summary>
        /// Milliseconds allowed for a task reply.
        /// </summary>
        internal const int TASK_TIMEOUT = 300; //in milli seconds
    }

    class Data
    {
        /// <summary>
        /// Milliseconds window in which real-time data must arrive.
        /// </summary>
        internal const int RT_DATA_TIMEOUT = 1000; //time window in milli sec
    }
}
