using System.ComponentModel;
using System.Diagnostics;

namespace Torritix.SupportAssist.Client.Utilities.CabLib
{
    /// <summary>
    /// Extracts a cab file by handing on to cabextract.
    /// </summary>
    public class CabExtractor
    {
        private readonly string cabFilePath;

        /// <summary>
        /// Initializes a new instance of <see cref="CabExtractor"/> class.
        /// </summary>
        /// <param name="_cabFilePath">Cab file to extract</param>
        public CabExtractor(string _cabFilePath)
        {
            cabFilePath = _cabFilePath;
        }

        /// <summary>
        /// Extracts the cab's files into a folder, keeping their folders.
        /// </summary>
        /// <param name="folder">Destination folder</param>
        /// <returns>true only when the extraction succeeded</returns>
        public bool ExtractCabFilesWithPath(string folder)
        {
            try
            {
                using Process process = Process.Start(new ProcessStartInfo("cabextract", new[] { "-q", "-d", folder, cabFilePath }));
                process.WaitForExit();
                return process.ExitCode == 0;
            }
            catch (Win32Exception)
            {
                // cabextract is not installed.
                return false;
            }
        }
    }
}
