// Stand-in for Microsoft.WindowsCE.Forms (the phone's .NET Compact Framework), not to be had here:
// MessageWindow and Message as MyMessageWindow uses them. Other programs reach a MessageWindow by its
// Hwnd; here MessageWindow.SendMessage delivers a message to the live window with that handle.
using System;
using System.Collections;

namespace Microsoft.WindowsCE.Forms
{
	public struct Message
	{
		public IntPtr HWnd;
		public int Msg;
		public IntPtr WParam;
		public IntPtr LParam;
		public IntPtr Result;

		public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
		{
			Message message = new Message();
			message.HWnd = hWnd;
			message.Msg = msg;
			message.WParam = wparam;
			message.LParam = lparam;
			return message;
		}
	}

	public class MessageWindow : IDisposable
	{
		private static Hashtable mWindows = new Hashtable();
		private static int mLastHandle = 0x1000;
		private IntPtr mHwnd;

		public MessageWindow()
		{
			lock (mWindows)
			{
				mHwnd = new IntPtr(++mLastHandle);
				mWindows[mHwnd] = this;
			}
		}

		public IntPtr Hwnd
		{
			get { return mHwnd; }
		}

		protected virtual void WndProc(ref Message m)
		{
		}

		public static void SendMessage(ref Message m)
		{
			MessageWindow window = (MessageWindow)mWindows[m.HWnd];
			if (window != null)
			{
				window.WndProc(ref m);
			}
		}

		public void Dispose()
		{
			lock (mWindows)
			{
				mWindows.Remove(mHwnd);
			}
		}
	}
}
