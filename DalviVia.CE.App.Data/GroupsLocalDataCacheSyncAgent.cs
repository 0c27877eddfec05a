/*
 * Builds a Sync Framework agent whose local side is the Compact database provider and whose sync
 * configuration holds three tables: Groups, Members and Relations. Both constructors first set the
 * local provider and then build the tables, and each table gets its own sync group. Only the
 * proxy-taking constructor assigns a remote provider. The three table properties keep their
 * backing fields and Configuration.SyncTables in step, so replacing a table also swaps it in the
 * configuration.
 */
using System;
using System.Collections.Generic;

using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.SqlServerCe;

namespace DalviVia.CE.App.Data
{
    public class GroupsLocalDataCacheSyncAgent : SyncAgent
    {
            /// <summary>
            /// Holds the same instance that is registered in Configuration.SyncTables; change it
            /// only through the Groups setter so the two stay matched.
            /// </summary>
            private GroupsSyncTable _groupsSyncTable;

            private MembersSyncTable _membersSyncTable;

            private RelationsSyncTable _relationsSyncTable;

            /// <summary>
            /// This constructor does not assign RemoteProvider, so a server-side provider has to be
            /// set on the agent separately.
            /// </summary>
            public GroupsLocalDataCacheSyncAgent()
            {
                InitializeSyncProviders();
                InitializeSyncTables();
            }

            /// <summary>
            /// You can specify a proxy for the remote provider. For example, if you have implemented your server using a Web service, you can pass the proxy for Web service as
            ///  argument to this constructor.
            /// </summary>
            /// <remarks>The proxy object passed should implement the service contract provided in the IGroupsLocalDataCacheSyncContract interface</remarks>
            public GroupsLocalDataCacheSyncAgent(Object remoteSyncProviderProxy)
            {
                InitializeSyncProviders();
                InitializeSyncTables();
                // Wrapping the proxy in ServerSyncProviderProxy lets the agent make its server
                // calls through the given object.
                RemoteProvider = new ServerSyncProviderProxy(remoteSyncProviderProxy);
            }

            #region SyncTable properties

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public GroupsSyncTable Groups
        {
            get
            {
                return this._groupsSyncTable;
            }
            set
            {
                // Removing the old table before adding the new one keeps a single Groups entry in
                // the configuration. The replacement keeps no SyncGroup of its own unless the
                // caller gives it one, unlike the table built in InitializeSyncTables.
                Configuration.SyncTables.Remove(this._groupsSyncTable);
                this._groupsSyncTable = value;
                Configuration.SyncTables.Add(this._groupsSyncTable);
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MembersSyncTable Members
        {
            get
            {
                return this._membersSyncTable;
            }
            set
            {
                Configuration.SyncTables.Remove(this._membersSyncTable);
                this._membersSyncTable = value;
                Configuration.SyncTables.Add(this._membersSyncTable);
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RelationsSyncTable Relations
        {
            get
            {
                return this._relationsSyncTable;
            }
            set
            {
                Configuration.SyncTables.Remove(this._relationsSyncTable);
                this._relationsSyncTable = value;
                Configuration.SyncTables.Add(this._relationsSyncTable);
            }
        }

            #endregion

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeSyncProviders()
            {
               // The default constructor is used, so the local database is groups.sdf in the
               // assembly's directory.
               LocalProvider = new GroupsLocalDataCacheClientSyncProvider();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeSyncTables()
            {
                // Each table is placed in its own SyncGroup. Tables in one group are synchronized
                // together, so here changes to Groups, Members and Relations are applied as three
                // separate units rather than one.
                this._groupsSyncTable = new GroupsSyncTable();
                this._groupsSyncTable.SyncGroup = new SyncGroup("GroupsSyncTableSyncGroup");
                this.Configuration.SyncTables.Add(this._groupsSyncTable);
                this._membersSyncTable = new MembersSyncTable();
                this._membersSyncTable.SyncGroup = new SyncGroup("MembersSyncTableSyncGroup");
                this.Configuration.SyncTables.Add(this._membersSyncTable);
                this._relationsSyncTable = new RelationsSyncTable();
                this._relationsSyncTable.SyncGroup = new SyncGroup("RelationsSyncTableSyncGroup");
                this.Configuration.SyncTables.Add(this._relationsSyncTable);
            }

        /// <summary>
        /// Fixes the table name and creation option in its constructor, so every new instance is
        /// ready to register without further setup.
        /// </summary>
        public class GroupsSyncTable : SyncTable
        {

            public GroupsSyncTable()
            {
                InitializeTableOptions();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions()
            {
                this.TableName = "Groups";
                // With UploadExistingOrCreateNewTable, an existing client table has its rows
                // uploaded. If the table is missing, it is created from the server schema.
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }

        public class MembersSyncTable : SyncTable
        {

            public MembersSyncTable()
            {
                InitializeTableOptions();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions()
            {
                // The name has to match the table name the server side and the local database use.
                // Otherwise the table cannot be paired during synchronization.
                this.TableName = "Members";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }

        public class RelationsSyncTable : SyncTable
        {

            public RelationsSyncTable()
            {
                InitializeTableOptions();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions()
            {
                // Relations uses the same creation option as the other two tables.
                this.TableName = "Relations";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
    }
}
