/*
 * Typed tables and table adapters for the groups database. Each table declares its columns as
 * alternating name and type pairs and passes a factory that turns a row builder into its own row
 * class, whose properties read columns by name. Each adapter method builds one SQL statement and
 * hands it, with alternating parameter names and values, to the base class's Fill, Execute or
 * Scalar. Members link to groups through GroupID, and alerts reach their type name through a join
 * on AlertTypes.
 */
using System;
using System.Data;

namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// The groups database: groups, their members and the VIP/banned alerts.
	/// </summary>
	public class GroupsDataSet : DataSet
	{
		public class GroupsDataTable : TypedTable<GroupsRow>
		{
			/// <summary>
			/// Two columns, ID and Name; the lambda makes every new row a GroupsRow, so the typed
			/// properties below are available on it.
			/// </summary>
			public GroupsDataTable()
				: base("Groups", b => new GroupsRow(b), "ID", typeof(long), "Name", typeof(string))
			{
			}
		}

		public class GroupsRow : TypedRow
		{
			internal GroupsRow(DataRowBuilder builder) : base(builder) { }

			public long ID { get { return Get<long>("ID"); } }
			public string Name { get { return Get<string>("Name"); } }
		}

		public class MembersDataTable : TypedTable<MembersRow>
		{
			/// <summary>
			/// GroupID is the only link from a member to a group; Insert leaves it unset, while
			/// InsertWithGroup and UpdateMemberGroup fill it.
			/// </summary>
			public MembersDataTable()
				: base("Members", b => new MembersRow(b),
					"ID", typeof(long), "DLID", typeof(string), "FullName", typeof(string), "Comments", typeof(string),
					"Time", typeof(DateTime), "GroupID", typeof(long))
			{
			}
		}

		public class MembersRow : TypedRow
		{
			internal MembersRow(DataRowBuilder builder) : base(builder) { }

			public long ID { get { return Get<long>("ID"); } }
			public string DLID { get { return Get<string>("DLID"); } }
			public string FullName { get { return Get<string>("FullName"); } }
			public string Comments { get { return Get<string>("Comments"); } }
			public DateTime Time { get { return Get<DateTime>("Time"); } }
			public long GroupID { get { return Get<long>("GroupID"); } }

			/// <summary>
			/// Time can be null in storage, since Insert and Update accept a null time, so test
			/// this before reading Time.
			/// </summary>
			public bool IsTimeNull()
			{
				return IsNull("Time");
			}
		}

		public class AlertsDataTable : TypedTable<AlertsRow>
		{
			/// <summary>
			/// TypeName is not stored in Alerts: AlertsTableAdapter.GetData fills it from the
			/// joined AlertTypes row's Name.
			/// </summary>
			public AlertsDataTable()
				: base("Alerts", b => new AlertsRow(b),
					"ID", typeof(long), "FirstName", typeof(string), "LastName", typeof(string), "TypeName", typeof(string))
			{
			}
		}

		public class AlertsRow : TypedRow
		{
			internal AlertsRow(DataRowBuilder builder) : base(builder) { }

			public long ID { get { return Get<long>("ID"); } }
			public string FirstName { get { return Get<string>("FirstName"); } }
			public string LastName { get { return Get<string>("LastName"); } }
			public string TypeName { get { return Get<string>("TypeName"); } }
		}
	}
}

namespace DalviVia.CE.App.Data.GroupsDataSetTableAdapters
{
	using GroupsDataTable = GroupsDataSet.GroupsDataTable;
	using MembersDataTable = GroupsDataSet.MembersDataTable;

	public class GroupsTableAdapter : TableAdapter
	{
		public GroupsDataTable GetData()
		{
			return Fill(new GroupsDataTable(), "SELECT ID, Name FROM Groups ORDER BY Name");
		}

		public GroupsDataTable GetDataByName(string name)
		{
			// Exact comparison against Name; an empty table means no group has that name.
			return Fill(new GroupsDataTable(), "SELECT ID, Name FROM Groups WHERE Name = @Name", "@Name", name);
		}

		public GroupsDataTable GetDataByID(long id)
		{
			return Fill(new GroupsDataTable(), "SELECT ID, Name FROM Groups WHERE ID = @ID", "@ID", id);
		}

		public int Insert(string name)
		{
			// ID is not supplied; the database assigns it, and GetLastId reads it back afterwards.
			return Execute("INSERT INTO Groups (Name) VALUES (@Name)", "@Name", name);
		}

		public int Update(string name, long id)
		{
			return Execute("UPDATE Groups SET Name = @Name WHERE ID = @ID", "@Name", name, "@ID", id);
		}

		public int Delete(long id)
		{
			return Execute("DELETE FROM Groups WHERE ID = @ID", "@ID", id);
		}

		public int Clear()
		{
			return Execute("DELETE FROM Groups");
		}

		/// <summary>
		/// The ID of the group inserted last on this connection.
		/// </summary>
		public decimal? GetLastId()
		{
			var id = Scalar("SELECT @@IDENTITY");
			// A null from Scalar gives a null result; any other value, whatever its numeric type,
			// is converted to decimal.
			return id == null ? (decimal?)null : Convert.ToDecimal(id);
		}
	}

	public class MembersTableAdapter : TableAdapter
	{
		/// <summary>
		/// Ends with a space so a clause can be appended directly, as in Select + "ORDER BY
		/// FullName".
		/// </summary>
		private const string Select = "SELECT ID, DLID, FullName, Comments, Time, GroupID FROM Members ";

		public MembersDataTable GetData()
		{
			return Fill(new MembersDataTable(), Select + "ORDER BY FullName");
		}

		public MembersDataTable GetDataByDLID(string dlid)
		{
			return Fill(new MembersDataTable(), Select + "WHERE DLID = @DLID", "@DLID", dlid);
		}

		public MembersDataTable GetDataByID(long id)
		{
			return Fill(new MembersDataTable(), Select + "WHERE ID = @ID", "@ID", id);
		}

		public MembersDataTable GetDataByGroupID(long groupId)
		{
			return Fill(new MembersDataTable(), Select + "WHERE GroupID = @GroupID ORDER BY FullName", "@GroupID", groupId);
		}

		public MembersDataTable GetDataPage(int offset, int count, long groupId)
		{
			// Pages the group's members by FullName: offset 20 and count 10 give the 21st to 30th
			// members.
			return Fill(new MembersDataTable(), Select + "WHERE GroupID = @GroupID ORDER BY FullName OFFSET @Offset ROWS FETCH NEXT @Count ROWS ONLY",
				"@GroupID", groupId, "@Offset", offset, "@Count", count);
		}

		public int GetMembersCount(string groupName)
		{
			// Joins on the group's name, so a name with no group, or a group with no members,
			// counts 0.
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Members m INNER JOIN Groups g ON m.GroupID = g.ID WHERE g.Name = @Name", "@Name", groupName));
		}

		public long? GetMemberID(string dlid)
		{
			var id = Scalar("SELECT TOP (1) ID FROM Members WHERE DLID = @DLID", "@DLID", dlid);
			// TOP (1) gives a single ID even if several members share the DLID; no matching member
			// gives null.
			return id == null ? (long?)null : Convert.ToInt64(id);
		}

		/// <summary>
		/// The name of the group of the member with this ID.
		/// </summary>
		public object GetGroupNameByLicenseID(long memberId)
		{
			// Returns the raw scalar; because of the inner join, a member whose GroupID matches no
			// group gives no row, just like a missing member.
			return Scalar("SELECT g.Name FROM Members m INNER JOIN Groups g ON m.GroupID = g.ID WHERE m.ID = @ID", "@ID", memberId);
		}

		public int Insert(string dlid, string fullName, string comments, DateTime? time)
		{
			// No GroupID is written here; InsertWithGroup or NewMemberIntoGroup place the member
			// in a group.
			return Execute("INSERT INTO Members (DLID, FullName, Comments, Time) VALUES (@DLID, @FullName, @Comments, @Time)",
				"@DLID", dlid, "@FullName", fullName, "@Comments", comments, "@Time", time);
		}

		public int InsertWithGroup(string dlid, string fullName, string comments, DateTime? time, long groupId)
		{
			return Execute("INSERT INTO Members (DLID, FullName, Comments, Time, GroupID) VALUES (@DLID, @FullName, @Comments, @Time, @GroupID)",
				"@DLID", dlid, "@FullName", fullName, "@Comments", comments, "@Time", time, "@GroupID", groupId);
		}

		public int NewMemberIntoGroup(string dlid, string fullName, string comments, long groupId)
		{
			// Stamps the member with the current local time as Time.
			return InsertWithGroup(dlid, fullName, comments, DateTime.Now, groupId);
		}

		public int Update(string dlid, string fullName, string comments, DateTime? time, long id)
		{
			return Execute("UPDATE Members SET DLID = @DLID, FullName = @FullName, Comments = @Comments, Time = @Time WHERE ID = @ID",
				"@DLID", dlid, "@FullName", fullName, "@Comments", comments, "@Time", time, "@ID", id);
		}

		/// <summary>
		/// Puts the member into the group now, with the comment.
		/// </summary>
		public int UpdateMemberGroup(string comments, long groupId, long id)
		{
			// Time is set to now, while DLID and FullName stay as they were.
			return Execute("UPDATE Members SET Comments = @Comments, GroupID = @GroupID, Time = @Time WHERE ID = @ID",
				"@Comments", comments, "@GroupID", groupId, "@Time", DateTime.Now, "@ID", id);
		}

		public int DeleteByDLID(string dlid)
		{
			return Execute("DELETE FROM Members WHERE DLID = @DLID", "@DLID", dlid);
		}

		public int Clear()
		{
			return Execute("DELETE FROM Members");
		}
	}

	/// <summary>
	/// The VIP/banned list. A check gives the type name of the first matching alert, or null.
	/// </summary>
	public class AlertsTableAdapter : TableAdapter
	{
		/// <summary>
		/// The shared prefix of every check; it ends in WHERE plus a space, and each check appends
		/// its conditions after it.
		/// </summary>
		private const string Check = "SELECT TOP (1) t.Name FROM Alerts a INNER JOIN AlertTypes t ON a.TypeID = t.ID WHERE ";
		/// <summary>
		/// UPPER on both sides makes the match ignore case: "smith" matches a stored "Smith".
		/// </summary>
		private const string First = "UPPER(a.FirstName) = UPPER(@FirstName)";
		private const string Last = "UPPER(a.LastName) = UPPER(@LastName)";

		public GroupsDataSet.AlertsDataTable GetData()
		{
			// The inner join leaves out any alert whose TypeID has no row in AlertTypes.
			return Fill(new GroupsDataSet.AlertsDataTable(), "SELECT a.ID, a.FirstName, a.LastName, t.Name AS TypeName FROM Alerts a INNER JOIN AlertTypes t ON a.TypeID = t.ID");
		}

		public int? GetAlertTypeID(string typeName)
		{
			var id = Scalar("SELECT ID FROM AlertTypes WHERE Name = @Name", "@Name", typeName);
			// Null when no alert type has this exact name; Add and Update take the ID, not the
			// name.
			return id == null ? (int?)null : Convert.ToInt32(id);
		}

		public int Add(string firstName, string lastName, int typeId)
		{
			return Execute("INSERT INTO Alerts (FirstName, LastName, TypeID) VALUES (@FirstName, @LastName, @TypeID)",
				"@FirstName", firstName, "@LastName", lastName, "@TypeID", typeId);
		}

		public int Update(string firstName, string lastName, int typeId, long id)
		{
			return Execute("UPDATE Alerts SET FirstName = @FirstName, LastName = @LastName, TypeID = @TypeID WHERE ID = @ID",
				"@FirstName", firstName, "@LastName", lastName, "@TypeID", typeId, "@ID", id);
		}

		/// <summary>
		/// Both names match, in either order.
		/// </summary>
		public string AnyCombinationCheck(string firstName, string lastName)
		{
			// With first name Ann and last name Lee this matches a stored Ann Lee and also a
			// stored Lee Ann, each ignoring case.
			return (string)Scalar(Check + "(" + First + " AND " + Last + ") OR (UPPER(a.FirstName) = UPPER(@LastName) AND UPPER(a.LastName) = UPPER(@FirstName))",
				"@FirstName", firstName, "@LastName", lastName);
		}

		public string StrictCheck(string firstName, string lastName)
		{
			// Unlike AnyCombinationCheck, each name must match its own field.
			return (string)Scalar(Check + First + " AND " + Last, "@FirstName", firstName, "@LastName", lastName);
		}

		public string FirstNameCheck(string firstName)
		{
			// Only the first name is compared; any last name matches.
			return (string)Scalar(Check + First, "@FirstName", firstName);
		}

		public string LastNameCheck(string lastName)
		{
			return (string)Scalar(Check + Last, "@LastName", lastName);
		}
	}
}
