using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Torritix.SupportAssist.Client.Utilities
{
    /// <summary>
    /// Operations on the files of a folder; a folder that does not exist yet has no files.
    /// </summary>
    public static class DirectoryUtility
    {
        /// <summary>
        /// Gets the files of a folder that match a pattern.
        /// </summary>
        /// <param name="folder">Folder path</param>
        /// <param name="pattern">Search pattern such as *.cab</param>
        /// <returns>The matching files</returns>
        public static IEnumerable<FileInfo> GetFileInfos(string folder, string pattern)
        {
            return Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles(pattern) : Enumerable.Empty<FileInfo>();
        }

        /// <summary>
        /// Deletes the files of a folder and keeps the folder.
        /// </summary>
        /// <param name="folder">Folder path</param>
        public static void DeleteFilesInDirectory(string folder)
        {
            foreach (FileInfo file in GetFileInfos(folder, "*"))
            {
                file.Delete();
            }
        }
    }
}
