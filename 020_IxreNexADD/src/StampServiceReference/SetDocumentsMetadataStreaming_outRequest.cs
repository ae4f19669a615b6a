using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace IxreNex.ADD.StampServiceReference;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough]
[EditorBrowsable(EditorBrowsableState.Advanced)]
[MessageContract(WrapperName = "SetDocumentsMetadataStreaming_out", WrapperNamespace = "http://tempuri.org/",
    IsWrapped = true)]
public class SetDocumentsMetadataStreaming_outRequest
{
    [MessageBodyMember(Namespace = "", Order = 0)] public string guid;

    public SetDocumentsMetadataStreaming_outRequest()
    {
    }

    public SetDocumentsMetadataStreaming_outRequest(string guid)
    {
        this.guid = guid;
    }
}
