/*
 * Times a synchronous or asynchronous delegate and logs how long it took, how much the GC heap
 * grew and how much processor time the process used. The work is switched on by an app setting
 * that is read once when the class loads. All four Measure and MeasureAsync overloads follow the
 * same path: when logging is off they just run the delegate. Otherwise they snapshot memory, a
 * ValueStopwatch and process CPU time, run the delegate, log any exception through LogError and
 * rethrow it, then in finally compute the differences and pass them to LogPerformance, which
 * writes from a thread-pool task.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using IxreNex.Logger;

namespace IxreNex.WF.Utils
{
    public static class PerformanceLogger
    {
        /// <summary>
        /// Evaluated once during type initialization, so changing EnableExecutionTimingLog later
        /// has no effect on a process that has already used this class.
        /// </summary>
        private static readonly bool LogEnabled = GetLogEnabledSetting();

        //
        // Summary:
        //     Obtiene bandera de activacion de log de rendimientos
        private static bool GetLogEnabledSetting()
        {
            var enableStr = System.Configuration.ConfigurationManager.AppSettings["EnableExecutionTimingLog"];
            // A missing or unparsable value disables logging. bool.TryParse ignores case, so
            // "True" enables it, while "1" or "yes" leave it false.
            return bool.TryParse(enableStr, out var result) ? result : false;
        }

        //
        // Summary:
        //     Mide el rendimiento de una acción sincrónica y registra el resultado.
        //
        // Parameters:
        //   process:
        //     La acción sincrónica a medir.
        //
        //   processName:
        //     El nombre realizado para el proceso.
        public static void Measure(Action process, string processName)
        {
            // The disabled path has no try/catch, so exceptions reach the caller without being
            // logged.
            if (LogEnabled != true)
            {
                process();
                return;
            }
            // Does not force a collection, so a GC during process() can make memoryDiff negative.
            long allocatedBefore = GC.GetTotalMemory(forceFullCollection: false);
            ValueStopwatch valueStopwatch = ValueStopwatch.StartNew();
            Process currentProcess = Process.GetCurrentProcess();
            // TotalProcessorTime covers every thread of the process, so cpuUsed also counts work
            // that other threads did during the interval.
            System.TimeSpan cpuBefore = currentProcess.TotalProcessorTime;
            try
            {
                process();
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace. The finally block still runs, so
                // a failing call produces both an error entry and a timing entry.
                LogError(processName, ex);
                throw;
            }
            finally
            {
                // StartNew always stores a timestamp, and this check keeps GetElapsedTime from
                // throwing if that timestamp were zero.
                if (valueStopwatch.IsActive)
                {
                    System.TimeSpan elapsed = valueStopwatch.GetElapsedTime();
                    long allocatedAfter = GC.GetTotalMemory(forceFullCollection: false);
                    // Example: 10,485,760 bytes before and 12,582,912 after gives 2,097,152, which
                    // LogPerformance shows as 2.00 MB.
                    long memoryDiff = allocatedAfter - allocatedBefore;
                    System.TimeSpan cpuAfter = currentProcess.TotalProcessorTime;
                    System.TimeSpan cpuUsed = cpuAfter - cpuBefore;
                    LogPerformance(processName, elapsed, memoryDiff, cpuUsed);
                }
            }
        }

        //
        // Summary:
        //     Mide el rendimiento de una acción sincrónica y registra el resultado.
        //
        // Parameters:
        //   process:
        //     La acción sincrónica a medir.
        //
        //   processName:
        //     El nombre realizado para el proceso.
        public static T Measure<T>(Func<T> process, string processName)
        {
            if (LogEnabled != true)
            {
                return process.Invoke();
            }
            long allocatedBefore = GC.GetTotalMemory(forceFullCollection: false);
            ValueStopwatch valueStopwatch = ValueStopwatch.StartNew();
            Process currentProcess = Process.GetCurrentProcess();
            System.TimeSpan cpuBefore = currentProcess.TotalProcessorTime;
            try
            {
                // The finally block runs after process() has produced its value but before the
                // method returns it, so the measurements cover only the delegate.
                return process();
            }
            catch (Exception ex)
            {
                LogError(processName, ex);
                throw;
            }
            finally
            {
                if (valueStopwatch.IsActive)
                {
                    System.TimeSpan elapsed = valueStopwatch.GetElapsedTime();
                    long allocatedAfter = GC.GetTotalMemory(forceFullCollection: false);
                    long memoryDiff = allocatedAfter - allocatedBefore;
                    System.TimeSpan cpuAfter = currentProcess.TotalProcessorTime;
                    System.TimeSpan cpuUsed = cpuAfter - cpuBefore;
                    LogPerformance(processName, elapsed, memoryDiff, cpuUsed);
                }
            }
        }

        //
        // Summary:
        //     Mide el rendimiento de una acción asincrónica y registra el resultado.
        //
        // Parameters:
        //   process:
        //     La acción asincrónica a medir.
        //
        //   processName:
        //     El nombre realizado para el proceso.
        public static async Task MeasureAsync(Func<Task> process, string processName)
        {
            if (LogEnabled != true)
            {
                // With ConfigureAwait(false), the rest of this method, including the timing and
                // logging in finally, may run on a thread-pool thread instead of the caller's UI
                // context.
                await process().ConfigureAwait(continueOnCapturedContext: false);
                return;
            }
            long allocatedBefore = GC.GetTotalMemory(forceFullCollection: false);
            ValueStopwatch valueStopwatch = ValueStopwatch.StartNew();
            Process currentProcess = Process.GetCurrentProcess();
            System.TimeSpan cpuBefore = currentProcess.TotalProcessorTime;
            try
            {
                // Elapsed time includes time spent waiting on the awaited task, so for I/O-bound
                // work it can far exceed cpuUsed.
                await process().ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                LogError(processName, ex);
                throw;
            }
            finally
            {
                if (valueStopwatch.IsActive)
                {
                    System.TimeSpan elapsed = valueStopwatch.GetElapsedTime();
                    long allocatedAfter = GC.GetTotalMemory(forceFullCollection: false);
                    long memoryDiff = allocatedAfter - allocatedBefore;
                    System.TimeSpan cpuAfter = currentProcess.TotalProcessorTime;
                    System.TimeSpan cpuUsed = cpuAfter - cpuBefore;
                    LogPerformance(processName, elapsed, memoryDiff, cpuUsed);
                }
            }
        }

        //
        // Summary:
        //     Mide el rendimiento de una acción asincrónica y registra el resultado.
        //
        // Parameters:
        //   process:
        //     La acción asincrónica a medir.
        //
        //   processName:
        //     El nombre realizado para el proceso.
        public static async Task<T> MeasureAsync<T>(Func<Task<T>> process, string processName)
        {
            if (LogEnabled != true)
            {
                return await process().ConfigureAwait(continueOnCapturedContext: false);
            }
            long allocatedBefore = GC.GetTotalMemory(forceFullCollection: false);
            ValueStopwatch valueStopwatch = ValueStopwatch.StartNew();
            Process currentProcess = Process.GetCurrentProcess();
            System.TimeSpan cpuBefore = currentProcess.TotalProcessorTime;
            try
            {
                // Awaiting inside the try means faults of the returned task are caught and logged
                // here, not only exceptions thrown synchronously by process().
                return await process().ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                LogError(processName, ex);
                throw;
            }
            finally
            {
                if (valueStopwatch.IsActive)
                {
                    System.TimeSpan elapsed = valueStopwatch.GetElapsedTime();
                    long allocatedAfter = GC.GetTotalMemory(forceFullCollection: false);
                    long memoryDiff = allocatedAfter - allocatedBefore;
                    System.TimeSpan cpuAfter = currentProcess.TotalProcessorTime;
                    System.TimeSpan cpuUsed = cpuAfter - cpuBefore;
                    LogPerformance(processName, elapsed, memoryDiff, cpuUsed);
                }
            }
        }

        //
        // Summary:
        //     Registra el rendimiento de un proceso.
        //
        // Parameters:
        //   processName:
        //     Nombre del proceso.
        //
        //   elapsed:
        //     El rendimiento del proceso.
        private static void LogPerformance(string processName, System.TimeSpan elapsed, long memoryDiff, System.TimeSpan cpuUsed)
        {
            // Fire-and-forget: the caller returns without waiting for the write. Entries from
            // concurrent measurements can reach the log in any order, and any failure while
            // formatting or writing is swallowed.
            Task.Run(delegate
            {
                try
                {
                    // Pads the name to 45 characters so columns line up, and marks runs over 1000
                    // ms with "*". For example, 1234.567 ms prints as "*1234.57 ms". The byte
                    // difference is divided by 1,048,576 to give megabytes.
                    string message = processName.PadRight(45) + $"Tiempo: {((elapsed.TotalMilliseconds > 1000.0) ? "*" : "")}{elapsed.TotalMilliseconds:F2} ms\t" + $"Memoria Aumentada: {(double)memoryDiff / 1048576.0:F2} MB\t" + $"CPU Usado: {cpuUsed.TotalMilliseconds:F2} ms";
                    IxreNex.Logger.Logger.WriteLog(LoggerType.Error, message, (MethodBase)null, null);
                }
                catch
                {
                }
            });
        }

        //
        // Summary:
        //      Registra una excepción en el log.
        //
        // Parameters:
        //   processName:
        //      Nombre del proceso.
        //
        //   ex:
        //      La excepción ocurrida.
        private static void LogError(string processName, Exception ex)
        {
            // Any failure while logging is swallowed so it cannot replace the exception that the
            // calling Measure overload rethrows.
            try
            {
                string message = "[ERROR] " + processName + " | Mensaje: " + ex.Message;
                IxreNex.Logger.Logger.WriteLog(LoggerType.Error, message, (MethodBase)null, ex);
            }
            catch
            {
            }
        }

        /// <summary>
        /// An allocation-free stopwatch that stores only the start timestamp. Its default value,
        /// zero, means not started.
        /// </summary>
        private struct ValueStopwatch
        {
            private const long TicksPerSecond = 10000000L;

            private long _startTimestamp;

            public bool IsActive => _startTimestamp != 0;

            public static ValueStopwatch StartNew()
            {
                return new ValueStopwatch { _startTimestamp = Stopwatch.GetTimestamp() };
            }

            public System.TimeSpan GetElapsedTime()
            {
                if (!IsActive)
                {
                    throw new InvalidOperationException("Stopwatch no iniciado");
                }
                long endTimestamp = Stopwatch.GetTimestamp();
                long timestampDelta = endTimestamp - _startTimestamp;
                // Converts Stopwatch ticks to TimeSpan ticks of 100 ns each, multiplying before
                // dividing to keep precision. With a Frequency of 3,000,000 and a delta of
                // 6,000,000, this gives 20,000,000 ticks, which is 2 s.
                long ticks = timestampDelta * TicksPerSecond / Stopwatch.Frequency;
                return System.TimeSpan.FromTicks(ticks);
            }
        }
    }
}
