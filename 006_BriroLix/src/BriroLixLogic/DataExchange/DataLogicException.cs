/*
 * Exception whose message is the resource string named after an eDataLogicExceptionErrorMessages
 * value; if that lookup throws, the message reports the lookup failure instead.
 */
using System;
using BriroLixLogic.General;
namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Summary description for DataLogicException.
	/// </summary>
	public class DataLogicException : ApplicationException
	{
		private string _ErrMessage;
		private string _ErrCodeName;
		/// <summary>
		/// With this constructor Message returns null.
		/// </summary>
		public DataLogicException()
		{
		}
		public override string Message
		{
			get
			{
				return _ErrMessage;
			}
		}
		public DataLogicException(eDataLogicExceptionErrorMessages inErrCode)
		{
			try
			{
				_ErrCodeName = inErrCode.ToString();
				_ErrMessage+= GlobalFunctions.GetResourceString(_ErrCodeName);
			}
			catch(Exception e)
			{
				_ErrMessage = "Extream Data Logic module Error:";
				_ErrMessage+= e.Message;
			}
		}
	}
}
