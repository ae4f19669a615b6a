/*
 * Starts the desktop app: runs a startup stub, sets rendering defaults, installs the global error
 * handler, then runs the main form with the command-line arguments.
 */
using System;
using System.Windows.Forms;
using IxreNex.WF.Forms;
using Microsoft.Web.WebView2.Core;
using SyvaTec.Common;

namespace IxreNex.WF
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			StubDotNet.StubStart();
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(defaultValue: false);
			GlobalErrorHandler.Initialize();
			Application.Run((Form)new frmMain(args));
		}
	}
}
