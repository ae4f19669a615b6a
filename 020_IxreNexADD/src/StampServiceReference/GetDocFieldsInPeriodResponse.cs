using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace IxreNex.ADD.StampServiceReference;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough]
[EditorBrowsable(EditorBrowsableState.Advanced)]
[MessageContract(WrapperName = "GetDocFieldsInPeriodResponse", WrapperNamespace = "http://tempuri.org/",
    IsWrapped = true)]
public class GetDocFieldsInPeriodResponse
{
    [MessageBodyMember(Namespace = "", Order = 0)]
    [XmlArray]
    [XmlArrayItem(Namespace = "http://tempuri.org/")]
    public string[] GetDocFieldsInPeriodResult;

    public GetDocFieldsInPeriodResponse()
    {
    }

    public GetDocFieldsInPeriodResponse(string[] GetDocFieldsInPeriodResult)
    {
        this.GetDocFieldsInPeriodResult = GetDocFieldsInPeriodResult;
    }
}
