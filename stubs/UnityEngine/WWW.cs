// Stand-in for Unity's WWW and WWWForm doing real HTTP, and for Texture2D and Sprite. A texture's
// size is read from the downloaded PNG's own header.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_pClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task m_pTask;
        byte[] m_arrBytes = new byte[0];
        string m_sError = "";

        public string url { get; }

        public WWW(string url) : this(url, null) { }

        /// <summary>Started at once: a GET, or a form POST when postData is given.</summary>
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            m_pTask = Run(postData);
        }

        async Task Run(byte[] postData)
        {
            try
            {
                HttpResponseMessage r;
                if (postData == null)
                {
                    r = await s_pClient.GetAsync(url).ConfigureAwait(false);
                }
                else
                {
                    ByteArrayContent content = new ByteArrayContent(postData);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    r = await s_pClient.PostAsync(url, content).ConfigureAwait(false);
                }
                m_arrBytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!r.IsSuccessStatusCode) m_sError = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                m_sError = e.Message;
            }
        }

        public bool isDone { get { return m_pTask.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? m_sError : null; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(m_arrBytes) : ""; } }
        public byte[] bytes { get { return isDone ? m_arrBytes : new byte[0]; } }

        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                // Only a PNG's width and height are read from its header, and no pixels are
                // decoded; Unity also decodes JPG data, which gives the 8x8 texture here.
                bool bIsPng = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                // Unity gives an 8x8 question-mark texture for data it cannot read.
                Texture2D t = bIsPng ? new Texture2D(ReadInt(b, 16), ReadInt(b, 20)) : new Texture2D(8, 8);
                t.name = url.Substring(url.LastIndexOf('/') + 1);
                return t;
            }
        }

        static int ReadInt(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
    }

    public class WWWForm
    {
        readonly List<string> m_listFields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            m_listFields.Add(WebUtility.UrlEncode(fieldName) + "=" + WebUtility.UrlEncode(value));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_listFields)); } }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The rect, pivot and pixelsPerUnit arguments are ignored, while Unity uses them to
            // cut and place the sprite.
            return new Sprite { texture = texture, name = texture.name };
        }
    }
}
