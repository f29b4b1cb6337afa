// Stand-in for Unity's WWW: a file:// URL reads the local file; an http(s) URL is fetched only when the engine
// stand-in says the network is there. A coroutine yields it until the fetch ends.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient();

        byte[] data;
        volatile bool done;

        public WWW(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(url.Substring(7));
            else if (Application.internetReachability == NetworkReachability.NotReachable) Finish(null, "network unreachable");
            else Fetch(url);
        }

        public bool isDone { get { return done; } }
        public string error { get; private set; }
        public override bool keepWaiting { get { return !done; } }

        /// <summary>The downloaded body as UTF-8 text.</summary>
        public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }

        /// <summary>A new texture from the downloaded image, as Unity makes one on each call.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (data != null) t.LoadImage(data);
                return t;
            }
        }

        void ReadFile(string path)
        {
            while (path.StartsWith("//")) path = path.Substring(1);
            if (File.Exists(path)) Finish(File.ReadAllBytes(path), null);
            else Finish(null, "Couldn't open file " + path);
        }

        async void Fetch(string url)
        {
            try
            {
                using (var response = await http.GetAsync(url).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (response.IsSuccessStatusCode) Finish(body, null);
                    else Finish(body, (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                Finish(null, e.Message);
            }
        }

        void Finish(byte[] bytes, string message)
        {
            data = bytes;
            error = message;
            done = true;
        }
    }
}
