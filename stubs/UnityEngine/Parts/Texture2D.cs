// Stand-in for Unity's Texture2D: keeps the image file it was given (no pixels are decoded) and writes a PNG back.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Holds a loaded PNG's bytes and header size instead of decoding pixels; EncodeToPNG returns
    /// those bytes, or builds an all-zero RGBA PNG, where Unity encodes the current pixels.
    /// </summary>
    public class Texture2D : Texture
    {
        int width, height;
        byte[] png;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes a PNG (its size is read from the header) or a JPEG file; anything else is refused.</summary>
        public bool LoadImage(byte[] data)
        {
            if (IsPng(data))
            {
                width = ReadInt(data, 16);
                height = ReadInt(data, 20);
                png = data;
                return true;
            }
            // A JPEG is accepted but leaves width and height as constructed, unlike Unity, which
            // resizes the texture to the image.
            if (data != null && data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF)
            {
                png = null;
                return true;
            }
            return false;
        }

        /// <summary>The PNG it was given, else a blank (transparent) PNG of its size.</summary>
        public byte[] EncodeToPNG() { return png ?? BlankPng(width, height); }

        static bool IsPng(byte[] d)
        {
            return d != null && d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G';
        }

        static int ReadInt(byte[] d, int at) { return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3]; }

        static byte[] BlankPng(int w, int h)
        {
            w = Math.Max(w, 1); h = Math.Max(h, 1);
            var rows = new byte[(w * 4 + 1) * h];
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) z.Write(rows, 0, rows.Length);

            var header = new byte[13];
            WriteInt(header, 0, w); WriteInt(header, 4, h);
            header[8] = 8; header[9] = 6; // 8 bits a channel, RGBA

            var file = new MemoryStream();
            file.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            WriteChunk(file, "IHDR", header);
            WriteChunk(file, "IDAT", pixels.ToArray());
            WriteChunk(file, "IEND", new byte[0]);
            return file.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; WriteInt(len, 0, data.Length);
            var body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            var crc = new byte[4]; WriteInt(crc, 0, (int)Crc32(body));
            s.Write(len, 0, 4); s.Write(body, 0, body.Length); s.Write(crc, 0, 4);
        }

        static void WriteInt(byte[] d, int at, int v) { d[at] = (byte)(v >> 24); d[at + 1] = (byte)(v >> 16); d[at + 2] = (byte)(v >> 8); d[at + 3] = (byte)v; }

        static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }
}
