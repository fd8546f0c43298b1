using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using BriroLixLogic.General;

namespace BriroLix.Tests
{
	// What the program's start sets up, for tests: its strings, its data files in a fresh folder
	// (copied from beside the program), a fresh registry store and, on demand, the server stand-in.
	public static class TestEnv
	{
		/// <summary>
		/// CodeBase gives the assembly's location as a URI; LocalPath turns it into a file path.
		/// </summary>
		private static string mBinDir = Path.GetDirectoryName(new Uri(typeof(TestEnv).Assembly.CodeBase).LocalPath);
		private static Process mServer;
		private static int mServerPort;

		// Strings, a fresh copy of the data files and a fresh registry store; returns the data folder.
		public static string Fresh()
		{
			GlobalFunctions.SetResourceManager(new ResourceManager("BriroLix.Strings", typeof(BriroLix.frmServices).Assembly));
			// A new folder for each call, so no test sees files another test changed.
			string dir = Path.Combine(Path.GetTempPath(), "brirolix-test-" + Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(mBinDir, "*", SearchOption.AllDirectories))
			{
				string ext = Path.GetExtension(file).ToLower();
				// Binaries and everything under SamData stay out; only the data files are copied.
				if (ext == ".dll" || ext == ".exe" || ext == ".pdb" || ext == ".config" || ext == ".so" || file.Contains("SamData"))
				{
					continue;
				}
				// The path below mBinDir is kept, so subfolders come out the same under dir.
				string target = dir + file.Substring(mBinDir.Length);
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
			GlobalFunctions.AssemblyPath = dir;
			GlobalXmlFunctions.assemblyPath = dir;
			// Clearing Globals makes the next GetGlobals read from the new folder.
			GlobalFunctions.Globals = null;
			FreshRegistry();
			return dir;
		}

		// A private field of a screen, as the tests read and click them.
		public static object Get(object inOwner, string inName)
		{
			// Only private instance fields declared on the runtime type are found. A missing name
			// makes GetField return null, and the call then throws.
			return inOwner.GetType().GetField(inName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(inOwner);
		}

		// A key of the keypad: it goes to the focused control of inForm (else the form) through the message loop's
		// pre-processing, where dialog keys may move the focus instead.
		public static void Press(Form inForm, Keys inKey)
		{
			Control target = Focused(inForm) ?? inForm;
			Message key = Message.Create(target.Handle, 0x100, (IntPtr)(int)inKey, IntPtr.Zero);
			// A key that pre-processing consumed, such as one that moved the focus, is not
			// delivered to WndProc as well.
			if (!target.PreProcessMessage(ref key))
			{
				typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { key });
			}
		}

		private static Control Focused(Control inParent)
		{
			foreach (Control child in inParent.Controls)
			{
				// Depth first; the first focused control found wins.
				Control found = child.Focused ? child : Focused(child);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public static void FreshRegistry()
		{
			// With false, a key that is already absent is not an error.
			Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"Software\FenroFen", false);
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\FenroFen", false);
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"ControlPanel", false);
		}

		// Starts the server stand-in once and sends the program's requests to it through the proxy setting.
		public static void UseServer()
		{
			if (mServer == null)
			{
				// Port 0 lets the system pick a free port. The listener is stopped so the server
				// can bind that port.
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				mServerPort = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(mBinDir, "SamServer.exe") + "\" " + mServerPort);
				start.UseShellExecute = false;
				start.RedirectStandardOutput = true;
				mServer = Process.Start(start);
				// Waits for the server's first output line before any request is sent.
				mServer.StandardOutput.ReadLine();
				// One server per application domain, killed when the domain unloads.
				AppDomain.CurrentDomain.DomainUnload += delegate { mServer.Kill(); };
			}
			// Every WebRequest goes through this proxy, so the program's own addresses stay
			// unchanged.
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", mServerPort);
		}

		// No server reachable: the proxy points at a closed port.
		public static void NoServer()
		{
			// The port is freed and nothing listens on it, so every request fails to connect.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
		}
	}
}
