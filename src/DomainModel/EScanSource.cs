namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// Source initializing a scan.
    /// </summary>
    public enum EScanSource
    {
        User,
        TechDirect
    }
}
