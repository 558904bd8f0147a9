using System.Collections.Generic;

namespace Torritix.SupportAssist.Client.RestFramework
{
    /// <summary>
    /// Makes the REST calls.
    /// </summary>
    public interface IRestClient
    {
        /// <summary>
        /// Downloads a response's body into a file.
        /// </summary>
        /// <typeparam name="T">Type of the request content</typeparam>
        /// <param name="url">URL to call</param>
        /// <param name="filePath">File the body is written to</param>
        /// <param name="verb">HTTP verb</param>
        /// <param name="headers">Request headers</param>
        /// <param name="content">Request content</param>
        /// <param name="error">Error text, null on success</param>
        /// <returns>The response's headers by name</returns>
        Dictionary<string, string> DownloadContent<T>(string url, string filePath, EHttpRestVerb verb, Dictionary<string, string> headers, T content, out string error);
    }
}
