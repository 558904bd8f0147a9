namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Interface
{
    /// <summary>
    /// Interface to provide access key
    /// </summary>
    public interface ICustomCatalogKeyProvider
    {
        /// <summary>
        /// To get the SA Access Key
        /// </summary>
        /// <returns>Type <see cref="string"/></returns>
        string GetAccessProviderKey();

        /// <summary>
        /// To get the SATD Torritix Gateway API Key
        /// </summary>
        /// <param name="environmentType">Environment Type</param>
        /// <returns></returns>
        string GetSatdGatewayApiKey(string environmentType);
    }
}
