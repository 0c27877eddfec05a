[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "SendEmail")]
public class SendEmailRequest
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public string emailsTo;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 1)]
    public string subject;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 2)]
    public string customer;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 3)]
    public string password;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 4)]
    public string attachmentName;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", DataType = "base64Binary", Order = 5)]
    public byte[] attachment;

    public SendEmailRequest()
    {
    }

    public SendEmailRequest(string emailsTo, string subject, string customer, string password, string attachmentName, byte[] attachment)
    {
        this.emailsTo = emailsTo;
        this.subject = subject;
        this.customer = customer;
        this.password = password;
        this.attachmentName = attachmentName;
        this.attachment = attachment;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "SendEmailResponse")]
public class SendEmailResponse
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public string SendEmailResult;

    public SendEmailResponse()
    {
    }

    public SendEmailResponse(string SendEmailResult)
    {
        this.SendEmailResult = SendEmailResult;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "VerifySettigns")]
public class VerifySettignsRequest
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public string customer;

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 1)]
    public string password;

    public VerifySettignsRequest()
    {
    }

    public VerifySettignsRequest(string customer, string password)
    {
        this.customer = customer;
        this.password = password;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", ElementName = "VerifySettignsResponse")]
public class VerifySettignsResponse
{

    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/", Order = 0)]
    public string VerifySettignsResult;

    public VerifySettignsResponse()
    {
    }

    public VerifySettignsResponse(string VerifySettignsResult)
    {
        this.VerifySettignsResult = VerifySettignsResult;
    }
}
