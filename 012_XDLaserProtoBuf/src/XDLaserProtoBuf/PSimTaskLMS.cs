using NordeRio;

namespace XDLaserProtoBuf
{
    /// <summary>
    /// Adds nothing to CSimTask.
    /// </summary>
    public class PSimTaskLMS : CSimTask
    {
        public PSimTaskLMS() : base()
        {
        }
    }
}
