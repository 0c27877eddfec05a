/*
 * Builds the temporary program once per run and shares it with every test in the "Data"
 * collection, with helpers that run SQL through the SqlCe classes and swap the data path. The
 * update tests check that start-up brings an empty folder to the newest database versions with the
 * alerts imported, and that an old pair of databases is upgraded with its rows carried over.
 */
using System;
using System.IO;
using System.Reflection;
using System.Data.SqlServerCe;
using DalviVia.CE.App.Data;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program as the tests start it: IdScanner.exe as the module that the device's system
    /// library names (the tests' host is not the program), a new temporary program folder
    /// (settings, log, data), an alerts.xml in the data folder, then the program's own start-up steps (services,
    /// first-start time, folders, registry keys, databases) without its message loop.
    /// </summary>
    public sealed class DataFolder
    {
        /// <summary>
        /// A fresh folder for each run, so runs never see each other's files.
        /// </summary>
        public static readonly string Program = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "idscanner-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Kept so that Resolve and the non-public start-up steps can reach its ServiceLocator.
        /// </summary>
        public static DalviVia.CE.App.Application Application;

        /// <summary>
        /// Read right after start-up, before any test changes Settings, so the criteria imported
        /// from alerts.xml can still be checked later.
        /// </summary>
        public static string ImportedCriteria;

        /// <summary>
        /// Static initializers run in textual order; Create uses Program, so Program must stay
        /// declared above Path.
        /// </summary>
        public static readonly string Path = Create();

        private static string Create()
        {
            Directory.CreateDirectory(Program);
            System.Environment.SetEnvironmentVariable("COREDLL_MODULE", typeof(VeriScanCE.App.LicenseProvider).Assembly.Location);
            // The private executable path is set before anything asks for the data path, so the
            // folders derived from it fall under Program.
            typeof(DalviVia.CE.Environment).GetField("_exePath", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, System.IO.Path.Combine(Program, "IdScanner.exe"));
            var path = DalviVia.CE.App.Data.Application.GetDataPath();
            Directory.CreateDirectory(path);
            // The file is written before start-up so that BeforeApplicationRun imports it; the
            // update test checks both alerts in groups.sdf.
            File.WriteAllText(System.IO.Path.Combine(path, "alerts.xml"),
                "<AlertList><Criteria>Strict</Criteria><Alerts>" +
                "<Alert><FirstName>LEARNERS</FirstName><LastName>SAMPLE</LastName><Type>Banned</Type></Alert>" +
                "<Alert><FirstName>Vera</FirstName><LastName>Important</LastName><Type>VIP</Type></Alert>" +
                "</Alerts></AlertList>");

            Application = new DalviVia.CE.App.Application();
            // Methods are found by name through reflection; if one is missing, GetMethod gives
            // null, Invoke throws during static initialization, and every test that touches
            // DataFolder then fails.
            Invoke("AddServices", Application.ServiceLocator);
            Invoke("BeforeApplicationRun");
            ImportedCriteria = Settings.Instance.AlertCriteria;
            return path;
        }

        private static void Invoke(string method, params object[] arguments)
        {
            typeof(DalviVia.CE.App.Application).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Application, arguments);
        }

        public static T Resolve<T>()
        {
            // Reading Path first makes sure start-up has run before the locator is used.
            return Path == null ? default(T) : Application.ServiceLocator.Resolve<T>();
        }

        public static void Use(string path)
        {
            // Replaces the private static data path that the database code reads; callers restore
            // it in a finally block.
            typeof(DalviVia.CE.App.Data.Application).GetField("_dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, path);
        }

        public static object Query(string file, string sql)
        {
            // The connection string asks SQLite to fail when the file is missing, so a wrong path
            // throws here rather than creating an empty database.
            using (var connection = new SqlCeConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // SQLite gives COUNT(*) back as a long, which is why the asserts compare
                    // against 2L.
                    return command.ExecuteScalar();
                }
            }
        }

        public static void Execute(SqlCeConnection connection, string sql)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which protects the shared folder,
    /// settings and data path.
    /// </summary>
    [CollectionDefinition("Data")]
    public class DataCollection { }

    [Collection("Data")]
    public class DatabaseUpdateTests
    {
        private static string Newest(string file)
        {
            // Versions are compared as text, and LIMIT goes through the command's rewriting
            // unchanged.
            return (string)DataFolder.Query(file, "SELECT Version FROM Info ORDER BY Version DESC LIMIT 1");
        }

        [Fact]
        public void EmptyFolderGetsBothDatabasesAtTheNewestVersionWithAlertsImported()
        {
            var licenses = Path.Combine(DataFolder.Path, "licenses.sdf");
            var groups = Path.Combine(DataFolder.Path, "groups.sdf");
            Assert.Equal("1.32.80812", Newest(licenses));
            Assert.Equal("1.46.200913", Newest(groups));
            Assert.Equal(2L, DataFolder.Query(groups, "SELECT COUNT(*) FROM Alerts WHERE FirstName IN ('LEARNERS', 'Vera')"));
            Assert.Equal("Strict", DataFolder.ImportedCriteria);

            // Running the update again on current files must add no Info rows and must not import
            // the alerts a second time.
            var infoRows = DataFolder.Query(groups, "SELECT COUNT(*) FROM Info");
            Database.UpdateDatabase();
            Assert.Equal(infoRows, DataFolder.Query(groups, "SELECT COUNT(*) FROM Info"));
            Assert.Equal(2L, DataFolder.Query(groups, "SELECT COUNT(*) FROM Alerts WHERE FirstName IN ('LEARNERS', 'Vera')"));
        }

        [Fact]
        public void OldDatabasesAreUpgradedAndTheirDataMoved()
        {
            var folder = Path.Combine(Path.GetTempPath(), "idscanner-old-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var licenses = Path.Combine(folder, "licenses.sdf");
            var groups = Path.Combine(folder, "groups.sdf");
            foreach (var file in new[] { licenses, groups })
            {
                // CreateDatabase refuses an existing file, which is why these files go in a new
                // folder.
                using (var engine = new SqlCeEngine("Data Source=" + file)) engine.CreateDatabase();
            }
            using (var connection = new SqlCeConnection("Data Source=" + licenses))
            {
                connection.Open();
                DataFolder.Execute(connection, "CREATE TABLE Info (Version nvarchar(20), Upgrade ntext, Time datetime)");
                DataFolder.Execute(connection, "INSERT INTO Info (Version) VALUES ('1.22.251011')");
                // The stub rewrites "ID int IDENTITY(1,1) PRIMARY KEY" to "ID INTEGER PRIMARY KEY
                // AUTOINCREMENT".
                DataFolder.Execute(connection, "CREATE TABLE History (ID int IDENTITY(1,1) PRIMARY KEY, Number nvarchar(100), Time datetime, JurisdictionCode nvarchar(10), Phone nvarchar(30), Email nvarchar(100))");
                // Two rows for D1 with different times and contacts, and one row for D2 with no
                // contact, test how history rows are merged.
                DataFolder.Execute(connection, "INSERT INTO History (Number, Time, JurisdictionCode, Phone, Email) VALUES ('D1', '2012-01-01 10:00:00', 'KS', '111', 'old@mail')");
                DataFolder.Execute(connection, "INSERT INTO History (Number, Time, JurisdictionCode, Phone, Email) VALUES ('D1', '2012-05-01 10:00:00', 'KS', '222', 'new@mail')");
                DataFolder.Execute(connection, "INSERT INTO History (Number, Time, JurisdictionCode) VALUES ('D2', '2012-03-01 10:00:00', 'MO')");
            }
            using (var connection = new SqlCeConnection("Data Source=" + groups))
            {
                connection.Open();
                DataFolder.Execute(connection, "CREATE TABLE Info (Version nvarchar(20), Upgrade ntext, Time datetime)");
                DataFolder.Execute(connection, "INSERT INTO Info (Version) VALUES ('1.22.251011')");
                DataFolder.Execute(connection, "CREATE TABLE Groups (ID bigint IDENTITY(1,1) PRIMARY KEY, Name nvarchar(100))");
                DataFolder.Execute(connection, "CREATE TABLE Members (ID bigint IDENTITY(1,1) PRIMARY KEY, DLID nvarchar(100), FullName nvarchar(200), Comments nvarchar(1000), Time datetime)");
                DataFolder.Execute(connection, "CREATE TABLE Relations (ID bigint IDENTITY(1,1) PRIMARY KEY, MemberID bigint, GroupID bigint)");
                DataFolder.Execute(connection, "INSERT INTO Groups (Name) VALUES ('Staff')");
                DataFolder.Execute(connection, "INSERT INTO Groups (Name) VALUES ('Regulars')");
                DataFolder.Execute(connection, "INSERT INTO Members (DLID, FullName) VALUES ('M1', 'Member One')");
                DataFolder.Execute(connection, "INSERT INTO Relations (MemberID, GroupID) VALUES (1, 2)");
            }

            // The update runs against the old folder; the finally block puts the shared path back
            // even if it throws.
            DataFolder.Use(folder);
            try
            {
                Database.UpdateDatabase();
            }
            finally
            {
                DataFolder.Use(DataFolder.Path);
            }

            Assert.Equal("1.32.80812", Newest(licenses));
            Assert.Equal("1.46.200913", Newest(groups));
            // History becomes Licenses with one row per number; D1 takes its phone and email from
            // its later row, and D2's phone stays null.
            Assert.Equal(2L, DataFolder.Query(licenses, "SELECT COUNT(*) FROM Licenses"));
            Assert.Equal("222", DataFolder.Query(licenses, "SELECT Phone FROM Licenses WHERE Number = 'D1'"));
            Assert.Equal("new@mail", DataFolder.Query(licenses, "SELECT Email FROM Licenses WHERE Number = 'D1'"));
            Assert.Equal(DBNull.Value, DataFolder.Query(licenses, "SELECT Phone FROM Licenses WHERE Number = 'D2'"));
            // The member's group, taken from Relations, ends up in Members.GroupID.
            Assert.Equal(2L, DataFolder.Query(groups, "SELECT GroupID FROM Members WHERE DLID = 'M1'"));
            Assert.Equal(2L, DataFolder.Query(groups, "SELECT COUNT(*) FROM AlertTypes"));
        }
    }
}
