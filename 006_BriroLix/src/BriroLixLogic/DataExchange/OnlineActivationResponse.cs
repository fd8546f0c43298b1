/*
 * Parses a pipe-separated reply from the subscription server into version, result code, key,
 * acknowledgement token, days, credits and message fields. It then answers whether the
 * subscription is active, whether the connection worked, and what message text to show. Until
 * Parse runs, the code stays GENERR_REQUEST_PARSING and the other fields are empty.
 */
using System;
using BriroLixLogic;
using BriroLixLogic.General;
namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Summary description for OnlineActivationResponse.
	/// </summary>
	public class OnlineActivationResponse : BaseResponse
	{

		private string _version="";
		private eSamServerErrorCodes _code = eSamServerErrorCodes.GENERR_REQUEST_PARSING;
		private string _key="";
		private string _ackToken="";
		private string _days="";
		private string _credits="";
		private string _messages="";
		private new string _headerParsedMessage="";

		public OnlineActivationResponse()
		{
		}
		
		public eSamServerErrorCodes PrErrorCode
		{
			get
			{
				return _code;	
			}
		}

		
		public void Parse(string inString)
		{
			try
			{
				_headerParsedMessage=this.ParseHeader(inString);
			string inLine = inString;
            
			char [] separatorToken = {'|'};
			string [] parsedHeaderArray = inLine.Split(separatorToken);

			// Field 0 is skipped. With fewer than eight fields, earlier values are kept and only
			// the parse-error code is set. A non-numeric field 2 throws from Convert.ToInt32, and
			// that exception is rethrown.
			if (parsedHeaderArray.Length >= 8)
				{
					_version = parsedHeaderArray[1];
					_code = (eSamServerErrorCodes)Convert.ToInt32(parsedHeaderArray[2]);
					_key = parsedHeaderArray[3];
					_ackToken = parsedHeaderArray[4];
					_days = parsedHeaderArray[5];
					_credits = parsedHeaderArray[6];
					_messages = parsedHeaderArray[7];
				}
			else
			{
				// the response was not parsed properly..
				_code = eSamServerErrorCodes.GENERR_REQUEST_PARSING;
			}
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		// check if user is legal: only an active subscription is legal.

		public bool IsUserLegal()
		{
			if (this._code == eSamServerErrorCodes.SUB_STATUS_ACTIVE)
			{
				return true;
			}
			return false;
		}

		public bool IsConnectionOK()
		{
			if (_headerParsedMessage == GlobalFunctions.GetResourceString("strConnectionToInternetFailed"))
			{return false;}
			else { return true;}
		}
		/*
		* Extract the messages from the response message.
		* Please check ENUM to see what is the meaning of this message.
		*/

		public string GetSamError()
		{			
			if (_messages == "" || _messages == "#")
			{
				return _headerParsedMessage;
			}
			else
			{
				string errmsg="";

				// Returns the text after the first '^', so "x^Expired" yields "Expired". With no
				// '^', IndexOf gives -1 and the whole string comes back.
				int begin = _messages.IndexOf("^",0);
				
				errmsg= _messages.Substring(begin+1) ;
				return errmsg;
			}

		}

		public string GetSamSubscriptionMessage()
		{			
			// Uses the same extraction as GetSamError, but an empty or "#" message yields an empty
			// string instead of the header message.
			if (_messages == "" || _messages == "#")
			{
				return "";
			}
			else
			{
				string errmsg="";
				int begin = _messages.IndexOf("^",0);
				
				errmsg= _messages.Substring(begin+1) ;
				return errmsg;
			}
		}
	}
}
