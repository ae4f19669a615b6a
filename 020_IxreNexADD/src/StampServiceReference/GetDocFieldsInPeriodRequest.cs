using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace IxreNex.ADD.StampServiceReference;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough]
[EditorBrowsable(EditorBrowsableState.Advanced)]
[MessageContract(WrapperName = "GetDocFieldsInPeriod", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
public class GetDocFieldsInPeriodRequest
{
    [MessageBodyMember(Namespace = "", Order = 0)] public string guidSession;

    [MessageBodyMember(Namespace = "", Order = 1)] public string fieldName;

    [MessageBodyMember(Namespace = "", Order = 2)] public string rfc;

    [MessageBodyMember(Namespace = "", Order = 3)] public string fromDate;

    [MessageBodyMember(Namespace = "", Order = 4)] public string toDate;

    [MessageBodyMember(Namespace = "", Order = 5)] public int fromDoc;

    [MessageBodyMember(Namespace = "", Order = 6)] public int toDoc;

    public GetDocFieldsInPeriodRequest()
    {
    }

    public GetDocFieldsInPeriodRequest(string guidSession, string fieldName, string rfc, string fromDate, string toDate,
        int fromDoc, int toDoc)
    {
        this.guidSession = guidSession;
        this.fieldName = fieldName;
        this.rfc = rfc;
        this.fromDate = fromDate;
        this.toDate = toDate;
        this.fromDoc = fromDoc;
        this.toDoc = toDoc;
    }
}
