using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace IxreNex.ADD.StampServiceReference;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough]
[EditorBrowsable(EditorBrowsableState.Advanced)]
[MessageContract(WrapperName = "SetDocumentsMetadataStreaming_outResponse", WrapperNamespace = "http://tempuri.org/",
    IsWrapped = true)]
public class SetDocumentsMetadataStreaming_outResponse
{
    [MessageBodyMember(Namespace = "", Order = 0)]
    [XmlArray]
    [XmlArrayItem(Namespace = "http://tempuri.org/")]
    public Models.ValidationDocument[] SetDocumentsMetadataStreaming_outResult;

    public SetDocumentsMetadataStreaming_outResponse()
    {
    }

    public SetDocumentsMetadataStreaming_outResponse(Models.ValidationDocument[] SetDocumentsMetadataStreaming_outResult)
    {
        this.SetDocumentsMetadataStreaming_outResult = SetDocumentsMetadataStreaming_outResult;
    }
}
