namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// Features that keep a folder of their own under the program data folder.
    /// </summary>
    public enum EFeaurePath
    {
        CustomCatalog
    }
}
