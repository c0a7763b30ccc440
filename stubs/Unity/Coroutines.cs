// Stand-in for Unity 4's Coroutine and WWW, which does its HTTP GET at once, synchronously, so it is done when
// constructed (the Facebook graph's picture addresses are fetched from the stand-in web server: see
// Facebook.Address).
using System;
using System.Collections;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A running routine: resumes each frame after Update; src's routines yield a WWW (done at once) or a
    /// Coroutine (waits until it is done). Stops with its object.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly int startFrame;
        internal bool done;
        readonly IEnumerator routine;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            startFrame = Time.frameCount;
            this.routine = routine;
        }

        internal void Step()
        {
            if (waitFor == null || waitFor.done)
            {
                done = !routine.MoveNext();
                waitFor = routine.Current as Coroutine;
            }
        }
    }

    public sealed class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly byte[] bytes;
        /// <summary>null on success; the status ("404 Not Found") or the failure's message otherwise.</summary>
        public readonly string error;

        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage response = http.GetAsync(global::Facebook.Address(url)).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.Message;
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>src reads it only on success, when the bytes are a PNG (the stand-in web server's images):
        /// a texture of the image's width and height.</summary>
        public Texture2D texture
        {
            get { return new Texture2D(BigEndian(16), BigEndian(20)); }
        }

        int BigEndian(int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}
