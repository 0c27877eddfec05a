/*
 * Keeps the application's SQL Server Compact databases open, creates and upgrades them from
 * versioned script sections in embedded resources, and synchronizes one of them with a remote sync
 * service. UpdateDatabase runs first for every configured database: it creates a missing file,
 * applies each script section newer than the last recorded upgrade, runs one-off data migrations
 * at chosen versions, and records each step. Afterwards the Licenses and Groups singletons each
 * hold one open connection, and the static table adapters share it. Synchronize closes that
 * connection while the sync agent runs and reopens it afterwards.
 */
namespace DalviVia.CE.App.Data
{
	using System;
	using System.Collections.Generic;
	using System.Data.SqlServerCe;
	using System.ServiceModel;
	using System.Text.RegularExpressions;
	using System.Linq;
	using DalviVia.CE.Xml;

	using Microsoft.Synchronization;
	using Microsoft.Synchronization.Data;
	using Microsoft.Synchronization.Data.SqlServerCe;

	public sealed class Database
	{
		#region Nested Types

		/// <summary>
		/// One entry read from alerts.xml by FillAlertList; Type is passed by its enum name to the
		/// adapter to find the matching type ID.
		/// </summary>
		public class Alert
		{
			public string FirstName { get; set; }
			public string LastName { get; set; }
			public AlertType Type { get; set; }
		}

		public class AlertList
		{
			public AlertCriteria Criteria { get; set; }
			public List<Alert> Alerts { get; set; }

			/// <summary>
			/// Defaults keep a loaded list usable when the XML omits the criteria or the entries.
			/// </summary>
			public AlertList()
			{
				Criteria = AlertCriteria.AnyCombination;
				Alerts = new List<Alert>();
			}
		}

		/// <summary>
		/// Only the member's name is stored, written into Settings.AlertCriteria during the alert
		/// migration.
		/// </summary>
		public enum AlertCriteria
		{
			AnyCombination,
			LastName,
			FirstName,
			Strict,
		}

		public enum AlertType
		{
			VIP,
			Banned
		}

		#endregion


		#region Public Constants

		/// <summary>
		/// The static constructor finds these by reflection, so the numbering must stay unbroken
		/// from 0; the highest-numbered one becomes Version.
		/// </summary>
		public const string Version0 = "1.0.010110";
		public const string Version1 = "1.14.270211";
		public const string Version2 = "1.19.060711";
		public const string Version3 = "1.19.110711";
		public const string Version4 = "1.22.251011";
		public const string Version5 = "1.32.80812";
		public const string Version6 = "1.45.160913";
		public const string Version7 = "1.46.200913";
		public const string Version8 = "1.47.31013";

		#endregion


		#region Private Static Fields

		private static Database _licenses;
		private static Database _groups;
		private static LicensesDataSetTableAdapters.HistoryTableAdapter _historyAdapter;
		private static GroupsDataSetTableAdapters.GroupsTableAdapter _groupsAdapter;
		private static GroupsDataSetTableAdapters.MembersTableAdapter _membersAdapter;
		private static LicensesDataSetTableAdapters.LicensesTableAdapter _licensesListAdapter;
		private static GroupsDataSetTableAdapters.AlertsTableAdapter _alertsListAdapter;

		#endregion


		#region Public Properties

		/// <summary>
		/// Set once by the static constructor to the value of the last VersionN constant it can
		/// find.
		/// </summary>
		public static readonly string Version;

		/// <summary>
		/// Created on first access, which opens a connection that stays open for the life of the
		/// process.
		/// </summary>
		public static Database Licenses
		{
			get
			{
				if (_licenses == null)
					_licenses = new Database(DatabaseInfo.LicencesInfo);

				return _licenses;
			}
		}

		public static Database Groups
		{
			get
			{
				if (_groups == null)
					_groups = new Database(DatabaseInfo.GroupsInfo);

				return _groups;
			}
		}

		#endregion


		#region Table Adapters

		/// <summary>
		/// Each adapter is created once and bound to its singleton's open connection, so the first
		/// adapter access also opens that database.
		/// </summary>
		public static LicensesDataSetTableAdapters.LicensesTableAdapter LicencesListAdapter
		{
			get
			{
				if (_licensesListAdapter == null)
				{
					_licensesListAdapter = new LicensesDataSetTableAdapters.LicensesTableAdapter();
					_licensesListAdapter.Connection = Licenses._connection;
				}

				return _licensesListAdapter;
			}
		}

		public static GroupsDataSetTableAdapters.AlertsTableAdapter AlertsListAdapter
		{
			get
			{
				if (_alertsListAdapter == null)
				{
					_alertsListAdapter = new GroupsDataSetTableAdapters.AlertsTableAdapter();
					_alertsListAdapter.Connection = Groups._connection;
				}

				return _alertsListAdapter;
			}
		}

		public static LicensesDataSetTableAdapters.HistoryTableAdapter HistoryAdapter
		{
			get
			{
				if (_historyAdapter == null)
				{
					_historyAdapter = new LicensesDataSetTableAdapters.HistoryTableAdapter();
					_historyAdapter.Connection = Database.Licenses._connection;
				}

				return _historyAdapter;
			}
		}

		public static GroupsDataSetTableAdapters.GroupsTableAdapter GroupsAdapter
		{
			get
			{
				if (_groupsAdapter == null)
				{
					_groupsAdapter = new GroupsDataSetTableAdapters.GroupsTableAdapter();
					_groupsAdapter.Connection = Groups._connection;
				}

				return _groupsAdapter;
			}
		}

		public static GroupsDataSetTableAdapters.MembersTableAdapter MembersAdapter
		{
			get
			{
				if (_membersAdapter == null)
				{
					_membersAdapter = new GroupsDataSetTableAdapters.MembersTableAdapter();
					_membersAdapter.Connection = Groups._connection;
				}

				return _membersAdapter;
			}
		}

		#endregion


		/// <summary>
		/// Walks Version0, Version1, … until GetField returns null; GetValue on that null throws,
		/// the catch ends the loop, and version keeps the last value read. With Version0 to
		/// Version8 declared, i = 9 fails and Version becomes "1.47.31013".
		/// </summary>
		static Database()
		{
			Version = Database.Version0;
			string version = string.Empty;
			try
			{
				for (var i = 0; i < 1000; i++)
				{
					var info = typeof(Database).GetField("Version" + i);

					version = (string)info.GetValue(null);
				}
			}
			catch
			{}
			finally
			{
				// If even Version0 were missing, version stays empty and the Version0 fallback set
				// above remains.
				if (!string.IsNullOrEmpty(version))
					Version = version;
			}
		}

		/// <summary>
		/// Empty text is skipped, and any failure of a single statement is swallowed so the
		/// remaining statements of a script still run.
		/// </summary>
		internal static void ExecuteCommand(SqlCeConnection connection, string commandText)
		{
			if (string.IsNullOrEmpty(commandText))
				return;

			try
			{
				using (var command = connection.CreateCommand())
				{
					command.CommandText = commandText;
		
					command.ExecuteNonQuery();
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Yields sections in resource order but only those above a running maximum, so older and
		/// out-of-order sections are dropped. Starting at 1.19.110711, a section 1.14.270211 is
		/// skipped and 1.22.251011 is returned.
		/// </summary>
		private static IEnumerable<DatabaseUpgradeInfo> GetUpgradeInfo(string resourceName, Version beginVersion)
		{
			var version  = beginVersion;

			foreach (var info in GetUpgradeInfo(resourceName))
			{
				if (info.Version <= version)
					continue;

				version = info.Version;

				yield return info;
			}
		}

		private static IEnumerable<DatabaseUpgradeInfo> GetUpgradeInfo(string resourceName)
		{
			var regex = new Regex(@"^/\*.*Version:[ ]*(?<Version>\d+\.\d+\.\d+).*\*/$");

			var assembly = System.Reflection.Assembly.GetExecutingAssembly();
			using (var stream = assembly.GetManifestResourceStream(resourceName))
			using (var reader = new System.IO.StreamReader(stream))
			{
				Version version = null;
				string sql = string.Empty;
				string line = reader.ReadLine();
				// Reading continues only while lines are non-empty, so it ends at the end of the
				// stream or at the first blank line.
				for (; !string.IsNullOrEmpty(line); line = reader.ReadLine())
				{
					if (regex.IsMatch(line))
					{
						// A new header closes the section collected so far.
						if (version != null)
							yield return new DatabaseUpgradeInfo() { Version = version, SQLScript = sql };

						string versionString = regex.Match(line).Groups["Version"].Value;
						version = new Version(versionString);
						sql = string.Empty;

						continue;
					}

					if (version != null)
						sql += line + Environment.NewLine;
				}

				// The last section has no following header, so it is emitted here.
				if (version != null)
					yield return new DatabaseUpgradeInfo() { Version = version, SQLScript = sql };
			}
		}

		internal string ConnectionString
		{
			get
			{
				return _connection.ConnectionString;
			}
		}

		/// <summary>
		/// Handlers are attached to the agent that exists at the time of subscription; reading
		/// SyncAgent may first rebuild it if the server address changed.
		/// </summary>
		public event EventHandler<SessionProgressEventArgs> SessionProgress
		{
			add
			{
				this.SyncAgent.SessionProgress += value;
			}
			remove
			{
				this.SyncAgent.SessionProgress -= value;
			}
		}

		/// <summary>
		/// Creates or upgrades each configured database on a short-lived connection of its own,
		/// separate from the singleton connections.
		/// </summary>
		public static void UpdateDatabase()
		{
			string dataPath = Application.GetDataPath();
			foreach (DatabaseInfo info in DatabaseInfo.Databases)
			{
				// The configured format string receives the data folder as argument {0}.
				string connString = string.Format(info.FormatConnectionString, dataPath);

				SqlCeConnection connection = new SqlCeConnection(connString);

				// A new file gets only its first script section here; UpgradeDatabase then applies
				// the rest.
				if (!DatabaseExists(connection))
					CreateDatabase(info, connection);
				else
					connection.Open();

				UpgradeDatabase(info, connection);
				connection.Dispose();
			}
		}

		// Private Constructor
		private Database(DatabaseInfo info)
		{
			// The connection is opened immediately and stays open; only Synchronize closes and
			// reopens it.
			string dataPath = Application.GetDataPath();
			string connString = string.Format(info.FormatConnectionString, dataPath);

			_connection = new SqlCeConnection(connString);
			_connection.Open();
		}

		// Private Fields
		private readonly SqlCeConnection _connection;

		/// <summary>
		/// Rebuilds the agent whenever the address from Settings differs from the one it was built
		/// with, disposing the old agent first. The new agent talks to the service through a proxy
		/// over a basic HTTP binding.
		/// </summary>
		private GroupsLocalDataCacheSyncAgent SyncAgent
		{
			get
			{
				string syncServer = GetSyncServerUri();

				if ((_syncAgent != null) && (_syncServerUri != syncServer))
				{
					_syncAgent.Dispose();
					_syncAgent = null;
				}

				_syncServerUri = syncServer;

				if (_syncAgent == null)
				{
					BasicHttpBinding binding = new BasicHttpBinding();
					EndpointAddress endpoint = new EndpointAddress(_syncServerUri);

					var syncProxy = new GroupsLocalDataCacheSyncContractClient(binding, endpoint);

					var proxyProvider = new ServerSyncProviderProxy(syncProxy);

					_syncAgent = new GroupsLocalDataCacheSyncAgent();
					_syncAgent.RemoteProvider = proxyProvider;
				}

				return _syncAgent;
			}
		}

		private string _syncServerUri;
		private GroupsLocalDataCacheSyncAgent _syncAgent;

		/// <summary>
		/// The finally block reopens the local connection even when synchronization throws.
		/// </summary>
		public SyncStatistics Synchronize()
		{
			BeginSynchronize();

			try
			{
				return SyncAgent.Synchronize();
			}
			finally
			{
				EndSynchronize();
			}
		}

		private void BeginSynchronize()
		{
			_connection.Close();
		}

		private void EndSynchronize()
		{
			_connection.Open();
		}

		private static string GetSyncServerUri()
		{
			return string.Format("http://{0}:{1}/GroupsLocalDataCacheSyncService/", Settings.Instance.SyncServerIpAddress, Settings.Instance.SyncServerPort);
		}

		/// <summary>
		/// Existence is judged only by the data file named in the connection string.
		/// </summary>
		private static bool DatabaseExists(SqlCeConnection connection)
		{
			return System.IO.File.Exists(connection.DataSource);
		}

		/// <summary>
		/// Builds an empty database file, then runs only the first section above 0.0.0. The break
		/// stops after one section.
		/// </summary>
		private static void CreateDatabase(DatabaseInfo info, SqlCeConnection connection)
		{
			using (var engine = new SqlCeEngine(connection.ConnectionString))
				engine.CreateDatabase();

			connection.Open();

			// Every parsed section version is above 0.0.0, so the first section is always taken.
			Version baseVersion = new Version ("0.0.0");
			foreach (var upgrade in GetUpgradeInfo(info.ScriptResourceName, baseVersion))
			{
				foreach (string script in SQLScriptParser.Split(upgrade.SQLScript))
					ExecuteCommand(connection, script);

				break;
			}
		}

		/// <summary>
		/// Returns null when the upgrade info cannot be read or has no row; First throws on an
		/// empty result and the catch turns that into null.
		/// </summary>
		private static UpgradeInfo GetCurrentInfo(SqlCeConnection connection)
		{
			try
			{
				return UpgradeInfo.Adapter.GetAll(connection).First();
			}
			catch
			{
				return null;
			}
		}

		private static void InsertInfo(SqlCeConnection connection, UpgradeInfo info)
		{
			try
			{
				UpgradeInfo.Adapter.Insert(connection, info);
			}
			catch {}
		}

		/// <summary>
		/// Applies every section newer than the recorded version, in resource order, and records
		/// each one after it runs.
		/// </summary>
		private static void UpgradeDatabase(DatabaseInfo info, SqlCeConnection connection)
		{
			UpgradeInfo currentInfo = GetCurrentInfo(connection);

			// With no recorded row, the baseline is Version0, 1.0.10110 once parsed. Sections at
			// or below it are skipped, because CreateDatabase runs the first section and records
			// nothing.
			Version currentVersion = (currentInfo == null) ? new Version(Database.Version0) : new Version(currentInfo.Version);

            foreach (var upgrade in GetUpgradeInfo(info.ScriptResourceName, currentVersion))
			{
                foreach (string script in SQLScriptParser.Split(upgrade.SQLScript))
					ExecuteCommand(connection, script);

				// Data migrations run right after the script of one particular version and only
				// for the matching database. Version compares numerically, so 1.32.80812 is below
				// 1.32.160812.
				if ((upgrade.Version.Equals(new Version(Database.Version5))) && (info.Equals(DatabaseInfo.LicencesInfo)))
					FillLicensesTable(connection);

				if ((upgrade.Version.Equals(new Version("1.32.160812"))) && (info.Equals(DatabaseInfo.GroupsInfo)))
					FillMembersGroup(connection);

				if ((upgrade.Version.Equals(new Version(Database.Version7))) && (info.Equals(DatabaseInfo.GroupsInfo)))
					FillAlertList(connection);

                // ToString(3) stores major.minor.build, for example "1.47.31013", so the next run
                // can parse it back as the starting version.
                UpgradeInfo newInfo = new UpgradeInfo
				{
                    Version = upgrade.Version.ToString(3),
					Time = DateTime.UtcNow,
					Upgrade = upgrade.SQLScript
				};

				InsertInfo(connection, newInfo);

            }
		}

		/// <summary>
		/// Imports alerts from alerts.xml in the data folder, if present, into the Groups database.
		/// The adapter used here is bound to the Groups singleton connection rather than the
		/// connection passed in.
		/// </summary>
		private static void FillAlertList(SqlCeConnection connection)
		{
			using (var dialog = new UpdateDatabaseDialog())
			{
				dialog.Show();
				dialog.Refresh();

				using (var command = connection.CreateCommand())
				{
					string filePath = System.IO.Path.Combine(Application.GetDataPath(), "alerts.xml");
					// Leaving early skips Close, but the using block still disposes the dialog.
					if (!System.IO.File.Exists(filePath))
						return;

					var list = XmlProvider.Load<AlertList>(filePath);
					if (list == null)
                    	return;

					// The criteria are saved to Settings by name rather than into the database.
					Settings.Instance.AlertCriteria = list.Criteria.ToString();
					Settings.Instance.Save();

					foreach (var alert in list.Alerts)
					{
						// Alerts whose type name has no matching ID are silently dropped.
						var typeID = AlertsListAdapter.GetAlertTypeID(alert.Type.ToString());
						if (typeID.HasValue)
							AlertsListAdapter.Add(alert.FirstName, alert.LastName, typeID.Value);
					}
				}

				dialog.Close();
			}
		}

		/// <summary>
		/// Copies each member's group from Relations into Members.GroupID. A member listed with
		/// several groups ends up with the group of the last row processed.
		/// </summary>
		private static void FillMembersGroup(SqlCeConnection connection)
		{
			using (var dialog = new UpdateDatabaseDialog())
			{
				dialog.Show();
				dialog.Refresh();

				using (var getMemberships = connection.CreateCommand())
				{
					// DISTINCT removes repeated pairs so each update runs once per pair.
					getMemberships.CommandText = "SELECT DISTINCT MemberID, GroupID FROM Relations";
					var adapter = new System.Data.SqlServerCe.SqlCeDataAdapter(getMemberships);

					var memberships = new System.Data.DataTable();
					adapter.Fill(memberships);

					foreach (System.Data.DataRow row in memberships.Rows)
					{
						long memberId = Convert.ToInt64(row["MemberID"]);
						long groupId = Convert.ToInt64(row["GroupID"]);

						using (var update = new System.Data.SqlServerCe.SqlCeCommand("UPDATE Members SET GroupID = @GroupID WHERE ID = @MemberID", connection))
						{
							update.Parameters.Add("@MemberID", System.Data.SqlDbType.BigInt).Value = memberId;
							update.Parameters.Add("@GroupID", System.Data.SqlDbType.BigInt).Value = groupId;
							update.ExecuteNonQuery();
						}
					}
				}

				dialog.Close();
			}
		}

		/// <summary>
		/// Builds one Licenses row per distinct number and jurisdiction found in History, filled
		/// with the contact data of that license's most recent visit.
		/// </summary>
		private static void FillLicensesTable(SqlCeConnection connection)
		{
			using (var dialog = new UpdateDatabaseDialog())
			{
				dialog.Show();
				dialog.Refresh();

				using (var getLicenses = connection.CreateCommand())
				{
					getLicenses.CommandText = "SELECT DISTINCT Number, JurisdictionCode FROM History";
					var adapter = new System.Data.SqlServerCe.SqlCeDataAdapter(getLicenses);

					var licenses = new System.Data.DataTable();
					adapter.Fill(licenses);

					// The same command object is the adapter's select command, so changing its
					// text and parameters makes each later Fill run the per-license query.
					getLicenses.CommandText = "SELECT TOP (1) Phone, Email, Time FROM History WHERE Number = @Number AND JurisdictionCode = @JurisdictionCode ORDER BY Time DESC";
					foreach (System.Data.DataRow row in licenses.Rows)
					{
						string number = Convert.ToString(row["Number"]);
						string code = Convert.ToString(row["JurisdictionCode"]);

						getLicenses.Parameters.Clear();
						getLicenses.Parameters.Add("@Number", System.Data.SqlDbType.NVarChar, 100).Value = number;
						getLicenses.Parameters.Add("@JurisdictionCode", System.Data.SqlDbType.NVarChar, 100).Value = code;

						var history = new System.Data.DataTable();
						// Fill returns at most one row because of TOP (1) with ORDER BY Time DESC.
						adapter.Fill(history);

						using (var insert = new System.Data.SqlServerCe.SqlCeCommand("INSERT INTO Licenses (Number, JurisdictionCode, Phone, Email, LastVisitDate) VALUES (@Number, @JurisdictionCode, @Phone, @Email, @LastVisitDate)", connection))
						{
							insert.Parameters.Add("@Number", System.Data.SqlDbType.NVarChar, 30).Value = number;
							insert.Parameters.Add("@JurisdictionCode", System.Data.SqlDbType.NVarChar, 30).Value = code;

							// With no history row, phone, email and last visit are stored as NULL.
							if (history.Rows.Count > 0)
							{
								insert.Parameters.Add("@Phone", System.Data.SqlDbType.NVarChar, 30).Value = history.Rows[0]["Phone"];
								insert.Parameters.Add("@Email", System.Data.SqlDbType.NVarChar, 100).Value = history.Rows[0]["Email"];
								insert.Parameters.Add("@LastVisitDate", System.Data.SqlDbType.DateTime).Value = history.Rows[0]["Time"];
							}
							else
							{
								insert.Parameters.Add("@Phone", System.Data.SqlDbType.NVarChar, 30).Value = DBNull.Value;
								insert.Parameters.Add("@Email", System.Data.SqlDbType.NVarChar, 100).Value = DBNull.Value;
								insert.Parameters.Add("@LastVisitDate", System.Data.SqlDbType.DateTime).Value = DBNull.Value;
							}

							insert.ExecuteNonQuery();
						}
					}
				}

				dialog.Close();
			}
		}
	}
}
