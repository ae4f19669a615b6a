using System.IO;
using com.appkey.api;
using IxreNex.Models;
using IxreNex.Models.Cliente;
using SyvaTec.Utils;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The licence questions go to the licence library through CShellApi; here they are refused
    /// (the AppKeyX stand-in, the empty support tables, no CommonRA.dll) and the callers take their
    /// refusal paths.
    /// </summary>
    public class LicenseTests
    {
        [Fact]
        public void Crear_WithTheLicenceRefused_StoresAnExpiredDemoLicenceThatNoCallerTakesAsValid()
        {
            string serial;
            new CShellApi().querySerial(out serial);
            Assert.Equal("", serial);
            Assert.True(new CShellApi().getLicenseRemainingDays() <= 0);

            // The two-argument manager keeps the licence in DbLocation (the tests' "test-data").
            string path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "test-data", "license.json");
            File.Delete(path);
            var manager = new LicenseManager(eAcceso.SyvaTec, ProductType.Programada);

            manager.Crear("1.0.0");
            LicenseInfo license = manager.ReadLicenseAsync().Result;

            Assert.True(File.Exists(path));
            Assert.Equal("DEMO", license.Serial);
            Assert.Equal("", license.Token);
            Assert.Equal("EXPIRED", license.Status);
            Assert.True(license.DaysRemaining <= 0);
            Assert.Equal("1.0.0", license.Version);
        }
    }
}
