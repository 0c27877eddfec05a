// Stand-in for Sync Services for ADO.NET (Microsoft.Synchronization*), a sync framework and its
// server that cannot be had here: the types and members that the program names, nothing more.
// Synchronize refuses, as there is no sync service; the program keeps its sync button hidden.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Synchronization
{
    public class SyncGroup
    {
        public SyncGroup(string groupName)
        {
        }
    }

    public class SyncTable
    {
        public string TableName { get; set; }

        public Data.TableCreationOption CreationOption { get; set; }

        public SyncGroup SyncGroup { get; set; }
    }

    public class SyncConfiguration
    {
        public SyncConfiguration()
        {
            SyncTables = new Collection<SyncTable>();
        }

        public Collection<SyncTable> SyncTables { get; private set; }
    }

    /// <summary>
    /// Empty in this stub, whereas the real enum lists the stages of a sync session.
    /// </summary>
    public enum SyncStage
    {
    }

    public class SessionProgressEventArgs : EventArgs
    {
        public SyncStage SyncStage { get; set; }

        public int PercentCompleted { get; set; }
    }

    public class SyncAgent : IDisposable
    {
        public SyncAgent()
        {
            Configuration = new SyncConfiguration();
        }

        public SyncConfiguration Configuration { get; private set; }

        public object LocalProvider { get; set; }

        public object RemoteProvider { get; set; }

        public event EventHandler<SessionProgressEventArgs> SessionProgress;

        /// <summary>
        /// Always throws in this stub, whereas the real Synchronize runs a session and returns its
        /// statistics. For the same reason, SessionProgress is never raised here.
        /// </summary>
        public Data.SyncStatistics Synchronize()
        {
            throw new NotSupportedException("There is no synchronization service.");
        }

        public void Dispose()
        {
        }
    }
}

namespace Microsoft.Synchronization.Data
{
    public enum TableCreationOption
    {
        UploadExistingOrCreateNewTable
    }

    public class ServerSyncProviderProxy
    {
        public ServerSyncProviderProxy(object serviceProxy)
        {
        }
    }

    public class SyncStatistics
    {
        public DateTime SyncStartTime { get; set; }

        public DateTime SyncCompleteTime { get; set; }

        public int TotalChangesDownloaded { get; set; }

        public int TotalChangesUploaded { get; set; }
    }

    public class SyncContext { }

    public class SyncGroupMetadata { }

    public class SyncSession { }

    public class SyncSchema { }

    public class SyncServerInfo { }
}

namespace Microsoft.Synchronization.Data.SqlServerCe
{
    public class SqlCeClientSyncProvider
    {
        public string ConnectionString { get; set; }
    }
}
