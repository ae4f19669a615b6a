using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace IxreNex.ADD.StampServiceReference;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough]
[EditorBrowsable(EditorBrowsableState.Advanced)]
[MessageContract(WrapperName = "DocumentsExist", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
public class DocumentsExistRequest
{
    [MessageBodyMember(Namespace = "", Order = 0)]
    public string guidSession;

    [MessageBodyMember(Namespace = "", Order = 1)]
    [XmlArray]
    [XmlArrayItem(Namespace = "http://tempuri.org/")]
    public string[] uuidList;

    public DocumentsExistRequest()
    {
    }

    public DocumentsExistRequest(string guidSession, string[] uuidList)
    {
        this.guidSession = guidSession;
        this.uuidList = uuidList;
    }
}
