using System;

namespace BriroLixLogic.Classes
{
	/// <summary>
	/// Summary description for IWin32Window.
	/// </summary>
	public interface IWin32Window
	{
		/// <summary>
		/// This is a separate type from System.Windows.Forms.IWin32Window, so the two are not
		/// interchangeable.
		/// </summary>
		IntPtr Handle
		{ get;}
	}
}
