/*
 * Startup diagnostics for a Windows service. StartupLogger picks a writable log file by falling
 * back through three locations and sends each message to that file and the console; errors and the
 * final startup result also go to the Windows Event Log. StartupValidator takes a non-null logger,
 * runs prerequisite checks in a fixed order, gathers their problems into error and warning lists,
 * and reports them through the logger. ValidateAll's boolean says whether startup may go on.
 * ConsoleRedirector is a separate TextWriter that turns character and line writes into whole lines
 * for a callback.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;

namespace IxreNex.XMLService
{


    /// <summary>
    /// Base TextWriter overloads such as Write(string) reach Write(char) one character at a time,
    /// so they pass through the same line buffering as direct character writes.
    /// </summary>
    public class ConsoleRedirector : System.IO.TextWriter
    {
        /// <summary>
        /// Called once per completed line, always while _lock is held, so calls never overlap.
        /// </summary>
        private readonly System.Action<string> _writeAction;
        private readonly System.Text.StringBuilder _buffer;
        /// <summary>
        /// Guards _buffer so characters from concurrent writers are not mixed within one buffered
        /// line.
        /// </summary>
        private readonly object _lock;
        /// <summary>
        /// Text reaches the callback as strings, so this value only matters to code that reads
        /// Encoding.
        /// </summary>
        public override System.Text.Encoding Encoding => System.Text.Encoding.UTF8;
        public ConsoleRedirector(System.Action<string> writeAction)
        {
            _buffer = new System.Text.StringBuilder();
            _lock = new object();
            _writeAction = writeAction;
        }

        /// <summary>
        /// Buffer a single character, flushing on newline.
        /// </summary>
        public override void Write(char value)
        {
            lock (_lock)
            {
                // Only '\n' ends a line. The newline itself is not stored, because FlushBuffer
                // appends Environment.NewLine. Writing 'a', 'b', '\n' hands "ab" plus NewLine to
                // the callback and leaves the buffer empty.
                if (value != '\n')
                {
                    _buffer.Append(value);
                    return;
                }
                FlushBuffer();
            }
        }

        /// <summary>
        /// Appends the full string to the buffer and flushes it as one line.
        /// </summary>
        public override void WriteLine(string value)
        {
            // Any partial line left by Write(char) is joined with value. Write('x') followed by
            // WriteLine("y") gives one callback with "xy" plus NewLine. A null value appends
            // nothing and just flushes.
            lock (_lock)
            {
                _buffer.Append(value);
                FlushBuffer();
            }
        }

        /// <summary>
        /// Callers must hold _lock. The buffer is cleared before the callback runs, so an exception
        /// from the callback still leaves it empty.
        /// </summary>
        private void FlushBuffer()
        {
            var text = _buffer.ToString();
            _buffer.Clear();
            _writeAction(text + System.Environment.NewLine);
        }
    }

    /// <summary>
    /// File-based startup logger that works independently of Event Log sources.
    /// </summary>
    public sealed class StartupLogger : System.IDisposable
    {
        /// <summary>
        /// EnsureEventSource registers this source under the Application log, and every Event Log
        /// write uses it.
        /// </summary>
        private const string EventSourceName = "SyvaTecService";
        private const string LogFileName = "startup-log.txt";
        private readonly string _logPath;
        private readonly System.IO.StreamWriter _writer;
        private bool _disposed;

        /// <summary>
        /// Resolves the path first, then opens the file in append mode, so each start adds a header
        /// block to the same file. If opening or writing the header fails, _writer stays null and
        /// later messages go only to the console and the Event Log. An exception from
        /// ResolveLogPath's last fallback is not caught here and propagates out of the constructor.
        /// </summary>
        public StartupLogger()
        {
            _logPath = ResolveLogPath();
            try
            {
                // AutoFlush writes each line to disk at once, so the log keeps everything written
                // before the process ends abruptly during startup.
                _writer = new System.IO.StreamWriter(_logPath, append: true, encoding: System.Text.Encoding.UTF8)
                {
                    AutoFlush = true,
                };
                _writer.WriteLine($"=== Inicio del servicio: {System.DateTime.Now:yyyy-MM-dd HH:mm:ss} ===");
                _writer.WriteLine("Usuario: " + System.Environment.UserDomainName + "\\" + System.Environment.UserName);
                _writer.WriteLine("Máquina: " + System.Environment.MachineName);
                _writer.WriteLine($"OS: {System.Environment.OSVersion}");
                _writer.WriteLine($"64-bit OS: {System.Environment.Is64BitOperatingSystem}");
                _writer.WriteLine($"64-bit Process: {System.Environment.Is64BitProcess}");
                _writer.WriteLine("Directorio base: " + System.AppDomain.CurrentDomain.BaseDirectory);
                _writer.WriteLine("Log ubicado en: " + _logPath);
                _writer.WriteLine(new string('-', 80));
            }
            catch
            {
                _writer = null;
            }
            // Runs even when the log file could not be opened, so Event Log reporting does not
            // depend on file logging.
            EnsureEventSource();
        }

        public string LogPath => _logPath;

        /// <summary>
        /// Info and Warn write only to the file and the console. Error and StartupResult also write
        /// to the Event Log.
        /// </summary>
        public void Info(string message)
        {
            var line = $"[{System.DateTime.Now:HH:mm:ss}] [INFO] {message}";
            _writer?.WriteLine(line);
            System.Console.WriteLine(line);
        }

        public void Warn(string message)
        {
            var line = $"[{System.DateTime.Now:HH:mm:ss}] [WARN] {message}";
            _writer?.WriteLine(line);
            System.Console.WriteLine(line);
        }

        /// <summary>
        /// The Event Log entry gets only message. The exception type and text go to the file and
        /// console line, and the stack trace goes only to the file.
        /// </summary>
        public void Error(string message, System.Exception ex = null)
        {
            var line = ex != null
                ? $"[{System.DateTime.Now:HH:mm:ss}] [ERROR] {message} | {ex.GetType().Name}: {ex.Message}"
                : $"[{System.DateTime.Now:HH:mm:ss}] [ERROR] {message}";
            _writer?.WriteLine(line);
            if (ex != null)
            {
                _writer?.WriteLine("  StackTrace: " + ex.StackTrace);
            }
            System.Console.WriteLine(line);
            WriteEventLog(message, System.Diagnostics.EventLogEntryType.Error);
        }

        /// <summary>
        /// The '=' rule closes the startup section, mirroring the '-' rule after the header.
        /// Success becomes an Information event and failure an Error event.
        /// </summary>
        public void StartupResult(bool success, string detail)
        {
            var prefix = success ? "ÉXITO" : "FALLO";
            var line = $"[{System.DateTime.Now:HH:mm:ss}] [STARTUP-{prefix}] {detail}";
            _writer?.WriteLine(line);
            _writer?.WriteLine(new string('=', 80));
            System.Console.WriteLine(line);
            WriteEventLog($"Inicio del servicio: {prefix}. {detail}", success
                ? System.Diagnostics.EventLogEntryType.Information
                : System.Diagnostics.EventLogEntryType.Error);
        }

        /// <summary>
        /// Tries three locations in order and probes each of the first two by creating and deleting
        /// a temporary file, since a directory can exist yet not be writable by the service
        /// account. If DbLocation is unset and the executable's folder is read-only, the result is
        /// the folder under CommonApplicationData.
        /// </summary>
        private static string ResolveLogPath()
        {
            // 1. DbLocation from App.config
            var dbLocation = System.Configuration.ConfigurationManager.AppSettings["DbLocation"];
            if (!string.IsNullOrEmpty(dbLocation))
            {
                try
                {
                    // CreateDirectory does nothing when the folder exists. Any failure in creation
                    // or the probe falls through to the next option.
                    System.IO.Directory.CreateDirectory(dbLocation);
                    // The GUID in "N" format, 32 hex digits without hyphens, gives each probe a
                    // unique name, so it cannot clash with another probe or an existing file.
                    var testPath = System.IO.Path.Combine(dbLocation, $".logtest_{System.Guid.NewGuid():N}.tmp");
                    System.IO.File.WriteAllText(testPath, "");
                    System.IO.File.Delete(testPath);
                    return System.IO.Path.Combine(dbLocation, LogFileName);
                }
                catch
                {
                    // Fall through to next option
                }
            }

            // 2. Base directory of the executable
            try
            {
                var baseDir = System.AppDomain.CurrentDomain.BaseDirectory;
                var testPath = System.IO.Path.Combine(baseDir, $".logtest_{System.Guid.NewGuid():N}.tmp");
                System.IO.File.WriteAllText(testPath, "");
                System.IO.File.Delete(testPath);
                return System.IO.Path.Combine(baseDir, LogFileName);
            }
            catch
            {
                // Fall through to last resort
            }

            // 3. %ProgramData%\SyvaTec
            var progData = System.IO.Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                "SyvaTec");
            // This last option has no probe and no catch, so a failure here is thrown to the
            // caller.
            System.IO.Directory.CreateDirectory(progData);
            return System.IO.Path.Combine(progData, LogFileName);
        }

        /// <summary>
        /// Creating a source usually needs administrative rights. Without them the check fails
        /// quietly and WriteEventLog then writes nothing.
        /// </summary>
        private void EnsureEventSource()
        {
            try
            {
                if (!System.Diagnostics.EventLog.SourceExists(EventSourceName))
                {
                    System.Diagnostics.EventLog.CreateEventSource(EventSourceName, "Application");
                }
            }
            catch
            {
                // Not running as admin or event log unavailable — ignore.
            }
        }

        private void WriteEventLog(string message, System.Diagnostics.EventLogEntryType type)
        {
            try
            {
                // Writing only when the source already exists keeps WriteEntry from trying to
                // register the source itself.
                if (System.Diagnostics.EventLog.SourceExists(EventSourceName))
                {
                    System.Diagnostics.EventLog.WriteEntry(EventSourceName, message, type);
                }
            }
            catch
            {
                // Silent failure — event log is best-effort.
            }
        }

        /// <summary>
        /// The _disposed flag makes repeated Dispose calls harmless.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _writer?.Flush();
                _writer?.Dispose();
                _disposed = true;
            }
        }
    }

    /// <summary>
    /// Validates critical runtime prerequisites before the service starts.
    /// Checks: native SQLite, critical DLL assemblies, data directory writability.
    /// </summary>
    public partial class StartupValidator
    {
        private readonly StartupLogger _logger;
        /// <summary>
        /// Any entry here makes ValidateAll return false.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _errors;
        /// <summary>
        /// Entries here are only logged and do not block startup.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _warnings;

        public StartupValidator(StartupLogger logger)
        {
            _errors = new System.Collections.Generic.List<string>();
            _warnings = new System.Collections.Generic.List<string>();
            _logger = logger ?? throw new System.ArgumentNullException(nameof(logger));
        }

        public System.Collections.Generic.IReadOnlyList<string> Errors => _errors;
        public System.Collections.Generic.IReadOnlyList<string> Warnings => _warnings;

        /// <summary>
        /// Clears both lists so one instance can be validated again. The shown checks catch their
        /// own exceptions and record problems, so every check still runs after an earlier one
        /// fails. Warnings are logged one by one, and errors are joined with "; " into one Error
        /// call. Errors "A" and "B" give "...2 error(es): A; B" and a result of false. Afterwards
        /// the Errors and Warnings properties still hold the results for the caller.
        /// </summary>
        public bool ValidateAll(string dbLocation)
        {
            _logger.Info("Iniciando validación de prerrequisitos...");
            _errors.Clear();
            _warnings.Clear();

            ValidateSqliteNative();
            ValidateDataDirectory(dbLocation);
            ValidateCriticalAssemblies();
            ValidateHttpPort();

            if (_warnings.Count > 0)
            {
                foreach (var w in _warnings)
                {
                    _logger.Warn(w);
                }
            }

            if (_errors.Count > 0)
            {
                var summary = string.Join("; ", _errors);
                _logger.Error($"Validación fallida con {_errors.Count} error(es): {summary}");
                return false;
            }

            _logger.Info("Todos los prerrequisitos validados correctamente.");
            return true;
        }

        /// <summary>
        /// A file-existence check alone would not prove the library loads, so after finding the
        /// file this opens an in-memory database and queries the version. A 64-bit process on
        /// Windows looks at baseDir\x64\e_sqlite3.dll first, then baseDir\e_sqlite3.dll. If neither
        /// exists, the error is recorded and no connection is tried.
        /// </summary>
        private void ValidateSqliteNative()
        {
            _logger.Info("Validando SQLite nativa...");
            try
            {
                var baseDir = System.AppDomain.CurrentDomain.BaseDirectory;
                var arch = System.Environment.Is64BitProcess ? "x64" : "x86";
                // The native library of the SQLite package the build uses (System.Data.SQLite 2.0.4
                // loads e_sqlite3, not SQLite.Interop.dll).
                var nativeName = System.IO.Path.DirectorySeparatorChar == '\\' ? "e_sqlite3.dll" : "libe_sqlite3.so";
                // A backslash separator is taken to mean Windows. Otherwise the shared-object name
                // is used.
                var nativeDllPath = System.IO.Path.Combine(baseDir, arch, nativeName);

                if (!System.IO.File.Exists(nativeDllPath))
                {
                    var rootDllPath = System.IO.Path.Combine(baseDir, nativeName);
                    if (!System.IO.File.Exists(rootDllPath))
                    {
                        _errors.Add($"{nativeName} no encontrada. Se buscó en: '{nativeDllPath}' y '{rootDllPath}'. " +
                            $"Proceso es {arch}. El instalador debe copiar la DLL nativa correspondiente.");
                        return;
                    }
                }

                // ":memory:" opens a private, throwaway database, so the test touches no data
                // file.
                using (var conn = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:;Version=3;"))
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT sqlite_version()";
                        var version = cmd.ExecuteScalar()?.ToString();
                        _logger.Info($"  SQLite nativa OK. Versión: {version}");
                    }
                }
            }
            catch (System.DllNotFoundException ex)
            {
                _errors.Add($"SQLite.Interop.dll no encontrada o incompatible con la arquitectura del sistema. " +
                    $"Proceso: {(System.Environment.Is64BitProcess ? "x64" : "x86")}. " +
                    $"Detalle: {ex.Message}");
            }
            catch (System.BadImageFormatException ex)
            {
                _errors.Add($"SQLite.Interop.dll tiene arquitectura incorrecta. " +
                    $"El proceso es {(System.Environment.Is64BitProcess ? "64-bit" : "32-bit")} pero la DLL parece ser de otra arquitectura. " +
                    $"Detalle: {ex.Message}");
            }
            catch (System.Exception ex)
            {
                _errors.Add($"Error inesperado al validar SQLite: {ex.GetType().Name}: {ex.Message}");
            }
        }

        /// <summary>
        /// A null or blank path is an error and skips the checks. The inner catch tells a failed
        /// write apart from a failed directory creation. Other exceptions from the write or delete,
        /// such as IOException, reach the outer general catch.
        /// </summary>
        private void ValidateDataDirectory(string dbLocation)
        {
            _logger.Info($"Validando directorio de datos: {dbLocation ?? "(null)"}...");
            if (string.IsNullOrWhiteSpace(dbLocation))
            {
                _errors.Add("DbLocation no está configurado en App.config. Agregue la clave <add key=\"DbLocation\" value=\"C:\\DescargasSyvaTec\" /> en appSettings.");
                return;
            }

            try
            {
                System.IO.Directory.CreateDirectory(dbLocation);
                // Uses a unique name so concurrent starts or leftover files cannot clash.
                var testFile = System.IO.Path.Combine(dbLocation, $".startup_test_{System.Guid.NewGuid():N}.tmp");
                try
                {
                    System.IO.File.WriteAllText(testFile, "test");
                    System.IO.File.Delete(testFile);
                    _logger.Info($"  Directorio de datos OK. Permisos de escritura verificados.");
                }
                catch (System.UnauthorizedAccessException)
                {
                    _errors.Add($"Sin permisos de escritura en el directorio de datos '{dbLocation}'. " +
                        $"Usuario actual: {System.Environment.UserDomainName}\\{System.Environment.UserName}. " +
                        $"Verifique que la cuenta del servicio tenga permisos Full Control en esta ruta.");
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                _errors.Add($"Sin permisos para crear el directorio '{dbLocation}'. " +
                    $"Usuario: {System.Environment.UserDomainName}\\{System.Environment.UserName}. " +
                    $"Cree el directorio manualmente y otorgue permisos a la cuenta del servicio.");
            }
            catch (System.Exception ex)
            {
                _errors.Add($"Error al validar directorio de datos '{dbLocation}': {ex.GetType().Name}: {ex.Message}");
            }
        }

        /// <summary>
        /// Each name is loaded with Assembly.Load, which uses normal probing and any binding
        /// redirects in the config. A missing file or a version mismatch becomes an error, and any
        /// other failure becomes only a warning.
        /// </summary>
        private void ValidateCriticalAssemblies()
        {
            _logger.Info("Validando ensamblados críticos...");
            string[] criticalAssemblies =
            {
                "System.Text.Json",
                "Newtonsoft.Json",
                // The Owin self-host and SignalR server: the stand-in's assembly (stubs/SignalR).
                "SignalR.Server",
                "System.Runtime.CompilerServices.Unsafe",
                "System.Memory",
                "System.Threading.Tasks.Extensions",
                "Microsoft.Bcl.AsyncInterfaces",
                "System.Data.SQLite",
            };

            int loaded = 0;
            foreach (var name in criticalAssemblies)
            {
                try
                {
                    var assembly = System.Reflection.Assembly.Load(name);
                    _logger.Info($"  OK: {name} v{assembly.GetName().Version}");
                    // Counts only successes. With one missing assembly the summary reads 7/8.
                    loaded++;
                }
                catch (System.IO.FileNotFoundException)
                {
                    _errors.Add($"Ensamblado faltante: {name}. No se encontró en '{System.AppDomain.CurrentDomain.BaseDirectory}'. Verifique que el instalador incluya esta DLL.");
                }
                catch (System.IO.FileLoadException ex)
                {
                    _errors.Add($"Ensamblado incompatible: {name}. La versión encontrada no coincide con el binding redirect configurado. Detalle: {ex.Message}");
                }
                catch (System.Exception ex)
                {
                    _warnings.Add($"No se pudo validar {name}: {ex.GetType().Name}: {ex.Message}");
                }
            }
            _logger.Info($"  Ensamblados validados: {loaded}/{criticalAssemblies.Length}");
        }
    }
}
