using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxreNex.WF.Utils
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Permite ejecutar código asíncrono dentro de un Invoke de un control de WinForms.
        /// Uso: await webView21.InvokeAsync(async () => { ... });
        /// </summary>
        public static Task InvokeAsync(this Control control, Func<Task> asyncAction)
        {
            // The task is finished from inside the posted delegate, so awaiting it waits for the
            // whole async body to end and not just for the marshal to the UI thread.
            var tcs = new TaskCompletionSource<bool>();

            // BeginInvoke needs the control's handle to exist; the async void lambda relies on the
            // catch below, because an exception that escaped it could not be observed.
            control.BeginInvoke((MethodInvoker)(async () =>
            {
                try
                {
                    await asyncAction();
                    tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    // The exception is moved onto the returned task so that the awaiting caller
                    // sees it.
                    tcs.SetException(ex);
                }
            }));

            return tcs.Task;
        }
    }
}
