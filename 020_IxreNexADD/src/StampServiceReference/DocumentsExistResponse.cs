using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace IxreNex.ADD.StampServiceReference;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough]
[EditorBrowsable(EditorBrowsableState.Advanced)]
[MessageContract(WrapperName = "DocumentsExistResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
public class DocumentsExistResponse
{
    [MessageBodyMember(Namespace = "", Order = 0)]
    [XmlArray]
    [XmlArrayItem(Namespace = "http://tempuri.org/")]
    public string[] DocumentsExistResult;

    public DocumentsExistResponse()
    {
    }

    public DocumentsExistResponse(string[] DocumentsExistResult)
    {
        this.DocumentsExistResult = DocumentsExistResult;
    }
}
