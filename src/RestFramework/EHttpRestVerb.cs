namespace Torritix.SupportAssist.Client.RestFramework
{
    /// <summary>
    /// HTTP verbs of the REST calls.
    /// </summary>
    public enum EHttpRestVerb
    {
        GET
    }
}
