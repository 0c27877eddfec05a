// Stand-in for the AG ID-card parser, a third-party licence parser that cannot be had here.
// Written from its callers and the AAMVA magnetic-stripe layout only: it reads tracks 1-3 of
// the text that the program's scanner gives and makes an IdentityCardPresenter of them; text
// without tracks 1 and 2 is no ID card and gives no presenter. Anything before the first track
// is skipped.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace AG
{
    public static class CommonParser
    {
        // %, state (2), city up to ^, LAST$FIRST$MIDDLE up to ^, address up to ^, ?
        private static readonly Regex Track1 = new Regex(@"%(?<state>[A-Z]{2})(?<city>[^\^?]{0,13})\^?(?<name>[^\^?]*)\^(?<address>[^\^?]*)\^?\?");
        // ;, issuer number (6), licence number up to =, expiry YYMM, birth date YYYYMMDD, =?
        private static readonly Regex Track2 = new Regex(@";(?<iin>\d{6})(?<number>[0-9A-Z]{1,13})=(?<expiry>\d{4})(?<birth>\d{8})[^=?]*=?\?");
        // %, version, security, postal code (11), class (2), restrictions (10), endorsements (4), sex (1)
        private static readonly Regex Track3 = new Regex(@"%(?<version>.)(?<security>.)(?<postal>.{11})(?<class>.{2})(?<restrictions>.{10})(?<endorsements>.{4})(?<sex>.)[^?]*\?");

        private static readonly string[] CanadianJurisdictions = { "AB", "BC", "MB", "NB", "NL", "NS", "NT", "NU", "ON", "PE", "QC", "SK", "YT" };

        public static ParseResult Parse(string text)
        {
            var track1 = Track1.Match(text ?? string.Empty);
            var track2 = track1.Success ? Track2.Match(text, track1.Index + track1.Length) : Match.Empty;
            if (!track2.Success)
            {
                return new ParseResult(null);
            }

            var track3 = Track3.Match(text, track2.Index + track2.Length);
            var names = track1.Groups["name"].Value.Split('$');
            var address = track1.Groups["address"].Value.Split('$');
            var state = track1.Groups["state"].Value;

            var card = new IdentityCardPresenter
            {
                JurisdictionCode = state,
                Country = Array.IndexOf(CanadianJurisdictions, state) >= 0 ? "CAN" : "USA",
                City = track1.Groups["city"].Value.Trim(),
                LastName = names[0].Trim(),
                FirstName = names.Length > 1 ? names[1].Trim() : string.Empty,
                MiddleName = names.Length > 2 ? names[2].Trim() : string.Empty,
                Address1 = address[0].Trim(),
                Address2 = address.Length > 1 ? address[1].Trim() : string.Empty,
                LicenseNumber = track2.Groups["number"].Value,
                ExpirationDate = ExpiryDate(track2.Groups["expiry"].Value),
                Birthdate = Date(track2.Groups["birth"].Value),
                PostalCode = track3.Success ? track3.Groups["postal"].Value.Trim() : string.Empty,
                Gender = track3.Success ? track3.Groups["sex"].Value.Trim() : string.Empty,
            };
            return new ParseResult(card);
        }

        /// <summary>
        /// YYMM: the last day of that month; a month out of 1-12 gives no date.
        /// </summary>
        private static DateTime? ExpiryDate(string yymm)
        {
            int month = int.Parse(yymm.Substring(2, 2));
            if (month < 1 || month > 12)
            {
                return null;
            }
            int year = CultureInfo.InvariantCulture.Calendar.ToFourDigitYear(int.Parse(yymm.Substring(0, 2)));
            return new DateTime(year, month, DateTime.DaysInMonth(year, month));
        }

        private static DateTime? Date(string yyyymmdd)
        {
            DateTime date;
            return DateTime.TryParseExact(yyyymmdd, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : (DateTime?)null;
        }
    }

    public sealed class ParseResult
    {
        private readonly IdentityCardPresenter _card;

        internal ParseResult(IdentityCardPresenter card)
        {
            _card = card;
        }

        public IdentityCardPresenter GetIdentityCardPresenter()
        {
            return _card;
        }
    }

    public sealed class IdentityCardPresenter
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string JurisdictionCode { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string LicenseNumber { get; set; }
        public DateTime? Birthdate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public string Gender { get; set; }
    }
}
