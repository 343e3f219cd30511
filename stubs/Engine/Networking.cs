// Stand-in for the Unity engine: UnityWebRequest, download handlers and WWW (real HTTP via HttpClient, file:// reads).
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal static class WebFetch
    {
        private static readonly HttpClient client = new HttpClient();

        internal sealed class Response
        {
            internal byte[] data;
            internal long code;
            internal string error;
            internal bool connectionError;
        }

        internal static Task<Response> Start(string url)
        {
            return Task.Run(() => Fetch(url));
        }

        private static async Task<Response> Fetch(string url)
        {
            var r = new Response();
            try
            {
                if (url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    r.data = File.ReadAllBytes(LocalPath(url));
                    return r;
                }
                using (var resp = await client.GetAsync(url).ConfigureAwait(false))
                {
                    r.code = (long)resp.StatusCode;
                    r.data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode)
                    {
                        r.error = "HTTP/1.1 " + r.code + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                r.connectionError = true;
                r.error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot open file " + url
                    : e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
                r.data = r.data ?? new byte[0];
            }
            return r;
        }

        internal static string LocalPath(string url)
        {
            var p = Uri.UnescapeDataString(url.Substring(5));
            while (p.StartsWith("//")) p = p.Substring(1);
            if (p.Length > 2 && p[0] == '/' && char.IsLetter(p[1]) && p[2] == ':') p = p.Substring(1);
            return p;
        }
    }

    public class DownloadHandler
    {
        internal byte[] m_Data;

        public byte[] data => m_Data;

        public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);

        internal virtual void Received(string url)
        {
        }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        private AudioClip m_Clip;

        /// <summary>
        /// Only an empty AudioClip named after the URL's file name is made, and the downloaded
        /// bytes are never decoded, whereas Unity builds the clip from the audio data.
        /// </summary>
        internal override void Received(string url)
        {
            m_Clip = new AudioClip();
            var path = url;
            var q = path.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) path = path.Substring(0, q);
            m_Clip.name = Path.GetFileNameWithoutExtension(path.TrimEnd('/'));
        }

        public static AudioClip GetContent(UnityWebRequest www)
        {
            var h = www.downloadHandler as DownloadHandlerAudioClip;
            if (h == null || !www.isDone || www.result != UnityWebRequest.Result.Success) return null;
            return h.m_Clip;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3
        }

        private readonly string m_Url;
        private volatile bool m_Done;
        private Task m_Task;
        private Result m_Result = Result.InProgress;
        private string m_Error;

        public UnityWebRequest(string url)
        {
            m_Url = url;
        }

        public DownloadHandler downloadHandler { get; set; }
        public bool isDone => m_Done;
        public Result result => m_Result;
        public string error => m_Error;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandler() };
        }

        public AsyncOperation SendWebRequest()
        {
            var op = new AsyncOperation();
            op.doneCheck = () => m_Done;
            // A second send starts no new fetch and returns another operation tied to the first
            // one, whereas Unity throws InvalidOperationException when a request is sent again.
            if (m_Task == null)
            {
                m_Task = WebFetch.Start(m_Url).ContinueWith(t => Complete(t.Result), TaskContinuationOptions.ExecuteSynchronously);
            }
            return op;
        }

        private void Complete(WebFetch.Response r)
        {
            m_Error = r.error;
            m_Result = r.connectionError ? Result.ConnectionError : r.error != null ? Result.ProtocolError : Result.Success;
            if (downloadHandler != null)
            {
                downloadHandler.m_Data = r.data;
                if (m_Result == Result.Success) downloadHandler.Received(m_Url);
            }
            m_Done = true;
        }

        /// <summary>
        /// This does nothing here, whereas Unity's Dispose releases the request and disposes its
        /// handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            // audioType is ignored here, whereas Unity uses it to pick the decoder.
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAudioClip() };
        }
    }
}

namespace UnityEngine
{
    public class WWW : IEnumerator, IDisposable
    {
        private volatile bool m_Done;
        private byte[] m_Bytes = new byte[0];

        public WWW(string url)
        {
            Networking.WebFetch.Start(url).ContinueWith(t =>
            {
                var r = t.Result;
                m_Bytes = r.data ?? new byte[0];
                m_Done = true;
            }, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
        }

        public bool isDone => m_Done;
        public string text => m_Done ? System.Text.Encoding.UTF8.GetString(m_Bytes) : "";

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !m_Done;

        void IEnumerator.Reset()
        {
        }

        public void Dispose()
        {
        }
    }
}
