using System.ServiceModel;
using System.ServiceModel.Channels;
using System;
using System.Diagnostics;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public class SendEmailServiceClient : Microsoft.Tools.ServiceModel.CFClientBase<ISendEmailService>, ISendEmailService {
    
    /// <summary>
    /// Initializes a new instance of the SendEmailServiceClient class.
    /// </summary>
    public SendEmailServiceClient() : 
            this(CreateDefaultBinding(), EndpointAddress) {
    }

    /// <summary>
    /// Initializes a new instance of the SendEmailServiceClient class.
    /// </summary>
    /// <param name="binding">The binding to be used by the client.</param>
    /// <param name="remoteAddress">The the endpoint address.</param>
    public SendEmailServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
        addProtectionRequirements(binding);
    }        
    
    private SendEmailResponse SendEmail(SendEmailRequest request) {
        Microsoft.Tools.ServiceModel.CFClientBase<ISendEmailService>.CFInvokeInfo invokeInfo = new Microsoft.Tools.ServiceModel.CFClientBase<ISendEmailService>.CFInvokeInfo();
        invokeInfo.Action = "http://tempuri.org/ISendEmailService/SendEmail";
        invokeInfo.RequestIsWrapped = true;
        invokeInfo.ReplyAction = "http://tempuri.org/ISendEmailService/SendEmailResponse";
        invokeInfo.ResponseIsWrapped = true;
        SendEmailResponse result = this.Invoke<SendEmailRequest, SendEmailResponse>(invokeInfo, request);
        return result;
    }
    
    /// <remarks/>
    public string SendEmail(string emailsTo, string subject, string customer, string password, string attachmentName, byte[] attachment) {
        SendEmailRequest inValue = new SendEmailRequest(emailsTo, subject, customer, password, attachmentName, attachment);
        SendEmailResponse retVal = SendEmail(inValue);
        return retVal.SendEmailResult;
    }
    
    private VerifySettignsResponse VerifySettigns(VerifySettignsRequest request) {
        Microsoft.Tools.ServiceModel.CFClientBase<ISendEmailService>.CFInvokeInfo invokeInfo = new Microsoft.Tools.ServiceModel.CFClientBase<ISendEmailService>.CFInvokeInfo();
        invokeInfo.Action = "http://tempuri.org/ISendEmailService/VerifySettigns";
        invokeInfo.RequestIsWrapped = true;
        invokeInfo.ReplyAction = "http://tempuri.org/ISendEmailService/VerifySettignsResponse";
        invokeInfo.ResponseIsWrapped = true;
        VerifySettignsResponse result = this.Invoke<VerifySettignsRequest, VerifySettignsResponse>(invokeInfo, request);
        return result;
    }
    
    /// <remarks/>
    public string VerifySettigns(string customer, string password) {
        VerifySettignsRequest inValue = new VerifySettignsRequest(customer, password);
        VerifySettignsResponse retVal = VerifySettigns(inValue);
        return retVal.VerifySettignsResult;
    }

    /// <summary>
    /// Creates the default binding for this client.
    /// </summary>
    /// <returns>
    /// The binding to use for this client.
    /// </returns>
    public static System.ServiceModel.Channels.Binding CreateDefaultBinding()
    {
        var result = new System.ServiceModel.Channels.CustomBinding();
        result.Elements.Add(new System.ServiceModel.Channels.TextMessageEncodingBindingElement(System.ServiceModel.Channels.MessageVersion.Soap11, System.Text.Encoding.UTF8));
        result.Elements.Add(new System.ServiceModel.Channels.HttpsTransportBindingElement());
        return result;
    }

    /// <summary>
    /// Apply security protection information to the binding.
    /// </summary>
    /// <param name="binding">The binding instance to be updated.</param>
    private void addProtectionRequirements(Binding binding)
    {
        if (!IsSecureMessageBinding(binding))
        {
            // The binding isn't a secure message binding, so just return.
            return;
        }

        #region Protection requirements
        var protectionRequirements = new System.ServiceModel.Security.ChannelProtectionRequirements();
        ApplyProtection("http://tempuri.org/ISendEmailService/SendEmail", protectionRequirements.IncomingSignatureParts, true);
        ApplyProtection("http://tempuri.org/ISendEmailService/SendEmail", protectionRequirements.IncomingEncryptionParts, true);
        ApplyProtection("http://tempuri.org/ISendEmailService/VerifySettigns", protectionRequirements.IncomingSignatureParts, true);
        ApplyProtection("http://tempuri.org/ISendEmailService/VerifySettigns", protectionRequirements.IncomingEncryptionParts, true);
        if ((binding.MessageVersion.Addressing == System.ServiceModel.Channels.AddressingVersion.None))
        {
            ApplyProtection("*", protectionRequirements.OutgoingSignatureParts, true);
            ApplyProtection("*", protectionRequirements.OutgoingEncryptionParts, true);
        }
        else
        {
            ApplyProtection("http://tempuri.org/ISendEmailService/SendEmailResponse", protectionRequirements.OutgoingSignatureParts, true);
            ApplyProtection("http://tempuri.org/ISendEmailService/SendEmailResponse", protectionRequirements.OutgoingEncryptionParts, true);
            ApplyProtection("http://tempuri.org/ISendEmailService/VerifySettignsResponse", protectionRequirements.OutgoingSignatureParts, true);
            ApplyProtection("http://tempuri.org/ISendEmailService/VerifySettignsResponse", protectionRequirements.OutgoingEncryptionParts, true);
        }
        Parameters.Add(protectionRequirements);
        #endregion
    }
    
    /// <summary>
    /// The default endpoint address that this class will use when creating connections.
    /// </summary>
    public static System.ServiceModel.EndpointAddress EndpointAddress = new System.ServiceModel.EndpointAddress("https://ws.scanservice.example/ws/SendEmailService.svc");
}
