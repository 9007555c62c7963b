// Stand-in for Unity's WWW: a real HTTP GET. A coroutine that yields it waits until the reply is in.
using System;
using System.Buffers.Binary;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Downloads a URL in the background. text is the reply as UTF-8 (empty if the request failed);
    /// LoadImageIntoTexture gives the texture the size of the downloaded PNG.
    /// </summary>
    public class WWW : IEngineWait
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> reply;

        public WWW(string url)
        {
            reply = client.GetByteArrayAsync(url);
        }

        public bool isDone => reply.IsCompleted;
        public bool keepWaiting => !isDone;
        byte[] bytes => reply.IsCompletedSuccessfully ? reply.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);

        public void LoadImageIntoTexture(Texture2D texture)
        {
            // PNG: 8-byte signature, IHDR chunk length and type, then width and height.
            texture.width = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16));
            texture.height = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20));
        }
    }
}
