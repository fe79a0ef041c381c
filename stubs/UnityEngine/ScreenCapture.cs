// Stand-in for the Unity engine (not available here): ScreenCapture. Nothing is drawn here, so the
// screenshot is a blank (black) PNG of the screen's size.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        // A relative file name is written under Application.persistentDataPath, as on a phone.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height));
        }

        private static byte[] BlankPng(int width, int height)
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

            // IHDR: size, 8 bits per sample, colour type 2 (RGB), default compression/filter/interlace.
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);

            // Each row: filter byte 0 and three zero bytes per pixel.
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++)
                    zlib.Write(row, 0, row.Length);
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            WriteInt(chunk, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, 8 + data.Length, (int)Crc32(chunk, 4, 4 + data.Length));
            stream.Write(chunk, 0, chunk.Length);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        // CRC-32 of the chunk type and data, as PNG requires.
        private static uint Crc32(byte[] buffer, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= buffer[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}
