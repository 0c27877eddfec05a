/*
 * Points the SQL Server Compact client sync provider at a local database, either groups.sdf beside
 * the running assembly or a connection string the caller supplies.
 */
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.SqlServerCe;

namespace DalviVia.CE.App.Data
{
    /// <summary>
    /// Client side provider connecting to scanner's local database, Compact Edition
    /// </summary>
    public class GroupsLocalDataCacheClientSyncProvider : SqlCeClientSyncProvider
    {
        public GroupsLocalDataCacheClientSyncProvider()
        {
            // The path is built from the executing assembly's CodeBase, so the database file must
            // sit in the same directory as the assembly.
            ConnectionString = "Data Source=" + System.IO.Path.Combine(
                System.IO.Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase), "groups.sdf");
        }

        public GroupsLocalDataCacheClientSyncProvider(string connectionString)
        {
            ConnectionString = connectionString;
        }
    }
}
