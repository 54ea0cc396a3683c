using System.Collections.Generic;
using System.IO;

namespace Tracker
{
    public partial class TSimMgrLMS
    {
        /// <summary>
        /// Full paths, in lower case as GetTheProcesses compares them, of the programs in the tracker SDK
        /// folders of the working directory (API_SDK, API_OTII_SDK); such a program holds the tracker while
        /// it runs. With allDirectories the folders' subfolders are searched too.
        /// </summary>
        private List<string> GetAllTheAppPath(bool allDirectories)
        {
            List<string> paths = new List<string>();
            foreach (string folder in new[] { "API_SDK", "API_OTII_SDK" })
            {
                if (Directory.Exists(folder))
                {
                    foreach (string app in Directory.GetFiles(folder, "*.exe", allDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                    {
                        paths.Add(Path.GetFullPath(app).ToLower());
                    }
                }
            }
            return paths;
        }
    }
}
