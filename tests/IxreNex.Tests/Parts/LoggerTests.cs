using System;
using System.IO;
using System.Reflection;
using IxreNex.Logger;
using Xunit;

namespace IxreNex.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void WriteLog_AppendsEntriesToTheDayFileUnderLogsBesideTheProgram()
        {
            // A unique suffix gives these entries a file of their own, apart from other logging,
            // so it can be read whole and deleted.
            var rename = "_test" + Guid.NewGuid().ToString("N");
            // The Logs folder sits beside the entry assembly, which here is the test runner.
            var dir = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Logs");
            var file = Path.Combine(dir, string.Format("Log{0:ddMMyyyy}{1}.txt", DateTime.Now, rename));
            try
            {
                Logger.Logger.WriteLog(LoggerType.Error, "primero", MethodBase.GetCurrentMethod(), null, rename);
                Logger.Logger.WriteLog(LoggerType.Warning, "segundo", null, new Exception("x"), rename);

                var lines = File.ReadAllText(file).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(2, lines.Length);
                // An entry is the type, "-", a timestamp to the second, ": " and the message. The
                // exception's message follows after a space.
                Assert.Matches(@"^Error-\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d: primero$", lines[0]);
                Assert.Matches(@"^Warning-.*: segundo x$", lines[1]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
