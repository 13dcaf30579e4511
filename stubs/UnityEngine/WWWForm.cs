// Stand-in for the Unity engine's WWWForm (not the engine): fields and files to post with WWW; sent
// as multipart/form-data once a file is added, else URL-encoded.
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, ByteArrayContent>> m_Files = new List<KeyValuePair<string, ByteArrayContent>>();
        readonly List<string> m_FileNames = new List<string>();

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            ByteArrayContent file = new ByteArrayContent(contents ?? new byte[0]);
            file.Headers.ContentType = new MediaTypeHeaderValue(string.IsNullOrEmpty(mimeType) ? "application/octet-stream" : mimeType);
            m_Files.Add(new KeyValuePair<string, ByteArrayContent>(fieldName, file));
            m_FileNames.Add(string.IsNullOrEmpty(fileName) ? fieldName + ".dat" : fileName);
        }

        internal HttpContent ToContent()
        {
            if (m_Files.Count == 0) return new FormUrlEncodedContent(m_Fields);
            MultipartFormDataContent multipart = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> f in m_Fields) multipart.Add(new StringContent(f.Value), f.Key);
            for (int i = 0; i < m_Files.Count; i++) multipart.Add(m_Files[i].Value, m_Files[i].Key, m_FileNames[i]);
            return multipart;
        }
    }
}
