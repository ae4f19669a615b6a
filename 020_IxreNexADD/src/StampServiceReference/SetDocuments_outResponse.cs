using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace IxreNex.ADD.StampServiceReference;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough]
[EditorBrowsable(EditorBrowsableState.Advanced)]
[MessageContract(WrapperName = "SetDocuments_outResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
public class SetDocuments_outResponse
{
    [MessageBodyMember(Namespace = "", Order = 0)]
    [XmlArray]
    [XmlArrayItem(Namespace = "http://tempuri.org/")]
    public Models.ValidationDocument[] SetDocuments_outResult;

    public SetDocuments_outResponse()
    {
    }

    public SetDocuments_outResponse(Models.ValidationDocument[] SetDocuments_outResult)
    {
        this.SetDocuments_outResult = SetDocuments_outResult;
    }
}
