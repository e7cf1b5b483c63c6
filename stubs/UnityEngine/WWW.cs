// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm. The request is made synchronously in the
// constructor with HttpClient (file:// URLs read the file), so isDone is true at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private byte[] m_bytes = new byte[0];

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            responseHeaders = new Dictionary<string, string>();
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                }
                else
                {
                    Send(url, postData, headers);
                }
            }
            catch (Exception e)
            {
                error = e is AggregateException ae && ae.InnerException != null ? ae.InnerException.Message : e.Message;
            }
            isDone = true;
        }

        private void Send(string url, byte[] post, Dictionary<string, string> headers)
        {
            var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (post != null)
            {
                req.Content = new ByteArrayContent(post);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
            {
                foreach (var h in headers)
                {
                    if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        req.Content.Headers.Remove(h.Key);
                        req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            using (HttpResponseMessage resp = s_client.Send(req))
            {
                using (var ms = new MemoryStream())
                {
                    resp.Content.ReadAsStream().CopyTo(ms);
                    m_bytes = ms.ToArray();
                }
                int code = (int)resp.StatusCode;
                responseHeaders["STATUS"] = "HTTP/" + resp.Version + " " + code + " " + resp.ReasonPhrase;
                foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                foreach (var h in resp.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                if (code >= 400) error = code + " " + resp.ReasonPhrase;
            }
        }

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public float progress { get { return isDone ? 1f : 0f; } }
        public Dictionary<string, string> responseHeaders { get; private set; }
        public byte[] bytes { get { return m_bytes; } }

        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        /// <summary>
        /// Empty here, since the request has already ended in the constructor; Unity's Dispose
        /// aborts a download still running.
        /// </summary>
        public void Dispose() { }
    }

    public class WWWForm
    {
        private readonly List<string> m_names = new List<string>();
        private readonly List<byte[]> m_values = new List<byte[]>();
        private readonly List<string> m_files = new List<string>();
        private readonly List<string> m_types = new List<string>();
        private readonly string m_boundary = "stub" + Guid.NewGuid().ToString("N");
        private bool m_multipart;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            Add(fieldName, e.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\"");
        }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_multipart = true;
            Add(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
        }

        private void Add(string name, byte[] value, string file, string type)
        {
            m_names.Add(name);
            m_values.Add(value);
            m_files.Add(file);
            m_types.Add(type);
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", m_multipart ? "multipart/form-data; boundary=\"" + m_boundary + "\"" : "application/x-www-form-urlencoded" }
                };
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                for (int i = 0; i < m_names.Count; i++)
                {
                    if (!m_multipart)
                    {
                        string pair = (i > 0 ? "&" : "") + Uri.EscapeDataString(m_names[i]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(m_values[i]));
                        byte[] b = Encoding.UTF8.GetBytes(pair);
                        ms.Write(b, 0, b.Length);
                        continue;
                    }
                    string head = "--" + m_boundary + "\r\nContent-Type: " + m_types[i] + "\r\nContent-disposition: form-data; name=\"" + m_names[i] + "\""
                        + (m_files[i] != null ? "; filename=\"" + m_files[i] + "\"" : "") + "\r\n\r\n";
                    byte[] hb = Encoding.UTF8.GetBytes(head);
                    ms.Write(hb, 0, hb.Length);
                    ms.Write(m_values[i], 0, m_values[i].Length);
                    ms.Write(new byte[] { 13, 10 }, 0, 2);
                }
                if (m_multipart)
                {
                    byte[] end = Encoding.UTF8.GetBytes("--" + m_boundary + "--\r\n");
                    ms.Write(end, 0, end.Length);
                }
                return ms.ToArray();
            }
        }
    }
}
