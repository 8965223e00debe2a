// Stand-in for the Unity engine (not Unity itself): Resources (blank placeholder art and silent
// sounds shipped under the program's Resources folder), textures with a small PNG encoder, audio
// clips read from 16-bit PCM WAV files, an audio source that logs what it plays, the microphone
// (samples of the WAV named by the MICROPHONE_WAV setting) and the animator.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The file Resources/&lt;path&gt;.* beside the program: .png gives a Texture2D, .wav an AudioClip; none gives null.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            string file = name.Length == 0 || !Directory.Exists(dir) ? null : Directory.GetFiles(dir, name + ".*").FirstOrDefault();
            if (file == null) return null;
            byte[] bytes = File.ReadAllBytes(file);
            Object o = file.EndsWith(".wav") ? AudioClip.FromWav(bytes) : (Object)Texture2D.FromPng(bytes);
            o.name = name;
            return o;
        }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        /// <summary>The size is read from the PNG header; the pixels stay blank. Other data gives Unity's 8x8 placeholder.</summary>
        internal static Texture2D FromPng(byte[] b)
        {
            bool png = b != null && b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
            return png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20), TextureFormat.RGBA32, false) : new Texture2D(8, 8, TextureFormat.RGBA32, false);
        }

        /// <summary>The stand-in has no screen to read: the pixels stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        Color Get(int x, int y) { return pixels[y * width + x]; }

        public Color GetPixelBilinear(float u, float v)
        {
            float x = Math.Max(0, Math.Min(width - 1, u * width - 0.5f)), y = Math.Max(0, Math.Min(height - 1, v * height - 0.5f));
            int x0 = (int)x, y0 = (int)y, x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
            return Lerp(Lerp(Get(x0, y0), Get(x1, y0), x - x0), Lerp(Get(x0, y1), Get(x1, y1), x - x0), y - y0);
        }

        static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        /// <summary>An 8-bit RGBA PNG; row 0 is the bottom, as in Unity.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = Get(x, y);
                    foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)(Math.Max(0, Math.Min(1, f)) * 255 + 0.5f));
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            MemoryStream header = new MemoryStream();
            WriteBE(header, (uint)width);
            WriteBE(header, (uint)height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", Zlib(raw.ToArray()));
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] Zlib(byte[] data)
        {
            MemoryStream z = new MemoryStream();
            z.WriteByte(0x78);
            z.WriteByte(0x9C);
            using (DeflateStream d = new DeflateStream(z, CompressionMode.Compress, true)) d.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
            WriteBE(z, b << 16 | a);
            return z.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteBE(s, (uint)data.Length);
            s.Write(body, 0, body.Length);
            WriteBE(s, ~crc);
        }

        static void WriteBE(Stream s, uint v) { for (int i = 24; i >= 0; i -= 8) s.WriteByte((byte)(v >> i)); }
        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
    }

    public class AudioClip : Object
    {
        internal float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] values, int offsetSamples)
        {
            Array.Copy(values, 0, data, offsetSamples * channels, Math.Min(values.Length, data.Length - offsetSamples * channels));
            return true;
        }

        public bool GetData(float[] values, int offsetSamples)
        {
            Array.Copy(data, offsetSamples * channels, values, 0, Math.Min(values.Length, data.Length - offsetSamples * channels));
            return true;
        }

        /// <summary>A 16-bit PCM WAV file as a clip.</summary>
        internal static AudioClip FromWav(byte[] b)
        {
            int channels = 1, rate = 8000;
            for (int pos = 12; pos + 8 <= b.Length; )
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt ") { channels = BitConverter.ToInt16(b, pos + 10); rate = BitConverter.ToInt32(b, pos + 12); }
                if (id == "data")
                {
                    int n = Math.Min(size, b.Length - pos - 8) / 2;
                    AudioClip clip = Create("", n / channels, channels, rate, false);
                    for (int i = 0; i < n / channels * channels; i++) clip.data[i] = BitConverter.ToInt16(b, pos + 8 + 2 * i) / 32768f;
                    return clip;
                }
                pos += 8 + size + (size & 1);
            }
            return null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }

        public void Play() { if (clip != null) System.Console.WriteLine("[audio] play " + clip.name + " " + clip.length + "s"); }
        public void Stop() { if (clip != null) System.Console.WriteLine("[audio] stop " + clip.name); }
    }

    public class AudioListener : Behaviour { }

    public static class Microphone
    {
        public static string[] devices { get; } = { "Microphone" };

        /// <summary>A clip holding the samples of the WAV file named by the MICROPHONE_WAV setting; silence without one.</summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            AudioClip clip = AudioClip.Create(deviceName, lengthSec * frequency, 1, frequency, false);
            string wav = Environment.GetEnvironmentVariable("MICROPHONE_WAV");
            if (!string.IsNullOrEmpty(wav)) clip.SetData(AudioClip.FromWav(File.ReadAllBytes(wav)).data, 0);
            return clip;
        }

        public static void End(string deviceName) { }
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public void Play(string stateName) { state = stateName; System.Console.WriteLine("[anim] " + name + " " + stateName); }
    }
}
