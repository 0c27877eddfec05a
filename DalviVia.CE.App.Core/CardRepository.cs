/*
 * Stores scanned cards as history rows and keeps per-license client records, using data adapters
 * fetched from Database on each access. Add writes a history row and stores its returned key in
 * the card's DbId, so that Update can later rewrite the same row. Update also rewrites the client
 * contact record keyed by ID and jurisdiction code. The static group helpers use a GroupRepository
 * held in a static field that every constructor replaces, so a CardRepository must have been
 * created before they are called.
 */
namespace DalviVia.CE.App.Core
{
    using DalviVia.CE.App.Data;
    using System;
    using System.Linq;
    using DalviVia.CE.App.Data.LicensesDataSetTableAdapters;
    using System.IO;

    public class CardRepository : ICardRepository
    {
        /// <summary>
        /// Shared by all instances and by the static helpers; it stays null until the first
        /// constructor runs.
        /// </summary>
        static GroupRepository _groupRepo;

        public CardRepository()
        {           
            _groupRepo = new GroupRepository(); 
        }

        public HistoryTableAdapter Adapter
        {
            get { return DalviVia.CE.App.Data.Database.HistoryAdapter; }
        }

        public LicensesTableAdapter LicensesListAdapter
        {
            get { return DalviVia.CE.App.Data.Database.LicencesListAdapter; }
        }


        /// <summary>
        /// The order is first, last, middle, unlike CardExtension.GetFullName. Null parts format as
        /// empty, so a history-row card gives trailing spaces.
        /// </summary>
        private static string GetFullName(ICard card)
        {
            return string.Format("{0} {1} {2}", card.FirstName, card.LastName, card.MiddleName);
        }

        /// <summary>
        /// Same whole-year rule as CardExtension.GetAge, but measured against the current time and
        /// returning null instead of -1.
        /// </summary>
        private static int? GetAge(ICard card)
        {
            if (card.BirthDate == null)
            {
                return null;
            }

            DateTime now = DateTime.Now;
            int value = now.Year - card.BirthDate.Value.Year;
            if (now < card.BirthDate.Value.AddYears(value))
            {
                value--;
            }

            return value;
        }

        /// <summary>
        /// The two lines are joined with a comma and a space only when the second line is
        /// non-empty.
        /// </summary>
        private static string GetAddress(ICard card)
        {
            if (!string.IsNullOrEmpty(card.Address2))
            {
                return card.Address1 + ", " + card.Address2;
            }

            return card.Address1;
        }

        public void Add(ICard card)
        {
            // The adapter's return value becomes the card's DbId, which Update later uses to
            // target this row.
            card.DbId = this.Adapter.InsertRow(card.ID, card.Time, GetFullName(card), card.BirthDate, GetAge(card), card.ExpirationDate, card.JurisdictionCode, card.PostalCode, card.City, GetAddress(card), card.Gender, card.Comments, card.Phone, card.Email, null, null, card.InterestName, card.SignFileName, card.ImageFileName);
        }

        /// <summary>
        /// Loads every member row and filters in memory; the non-empty comments of the rows whose
        /// DLID equals cardId are joined with commas.
        /// </summary>
        public static string GetGroupComment(string cardId)
        {
            return string.Join(",", (_groupRepo.MembersAdapter.GetData().Where(m => m.DLID == cardId && !String.IsNullOrEmpty(m.Comments)).Select(m => m.Comments)).ToArray());
        }

        /// <summary>
        /// Loads every group and comma-joins the names of those that hold a member with this
        /// license ID; gives an empty string when there are none.
        /// </summary>
        public static string GetGroups(string cardId)
        {
            return string.Join(",", _groupRepo.Load().Where(g => g.Members.Any(m => m.LicenseId == cardId)).Select(g => g.Name).ToArray());
        }

        private static string GetFileName(ICard card)
        {
            string jurisdictionCode = string.IsNullOrEmpty(card.JurisdictionCode) ? string.Empty : card.JurisdictionCode;
            string id = string.IsNullOrEmpty(card.ID) ? string.Empty : card.ID;
            string fileName = jurisdictionCode + "_" + id + ".png";
            string filePath = Path.Combine(DalviVia.CE.App.Data.Application.GetSignaturePath(), fileName);
            if (!File.Exists(filePath))
            {
                return null;
            }

            return filePath;
        }

        public LicensesDataSet.HistoryDataTable GetAll()
        {
            return this.Adapter.GetData();
        }

        public LicensesDataSet.HistoryDataTable Get(DateTime from, DateTime to)
        {
            return this.Adapter.GetDataByTimeConstraints(from, to);
        }

        public void Clear()
        {
            this.Adapter.Clear();
        }

        public void ClearBefore(DateTime to)
        {
            this.Adapter.ClearBefore(to);
        }

        public LicensesDataSet.HistoryDataTable Get(string cardId, DateTime from, DateTime to)
        {
            return this.Adapter.GetDataByNumberAndTimeConstraints(cardId, from, to);
        }

        public int Count()
        {
            return this.Adapter.Count();
        }

        public int Count(string cardId)
        {
            return this.Adapter.CountByNumber(cardId);
        }

        public LicensesDataSet.HistoryDataTable GetLast(string cardId, DateTime from, DateTime to)
        {
            return this.Adapter.GetLastDataByNumberAndTimeConstraints(cardId, from, to);
        }
        public LicensesDataSet.HistoryDataTable GetLast(string cardId)
        {
            return this.Adapter.GetLastDataByNumber(cardId);
        }

        /// <summary>
        /// Client records are keyed by license number together with jurisdiction code.
        /// </summary>
        public LicensesDataSet.LicensesDataTable GetClientInfo(string cardNumber, string code)
        {
            return this.LicensesListAdapter.GetDataByLicense(cardNumber, code);
        }

        /// <summary>
        /// The adapter takes the contact values first and the key after them, the reverse of this
        /// method's parameter order.
        /// </summary>
        public void UpdateClientContact(string number, string code, string phone, string email)
        {
            this.LicensesListAdapter.UpdateClientContactData(phone, email, number, code);
        }

        public void UpdateClientLastVisitDate(string number, string code, DateTime date)
        {
            this.LicensesListAdapter.UpdateLastVisitDate(date, number, code);
        }

        public void InsertNewClientInfo(string number, string code, DateTime date)
        {
            this.LicensesListAdapter.InsertQuery(number, code, date);
        }

        /// <summary>
        /// A null card is ignored. The history row is chosen by DbId, so the card must have gone
        /// through Add, or had DbId set, before this call.
        /// </summary>
        public void Update(ICard card)
        {
            if (card == null)
            {
                return;
            }

            // The client record is matched on card.ID, which is the encrypted form when encryption
            // is on.
            this.LicensesListAdapter.UpdateClientContactData(card.Phone, card.Email, card.ID, card.JurisdictionCode);

            // card.Time is written over the stored time, and Time is the moment the Card object
            // was created.
            this.Adapter.UpdateQuery(card.ID, card.Time, GetFullName(card), card.BirthDate, GetAge(card), card.ExpirationDate, card.JurisdictionCode, card.PostalCode, card.City, GetAddress(card), card.Gender, card.Comments, card.Phone, card.Email, null, null, null, card.InterestName, card.SignFileName, card.ImageFileName, card.DbId);
        }
    }
}
