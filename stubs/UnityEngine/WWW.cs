// Stand-in for the Unity engine (not available here): WWW, a download by URL. There is no network
// here: a file:// URL is read from the local file, an http(s) URL from the file of the server-data
// folder (EngineHost.ServerDataPath) named as its last path part; anything else ends with an error and no data.
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
    public class WWW : IEnumerator, IDisposable
    {
        public string url { get; private set; }
        public string error { get; private set; }

        private byte[] data = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path))
                    data = File.ReadAllBytes(path);
                else
                    error = "Couldn't open file " + path;
            }
            else
            {
                string path = url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? EngineHost.ServerFile(url) : null;
                if (path != null && File.Exists(path))
                    data = File.ReadAllBytes(path);
                else
                    error = "Cannot resolve destination host";
            }
        }

        // A new texture each time, sized from the PNG or JPEG data; data that is no such image
        // gives the engine's 8x8 stand-in texture.
        public Texture2D texture
        {
            get
            {
                int width, height;
                if (!ImageSize(data, out width, out height))
                {
                    width = 8;
                    height = 8;
                }
                return new Texture2D(width, height);
            }
        }

        private static bool ImageSize(byte[] bytes, out int width, out int height)
        {
            width = height = 0;
            if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
                return true;
            }
            if (bytes.Length >= 4 && bytes[0] == 0xFF && bytes[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < bytes.Length && bytes[i] == 0xFF)
                {
                    byte marker = bytes[i + 1];
                    // Start-of-frame segments hold the size; C4, C8 and CC are other segments.
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (bytes[i + 5] << 8) | bytes[i + 6];
                        width = (bytes[i + 7] << 8) | bytes[i + 8];
                        return true;
                    }
                    i += 2 + ((bytes[i + 2] << 8) | bytes[i + 3]);
                }
            }
            return false;
        }

        // Done at once (a coroutine that yields it goes on without waiting).
        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }

        public void Dispose()
        {
            data = new byte[0];
        }
    }
}
