/*
 * Checks a stored license key against this device and counts the remaining unregistered trial
 * days. A device fingerprint, HID, is hashed from the serial number and device ID captured in the
 * static constructor. From HID and an edition name, the entry assembly's license provider derives
 * a five-digit hex key. A license key splits at its first dash into a check part and a cipher
 * part. The first three cipher bytes, XORed with the derived key, give the highest licensed
 * version, and the check part must match a value computed from that key and the cipher. A key is
 * valid for the first provider edition where the check matches and the running version does not
 * exceed that maximum.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using DalviVia.CE.App.Data;
using DalviVia.CE.App.Core;

namespace DalviVia.CE.App.LicenseManager
{
    /// <summary>
    /// License handling
    /// </summary>
    public static class License
    {
        #region constants

        public const string OldGeneralEditionTag = "HUWQCP";

        #endregion

        #region private members

        static readonly string deviceID  = string.Empty;
        static readonly string deviceSN  = string.Empty;
        /// <summary>
        /// Serial number and device ID joined by a dash; set once and hashed to form HID.
        /// </summary>
        static readonly string sn        = string.Empty;

        /// <summary>
        /// Set from the entry assembly's AssemblyLicenseProviderAttribute, or null without it; the
        /// editions, key sequences and algorithm checks all come from this provider.
        /// </summary>
        private static readonly ILicenseProvider _provider = null;

        #endregion

        #region constructors

        static License()
        {
            sn = Device.SerialNumber + "-" + Device.ID;

            var provider = DalviVia.CE.Reflection.Assembly.GetEntryAssemblyAttribute<AssemblyLicenseProviderAttribute>();
            _provider = (provider != null) ? provider.LicenseProvider : null;
        }

        #endregion

        #region private properties

        /// <summary>
        /// Built on first access and reused afterwards.
        /// </summary>
        static ScanCounterProvider CounterProvider
        {
            get
            {
                if (null == counterProvider)
                {
                    counterProvider = new ScanCounterProvider();
                }

                return counterProvider;
            }
        }

        static ScanCounterProvider counterProvider = null;

        #endregion

        #region internal properties

        /// <summary>
        /// Each read and write goes straight through to the counter provider; nothing is cached
        /// here.
        /// </summary>
        internal static int ScanRemainder
        {
            get
            {
                return CounterProvider.ReadCount();
            }
            set
            {
                CounterProvider.WriteCount(value);
            }
        }

        #endregion

        #region public properties

        public static string LicenseID
        {
            get
            {
                return Settings.Instance.License;
            }
        }

       

        #endregion

        #region ID property

        /// <summary>
        /// Three dash-joined parts: the five-character HID, the settings tag in upper case, and
        /// ProductID in the form XXXX-XXXX.
        /// </summary>
        public static string ComputerID
        {
            get
            {
                return string.Format("{0}-{1}-{2}", HID, Settings.Instance.Tag.ToUpper(CultureInfo.InvariantCulture), ProductID);
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Check licence key
        /// </summary>
        /// <param name="licenseID"></param>
        /// <returns>true if good, false otherwise</returns>
        public static bool IsValid(string licenseID)
        {
            // Editions are tried in provider order, and the first one that validates ends the
            // search.
            foreach (string edition in _provider.ProductEditions)
            {
                if (IsValid(licenseID, edition))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsValid(string licenseID, string edition)
        {
            try
            {
                // A key with no dash yields null cipher text; a later step then throws, and the
                // catch reports false.
                string maxVersionCipherText = GetMaxVersionCipherText(licenseID);
                string maxVersionHKey = GetMaxVersionHKey(licenseID);
                string maxVersionKey = GetMaxVersionKey(edition);
                // Recomputes the check part from the derived key and cipher text; the comparison
                // below ignores case.
                string r = GetMaxVersionHKey(maxVersionKey, maxVersionCipherText, edition);

                bool e = r.Equals(maxVersionHKey, StringComparison.OrdinalIgnoreCase);

                byte[] MaxVersion = GetMaxVersion(maxVersionCipherText, maxVersionKey);
                // The running version must be dot-separated numbers from 0 to 255 with at least
                // three parts; otherwise parsing or the comparison throws and the key is rejected.
                string[] sVersions = ProductInfo.ProductVersion.Split(new char[] { '.' });
                var version = sVersions.Select(n => byte.Parse(n)).ToArray();

                bool bVersion = CompareVersions(MaxVersion, version);
                return (bVersion && e);
            }
            catch
            {
                return false;
            }
        }

        private static string GetMaxVersionHKey(string licenseID)
        {
            // Everything before the first dash, or the whole string when there is none.
            return licenseID.Split('-')[0];
        }

        /// <summary>
        /// check wether given version have expired comparing with max version
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static bool IsExpired(string version)
        {
            try
            {
                // Decodes with the stored license and its first validating edition. When no
                // edition validates, Edition is null and the result depends on the provider; any
                // exception counts as expired.
                byte[] MaxVersion = GetMaxVersion();
                string[] sVersions = version.Split(new char[] { '.' });
                var s = sVersions.Select(n => byte.Parse(n));
                var ss = s.ToArray();

                bool bVersion = CompareVersions(MaxVersion, ss);
                // Expired when the given version is above the licensed maximum. For example, a
                // maximum of 2.1.0 against 2.1.5 finds 0 < 5 at the third part and returns true.
                return (!bVersion);
            }
            catch
            {
                return true;
            }
        }

        public static string MaxVersion
        {
            get
            {
                try
                {
                    byte[] versions = GetMaxVersion();

                    // Joins the three decoded bytes with dots, falling back to 0.0.0 on any
                    // failure.
                    return string.Join(".", versions.Select(n => n.ToString()).ToArray());
                }
                catch
                {
                    return "0.0.0";
                }
            }
        }



        #endregion

        #region private methods

        private static string GetMaxVersionCipherText()
        {
            return GetMaxVersionCipherText(LicenseID);
        }

        private static string GetMaxVersionCipherText(string licenseID)
        {
            // Drops the check part and strips the remaining dashes, so AAAAA-BBBB-CCCC gives
            // BBBBCCCC; returns null with no dash.
            int index = licenseID.IndexOf('-');

            if (index < 0)
            {
                return null;
            }

            index++;
            return licenseID.Substring(index, licenseID.Length - index).Replace("-", string.Empty);
        }


        #endregion

        #region public methods

        /// <summary>
        /// Check wether software is registered
        /// It just check that license key saved is valid
        /// </summary>
        /// <returns></returns>
        public static bool IsRegistered()
        {
            Settings setting = Settings.Instance;

            // An empty stored license counts as unregistered without asking the provider.
            if (string.IsNullOrEmpty(setting.License))
            {
                return false;
            }

            return IsValid(setting.License);
        }

        /// <summary>
        /// Computer how many days left the software can work without register
        /// </summary>
        /// <returns></returns>
        internal static int HowManyDaysLeft()
        {
            Settings setting = Settings.Instance;
            // The trial runs 30 days from the first start: 12 elapsed days leave 18, 40 leave 0,
            // and a clock set before the start also leaves 0.
            TimeSpan sp = DateTime.Now - setting.FirstStartTime;
            int ret = 30 - sp.Days;

            if (sp.Days < 0) // clock rollback
            {
                return 0;
            }

            return (ret >= 0) ? ret : 0;
        }

        #endregion

        #region private properties

        /// <summary>
        /// HID property (hash of SN - Device ID)
        /// </summary>
        private static string HID
        {
            get
            {
                // First five hex characters of the SHA-1 of the serial and ID string; later steps
                // read each character as one hex digit.
                return ComputeHash(sn).Substring(0, 5);
            }
        }

        private static string ComputeHash(string data)
        {
            // ASCII encoding turns every non-ASCII character into '?', so such characters hash
            // alike.
            byte[] inputBytes = Encoding.ASCII.GetBytes(data);

            HashAlgorithm algorithm = new SHA1Managed();
            byte[] bytes = algorithm.ComputeHash(inputBytes);
            StringBuilder builder = new StringBuilder();

            for (int index = 0; index < bytes.Length; index++)
            {
                // Two upper-case hex digits per byte, which gives 40 characters for SHA-1.
                builder.Append(string.Format("{0:X2}", bytes[index]));
            }

            return builder.ToString();
        }

        /// <summary>
        /// ID property
        /// </summary>
        private static string ProductID
        {
            get
            {
                // XORs each version part with the matching HID digit. For example, parts 1 and 2
                // with digits A and 3 print 0B01. It needs four or five parts, or indexing throws.
                var bytes = GetVersion(HID, ProductInfo.ProductVersion);
                return string.Format("{0:X2}{1:X2}-{2:X2}{3:X2}",
                    bytes[0], bytes[1], bytes[2], bytes[3]);
            }
        }

        private static byte[] GetVersion(string hkey, string text)
        {
            string[] version = text.Split(new char[] { '.' });
            var bytesSet = version.Select(n => byte.Parse(n));
            var bytes = bytesSet.ToArray();

            // Each character is parsed as a single hex digit, so every value is from 0 to 15.
            var hkeyBytesAll = hkey.ToCharArray().Select(n => byte.Parse(n.ToString(), NumberStyles.HexNumber));
            var hkeyBytes = hkeyBytesAll.ToArray();

            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ hkeyBytes[i]);
            }

            return bytes;
        }

        private static string GetMaxVersionKey(string edition)
        {
            // Hashes HID again, lets the provider turn the 40 characters into an edition-specific
            // sequence, and keeps the first five.
            var charSequence = ComputeHash(HID);
            var take = EditionFunc(charSequence, edition).Take(0x05);

            StringBuilder builder = new StringBuilder();

            foreach (char c in take)
            {
                builder.Append(c);
            }

            return builder.ToString();
        }

        private static string GetMaxVersionHKey(string maxVersionKey, string maxVersion, string edition)
        {
            // When KeyXor is not supported for this edition, the check part must equal the derived
            // key itself.
            if(!_provider.IsAlgorithmSupported(LicenseAlgorithm.KeyXor, edition))
            {
                return maxVersionKey;
            }

            var maxVersionKeyBytesAll = maxVersionKey.ToCharArray().Select(n => byte.Parse(n.ToString(), NumberStyles.HexNumber));
            var maxVersionKeyBytes = maxVersionKeyBytesAll.ToArray();

            var mvb1 = maxVersion.ToCharArray().Where(c => c != '-').Select(n => byte.Parse(n.ToString(), NumberStyles.HexNumber));
            var mvb2 = mvb1.ToArray();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < maxVersionKeyBytes.Length; i++)
            {
                // Pairs key digit i with the i-th digit from the end of the cipher and writes
                // their XOR as one hex digit; for example, C with 5 gives 9. The cipher needs at
                // least five digits.
                sb.Append(string.Format("{0:X}", maxVersionKeyBytes[i] ^ mvb2[mvb2.Length - i - 1]));
            }

            return sb.ToString();
        }

        private static IEnumerable<char> EditionFunc(IEnumerable<char> chars, string edition)
        {
            return _provider.GenerateSequence(chars, edition);
        }

        /// <summary>
        /// Check edition of this licenseID
        /// If edition supported it returns edition
        /// else return null
        /// </summary>
        internal static string Edition
        {
            get
            {
                // This local shadows the property name and holds the stored license.
                string LicenseID = License.LicenseID;

                // Returns the first edition whose validation passes for the stored key, or null
                // when none does.
                foreach(string edition in _provider.ProductEditions)
                {
                    if(IsValid(LicenseID, edition))
                    {
                        return edition;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Retrieve max version from user licensed key
        /// </summary>
        /// <returns></returns>
        private static byte[] GetMaxVersion()
        {
            string text = GetMaxVersionCipherText();
            return GetMaxVersion(text, GetMaxVersionKey(Edition));
        }


        private static byte[] GetMaxVersion(string text, string key)
        {
            // The first six cipher characters are read as three hex bytes; shorter text throws.
            byte[] b = new byte[3]
            {
                byte.Parse(text.Substring(0, 2), NumberStyles.HexNumber),
                byte.Parse(text.Substring(2, 2), NumberStyles.HexNumber),
                byte.Parse(text.Substring(4, 2), NumberStyles.HexNumber)
            };

            var n1 = key.ToCharArray().Select(n => byte.Parse(n.ToString(), NumberStyles.HexNumber));
            var n2 = n1.ToArray();

            for (int i = 0; i < b.Length; i++)
            {
                // Each byte is XORed with one key digit from 0 to 15, so only its low four bits
                // can change; for example, 0x1A with 3 gives 0x19.
                b[i] = (byte)(b[i] ^ n2[i]);
            }

            return b;
        }

        private static bool CompareVersions(byte[] version1, byte[] version2)
        {
            // Walks version1's length, so version2 needs at least that many elements. The result
            // is true when version1 is greater than or equal to version2; for example, 2.0.0
            // against 1.9.9 is decided true at the first element.
            for (int index = 0; index < version1.Length; index++)
            {
                if (version1[index] > version2[index])
                {
                    return true;
                }

                if (version1[index] < version2[index])
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
