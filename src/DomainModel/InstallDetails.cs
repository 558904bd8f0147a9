namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// Details of the agent's installation.
    /// </summary>
    public class InstallDetails
    {
        /// <summary>
        /// Build environment of the install, a name of <see cref="EEnvironmentType"/>
        /// </summary>
        public string Build { get; set; }

        /// <summary>
        /// Version of the client
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Program data folder of the install
        /// </summary>
        public string ProgramDataDir { get; set; }
    }
}
