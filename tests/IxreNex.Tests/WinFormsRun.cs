using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

// The forms run one at a time: WinForms under Mono has one message loop for them.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace IxreNex.Tests
{
    /// <summary>
    /// Runs a form under Xvfb with an action once it is shown, answering each message box with its
    /// default button and recording "caption: text" (Mono's message box keeps its text in msgbox_text).
    /// </summary>
    internal static class WinFormsRun
    {
        public static List<string> Run(Form form, Action<Form> whenShown, bool closeWhenDone = true)
        {
            var boxes = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.GetType().Name != "MessageBoxForm" || open.Tag != null)
                        continue;
                    open.Tag = "seen";
                    var text = open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(open);
                    boxes.Add(open.Text + ": " + text);
                    open.BeginInvoke((Action)open.Close);
                }
            };
            form.Shown += (s, e) =>
            {
                timer.Start();
                whenShown(form);
                if (closeWhenDone && !form.IsDisposed)
                    form.Close();
            };
            // A program's UI thread has the WinForms context; a test thread has xunit's, which
            // WinForms leaves in place: set the program's one for the run.
            var context = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                Application.Run(form);
            }
            finally
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            }
            timer.Stop();
            return boxes;
        }
    }
}
