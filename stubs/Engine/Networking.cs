// Stand-in for the Unity engine's networking: WWWForm and UnityEngine.Networking's UnityWebRequest
// subset, over one shared HttpClient (which honours http_proxy), run on the thread pool.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        /// <summary>The fields url-encoded, as the request body.</summary>
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)))); }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>The texture's size comes from the PNG or JPEG header; pixels are not decoded.
        /// Data that is neither gives Unity's 8x8 stand-in texture. It is named after the address's
        /// last part, as placeholder art is named after its owner.</summary>
        public static Texture2D GetContent(UnityWebRequest www)
        {
            byte[] d = www.downloadHandler.data ?? new byte[0];
            int width = 8, height = 8;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = BigEndian(d, 16, 4);
                height = BigEndian(d, 20, 4);
            }
            else if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                for (int i = 2; i + 9 < d.Length; )
                {
                    if (d[i] != 0xFF)
                    {
                        break;
                    }
                    int marker = d[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = BigEndian(d, i + 5, 2);
                        width = BigEndian(d, i + 7, 2);
                        break;
                    }
                    i += 2 + BigEndian(d, i + 2, 2);
                }
            }
            return new Texture2D(width, height) { name = System.IO.Path.GetFileName(www.request.RequestUri.AbsolutePath) };
        }

        static int BigEndian(byte[] d, int at, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                value = value << 8 | d[at + i];
            }
            return value;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(HttpMethod.Get, uri, null, new DownloadHandlerTexture());
        }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        internal readonly HttpRequestMessage request;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();

        internal UnityWebRequest(HttpMethod method, string url, byte[] body, DownloadHandler handler)
        {
            request = new HttpRequestMessage(method, url);
            if (body != null)
            {
                request.Content = new ByteArrayContent(body);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            downloadHandler = handler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(HttpMethod.Get, uri, null, new DownloadHandler());
        }

        /// <summary>The form is sent url-encoded; a null form sends an empty body.</summary>
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(HttpMethod.Post, uri, formData == null ? new byte[0] : formData.data, new DownloadHandler());
        }

        public DownloadHandler downloadHandler { get; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            // Content headers such as Content-Type are refused by request.Headers, so this stub
            // drops them without error, whereas Unity's SetRequestHeader puts them on the request.
            request.Headers.TryAddWithoutValidation(name, value);
        }

        /// <summary>Sends on the thread pool; the operation is done once the results are set.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            Host.RequestStarted();
            // The results and isDone are written from a thread-pool thread as the response
            // arrives, not on the main thread between frames as in Unity.
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
                    {
                        downloadHandler.data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        responseCode = (long)response.StatusCode;
                        if (responseCode >= 400)
                        {
                            isHttpError = true;
                            error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e is OperationCanceledException ? "Request aborted" : e.GetBaseException().Message;
                }
                finally
                {
                    operation.isDone = true;
                    Host.RequestEnded();
                }
            });
            return operation;
        }

        /// <summary>Aborts a request still in flight.</summary>
        public void Dispose()
        {
            cancel.Cancel();
            request.Dispose();
        }
    }
}
