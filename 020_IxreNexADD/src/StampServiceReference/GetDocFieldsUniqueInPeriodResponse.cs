using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace IxreNex.ADD.StampServiceReference;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough]
[EditorBrowsable(EditorBrowsableState.Advanced)]
[MessageContract(WrapperName = "GetDocFieldsUniqueInPeriodResponse", WrapperNamespace = "http://tempuri.org/",
    IsWrapped = true)]
public class GetDocFieldsUniqueInPeriodResponse
{
    [MessageBodyMember(Namespace = "", Order = 0)]
    [XmlArray]
    [XmlArrayItem(Namespace = "http://tempuri.org/")]
    public Models.MetadataField[] GetDocFieldsUniqueInPeriodResult;

    public GetDocFieldsUniqueInPeriodResponse()
    {
    }

    public GetDocFieldsUniqueInPeriodResponse(Models.MetadataField[] GetDocFieldsUniqueInPeriodResult)
    {
        this.GetDocFieldsUniqueInPeriodResult = GetDocFieldsUniqueInPeriodResult;
    }
}
