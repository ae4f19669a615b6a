using System;
using System.IO;
using IxreNex.Common.Security;
using Xunit;

namespace IxreNex.Tests
{
    public class AppKeyXTests
    {
        [Fact]
        public void LoadFileToB64_PassesItsHookInTheStandInAndReadsTheFile()
        {
            // Three bytes are enough to check the encoding: 1, 2, 3 give the four Base64
            // characters "AQID".
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
            try
            {
                // modCommon.unlock() reaches libAppKeyX.so; without it the call fails and gives null.
                Assert.Equal("AQID", path.LoadFileToB64());
                // A path with no file gives null, not an exception.
                Assert.Null((path + ".no").LoadFileToB64());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
