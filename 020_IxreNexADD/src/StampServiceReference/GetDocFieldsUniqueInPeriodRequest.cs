using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace IxreNex.ADD.StampServiceReference;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough]
[EditorBrowsable(EditorBrowsableState.Advanced)]
[MessageContract(WrapperName = "GetDocFieldsUniqueInPeriod", WrapperNamespace = "http://tempuri.org/",
    IsWrapped = true)]
public class GetDocFieldsUniqueInPeriodRequest
{
    [MessageBodyMember(Namespace = "", Order = 0)] public string guidSession;

    [MessageBodyMember(Namespace = "", Order = 1)]
    [XmlArray]
    [XmlArrayItem(Namespace = "http://tempuri.org/")]
    public string[] fieldList;

    [MessageBodyMember(Namespace = "", Order = 2)] public string rfc;

    [MessageBodyMember(Namespace = "", Order = 3)] public string fromDate;

    [MessageBodyMember(Namespace = "", Order = 4)] public string toDate;

    public GetDocFieldsUniqueInPeriodRequest()
    {
    }

    public GetDocFieldsUniqueInPeriodRequest(string guidSession, string[] fieldList, string rfc, string fromDate,
        string toDate)
    {
        this.guidSession = guidSession;
        this.fieldList = fieldList;
        this.rfc = rfc;
        this.fromDate = fromDate;
        this.toDate = toDate;
    }
}
