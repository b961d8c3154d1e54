// Stand-in for the Unity engine (UnityEngine): WWW, a web download. See README.md.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Downloads a URL in the background (http(s) through HttpClient, file:// from disk). A coroutine that yields it
    /// waits until <see cref="isDone"/> (it is an IEnumerator that runs while the download does). Reading
    /// <see cref="bytes"/>, <see cref="text"/> or <see cref="error"/> waits for the end.
    /// </summary>
    public class WWW : IEnumerator, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly Task _task;
        private byte[] _bytes;
        private string _error;

        public WWW(string url)
        {
            this.url = url;
            _task = Task.Run(Fetch);
        }

        public string url { get; }
        public bool isDone { get { return _task.IsCompleted; } }
        public byte[] bytes { get { _task.Wait(); return _bytes ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>Null on success, otherwise what went wrong.</summary>
        public string error { get { _task.Wait(); return _error; } }

        private async Task Fetch()
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    _bytes = await File.ReadAllBytesAsync(new Uri(url).LocalPath);
                    return;
                }
                using (var response = await Client.GetAsync(url))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return !isDone; }
        void IEnumerator.Reset() { }

        public void Dispose()
        {
        }
    }
}
