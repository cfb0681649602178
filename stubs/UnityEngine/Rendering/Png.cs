// Stand-in for the Unity engine: writes the pixels of a texture as an RGBA PNG file.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    static class Png
    {
        static readonly uint[] crcTable = MakeCrcTable();

        public static byte[] Encode(int width, int height, Color32[] pixels)
        {
            var output = new MemoryStream();
            output.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(output, "IHDR", header);
            WriteChunk(output, "IDAT", Compress(width, height, pixels));
            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        // Texture rows run bottom to top; PNG rows run top to bottom, each after a filter byte (0: none).
        static byte[] Compress(int width, int height, Color32[] pixels)
        {
            var raw = new byte[height * (width * 4 + 1)];
            int n = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[n++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw[n++] = c.r;
                    raw[n++] = c.g;
                    raw[n++] = c.b;
                    raw[n++] = c.a;
                }
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true)) zlib.Write(raw, 0, raw.Length);
            return compressed.ToArray();
        }

        static void WriteChunk(Stream output, string type, byte[] data)
        {
            var buffer = new byte[data.Length + 12];
            WriteBigEndian(buffer, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buffer, 4);
            Array.Copy(data, 0, buffer, 8, data.Length);
            WriteBigEndian(buffer, data.Length + 8, Crc(buffer, 4, data.Length + 4));
            output.Write(buffer, 0, buffer.Length);
        }

        static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static uint Crc(byte[] buffer, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++) crc = crcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFF;
        }

        static uint[] MakeCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }
    }
}
