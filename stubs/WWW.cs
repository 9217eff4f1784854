// Stand-in for Unity's WWW and for the game's web server behind it: a URL is read from the file at
// its path (scheme and host left aside) under the folder WWW_ROOT names, by default the www folder
// copied beside the program from stubs/www. A missing file fails as a lost connection would.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly byte[] bytes;
        readonly string fileName;
        public readonly string error;
        public readonly string text = string.Empty;

        public WWW(string url)
        {
            string root = Environment.GetEnvironmentVariable("WWW_ROOT") ?? Path.Combine(AppContext.BaseDirectory, "www");
            string file = Path.Combine(root, new Uri(url).AbsolutePath.TrimStart('/'));
            fileName = Path.GetFileName(file);
            if (File.Exists(file))
            {
                bytes = File.ReadAllBytes(file);
                text = Encoding.UTF8.GetString(bytes);
            }
            else error = "Cannot connect to destination host";
        }

        public override bool keepWaiting { get { return false; } }

        /// <summary>The picture's size is read from its PNG header.</summary>
        public Texture2D texture
        {
            get
            {
                bool png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return new Texture2D(png ? BigEndian(16) : 0, png ? BigEndian(20) : 0) { name = fileName };
            }
        }

        int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }
    }
}
