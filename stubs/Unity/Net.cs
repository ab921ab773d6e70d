// Stand-in for UnityEngine (Unity engine): WWW, the engine's HTTP request, done by HttpClient in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // `yield return www` waits until isDone. error is null on a 2xx answer, "<code> <reason>" on another status,
    // the exception's message when no answer came.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();

        volatile bool done;
        string m_Error;
        byte[] m_Bytes = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            Send(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new ByteArrayContent(postData ?? new byte[0]);
            if (headers != null)
            {
                foreach (var pair in headers)
                {
                    if (pair.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        request.Content.Headers.Remove(pair.Key);
                        request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
                    }
                    else
                        request.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
                }
            }
            Send(request);
        }

        void Send(HttpRequestMessage request)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(request))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    m_Error = e.Message;
                }
                finally
                {
                    request.Dispose();
                    done = true;
                }
            });
        }

        public string url { get; private set; }

        public bool isDone { get { return done; } }

        /// <summary>
        /// Jumps straight from 0 to 1 when the answer has arrived, whereas Unity's WWW reports
        /// partial download progress in between.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }

        public string error { get { return done ? m_Error : null; } }

        public byte[] bytes { get { return done ? m_Bytes : new byte[0]; } }

        public string text { get { return done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

        public override bool keepWaiting { get { return !done; } }
    }
}
