/*
 * Declares one awaitable callback that reports SACI install and active status.
 */
using System.Threading.Tasks;

namespace IxreNex.Abstractions.Connect
{
    public interface IADDServicePush
    {
        Task OnSACIStatusChanged(bool IsSaciInstalled, bool isActive, string endpoint, string GetTempDirectory);
    }
}
