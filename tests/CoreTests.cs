/*
 * Tests how the scan provider turns scanner text into cards: parsing the sample track text,
 * reducing unknown text to a short ID and looking it up among group members, browsing its history
 * and hidden state, counting ages, and masking cards. Further tests cover card formatting and age,
 * and the alert and card repositories. They share Settings.Instance and the data folder set up by
 * DataFolder, so each test restores the settings it changes, and the "Data" collection keeps these
 * tests from running in parallel with the database tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Core.Alerts;
using DalviVia.CE.App.Core.Cryptography;
using DalviVia.CE.App.Core.Providers;
using DalviVia.CE.App.Data;
using DalviVia.CE.Scanner;
using Xunit;
using Factory = DalviVia.CE.App.Core.Factory;

namespace Tests
{
    /// <summary>
    /// A scanner that hands out the texts it is given, one a read.
    /// </summary>
    public sealed class QueueScanner : IScanner
    {
        /// <summary>
        /// BytesToRead is the length of the next text, or 0 once the queue is empty, which is how
        /// the provider sees that there is nothing more to read.
        /// </summary>
        public readonly Queue<string> Texts = new Queue<string>();
        public bool IsVirtual { get { return false; } }
        public int BytesToRead { get { return Texts.Count == 0 ? 0 : Texts.Peek().Length; } }
        public string ReadExisting() { return Texts.Dequeue(); }
        public void Close() { }
    }

    [Collection("Data")]
    public class ScanProviderTests
    {
        /// <summary>
        /// Card text used by the browsing, age and masking tests; each Read of one copy adds one
        /// scan.
        /// </summary>
        private const string Sample = "3101001524$J119K0B2989J07KW74B]M%KSTOPEKA^SAMPLE$LEARNERS$PERMIT^123 SOME ST.^?;636022000003134=070419750908=?%" +
                                      "1012345      B  J            M601190UNKPNK            ?";

        public ScanProviderTests()
        {
            // Reading DataFolder.Path runs its static start-up before the first test, so settings
            // and databases exist.
            Assert.NotNull(DataFolder.Path);
            // Settings is a shared singleton that other tests change, so these two values are
            // reset for each test.
            Settings.Instance.HideScansEnabled = false;
            Settings.Instance.CanVerifyAge = true;
        }

        [Fact]
        public void VirtualScannerGivesTheSampleCard()
        {
            var provider = Factory.CreateScanProvider();
            Assert.True(provider.IsVirtualMode);
            Assert.True(provider.Read());

            var scan = provider.Current;
            Assert.True(scan.IsValid);
            var card = scan.Card;
            Assert.Equal("LEARNERS", card.FirstName);
            Assert.Equal("PERMIT", card.MiddleName);
            Assert.Equal("SAMPLE", card.LastName);
            Assert.Equal("000003134", card.ID);
            Assert.Equal("KS", card.JurisdictionCode);
            Assert.Equal("TOPEKA", card.City);
            Assert.Equal("12345", card.PostalCode);
            Assert.Equal("123 SOME ST.", card.Address1);
            Assert.Equal("M", card.Gender);
            Assert.Equal(new DateTime(1975, 9, 8), card.BirthDate);
            Assert.Equal(new DateTime(2007, 4, 30), card.ExpirationDate);
            // A single read counts once in the total and once as an acceptable age, since age
            // checking is on.
            Assert.Equal(1, provider.Statistics.TotalCounts);
            Assert.Equal(1, provider.Statistics.OKAgeCounts);
        }

        [Fact]
        public void UnrecognisedTextIsReducedToAShortIdAndLookedUpAmongMembers()
        {
            var groups = Factory.CreateGroupRepository();
            // The member ID C7654321 is what the second queued text reduces to, so that read is
            // found among the members.
            groups.CreateMember("Short Member", "C7654321", "");
            var scanner = new QueueScanner();
            // Surrounding spaces and the extra characters are dropped, leaving "A1234567"; with no
            // matching member the first name stays empty.
            scanner.Texts.Enqueue("  XXXXXA1234567YYYY ");
            // As the asserts show, the two digits after the first seven pick a letter (03 gives C,
            // 26 gives Z) that is put before the last seven digits; 99 picks none, so the whole
            // text stays the ID.
            scanner.Texts.Enqueue("1234567037654321");
            scanner.Texts.Enqueue("1234567997654321");
            scanner.Texts.Enqueue("1234567267654321");
            var provider = new ScanProvider(scanner);

            Assert.True(provider.Read());
            Assert.Equal("A1234567", provider.Current.Text);
            Assert.Equal("A1234567", provider.Current.Card.ID);
            Assert.Equal("", provider.Current.Card.FirstName);

            Assert.True(provider.Read());
            Assert.Equal("C7654321", provider.Current.Card.ID);
            Assert.Equal("Short Member", provider.Current.Card.FirstName);

            Assert.True(provider.Read());
            Assert.Equal("1234567997654321", provider.Current.Card.ID);
            Assert.True(provider.Read());
            Assert.Equal("Z7654321", provider.Current.Card.ID);
            // Once the queue is empty, Read returns false instead of failing.
            Assert.False(provider.Read());
            Assert.Equal(4, provider.Statistics.TotalCounts);
            // All four reads count toward the total and, with age checking on, all four count as
            // failed ages.
            Assert.Equal(4, provider.Statistics.FailAgeCounts);
        }

        [Fact]
        public void BrowsingMovesThroughTheScansAndTheHiddenState()
        {
            var scanner = new QueueScanner();
            var provider = new ScanProvider(scanner);
            // An empty provider is at once first and last, and cannot move back.
            Assert.True(provider.IsFirst && provider.IsLast);
            Assert.False(provider.MovePrev());
            // 52 reads, but the 49 steps back from the last scan show that the history keeps 50
            // positions; moving forward then takes 1 + 48 steps to reach the end again.
            for (int i = 0; i < 52; i++) scanner.Texts.Enqueue(Sample);
            while (provider.Read()) { }

            Assert.True(provider.IsLast);
            int steps = 0;
            while (provider.MovePrev()) steps++;
            Assert.Equal(49, steps);
            Assert.True(provider.IsFirst);
            Assert.True(provider.MoveNext());
            Assert.False(provider.IsFirst);
            steps = 0;
            while (provider.MoveNext() && steps < 60) steps++;
            Assert.Equal(48, steps);

            // With hiding enabled, HideScan leaves a hidden position at the end: Current is null
            // there, nothing follows it, and MovePrev returns to a real scan that is no longer
            // last.
            Settings.Instance.HideScansEnabled = true;
            provider.HideScan();
            Assert.Null(provider.Current);
            Assert.True(provider.IsLast);
            Assert.False(provider.MoveNext());
            Assert.True(provider.MovePrev());
            Assert.NotNull(provider.Current);
            Assert.False(provider.IsLast);

            // After another hide and a fresh Read, Current is the new scan and moving next lands
            // on the hidden position again.
            provider.HideScan();
            scanner.Texts.Enqueue(Sample);
            Assert.True(provider.Read());
            Assert.NotNull(provider.Current);
            Assert.True(provider.MoveNext());
            Assert.Null(provider.Current);
            // Hiding is switched off again for the other tests.
            Settings.Instance.HideScansEnabled = false;
        }

        [Fact]
        public void AgeCountersFollowValidAgeOnlyWhenVerifying()
        {
            var scanner = new QueueScanner();
            var provider = new ScanProvider(scanner);
            // Age of someone born on 8 September 1975: on 1 September 2024 this gives 2024 - 1975
            // - 1 = 48, and on 8 September it gives 49.
            int age = DateTime.Now.Year - 1975 - (new DateTime(DateTime.Now.Year, 9, 8) > DateTime.Now ? 1 : 0);

            // Trace: at ValidAge equal to the age the read counts as OK; at one year more it
            // fails; with checking off it counts only in the total, which gives 3, 1 and 1.
            Settings.Instance.ValidAge = age;
            scanner.Texts.Enqueue(Sample);
            provider.Read();
            Settings.Instance.ValidAge = age + 1;
            scanner.Texts.Enqueue(Sample);
            provider.Read();
            Settings.Instance.CanVerifyAge = false;
            scanner.Texts.Enqueue(Sample);
            provider.Read();
            // The values restored here are the ones the other tests assume.
            Settings.Instance.ValidAge = 21;
            Settings.Instance.CanVerifyAge = true;

            Assert.Equal(3, provider.Statistics.TotalCounts);
            Assert.Equal(1, provider.Statistics.OKAgeCounts);
            Assert.Equal(1, provider.Statistics.FailAgeCounts);
        }

        [Fact]
        public void CardsAreMaskedAndTheirIdEncryptedUnderTheSecurityContext()
        {
            var scanner = new QueueScanner();
            var provider = new ScanProvider(scanner);
            // These three settings make the card show "N/A" for its personal fields; the finally
            // block restores them even when an assert fails.
            Settings.Instance.DemographicInfoOnly = true;
            Settings.Instance.DisplayAddress = false;
            Settings.Instance.DisplayAndSaveLicenseId = false;
            try
            {
                scanner.Texts.Enqueue(Sample);
                provider.Read();
                var card = provider.Current.Card;
                Assert.Equal("N/A", card.FirstName);
                Assert.Equal("N/A", card.Address1);
                Assert.Equal("N/A", card.GetFullName());
                // The stored ID is the HexXor encryption of the licence number with "$00"
                // appended, yet the displayed ID still reads "N/A".
                Assert.Equal(new HexXor().Encrypt("000003134") + "$00", card.ID);
                Assert.True(card.IsEncrypted());
                Assert.Equal("N/A", card.GetDisplayId());
                Assert.True(provider.Current.IsValid);
            }
            finally
            {
                Settings.Instance.DemographicInfoOnly = false;
                Settings.Instance.DisplayAddress = true;
                Settings.Instance.DisplayAndSaveLicenseId = true;
            }
        }
    }

    public class CardExtensionTests
    {
        /// <summary>
        /// Builds a card with fixed fields; only the postal code, the middle name and the first
        /// address line vary between cases.
        /// </summary>
        private static Card Card(string postalCode, string middle = "PERMIT", string address1 = "1 Main St")
        {
            return new Card(new AG.IdentityCardPresenter
            {
                FirstName = "ANN", MiddleName = middle, LastName = "LEE", Address1 = address1, Address2 = "Unit 2",
                City = "Topeka", JurisdictionCode = "KS", PostalCode = postalCode, LicenseNumber = "X1",
                Birthdate = new DateTime(2000, 6, 15)
            });
        }

        [Fact]
        public void NameAddressAndAge()
        {
            // The middle name shrinks to its initial and a period; an empty or "N/A" middle name
            // is left out.
            Assert.Equal("ANN P. LEE", Card("66601").GetFullName());
            Assert.Equal("ANN LEE", Card("66601", middle: "").GetFullName());
            Assert.Equal("ANN LEE", Card("66601", middle: "N/A").GetFullName());
            // Nine digits followed by spaces become a ZIP+4 "66601-1234"; six characters are split
            // three and three, as in "K1A 0B1"; an empty first address line falls back to the
            // second.
            Assert.Equal("1 Main St" + Environment.NewLine + "Topeka, KS, 66601-1234", Card("666011234  ").GetFullAddress());
            Assert.Equal("Unit 2" + Environment.NewLine + "Topeka, KS, K1A 0B1", Card("K1A0B1", address1: "").GetFullAddress());
            Assert.Equal("Topeka, KS, 66601", Card("66601").GetFullAddress().Split('\n')[1]);
            // The age goes up on the birthday itself: 23 on 14 June 2024 and 24 on 15 June.
            Assert.Equal(23, Card("1").GetAge(new DateTime(2024, 6, 14)));
            Assert.Equal(24, Card("1").GetAge(new DateTime(2024, 6, 15)));
            // A card built from only an ID and a name has no birth date, and its age is -1.
            Assert.Equal(-1, new Card("D", "Name").GetAge(DateTime.Now));
            // The extension accepts a null card and gives an empty name.
            Assert.Equal("", ((ICard)null).GetFullName());
        }
    }

    [Collection("Data")]
    public class RepositoryTests
    {
        public RepositoryTests()
        {
            Assert.NotNull(DataFolder.Path);
        }

        /// <summary>
        /// The alert list holds LEARNERS SAMPLE as Banned and Vera Important as VIP. Strict needs
        /// first and last in order; AnyCombination also accepts them swapped; FirstName and
        /// LastName each match one field regardless of case; an unknown criteria name still matches
        /// the swapped, lower-case pair.
        /// </summary>
        [Theory]
        [InlineData("Strict", "LEARNERS", "SAMPLE", "Banned")]
        [InlineData("Strict", "SAMPLE", "LEARNERS", null)]
        [InlineData("AnyCombination", "SAMPLE", "LEARNERS", "Banned")]
        [InlineData("AnyCombination", "LEARNERS", "OTHER", null)]
        [InlineData("FirstName", "vera", "Nobody", "VIP")]
        [InlineData("LastName", "Nobody", "IMPORTANT", "VIP")]
        [InlineData("LastName", "Vera", "Nobody", null)]
        [InlineData("NoSuchCriteria", "important", "vera", "VIP")]
        public void AlertListIsCheckedUnderEachCriteria(string criteria, string first, string last, string expected)
        {
            Settings.Instance.AlertCriteria = criteria;
            Assert.Equal(expected, Factory.CreateAlertListRepository().Check(first, last));
        }

        [Fact]
        public void AlertListSavesNewAlertsAndLoadsTheirTypes()
        {
            var repository = Factory.CreateAlertListRepository();
            var list = repository.Load();
            // A unique first name lets Single find exactly this alert among the list's others.
            var name = "N" + Guid.NewGuid().ToString("N");
            list.Criteria = AlertCriteria.Strict;
            list.Alerts.Add(new Alert { FirstName = name, LastName = "Guest", Type = AlertType.VIP });
            repository.Save(list);

            var loaded = repository.Load();
            Assert.Equal(AlertCriteria.Strict, loaded.Criteria);
            var alert = loaded.Alerts.Single(a => a.FirstName == name);
            Assert.Equal(AlertType.VIP, alert.Type);
            // Alerts imported from alerts.xml at start-up keep their types after the save.
            Assert.Equal(AlertType.Banned, loaded.Alerts.Single(a => a.FirstName == "LEARNERS").Type);
            Assert.Equal("VIP", repository.Check(name, "Guest"));
        }

        [Fact]
        public void CardRepositoryKeepsVisitsAndClientContacts()
        {
            var repository = Factory.CreateCardRepository();
            // A unique ID makes Count(id) exactly 1, while the total is compared with a count
            // taken before, since other tests add cards too.
            var id = "V" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var card = new Card(id, "Visitor");
            card.JurisdictionCode = "KS";
            card.Comments = "first";
            int before = repository.Count();

            repository.Add(card);
            // Add gives the card the database ID of its new row.
            Assert.True(card.DbId > 0);
            Assert.Equal(before + 1, repository.Count());
            Assert.Equal(1, repository.Count(id));
            card.Comments = "changed";
            card.Phone = "555";
            repository.Update(card);
            var last = repository.GetLast(id);
            Assert.Equal("changed", last[0].Comments);
            Assert.Equal("Visitor  ", last[0].FullName);
            // A window of one second around the card's time finds the visit; a window a day later
            // finds nothing.
            Assert.Single(repository.Get(id, card.Time.AddSeconds(-1), card.Time.AddSeconds(1)));
            Assert.Empty(repository.GetLast(id, card.Time.AddDays(1), card.Time.AddDays(2)));

            // Client info is keyed by ID and jurisdiction together, so the same ID under "MO"
            // stays empty.
            Assert.Equal(0, repository.GetClientInfo(id, "KS").Count);
            var visit = new DateTime(2020, 2, 3, 4, 5, 6);
            repository.InsertNewClientInfo(id, "KS", visit);
            Assert.Equal(visit, repository.GetClientInfo(id, "KS")[0].LastVisitDate);
            repository.UpdateClientLastVisitDate(id, "KS", visit.AddDays(1));
            repository.UpdateClientContact(id, "KS", "123", "a@b.c");
            var client = repository.GetClientInfo(id, "KS")[0];
            Assert.Equal(visit.AddDays(1), client.LastVisitDate);
            Assert.Equal("123", client.Phone);
            Assert.Equal("a@b.c", client.Email);
            Assert.Equal(0, repository.GetClientInfo(id, "MO").Count);
        }
    }
}
