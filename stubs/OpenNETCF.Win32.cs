// Stand-in for OpenNETCF.Win32 (OpenNETCF Smart Device Framework), which no registry here serves.
// Only the members BriroLix calls; the registry hands on to the framework's Microsoft.Win32.Registry.
using System;
using System.Windows.Forms;

namespace OpenNETCF.Win32
{
	public class RegistryKey
	{
		private Microsoft.Win32.RegistryKey mKey;

		internal RegistryKey(Microsoft.Win32.RegistryKey inKey)
		{
			mKey = inKey;
		}

		public RegistryKey CreateSubKey(string inSubKey)
		{
			return new RegistryKey(mKey.CreateSubKey(inSubKey));
		}

		public void SetValue(string inName, object inValue)
		{
			mKey.SetValue(inName, inValue);
		}

		public object GetValue(string inName)
		{
			return mKey.GetValue(inName);
		}

		public object GetValue(string inName, object inDefault)
		{
			return mKey.GetValue(inName, inDefault);
		}

		public int ValueCount
		{
			get { return mKey.ValueCount; }
		}

		public void Flush()
		{
			mKey.Flush();
		}

		public void Close()
		{
			mKey.Close();
		}
	}

	public sealed class Registry
	{
		public static readonly RegistryKey LocalMachine = new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
		public static readonly RegistryKey CurrentUser = new RegistryKey(Microsoft.Win32.Registry.CurrentUser);
	}

	public sealed class Win32Window
	{
		private const int WM_SETREDRAW = 0x000B;

		// The handle of the control of this program's open forms that holds the mouse capture.
		public static IntPtr GetCapture()
		{
			foreach (Form form in Application.OpenForms)
			{
				Control captured = FindCapture(form);
				if (captured != null)
				{
					return captured.Handle;
				}
			}
			return IntPtr.Zero;
		}

		private static Control FindCapture(Control inControl)
		{
			if (inControl.Capture)
			{
				return inControl;
			}
			foreach (Control child in inControl.Controls)
			{
				Control captured = FindCapture(child);
				if (captured != null)
				{
					return captured;
				}
			}
			return null;
		}

		// WM_SETREDRAW turns the control's drawing off (0) and on again (1); other messages are not used here.
		public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
		{
			Control control = Control.FromHandle(hWnd);
			if (control == null || msg != WM_SETREDRAW)
			{
				return 0;
			}
			if (wParam == 0)
			{
				control.SuspendLayout();
			}
			else
			{
				control.ResumeLayout();
				control.Invalidate();
			}
			return 0;
		}
	}
}
