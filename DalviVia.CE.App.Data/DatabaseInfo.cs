namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// A local database: its connection string (a format whose {0} is the data folder) and the
	/// embedded script that creates and upgrades it.
	/// </summary>
	public sealed class DatabaseInfo
	{
		public static readonly DatabaseInfo LicencesInfo = new DatabaseInfo("Data Source={0}\\licenses.sdf", "DalviVia.CE.App.Data.Scripts.Licenses.sql");

		public static readonly DatabaseInfo GroupsInfo = new DatabaseInfo("Data Source={0}\\groups.sdf", "DalviVia.CE.App.Data.Scripts.Groups.sql");

		public static readonly DatabaseInfo[] Databases = { LicencesInfo, GroupsInfo };

		private DatabaseInfo(string formatConnectionString, string scriptResourceName)
		{
			FormatConnectionString = formatConnectionString;
			ScriptResourceName = scriptResourceName;
		}

		public string FormatConnectionString { get; private set; }

		public string ScriptResourceName { get; private set; }
	}
}
