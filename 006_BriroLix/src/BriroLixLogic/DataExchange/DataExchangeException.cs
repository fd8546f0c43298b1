/*
 * Exception whose Message text is set in the constructor, either from combined
 * DataExchangeErrorMessage flags, from the resource string named after a server error code, or
 * from text passed in directly.
 */
using System;
using BriroLixLogic.General;

namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Summary description for DataExchangeException.
	/// </summary>
	public class DataExchangeException : ApplicationException
	{
		private const string _DefaultErrMessage="Data Corrupted";
		private string _ErrMessage;
		private string _ErrCodeName;
	
		public DataExchangeException()
		{
			_ErrMessage="";
		}
		/// <summary>
		/// Each flag set in inErrorMessage appends its text in a fixed order, so eDataCorrupted
		/// combined with eOpcodeUnknown yields the corrupted-data resource text followed by
		/// ",Operation Code Unknown". Chaining to this() makes the text start empty.
		/// </summary>
		public DataExchangeException(DataExchangeErrorMessage inErrorMessage):this()
		{
			if ((inErrorMessage & DataExchangeErrorMessage.eDataCorrupted) ==  DataExchangeErrorMessage.eDataCorrupted)
			{
				_ErrMessage += GlobalFunctions.GetResourceString("strDataCorrupted");
			}			
			if ((inErrorMessage & DataExchangeErrorMessage.eVersionUnknown) ==  DataExchangeErrorMessage.eVersionUnknown)
			{
				_ErrMessage += ",Version Unknown";
			}			
			if ((inErrorMessage & DataExchangeErrorMessage.eOpcodeUnknown) ==  DataExchangeErrorMessage.eOpcodeUnknown)
			{
				_ErrMessage += ",Operation Code Unknown";
			}			
		}
		public DataExchangeException(eSamServerErrorCodes inErrCode)
		{
			_ErrCodeName = inErrCode.ToString();
			_ErrMessage+= GlobalFunctions.GetResourceString(inErrCode.ToString());
		}
		public DataExchangeException(string inErrMessage)
		{
			_ErrMessage=inErrMessage;
		}
		public override string Message
		{
			get{return _ErrMessage;}
		}
	}
}
