/*
 * Provides the HTTP and blob-upload helpers the repositories build on. ServerAccessRepositoryBase
 * keeps the ServerAccess endpoints and offers unauthenticated GETs, JSON deserialization and
 * chunked blob uploads. RepositoryBase adds an access token read from the shared
 * IAccessTokenProivider, sent as a request header on GETs and POSTs, and turns a 400 reply into
 * TokenExpiredException. Each request creates and disposes its own HttpClient.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;
using BRINENOR.Common.DAL.Exceptions;
using BRINENOR.Common.DAL.Helpers;
using BRINENOR.Common.DAL.Interfaces;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public class RepositoryBase : ServerAccessRepositoryBase, IRepositoryBase
    {
        protected readonly IAccessTokenProivider accessTokenProvider;

        protected RepositoryBase(ServerAccess serverAccess, IAccessTokenProivider accessTokenProvider)
          : base(serverAccess)
        {
            this.accessTokenProvider = accessTokenProvider;
            this.loginRepositoryService = loginRepositoryService;
        }

        private readonly ILoginRepositoryService loginRepositoryService;

        /// <summary>
        /// Read on every access, so a token replaced in the shared provider is used by the next
        /// request without rebuilding the repository.
        /// </summary>
        public virtual AccessToken AccessToken => accessTokenProvider.AccessToken;

        protected async Task<string> HttpGetRequest(string url, AccessToken accessToken)
        {
            return await HttpGetRequestString(url, accessToken);
        }

        protected async Task<string> HttpGetRequestString(string url, AccessToken accessToken)
        {
            // Token-requiring calls fail fast here instead of sending an unauthenticated request;
            // the token-free paths are in the base class.
            if (accessToken == null)
                throw new ArgumentNullException(nameof(accessToken));

            return await InternalHttpGetRequestString(url, accessToken);
        }

        protected async Task<T> HttpGetRequest<T>(string url, AccessToken accessToken)
        {
            if (accessToken == null)
                throw new ArgumentNullException(nameof(accessToken));

            string data = await HttpGetRequestString(url, accessToken);

            // An empty body is treated as an error, not as a default value of T.
            if (string.IsNullOrEmpty(data))
                throw new Exception("Data from server missing");

            try
            {
                // CheckAdditionalContent makes deserialization fail when more content follows the
                // first JSON value, such as two concatenated objects.
                return JsonConvert.DeserializeObject<T>(data,
                  new JsonSerializerSettings
                  {
                      CheckAdditionalContent = true
                  });
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the response for any status except 400 without checking for success, so callers
        /// must inspect the status code themselves.
        /// </summary>
        protected async Task<HttpResponseMessage> HttpPostRequest<T>(string url, T data, AccessToken accessToken, TimeSpan? timeout = null)
        {
            if (accessToken == null)
                throw new ArgumentNullException(nameof(accessToken));

            return await HttpPostRequestInternal(url, data, accessToken, timeout);
        }

        /// <summary>
        /// Sends no token header, because the internal method skips the header when the token is
        /// null.
        /// </summary>
        protected async Task<HttpResponseMessage> HttpPostRequest<T>(string url, T data, TimeSpan? timeout = null)
        {
            return await HttpPostRequestInternal(url, data, null, timeout);
        }


        /// <summary>
        /// A 400 status, or an HttpRequestException whose message starts with "400", is reported
        /// as an expired token.
        /// </summary>
        protected async Task<string> InternalHttpGetRequestString(string url, AccessToken accessToken = null)
        {
            // Other non-success statuses throw from EnsureSuccessStatusCode and propagate
            // unchanged; the TokenExpiredException thrown inside the try is rethrown by the
            // catches, so either way a 400 reaches the caller as TokenExpiredException.
            using (HttpClient httpClient = new HttpClient())
            {
                if (accessToken != null)
                    httpClient.DefaultRequestHeaders.Add(accessToken.Header, accessToken.Token);

                try
                {
                    var httpResponseMessage = await httpClient.GetAsync(url);
                    if (httpResponseMessage.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        throw new TokenExpiredException();
                    return await httpResponseMessage.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                }
                catch (AggregateException ex)
                {
                    throw;
                }
                catch (HttpRequestException ex) when (ex.Message.StartsWith("400"))
                {
                    throw new TokenExpiredException();
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        private async Task<HttpResponseMessage> HttpPostRequestInternal<T>(string url, T data, AccessToken accessToken = null, TimeSpan? timeout = null)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                // Without a timeout the HttpClient default applies.
                if (timeout != null)
                    httpClient.Timeout = timeout.Value;

                if (accessToken != null)
                    httpClient.DefaultRequestHeaders.Add(accessToken.Header, accessToken.Token);

                // Serialized with default Json.NET settings and sent as UTF-8 application/json.
                string jsonData = JsonConvert.SerializeObject(data);

                try
                {
                    var httpResponseMessage = await httpClient.PostAsync(url, new StringContent(jsonData, Encoding.UTF8, "application/json"));
                    if (httpResponseMessage.StatusCode == System.Net.HttpStatusCode.BadRequest) // HttpStatusCode.BadRequest = 400 media token does not work when this error is returned
                        throw new TokenExpiredException();
                    return httpResponseMessage;
                }
                catch (HttpRequestException ex) when (ex.Message.StartsWith("400"))
                {
                    throw new TokenExpiredException();
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

    }

    public class ServerAccessRepositoryBase
    {
        protected ServerAccessRepositoryBase(ServerAccess serverAccess)
        {
            ServerAccess = serverAccess;

        }

        protected ServerAccess ServerAccess { get; }

        protected async Task<string> HttpGetRequestStringWithoutToken(string url)
        {
            return await InternalHttpGetRequestString(url);
        }

        /// <summary>
        /// Uploads a seekable stream to a blob URI; no storage credentials are passed, so the URI
        /// itself must permit the write, for example through a shared access signature. Streams
        /// smaller than one block go up in a single call with no cancellation check or progress
        /// report. Larger ones are split into 256 KiB blocks that are staged and then committed as
        /// a block list. Returns false if cancelled before the commit, leaving staged blocks
        /// uncommitted.
        /// </summary>
        protected async Task<bool> PutBlobAsync(string uri, Stream blobContent, ProgressInfo progressInfo = null, CancellationToken? cancellationToken = null)
        {
            // A default ProgressInfo sized to the whole stream lets the loop report without null
            // checks; it reads Length, so the stream must support it.
            if (progressInfo == null)
                progressInfo = new ProgressInfo(blobContent.Length);

            CloudBlockBlob blob = new CloudBlockBlob(new Uri(uri));
            int blockSize = 262144; // 256K;  
            blob.StreamWriteSizeInBytes = blockSize;
            long bytesToUpload = blobContent.Length;

            // The test is strict, so a stream of exactly 262144 bytes takes the block path as a
            // single block.
            if (bytesToUpload < blockSize)
            {
                await blob.UploadFromStreamAsync(blobContent);
            }
            else
            {
                var blockIds = new System.Collections.Generic.List<string>();
                int index = 1;
                long startPos = 0;
                long bytesUploaded = 0;
                do
                {
                    if (cancellationToken?.IsCancellationRequested == true)
                        return false;
                    // For example, 600,000 bytes give blocks of 262144, 262144 and 75712 bytes.
                    long bytesToRead = Math.Min(blockSize, bytesToUpload);
                    byte[] bytes = new byte[bytesToRead];
                    // Position is reset to the block start each round, so reading begins at offset
                    // 0 wherever the stream was left.
                    blobContent.Position = startPos;
                    // A read may return fewer bytes than asked, so read until the block is full.
                    for (int read = 0, count = 1; read < bytesToRead && count > 0; read += count)
                        count = await blobContent.ReadAsync(bytes, read, (int)bytesToRead - read);
                    // IDs are the Base64 of the six-digit index, e.g. 1 becomes "000001" before
                    // encoding; the zero padding keeps every ID the same length, which Azure
                    // requires within one blob.
                    string blockId = Convert.ToBase64String(Encoding.UTF8.GetBytes(index.ToString("d6")));
                    blockIds.Add(blockId);
                    await blob.PutBlockAsync(blockId, new MemoryStream(bytes), null);
                    bytesUploaded += bytesToRead;
                    bytesToUpload -= bytesToRead;
                    startPos += bytesToRead;
                    index++;
                    // Reports the cumulative byte count after each staged block.
                    progressInfo.Progress(bytesUploaded);
                } while (bytesToUpload > 0);
                // A cancel after the last block still stops before the commit, so the blob's
                // committed content is left as it was.
                if (cancellationToken?.IsCancellationRequested == true)
                    return false;
                await blob.PutBlockListAsync(blockIds);

                // Reports the full size once the block list is committed.
                progressInfo.Progress(progressInfo.Size);
            }
            return true;
        }

        protected bool IsOkResponse(string response)
        {
            // Matches the JSON-encoded string "OK" with its quotes, so a bare OK body does not
            // count.
            return response == "\"OK\"";
        }

        /// <summary>
        /// Same empty-body and trailing-content rules as HttpGetRequest&lt;T&gt;, but with no token
        /// and no 400 mapping.
        /// </summary>
        protected async Task<T> HttpGetRequestWithoutToken<T>(string url)
        {
            string data = await HttpGetRequestStringWithoutToken(url);

            if (string.IsNullOrEmpty(data))
                throw new Exception("Data from server missing");

            try
            {
                return JsonConvert.DeserializeObject<T>(data,
                  new JsonSerializerSettings
                  {
                      CheckAdditionalContent = true
                  });
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        protected async Task<string> InternalHttpGetRequestString(string url)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // GetStringAsync throws HttpRequestException for any non-success status;
                    // nothing is mapped to TokenExpiredException on this path.
                    return await httpClient.GetStringAsync(url);
                }
                catch (AggregateException ex)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }
    }
}
