namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// Details of the device the agent runs on.
    /// </summary>
    public class DeviceDetails
    {
        /// <summary>
        /// Service tag of the device
        /// </summary>
        public string ServiceTag { get; set; }
    }
}
