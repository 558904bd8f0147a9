namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// Build environment of the install; SIT is the default value.
    /// </summary>
    public enum EEnvironmentType
    {
        SIT,
        SQA,
        Production
    }
}
