using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using IxreNex.XMLService;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>The settings are the tests' App.config: DbLocation "test-data", SignalRPort 18080.</summary>
    public class XmlServiceStartupTests
    {
        [Fact]
        public void StartupLogger_WritesTheStartupLogInDbLocation()
        {
            // Relative to the working directory, matching DbLocation "test-data" in App.config.
            var path = Path.GetFullPath(Path.Combine("test-data", "startup-log.txt"));
            // Removes a previous run's log so the checks below see only this run's lines.
            File.Delete(path);
            // Disposing before reading the file lets all entries be written out.
            using (var logger = new StartupLogger())
            {
                Assert.Equal(path, Path.GetFullPath(logger.LogPath));
                logger.Info("uno");
                logger.Error("dos", new IOException("disco"));
                logger.StartupResult(false, "tres");
            }

            var text = File.ReadAllText(path);
            Assert.Contains("=== Inicio del servicio:", text);
            Assert.Contains("[INFO] uno", text);
            Assert.Contains("[ERROR] dos | IOException: disco", text);
            Assert.Contains("[STARTUP-FALLO] tres", text);
        }

        [Fact]
        public void ValidateAll_ReportsEachMissingPrerequisite()
        {
            using (var logger = new StartupLogger())
            {
                var validator = new StartupValidator(logger);
                // SQLite's native library (e_sqlite3), the assemblies (the Owin host: the SignalR
                // stand-in), the data folder and the port are all there.
                Assert.True(validator.ValidateAll(Path.GetFullPath("test-data")));
                Assert.Empty(validator.Errors);

                // Holding port 18080 makes the port check fail on purpose.
                var busy = new TcpListener(IPAddress.Loopback, 18080);
                busy.Start();
                try
                {
                    Assert.False(validator.ValidateAll(null));
                }
                finally
                {
                    busy.Stop();
                }
                Assert.Contains(validator.Errors, e => e.StartsWith("DbLocation no está configurado"));
                Assert.Contains(validator.Errors, e => e.StartsWith("El puerto HTTP 18080 está en uso"));
                // Exactly two errors: the null DbLocation and the busy port; every other
                // prerequisite still passes.
                Assert.Equal(2, validator.Errors.Count);
            }
        }

        [Fact]
        public void ConsoleRedirector_HandsOnWholeLinesOnly()
        {
            var lines = new List<string>();
            var writer = new ConsoleRedirector(lines.Add);
            // Only "ab\n" is handed on; "cd" waits until WriteLine completes it as "cde".
            writer.Write("ab\ncd");
            // Newlines are normalised so the check holds whatever Environment.NewLine is.
            Assert.Equal(new[] { "ab\n" }, lines.Select(l => l.Replace(System.Environment.NewLine, "\n")));
            writer.WriteLine("e");
            Assert.Equal("cde" + System.Environment.NewLine, lines[1]);
        }
    }
}
