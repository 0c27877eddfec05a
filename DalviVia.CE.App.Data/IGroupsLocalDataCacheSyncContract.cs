using System;
using System.CodeDom.Compiler;
using System.Data;
using System.ServiceModel;
using System.Data.SqlServerCe;

using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.SqlServerCe;


namespace DalviVia.CE.App.Data
{
	#region Object Model

	#region Service Contract
	
	[GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public interface IGroupsLocalDataCacheSyncContract
	{
		SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession);
	
		SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession);
	
		SyncSchema GetSchema(string[] tableNames, SyncSession syncSession);
	
		SyncServerInfo GetServerInfo(SyncSession syncSession);
	}
	
	#endregion

	#endregion
}
