// Stand-in for the catalog download gateway, for tries and tests on this machine: serves a folder
// of catalog cabs over HTTP on a loopback address and port.
// Run: dotnet run --project stubs/CatalogGateway -- FOLDER ADDRESS PORT
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.SupportAssist.Stubs
{
    /// <summary>
    /// Answers <c>GET PREFIX/download/{revision}/{catalogId}</c> with <c>FOLDER/{revision}/{catalogId}.cab</c>
    /// and an ETag naming it by its SHA-256; 401 without a Bearer token or an apikey, 404 for a catalog it does not hold.
    /// </summary>
    public sealed class CatalogGateway : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;
        private readonly TextWriter log;

        /// <summary>
        /// Starts serving <paramref name="_folder"/> at <paramref name="prefix"/>, one line a request to <paramref name="_log"/>.
        /// </summary>
        public CatalogGateway(string _folder, string prefix, TextWriter _log)
        {
            folder = _folder;
            log = _log;
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(Serve);
        }

        public static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: CatalogGateway FOLDER ADDRESS PORT");
                Environment.Exit(2);
            }
            using var gateway = new CatalogGateway(args[0], $"http://{args[1]}:{args[2]}/", Console.Out);
            Console.WriteLine($"Serving {Path.GetFullPath(args[0])} at http://{args[1]}:{args[2]}/ (Ctrl+C stops)");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                Answer(context.Request, context.Response);
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            var headers = request.Headers;
            lock (log)
            {
                log.WriteLine($"{request.HttpMethod} {request.Url.AbsolutePath} apikey={headers["apikey"]} DeviceID={headers["DeviceID"]} ClientVersion={headers["ClientVersion"]} SubClientType={headers["SubClientType"]}");
                log.Flush();
            }

            string[] segments = request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string token = headers["Authorization"]?.StartsWith("Bearer ") == true ? headers["Authorization"].Substring(7).Trim() : null;
            string cabPath = segments.Length >= 3 && segments[^3] == "download" ? Path.Combine(folder, segments[^2], segments[^1] + ".cab") : null;
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(headers["apikey"]))
            {
                response.StatusCode = 401;
            }
            else if (request.HttpMethod != "GET" || cabPath == null || !File.Exists(cabPath))
            {
                response.StatusCode = 404;
            }
            else
            {
                byte[] cab = File.ReadAllBytes(cabPath);
                response.Headers["ETag"] = Convert.ToHexStringLower(SHA256.HashData(cab)) + ".cab";
                response.ContentLength64 = cab.Length;
                response.OutputStream.Write(cab);
            }
            response.Close();
        }
    }
}
