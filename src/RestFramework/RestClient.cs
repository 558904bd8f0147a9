/*
 * Downloads one HTTP response body into a file and returns the response and content headers,
 * merged by name with case ignored. Any failure, whether a non-success status or an exception,
 * returns null and leaves the reason in error as the status code and reason phrase or the
 * exception's message, and logs it. All instances send through one shared client.
 */
using Torritix.SupportAssist.Client.Logger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace Torritix.SupportAssist.Client.RestFramework
{
    /// <summary>
    /// Implements <see cref="IRestClient"/> over <see cref="HttpClient"/>.
    /// </summary>
    public class RestClient : IRestClient
    {
        /// <summary>
        /// One client serves every instance and call, so connections are reused instead of a new
        /// client being opened for each download.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();
        private readonly ILogger Logger = LogManager.GetLogger(typeof(RestClient));

        /// <inheritdoc/>
        public Dictionary<string, string> DownloadContent<T>(string url, string filePath, EHttpRestVerb verb, Dictionary<string, string> headers, T content, out string error)
        {
            // Set first so that every return, success or failure, leaves the out parameter
            // assigned; null marks success.
            error = null;
            try
            {
                using var request = new HttpRequestMessage(new HttpMethod(verb.ToString()), url);
                // Headers with a null value are skipped; TryAddWithoutValidation takes a value
                // such as a token as it is, and returns false instead of throwing for a header it
                // cannot add.
                foreach (var header in headers.Where(header => header.Value != null))
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                // The content's ToString becomes the body, so null content or empty text sends no
                // body, as for GET.
                string body = content?.ToString();
                if (!string.IsNullOrEmpty(body))
                {
                    request.Content = new StringContent(body);
                }

                using HttpResponseMessage response = httpClient.Send(request, HttpCompletionOption.ResponseHeadersRead);
                // ResponseHeadersRead makes the status known before the body is read; a 404, for
                // instance, gives error "404 Not Found" and null, and no file is created.
                if (!response.IsSuccessStatusCode)
                {
                    error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                    Logger.Error($"{verb} {url} answered {error}");
                    return null;
                }

                // GetFullPath gives a bare file name such as "x.cab" its working folder, since an
                // empty directory name would make CreateDirectory throw.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
                // File.Create replaces any file of that name, and the body is streamed into it
                // without being held in memory.
                using (FileStream file = File.Create(filePath))
                {
                    response.Content.ReadAsStream().CopyTo(file);
                }
                // The headers are taken unvalidated, so each value stays as it came.
                return response.Headers.NonValidated.Concat(response.Content.Headers.NonValidated)
                    .ToDictionary(header => header.Key, header => header.Value.ToString(), StringComparer.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                // Callers get null and the message instead of an exception, whether the
                // connection, the file or the arguments failed.
                error = ex.Message;
                Logger.Error($"{verb} {url} failed : {error}");
                return null;
            }
        }
    }
}
