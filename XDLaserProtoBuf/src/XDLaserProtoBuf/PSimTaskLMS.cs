using System.Diagnostics;
using NordeRio;

namespace XDLaserProtoBuf
{
    /// <summary>
    /// Takes the data DataProcessingLayer decodes from each realtime frame.
    /// </summary>
    public class PSimTaskLMS : CSimTask
    {
        /// <summary>
        /// The frames carry no time, so each sample is stamped in milliseconds on arrival.
        /// </summary>
        private readonly Stopwatch clock = Stopwatch.StartNew();

        public PSimTaskLMS() : base()
        {
        }

        protected override void RealTime_PreProcessing(object msg, ref DataStorehouse dataStorehouse)
        {
            dataStorehouse = (DataStorehouse)msg;
            dataStorehouse.ProcessedData.LTimeStamp = clock.Elapsed.TotalMilliseconds;
        }
    }
}
