using System;
using DalviVia.CE.App.Data;


[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public class GroupsLocalDataCacheSyncContractClient : Microsoft.Tools.ServiceModel.CFClientBase<IGroupsLocalDataCacheSyncContract>, IGroupsLocalDataCacheSyncContract {
    public GroupsLocalDataCacheSyncContractClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
        this.addProtectionRequirements(binding);
    }

    private ApplyChangesResponse ApplyChanges(ApplyChangesRequest request) {
        CFInvokeInfo invInfo = new CFInvokeInfo();
        invInfo.Action = "http://tempuri.org/IGroupsLocalDataCacheSyncContract/ApplyChanges";
        invInfo.RequestIsWrapped = true;
        invInfo.ReplyAction = "http://tempuri.org/IGroupsLocalDataCacheSyncContract/ApplyChangesResponse";
        invInfo.ResponseIsWrapped = true;
        ApplyChangesResponse retVal = Invoke<ApplyChangesRequest, ApplyChangesResponse>(invInfo, request);
        return retVal;
    }
    
    public Microsoft.Synchronization.Data.SyncContext ApplyChanges(Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata, System.Data.DataSet dataSet, Microsoft.Synchronization.Data.SyncSession syncSession) {
        ApplyChangesRequest inValue = new ApplyChangesRequest(groupMetadata, dataSet, syncSession);
        ApplyChangesResponse retVal = ApplyChanges(inValue);
        return retVal.ApplyChangesResult;
    }
    
    private GetChangesResponse GetChanges(GetChangesRequest request) {
        CFInvokeInfo invInfo = new CFInvokeInfo();
        invInfo.Action = "http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetChanges";
        invInfo.RequestIsWrapped = true;
        invInfo.ReplyAction = "http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetChangesResponse";
        invInfo.ResponseIsWrapped = true;
        GetChangesResponse retVal = Invoke<GetChangesRequest, GetChangesResponse>(invInfo, request);
        return retVal;
    }
    
    public Microsoft.Synchronization.Data.SyncContext GetChanges(Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata, Microsoft.Synchronization.Data.SyncSession syncSession) {
        GetChangesRequest inValue = new GetChangesRequest(groupMetadata, syncSession);
        GetChangesResponse retVal = GetChanges(inValue);
        return retVal.GetChangesResult;
    }
    
    private GetSchemaResponse GetSchema(GetSchemaRequest request) {
        CFInvokeInfo invInfo = new CFInvokeInfo();
        invInfo.Action = "http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetSchema";
        invInfo.RequestIsWrapped = true;
        invInfo.ReplyAction = "http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetSchemaResponse";
        invInfo.ResponseIsWrapped = true;
        GetSchemaResponse retVal = Invoke<GetSchemaRequest, GetSchemaResponse>(invInfo, request);
        return retVal;
    }
    
    public Microsoft.Synchronization.Data.SyncSchema GetSchema(string[] tableNames, Microsoft.Synchronization.Data.SyncSession syncSession) {
        GetSchemaRequest inValue = new GetSchemaRequest(tableNames, syncSession);
        GetSchemaResponse retVal = GetSchema(inValue);
        return retVal.GetSchemaResult;
    }
    
    private GetServerInfoResponse GetServerInfo(GetServerInfoRequest request) {
        CFInvokeInfo invInfo = new CFInvokeInfo();
        invInfo.Action = "http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetServerInfo";
        invInfo.RequestIsWrapped = true;
        invInfo.ReplyAction = "http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetServerInfoResponse";
        invInfo.ResponseIsWrapped = true;
        GetServerInfoResponse retVal = Invoke<GetServerInfoRequest, GetServerInfoResponse>(invInfo, request);
        return retVal;
    }
    
    public Microsoft.Synchronization.Data.SyncServerInfo GetServerInfo(Microsoft.Synchronization.Data.SyncSession syncSession) {
        GetServerInfoRequest inValue = new GetServerInfoRequest(syncSession);
        GetServerInfoResponse retVal = GetServerInfo(inValue);
        return retVal.GetServerInfoResult;
    }

    private void addProtectionRequirements(System.ServiceModel.Channels.Binding binding) {
        if (!IsSecureMessageBinding(binding)) {
            return;
        }
        System.ServiceModel.Security.ChannelProtectionRequirements requirements = new System.ServiceModel.Security.ChannelProtectionRequirements();
        ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/ApplyChanges", requirements.IncomingSignatureParts, true);
        ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/ApplyChanges", requirements.IncomingEncryptionParts, true);
        ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetChanges", requirements.IncomingSignatureParts, true);
        ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetChanges", requirements.IncomingEncryptionParts, true);
        ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetSchema", requirements.IncomingSignatureParts, true);
        ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetSchema", requirements.IncomingEncryptionParts, true);
        ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetServerInfo", requirements.IncomingSignatureParts, true);
        ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetServerInfo", requirements.IncomingEncryptionParts, true);
        if ((binding.MessageVersion.Addressing == System.ServiceModel.Channels.AddressingVersion.None)) {
            ApplyProtection("*", requirements.OutgoingSignatureParts, true);
            ApplyProtection("*", requirements.OutgoingEncryptionParts, true);
        }
        else {
            ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/ApplyChangesResponse", requirements.OutgoingSignatureParts, true);
            ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/ApplyChangesResponse", requirements.OutgoingEncryptionParts, true);
            ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetChangesResponse", requirements.OutgoingSignatureParts, true);
            ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetChangesResponse", requirements.OutgoingEncryptionParts, true);
            ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetSchemaResponse", requirements.OutgoingSignatureParts, true);
            ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetSchemaResponse", requirements.OutgoingEncryptionParts, true);
            ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetServerInfoResponse", requirements.OutgoingSignatureParts, true);
            ApplyProtection("http://tempuri.org/IGroupsLocalDataCacheSyncContract/GetServerInfoResponse", requirements.OutgoingEncryptionParts, true);
        }
        this.Parameters.Add(requirements);
    }
}
