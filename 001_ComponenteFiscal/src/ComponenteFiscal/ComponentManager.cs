using ComponenteFiscal.Domain;
using ComponenteFiscal.Sign;
using System;

namespace ComponenteFiscal
{
    /// <summary>
    /// Entrada pública del componente. Firma con el Signer que indica el setting SignerEntity y
    /// devuelve el resultado en lugar de lanzar la excepción.
    /// </summary>
    public class ComponentManager
    {
        public ActionResult Sign(byte[] cer, byte[] key, string password, string strToSign)
        {
            var result = new ActionResult { Status = Status.Error };
            try
            {
                result.Signature = new SignFactory().Sign(cer, key, password, strToSign);
                result.IsSigned = !string.IsNullOrEmpty(result.Signature);
                if (result.IsSigned)
                {
                    result.Status = Status.Success;
                }
            }
            catch (InternalException e)
            {
                result.Error = new Error { Code = e.Code, Message = e.Message };
            }
            catch (Exception e)
            {
                result.Error = new Error { Message = e.Message };
            }
            return result;
        }
    }
}
