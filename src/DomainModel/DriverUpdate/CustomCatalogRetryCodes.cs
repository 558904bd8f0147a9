namespace Torritix.SupportAssist.Client.DomainModel.DriverUpdate
{
    /// <summary>
    /// Outcome of processing the custom catalog before a driver scan.
    /// </summary>
    public enum CustomCatalogRetryCodes
    {
        Completion,
        CompletedUsingDefaultCatalog,
        CompletedUsingCustomCatalog,
        Retry,
        Exit,
        Failed
    }
}
