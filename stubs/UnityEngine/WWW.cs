// Stand-in for the Unity engine's WWW: fetches a file: address from disk, or an http:/https: one with HttpClient, on a
// background task. A coroutine that yields it goes on when the fetch has ended (it is an IEnumerator, as Unity's
// CustomYieldInstruction is).
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IEnumerator
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        byte[] data;
        string failure;
        Texture2D tex;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    var uri = new Uri(url);
                    if (uri.IsFile)
                    {
                        data = File.ReadAllBytes(uri.LocalPath);
                    }
                    else
                    {
                        HttpResponseMessage response = await client.GetAsync(uri);
                        if (response.IsSuccessStatusCode)
                        {
                            data = await response.Content.ReadAsByteArrayAsync();
                        }
                        else
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                done = true;
            });
        }

        // null on success.
        public string error
        {
            get { return done ? failure : null; }
        }

        public byte[] bytes
        {
            get { return done && data != null ? data : new byte[0]; }
        }

        public Texture2D texture
        {
            get
            {
                if (tex == null || !done)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        object IEnumerator.Current
        {
            get { return null; }
        }

        bool IEnumerator.MoveNext()
        {
            return !done;
        }

        void IEnumerator.Reset()
        {
        }
    }
}
