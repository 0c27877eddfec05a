/*
 * Writes each text to a new file in LogPath named after the current time. In secure mode, which is
 * on by default, the text is first hex-XOR encoded with the default key. The encoder is created on
 * the first secure write and kept for later ones.
 */
namespace DalviVia.CE.App.Core
{
    using System;
    using System.IO;
    using DalviVia.CE.App.Core.Cryptography;

    internal class RawLogger : IRawLogger, IUnrecognizedRawLogger
    {
        public readonly string LogPath;
        private HexXor _encoder; 

        public bool IsSecureMode { get; set; }

        public RawLogger(string path)
        {
            LogPath = path;
            IsSecureMode = true;
        }

        /// <summary>
        /// The name follows yyMMdd-HHmmss.txt; if that file exists, "~" is appended until an unused
        /// name is found, for example "….txt~" and then "….txt~~".
        /// </summary>
        private string GetFileName(string folder)
        {
            DateTime time = DateTime.Now;
            string fileName = time.ToString("yyMMdd-HHmmss") + ".txt";
            fileName = Path.Combine(folder, fileName);

            while (File.Exists(fileName))
            {
                fileName += "~";
            }

            return fileName;
        }

        /// <summary>
        /// Disposing the writer flushes the text to the stream and closes it.
        /// </summary>
        private void Write(Stream stream, string text)
        {
            using (var writer = new StreamWriter(stream))
            {
                writer.Write(text);
            }
        }

        private string EncryptText(string text)
        {
            if (_encoder == null)
            {
                _encoder = new HexXor();
            }

            return _encoder.Encrypt(text);
        }

        /// <summary>
        /// Each call makes its own file, so two writes within the same second get different names
        /// through the "~" suffix.
        /// </summary>
        public void Write(string text)
        {
            string fileName = GetFileName(LogPath);

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            using (FileStream fs = File.Create(fileName))
            {
                if (IsSecureMode)
                {
                    Write(fs, EncryptText(text));
                }
                else
                {
                    Write(fs, text);
                }
            }
        }
    }
}
