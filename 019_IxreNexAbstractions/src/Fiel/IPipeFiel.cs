/*
 * Declares one member that takes a pipe request and notifier for certificate expiration.
 */
using System.Threading.Tasks;
using IxreNex.Models;

namespace IxreNex.Abstractions.Fiel
{
    public interface IPipeFiel
    {
        Task GetCertExpiration(PipeRequest request, PipeNotifier notify);
    }
}
