// Stand-in for BestHTTP (a paid Unity plug-in, not served): what the game's files call of it.
using System.Text;
using UnityEngine;

namespace BestHTTP
{
    public sealed class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }

        public bool IsSuccess
        {
            get { return StatusCode >= 200 && StatusCode < 300; }
        }

        public string DataAsText
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
        }

        /// <summary>
        /// A texture loaded from the image data.
        /// </summary>
        public Texture2D DataAsTexture2D
        {
            get
            {
                if (Data == null)
                    return null;
                var texture = new Texture2D(0, 0);
                texture.LoadImage(Data);
                return texture;
            }
        }
    }
}
