/*
 * Keeps a scan count as an encoded string value under the current user's product registry key.
 * ReadCount opens the key, decodes the stored value and returns it. A missing value is set to
 * MAX_SCAN_COUNTS, while an out-of-range value or any error gives 0. WriteCount clamps the count
 * and then stores it encoded. Encode and Decode apply the same cyclic XOR with the code array, so
 * any change to one must be mirrored in the other.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using DalviVia.CE.App.Data;

namespace DalviVia.CE.App.LicenseManager
{
    /// <summary>
    /// Кодирует и сохраняет данные о количестве распознаваний в реестре 
    /// </summary>
    class ScanCounterProvider
    {
        /// <summary>
        /// XOR key shared by Encode and Decode and repeated over the bytes; changing it stops
        /// earlier stored values from decoding to the same numbers.
        /// </summary>
        byte[] code = { 0x00, 0x00, 0x00 };
        const string KEY_NAME = "LicenseInfo";
        public const int MAX_SCAN_COUNTS = 100;

        RegistryKey OpenKey()
        {
            // Opened writable; if the product key is absent OpenSubKey returns null, and the
            // callers' use of it throws into their catch blocks.
            return Registry.CurrentUser.OpenSubKey(Data.Application.GetRegistryProductPath(), true);
        }

        /// <summary>
        /// оборачиват закодированную строку ключом
        /// </summary>
        /// <param name="value">количество распознаваний</param>
        /// <returns></returns>
        string Encode(int value)
        {
            // The count sits between two '$' separators, which Decode splits on, e.g. 42 gives
            // "987654321$42$123456789".
            string pre_code = "987654321$" + value.ToString() + "$123456789";
            byte[] bytes = ASCIIEncoding.ASCII.GetBytes(pre_code);

            int codeIndex = 0;
            StringBuilder text = new StringBuilder();

            for (int bIndex = 0; bIndex < bytes.Length; bIndex++)
            {
                // Wraps the index so byte i uses code[i % code.Length].
                if (codeIndex >= code.Length) codeIndex = 0;
                bytes[bIndex] = (byte)(
                    (byte)bytes[bIndex] ^ code[ codeIndex ]);
                // Each byte becomes two uppercase hex digits plus '-'; the trailing dash is
                // trimmed on return, giving "XX-XX-...".
                text.Append(bytes[bIndex].ToString("X2") + '-');
                codeIndex++;
            }
            return text.ToString().Trim( new char[] { '-' } );
        }

        /// <summary>
        /// декодирвоание из строки ключом
        /// </summary>
        /// <param name="text">закодированная строка из реестра</param>
        /// <returns>код пользовательских распознаваний</returns>
        int Decode(string text)
        {
            string[] strbytes = text.Split( '-' );
            byte[] bytes = new byte[strbytes.Length];

            // Must start at 0 and advance exactly as in Encode so each byte meets the same key
            // byte.
            int codeIndex = 0;
            for (int sbIndex = 0; sbIndex < bytes.Length; sbIndex++)
            {
                if (codeIndex >= code.Length) codeIndex = 0;
                // Throws on a non-hex piece; ReadCount catches this and returns 0.
                bytes[sbIndex] = byte.Parse(strbytes[sbIndex],
                    System.Globalization.NumberStyles.HexNumber);
                bytes[sbIndex] = (byte)((byte)bytes[sbIndex] ^ code[codeIndex]);
                codeIndex++;
            }
            strbytes = ASCIIEncoding.ASCII.GetString(
                bytes, 0, bytes.Length).Split('$');
            // Throws if there is no second '$' segment or it is not numeric.
            return int.Parse(strbytes[1]);
        }

        /// <summary>
        /// читает из реестра
        /// </summary>
        /// <returns>количество распознаваний</returns>
        public int ReadCount()
        {
            try
            {
                using (RegistryKey key = OpenKey())
                {
                    object clearText = key.GetValue(KEY_NAME);
                    // No stored value yet: store and return the maximum.
                    if (clearText == null)
                    {
                        WriteCount(MAX_SCAN_COUNTS);
                        return MAX_SCAN_COUNTS;
                    }
                    int value = Decode((string)clearText);
                    // A value that decodes but lies outside 0..MAX_SCAN_COUNTS is reset to 0 in
                    // the registry.
                    if (value < 0 || value > MAX_SCAN_COUNTS)
                    {
                        WriteCount(0);
                        return 0;
                    }
                    return value;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing key or malformed value, reads as 0.
                Log.Error("Scan count reading error", ex);
                return 0;
            }
        }

        /// <summary>
        /// записывает в реестр
        /// </summary>
        /// <param name="count">количество распознаваний</param>
        public void WriteCount(int count)
        {
            try
            {
                // Out-of-range input such as -1 or 101 becomes 0, not the nearest bound.
                if (count < 0 || count > MAX_SCAN_COUNTS) count = 0;
                using (RegistryKey key = OpenKey())
                {
                    key.SetValue( KEY_NAME, Encode(count));
                }
            }
            catch (Exception ex)
            {
                // Write failures are only logged; the caller is not told.
                Log.Error("Scan count writing error", ex);
            }
        }
    }
}
