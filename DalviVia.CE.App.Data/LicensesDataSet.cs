/*
 * Typed tables and table adapters for the licences database: a History table with one row per
 * recorded visit, and a Licenses table holding contact data and the last visit date, keyed by
 * number plus jurisdiction code. Rows read columns by name through the base row class, and every
 * adapter method builds one SQL statement and passes alternating parameter names and values to the
 * base class's Fill, Execute or Scalar. HistoryTableAdapter keeps one piece of state, a row
 * position: Count(search) resets it and each successful GetDataRow moves it on, so the two are
 * called in that order to walk the matches one row at a time.
 */
using System;
using System.Data;

namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// The licences database: the visit history and the clients' contacts.
	/// </summary>
	public class LicensesDataSet : DataSet
	{
		public class HistoryDataTable : TypedTable<HistoryRow>
		{
			/// <summary>
			/// The table declares more columns than HistoryRow exposes as properties, such as Age,
			/// Phone and GroupName; those are reached through the row indexer or ItemArray.
			/// </summary>
			public HistoryDataTable()
				: base("History", b => new HistoryRow(b),
					"ID", typeof(int), "Number", typeof(string), "Time", typeof(DateTime), "FullName", typeof(string),
					"BirthDate", typeof(DateTime), "Age", typeof(int), "ExpirationDate", typeof(DateTime),
					"JurisdictionCode", typeof(string), "PostalCode", typeof(string), "City", typeof(string),
					"Address", typeof(string), "Gender", typeof(string), "Comments", typeof(string),
					"Phone", typeof(string), "Email", typeof(string), "GroupName", typeof(string),
					"DateAssigned", typeof(DateTime), "GroupComment", typeof(string), "Interest", typeof(string),
					"SignatureFileName", typeof(string), "PictureFileName", typeof(string))
			{
			}

			public HistoryRow NewHistoryRow()
			{
				// The factory passed to the base constructor makes HistoryRow instances, which is
				// what lets this cast hold; the row is new and not yet added to the table.
				return (HistoryRow)NewRow();
			}
		}

		public class HistoryRow : TypedRow
		{
			internal HistoryRow(DataRowBuilder builder) : base(builder) { }

			public int ID { get { return Get<int>("ID"); } }
			public string Number { get { return Get<string>("Number"); } }
			public DateTime Time { get { return Get<DateTime>("Time"); } }
			public string FullName { get { return Get<string>("FullName"); } }
			public DateTime? BirthDate { get { return Get<DateTime?>("BirthDate"); } }
			public DateTime? ExpirationDate { get { return Get<DateTime?>("ExpirationDate"); } }
			public string JurisdictionCode { get { return Get<string>("JurisdictionCode"); } }
			public string PostalCode { get { return Get<string>("PostalCode"); } }
			public string City { get { return Get<string>("City"); } }
			public string Address { get { return Get<string>("Address"); } }
			public string Gender { get { return Get<string>("Gender"); } }
			/// <summary>
			/// The only writable property; Update(row) sends the new value back to the database.
			/// </summary>
			public string Comments { get { return Get<string>("Comments"); } set { Set("Comments", value); } }

			public bool IsCommentsNull()
			{
				return IsNull("Comments");
			}
		}

		public class LicensesDataTable : TypedTable<LicensesRow>
		{
			public LicensesDataTable()
				: base("Licenses", b => new LicensesRow(b),
					"ID", typeof(int), "Number", typeof(string), "JurisdictionCode", typeof(string),
					"Phone", typeof(string), "Email", typeof(string), "LastVisitDate", typeof(DateTime))
			{
			}

			public DataColumn PhoneColumn { get { return Columns["Phone"]; } }
			public DataColumn EmailColumn { get { return Columns["Email"]; } }
			public DataColumn LastVisitDateColumn { get { return Columns["LastVisitDate"]; } }
		}

		public class LicensesRow : TypedRow
		{
			internal LicensesRow(DataRowBuilder builder) : base(builder) { }

			public string Phone { get { return Get<string>("Phone"); } }
			public string Email { get { return Get<string>("Email"); } }
			public DateTime LastVisitDate { get { return Get<DateTime>("LastVisitDate"); } }
		}
	}
}

namespace DalviVia.CE.App.Data.LicensesDataSetTableAdapters
{
	using HistoryDataTable = LicensesDataSet.HistoryDataTable;

	public class HistoryTableAdapter : TableAdapter
	{
		/// <summary>
		/// Selects all columns and ends with a space so WHERE or ORDER BY can follow.
		/// </summary>
		private const string Select = "SELECT * FROM History ";
		private const string Newest = " ORDER BY Time DESC";
		private const string Search = "(FullName LIKE @Search OR Number LIKE @Search OR JurisdictionCode LIKE @Search OR City LIKE @Search OR Address LIKE @Search OR PostalCode LIKE @Search OR Comments LIKE @Search)";

		/// <summary>
		/// Position of the next row GetDataRow returns; only Count(string) sets it back to 0.
		/// </summary>
		private int _rowOffset;

		private static string Filter(string search)
		{
			// A null or empty search becomes 1 = 1, which keeps the WHERE valid and matches every
			// row; @Search is still passed but unused.
			return string.IsNullOrEmpty(search) ? "1 = 1" : Search;
		}

		private static string Pattern(string search)
		{
			// Wraps the text for LIKE so it may appear anywhere in a column: "lee" becomes "%lee%"
			// and matches "Ashlee".
			return "%" + search + "%";
		}

		public HistoryDataTable GetData()
		{
			return Fill(new HistoryDataTable(), Select + Newest);
		}

		/// <summary>
		/// One page of the newest-first history whose text columns hold the search text.
		/// </summary>
		public HistoryDataTable GetData(int offset, int count, string search)
		{
			// Newest first, then paged: offset 0 and count 25 give the 25 most recent matches,
			// offset 25 the next 25.
			return Fill(new HistoryDataTable(), Select + "WHERE " + Filter(search) + Newest + " OFFSET @Offset ROWS FETCH NEXT @Count ROWS ONLY",
				"@Search", Pattern(search), "@Offset", offset, "@Count", count);
		}

		/// <summary>
		/// Counts the matching rows; this also starts GetDataRow over from the first of them.
		/// </summary>
		public int Count(string search)
		{
			// Resetting here means a new search, counted first, starts its GetDataRow walk at the
			// newest match.
			_rowOffset = 0;
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM History WHERE " + Filter(search), "@Search", Pattern(search)));
		}

		public int Count()
		{
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM History"));
		}

		public int CountByNumber(string number)
		{
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM History WHERE Number = @Number", "@Number", number));
		}

		/// <summary>
		/// Fills row with the next matching row on each call; false when there are no more.
		/// </summary>
		public bool GetDataRow(LicensesDataSet.HistoryRow row, string search)
		{
			// Fetches a one-row page at the current position, so each call runs one query.
			var table = GetData(_rowOffset, 1, search);
			if (table.Count == 0)
			{
				// The position is not advanced, so further calls keep returning false until
				// Count(string) resets it.
				return false;
			}

			_rowOffset++;
			// Copies every column value, so row must have the History columns, for example one
			// from NewHistoryRow.
			row.ItemArray = table[0].ItemArray;
			return true;
		}

		public HistoryDataTable GetDataByTimeConstraints(DateTime from, DateTime to)
		{
			// Both bounds are inclusive: a visit stamped exactly at to is returned.
			return Fill(new HistoryDataTable(), Select + "WHERE Time >= @From AND Time <= @To" + Newest, "@From", from, "@To", to);
		}

		public HistoryDataTable GetDataByNumberAndTimeConstraints(string number, DateTime from, DateTime to)
		{
			return Fill(new HistoryDataTable(), Select + "WHERE Number = @Number AND Time >= @From AND Time <= @To" + Newest,
				"@Number", number, "@From", from, "@To", to);
		}

		public HistoryDataTable GetLastDataByNumberAndTimeConstraints(string number, DateTime from, DateTime to)
		{
			// TOP (1) with newest-first order gives the latest visit for the number within the
			// range, or an empty table.
			return Fill(new HistoryDataTable(), "SELECT TOP (1) * FROM History WHERE Number = @Number AND Time >= @From AND Time <= @To" + Newest,
				"@Number", number, "@From", from, "@To", to);
		}

		public HistoryDataTable GetLastDataByNumber(string number)
		{
			return Fill(new HistoryDataTable(), "SELECT TOP (1) * FROM History WHERE Number = @Number" + Newest, "@Number", number);
		}

		public string GetFileName(int id)
		{
			return (string)Scalar("SELECT PictureFileName FROM History WHERE ID = @ID", "@ID", id);
		}

		public void Clear()
		{
			Execute("DELETE FROM History");
		}

		public void ClearBefore(DateTime to)
		{
			// Strictly before: a visit stamped exactly at to is kept.
			Execute("DELETE FROM History WHERE Time < @To", "@To", to);
		}

		/// <summary>
		/// Adds a visit and gives its ID.
		/// </summary>
		public int InsertRow(string number, DateTime time, string fullName, DateTime? birthDate, int? age, DateTime? expirationDate,
			string jurisdictionCode, string postalCode, string city, string address, string gender, string comments, string phone,
			string email, string groupName, string groupComment, string interest, string signatureFileName, string pictureFileName)
		{
			// DateAssigned is not among the inserted columns, unlike in UpdateQuery.
			Execute("INSERT INTO History (Number, Time, FullName, BirthDate, Age, ExpirationDate, JurisdictionCode, PostalCode, City, Address, Gender, Comments, Phone, Email, GroupName, GroupComment, Interest, SignatureFileName, PictureFileName) " +
				"VALUES (@Number, @Time, @FullName, @BirthDate, @Age, @ExpirationDate, @JurisdictionCode, @PostalCode, @City, @Address, @Gender, @Comments, @Phone, @Email, @GroupName, @GroupComment, @Interest, @SignatureFileName, @PictureFileName)",
				"@Number", number, "@Time", time, "@FullName", fullName, "@BirthDate", birthDate, "@Age", age, "@ExpirationDate", expirationDate,
				"@JurisdictionCode", jurisdictionCode, "@PostalCode", postalCode, "@City", city, "@Address", address, "@Gender", gender,
				"@Comments", comments, "@Phone", phone, "@Email", email, "@GroupName", groupName, "@GroupComment", groupComment,
				"@Interest", interest, "@SignatureFileName", signatureFileName, "@PictureFileName", pictureFileName);
			// Read right after the INSERT so the identity value is the one just generated for this
			// row.
			return Convert.ToInt32(Scalar("SELECT @@IDENTITY"));
		}

		public int UpdateQuery(string number, DateTime time, string fullName, DateTime? birthDate, int? age, DateTime? expirationDate,
			string jurisdictionCode, string postalCode, string city, string address, string gender, string comments, string phone,
			string email, string groupName, DateTime? dateAssigned, string groupComment, string interest, string signatureFileName,
			string pictureFileName, int id)
		{
			// Every listed column is set from the arguments, so callers must pass the current
			// value of any field they mean to keep.
			return Execute("UPDATE History SET Number = @Number, Time = @Time, FullName = @FullName, BirthDate = @BirthDate, Age = @Age, ExpirationDate = @ExpirationDate, JurisdictionCode = @JurisdictionCode, PostalCode = @PostalCode, City = @City, Address = @Address, Gender = @Gender, Comments = @Comments, Phone = @Phone, Email = @Email, GroupName = @GroupName, DateAssigned = @DateAssigned, GroupComment = @GroupComment, Interest = @Interest, SignatureFileName = @SignatureFileName, PictureFileName = @PictureFileName WHERE ID = @ID",
				"@Number", number, "@Time", time, "@FullName", fullName, "@BirthDate", birthDate, "@Age", age, "@ExpirationDate", expirationDate,
				"@JurisdictionCode", jurisdictionCode, "@PostalCode", postalCode, "@City", city, "@Address", address, "@Gender", gender,
				"@Comments", comments, "@Phone", phone, "@Email", email, "@GroupName", groupName, "@DateAssigned", dateAssigned,
				"@GroupComment", groupComment, "@Interest", interest, "@SignatureFileName", signatureFileName,
				"@PictureFileName", pictureFileName, "@ID", id);
		}

		/// <summary>
		/// Writes a row's comments back.
		/// </summary>
		public int Update(LicensesDataSet.HistoryRow row)
		{
			// Reads row["Comments"] directly rather than the typed property, so the row's raw
			// stored value is what gets written.
			return Execute("UPDATE History SET Comments = @Comments WHERE ID = @ID", "@Comments", row["Comments"], "@ID", row.ID);
		}
	}

	public class LicensesTableAdapter : TableAdapter
	{
		public LicensesDataSet.LicensesDataTable GetDataByLicense(string number, string code)
		{
			// A licence is identified by number and jurisdiction code together, the same pair
			// HistoryRowComparer uses.
			return Fill(new LicensesDataSet.LicensesDataTable(), "SELECT * FROM Licenses WHERE Number = @Number AND JurisdictionCode = @Code",
				"@Number", number, "@Code", code);
		}

		public int UpdateClientContactData(string phone, string email, string number, string code)
		{
			// Changes only an existing licence; if none has this number and code, no row is
			// touched.
			return Execute("UPDATE Licenses SET Phone = @Phone, Email = @Email WHERE Number = @Number AND JurisdictionCode = @Code",
				"@Phone", phone, "@Email", email, "@Number", number, "@Code", code);
		}

		public int UpdateLastVisitDate(DateTime date, string number, string code)
		{
			return Execute("UPDATE Licenses SET LastVisitDate = @Date WHERE Number = @Number AND JurisdictionCode = @Code",
				"@Date", date, "@Number", number, "@Code", code);
		}

		public int InsertQuery(string number, string code, DateTime date)
		{
			// Phone and Email are left unset here; UpdateClientContactData fills them later.
			return Execute("INSERT INTO Licenses (Number, JurisdictionCode, LastVisitDate) VALUES (@Number, @Code, @Date)",
				"@Number", number, "@Code", code, "@Date", date);
		}
	}
}
