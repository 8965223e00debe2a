// Stand-in for Unity's WWW (not Unity itself): a real HTTP GET, or a form POST, on a background
// thread (Mono's default proxy honours the http_proxy setting); `yield return www` waits for it.
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly NameValueCollection fields = new NameValueCollection();
        public void AddField(string fieldName, string value) { fields.Add(fieldName, value); }
    }

    public class WWW : CustomYieldInstruction
    {
        volatile bool done;
        byte[] data;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            new Thread(() =>
            {
                try
                {
                    using (WebClient web = new WebClient()) data = form == null ? web.DownloadData(url) : web.UploadValues(url, form.fields);
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            }) { IsBackground = true }.Start();
        }

        public override bool keepWaiting { get { return !done; } }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1 : 0; } }
        public string error { get; private set; }
        public string text { get { return done && data != null ? Encoding.UTF8.GetString(data) : ""; } }
        public Texture2D texture { get { return Texture2D.FromPng(done ? data : null); } }
    }
}
