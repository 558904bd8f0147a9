namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The organisation's custom catalog settings.
    /// </summary>
    public class CustomCatalogDetails
    {
        /// <summary>
        /// Whether the custom catalog mode is on
        /// </summary>
        public bool DCRMEnabled { get; set; }

        /// <summary>
        /// Catalog Id
        /// </summary>
        public string CatalogID { get; set; }

        /// <summary>
        /// Catalog Revision
        /// </summary>
        public string CatalogRevision { get; set; }
    }
}
