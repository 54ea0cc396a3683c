/*
 * Exposes the two direction names, looked up by name in the assembly's Resources resource set.
 */
using System.Resources;

namespace XDDataModel.Properties
{
    /// <summary>
    /// The part's strings, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// GetString returns null for a name missing from the resources.
        /// </summary>
        static readonly ResourceManager resourceManager = new ResourceManager("XDDataModel.Properties.Resources", typeof(Resources).Assembly);

        internal static string Bidirection => resourceManager.GetString("Bidirection");
        internal static string Unidirection => resourceManager.GetString("Unidirection");
    }
}
