using System;

namespace BriroLixLogic.Classes
{
	/// <summary>
	/// Summary description for INotifiable.
	/// </summary>
	public interface INotifiable
	{
		/// <summary>
		/// The pointer's layout, ownership and lifetime are not fixed by this interface.
		/// </summary>
		void Notify(IntPtr notifydata);
	}
}
