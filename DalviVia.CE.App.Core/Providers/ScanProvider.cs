/*
 * Reads raw text from the scanner, turns it into a Card, and keeps the last 50 scans for browsing
 * while counting scans and age results. When the parser finds no identity data, Read treats the
 * text as a short ID, normalizes it and looks it up among group members. Navigation combines a
 * current scan with a hidden state. When hiding is enabled in settings, stepping past the newest
 * scan or calling HideScan hides the current scan until the next Read or a MovePrev.
 */
namespace DalviVia.CE.App.Core.Providers
{
    using System;
    using System.Collections.Generic;
    using DalviVia.CE.App.Data;
    using DalviVia.CE.Scanner;
    using System.Linq;

    internal sealed class ScanProvider : IScanProvider
    {
        private const string parserID = "24EF4CCF3115";
        private readonly IScanner scanner;
        private readonly Statistics statistics;
        /// <summary>
        /// The current scan: null before the first Read and after Reset or Close. Only Read and
        /// navigation assign it, so while it is set it is always an entry of scans.
        /// </summary>
        private CardScan scan;
        private readonly List<CardScan> scans;

        public ScanProvider(IScanner scanner)
        {
            this.HideScanInfo = false;
            this.scanner = scanner;
            this.statistics = new Statistics();
            this.scans = new List<CardScan>();
        }

        public Settings Settings
        {
            get { return Settings.Instance; }
        }

        /// <summary>
        /// True only when the setting allows hiding and the stored flag is set, so turning the
        /// setting off reveals the scan without clearing the flag.
        /// </summary>
        private bool HideScanInfo
        {
            get { return Settings.Instance.HideScansEnabled && this.hideScanInfo; }
            set { this.hideScanInfo = value; }
        }
        bool hideScanInfo;
        const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// Compares the age with the configured minimum; an unknown birth date gives -1, which
        /// fails for any ValidAge of 0 or more.
        /// </summary>
        private bool IsAgeOK(int age)
        {
            return age >= this.Settings.ValidAge;
        }

        private bool IsAgeOK(ICard card, DateTime refTime)
        {
            int age = GetAge(card, refTime);
            return IsAgeOK(age);
        }

        /// <summary>
        /// Whole completed years at refTime, or -1 when the card or its birth date is missing.
        /// </summary>
        private int GetAge(ICard card, DateTime refTime)
        {
            if (card == null || card.BirthDate == null)
            {
                return -1;
            }

            DateTime birthDate = card.BirthDate.Value;
            int age = refTime.Year - birthDate.Year;
            if (birthDate.AddYears(age) > refTime)
            {
                age = age - 1;
            }

            return age;
        }

        public bool IsVirtualMode
        {
            get { return this.scanner.IsVirtual; }
        }

        public bool Read()
        {
            try
            {
                // With no pending bytes, Read returns false and changes no state.
                if (this.scanner.BytesToRead <= 0)
                {
                    return false;
                }

                // The total is counted before parsing, so a scan that fails later still counts.
                statistics.TotalCounts++;
                var text = this.scanner.ReadExisting();
                var parsed = AG.CommonParser.Parse(text);
                var presenter = parsed.GetIdentityCardPresenter();
                Card card = null;
                // The parser found no identity data, so the trimmed text is treated as a short
                // code.
                if (presenter == null)
                {
                    var shortId = text.Trim();
                    // A 17-character code keeps the 8 characters that start at index 5.
                    if (shortId.Length == 17)
                        shortId = shortId.Substring(5, 8);
                    else if (shortId.Length == 16){
                        // For 16 characters, the two digits at index 7 select a letter (01 = A
                        // through 26 = Z), which replaces the first nine characters. e.g. "03"
                        // followed by "1234567" gives "C1234567". Any other length, or digits
                        // outside 1 to 26, leaves the code unchanged.
                        int offset = -1;
                        try
                        {
                           offset = int.Parse(shortId.Substring(7,2),System.Globalization.NumberStyles.Integer );
                        }
                        catch { }
                        if (offset > 0 && offset <= 26)
                        {
                            shortId = Alphabet[offset-1] + shortId.Substring(9, 7);
                        }
                    }
                    // The normalized code replaces the raw text that is stored with the scan.
                    text = shortId;
                    // The first member row with this DLID supplies the card's ID and full name;
                    // when there is none, the card carries only the code.
                    var members = Database.MembersAdapter.GetDataByDLID(shortId);
                    if (members.Count<1)
                    {
                        card = new Card(shortId, "");
                    }
                    else
                    {
                        card = new Card(members[0].DLID, members[0].FullName);
                    }
                    
                }
                else
                {
                    card = new Card(presenter);
                }
                // The timestamp taken here, after parsing, is the reference time for the age check
                // below.
                scan = new CardScan(card, DateTime.Now, text);
                // The oldest scan is dropped once 50 are held, so the list never grows past 50.
                if (scans.Count >= 50)
                {
                    this.scans.RemoveAt(0);
                }

                this.scans.Add(scan);                
                // Age results are counted only for valid scans and only when age checking is
                // enabled.
                if (scan.IsValid && this.Settings.CanVerifyAge)
                {
                    if (IsAgeOK(scan.Card, scan.TimeStamp))
                    {
                        statistics.OKAgeCounts++;
                    }
                    else
                    {
                        statistics.FailAgeCounts++;
                    }
                }

                // Each new scan is shown, which ends any hidden state.
                this.HideScanInfo = false;
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is wrapped, including parser or database errors; counters already
                // incremented keep their values.
                throw new ScanProviderException("Read operation failed", ex);
            }
        }

        /// <summary>
        /// True when there is no scan; otherwise true only when the current scan is visible and is
        /// the oldest one held.
        /// </summary>
        public bool IsFirst
        {
            get
            {
                if (this.scan == null)
                {
                    return true;
                }

                return !HideScanInfo && scans.IndexOf(this.scan) == 0;
            }
        }

        /// <summary>
        /// With hiding disabled, true when the current scan is the newest. With hiding enabled,
        /// true only in the hidden state, since MoveNext can still hide the newest visible scan.
        /// </summary>
        public bool IsLast
        {
            get
            {
                if (scan == null)
                    return true;
                var max = scans.Count - 1;
                if (!Settings.HideScansEnabled)
                    return scans.IndexOf(this.scan) == max;
                else
                    return HideScanInfo;
            }
        }

        public void HideScan()
        {
            HideScanInfo = true;           
        }

        /// <summary>
        /// Null while hidden, even though the current scan is kept for MovePrev.
        /// </summary>
        public IScan Current
        {
            get { return HideScanInfo ? null : this.scan; }
        }

        public bool MovePrev()
        {
            if (this.scan == null)
            {
                return false;
            }

            // From the hidden state the index is taken as Count, so MovePrev shows the newest
            // scan, which need not be the scan that was hidden; e.g. with 3 scans it shows
            // scans[2].
            var index = HideScanInfo ? this.scans.Count : this.scans.IndexOf(this.scan);
            if (index > 0)
            {
                this.scan = this.scans[index - 1];
                HideScanInfo = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stepping past the last scan enters the hidden state rather than failing, when hiding is
        /// enabled; otherwise, and on a second call, it returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (this.scan == null)
            {
                return false;
            }

            if (HideScanInfo)
            {
                return false;
            }

            int index = this.scans.IndexOf(this.scan);
            int max = this.scans.Count - 1;

            // At the newest scan the hidden flag is set and its effective value is returned: true
            // when hiding is enabled, false otherwise, in which case the scan stays visible.
            if (index == max)
            {
                HideScanInfo = true;
                return HideScanInfo;
            }            

            if (index > max)
            {
                return false;
            }

            HideScanInfo = false;
            this.scan = this.scans[index + 1];

            return true;
        }

        /// <summary>
        /// Clears the scan history but keeps the statistics and the stored hidden flag.
        /// </summary>
        public void Reset()
        {
            this.scans.Clear();
            this.scan = null;
        }

        public IStatistics Statistics
        {
            get { return this.statistics; }
        }

        /// <summary>
        /// The scanner is closed first; if that throws, the scans are left in place and the error
        /// is wrapped.
        /// </summary>
        public void Close()
        {
            try
            {
                this.scanner.Close();
                this.scan = null;
                this.scans.Clear();
            }
            catch (Exception ex)
            {
                throw new ScanProviderException("Cannot free resources", ex);
            }
        }
    }
}
