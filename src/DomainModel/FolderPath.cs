using System.IO;

namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// Gives the folders of the features.
    /// </summary>
    public static class FolderPath
    {
        /// <summary>
        /// Gets the feature's own folder under the program data folder.
        /// </summary>
        /// <param name="feature">Feature</param>
        /// <param name="programDataDir">Program data folder of the install</param>
        /// <returns>Path of the feature's folder</returns>
        public static string GetFolderPath(EFeaurePath feature, string programDataDir)
        {
            return Path.Combine(programDataDir, feature.ToString());
        }
    }
}
