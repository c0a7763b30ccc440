// Stand-in for Unity 4's coroutine types (YieldInstruction, WaitForSeconds, Coroutine) and WWW,
// which does its HTTP GET at once, synchronously, so it is done when constructed (the Facebook graph's
// picture addresses are fetched from the stand-in web server: see Facebook.Address).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running routine: resumes each frame after Update; yields null (next frame), WaitForSeconds, WWW (next
    /// frame), a nested IEnumerator (runs it first) or a Coroutine (waits for it). Stops with its object.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly int startFrame;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float resumeAt;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            startFrame = Time.frameCount;
            stack.Push(routine);
        }

        internal void Step()
        {
            if (done || Time.time < resumeAt || (waitFor != null && !waitFor.done))
            {
                return;
            }
            waitFor = null;
            try
            {
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    if (top.Current is WaitForSeconds wait)
                    {
                        resumeAt = Time.time + wait.seconds;
                    }
                    waitFor = top.Current as Coroutine;
                    return;
                }
            }
            catch
            {
                done = true;
                throw;
            }
            done = true;
        }
    }

    public sealed class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public readonly string url;
        public readonly byte[] bytes;
        /// <summary>null on success; the status ("404 Not Found") or the failure's message otherwise.</summary>
        public readonly string error;

        public WWW(string url)
        {
            this.url = url;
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

        public bool isDone
        {
            get { return true; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>The image's size when the bytes are a PNG or JPEG, else a blank 8 x 8 texture.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }
    }
}
