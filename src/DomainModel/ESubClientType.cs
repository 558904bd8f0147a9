namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// Kind of client the agent serves.
    /// </summary>
    public enum ESubClientType
    {
        Consumer,
        Commercial
    }
}
