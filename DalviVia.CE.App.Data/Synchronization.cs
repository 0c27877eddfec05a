[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "GetServerInfo")]
public class GetServerInfoRequest
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public Microsoft.Synchronization.Data.SyncSession syncSession;

    public GetServerInfoRequest()
    {
    }

    public GetServerInfoRequest(Microsoft.Synchronization.Data.SyncSession syncSession)
    {
        this.syncSession = syncSession;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "GetServerInfoResponse")]
public class GetServerInfoResponse
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public Microsoft.Synchronization.Data.SyncServerInfo GetServerInfoResult;

    public GetServerInfoResponse()
    {
    }

    public GetServerInfoResponse(Microsoft.Synchronization.Data.SyncServerInfo GetServerInfoResult)
    {
        this.GetServerInfoResult = GetServerInfoResult;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "GetSchema")]
public class GetSchemaRequest
{

    [System.Xml.Serialization.XmlArrayAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public string[] tableNames;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 1)]
    public Microsoft.Synchronization.Data.SyncSession syncSession;

    public GetSchemaRequest()
    {
    }

    public GetSchemaRequest(string[] tableNames, Microsoft.Synchronization.Data.SyncSession syncSession)
    {
        this.tableNames = tableNames;
        this.syncSession = syncSession;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "GetSchemaResponse")]
public class GetSchemaResponse
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public Microsoft.Synchronization.Data.SyncSchema GetSchemaResult;

    public GetSchemaResponse()
    {
    }

    public GetSchemaResponse(Microsoft.Synchronization.Data.SyncSchema GetSchemaResult)
    {
        this.GetSchemaResult = GetSchemaResult;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "GetChanges")]
public class GetChangesRequest
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 1)]
    public Microsoft.Synchronization.Data.SyncSession syncSession;

    public GetChangesRequest()
    {
    }

    public GetChangesRequest(Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata, Microsoft.Synchronization.Data.SyncSession syncSession)
    {
        this.groupMetadata = groupMetadata;
        this.syncSession = syncSession;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "GetChangesResponse")]
public class GetChangesResponse
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public Microsoft.Synchronization.Data.SyncContext GetChangesResult;

    public GetChangesResponse()
    {
    }

    public GetChangesResponse(Microsoft.Synchronization.Data.SyncContext GetChangesResult)
    {
        this.GetChangesResult = GetChangesResult;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "ApplyChanges")]
public class ApplyChangesRequest
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 1)]
    public System.Data.DataSet dataSet;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 2)]
    public Microsoft.Synchronization.Data.SyncSession syncSession;

    public ApplyChangesRequest()
    {
    }

    public ApplyChangesRequest(Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata, System.Data.DataSet dataSet, Microsoft.Synchronization.Data.SyncSession syncSession)
    {
        this.groupMetadata = groupMetadata;
        this.dataSet = dataSet;
        this.syncSession = syncSession;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "ApplyChangesResponse")]
public class ApplyChangesResponse
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public Microsoft.Synchronization.Data.SyncContext ApplyChangesResult;

    public ApplyChangesResponse()
    {
    }

    public ApplyChangesResponse(Microsoft.Synchronization.Data.SyncContext ApplyChangesResult)
    {
        this.ApplyChangesResult = ApplyChangesResult;
    }
}
