/*
 * Encodes text by XOR-ing its ASCII bytes with a repeating key and writing each result byte as two
 * uppercase hex digits, so the output is twice as long as the input.
 */
namespace DalviVia.CE.App.Core.Cryptography
{
    using System;
    using System.Text;

    public sealed class HexXor
    {
        private const string VeriAgeProductName = "VeriAge Wizz Mobile";
        private const string Key = VeriAgeProductName + "<key-salt>";

        /// <summary>
        /// The default key's bytes are computed on the first call to the default-key Encrypt and
        /// then reused.
        /// </summary>
        private byte[] _keyData;

        public string Encrypt(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (_keyData == null)
            {
                _keyData = ToKeyData(Key);
            }

            return Encrypt(text, _keyData);
        }

        public string Encrypt(string text, string key)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (String.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            byte[] keyData = ToKeyData(key);

            return Encrypt(text, keyData);
        }

        /// <summary>
        /// Shared by both public overloads; the text's byte array is changed in place as it is
        /// encoded.
        /// </summary>
        private string Encrypt(string text, byte[] keyData)
        {
            byte[] buf = ToBytes(text);
            int keyIndex = 0;
            var sb = new StringBuilder();

            for (int i = 0; i < buf.Length; i++)
            {
                // The key repeats: with a 3-byte key, text byte 3 uses key byte 0 again.
                if (keyIndex >= keyData.Length)
                {
                    keyIndex = 0;
                }

                // For example, 0x41 XOR 0x03 gives 0x42, which is written as "42".
                buf[i] = (byte)(buf[i] ^ keyData[keyIndex]);

                sb.AppendFormat(buf[i].ToString("X2"));

                keyIndex++;
            }

            return sb.ToString();
        }

        private byte[] ToKeyData(string key)
        {
            return ToBytes(key);
        }

        private byte[] ToBytes(string str)
        {
            // Both the text and the key go through this ASCII conversion, one byte per character.
            return Encoding.ASCII.GetBytes(str);
        }
    }
}
