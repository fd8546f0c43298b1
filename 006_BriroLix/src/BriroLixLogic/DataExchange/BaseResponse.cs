using System;
using BriroLixLogic.General;

namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// The common part of SAM's replies: the header leg and the location look-ups.
	/// </summary>
	public class BaseResponse
	{
		protected string _headerParsedMessage = "";
		private string mMessages = "";

		public BaseResponse()
		{
		}

		// Reads the header leg "type|version|code|key|ack|days|credits|messages" of a reply.
		// Returns strConnectionToInternetFailed when there is no reply, "" for an OK code, else the code's text.
		public string ParseHeader(string inString)
		{
			if (inString == null || inString.Length == 0 || inString == GlobalFunctions.GetResourceString("strNoConnectionBaseRequestMessage"))
			{
				return _headerParsedMessage = GlobalFunctions.GetResourceString("strConnectionToInternetFailed");
			}
			string[] header = inString.Split('~')[0].Split('|');
			if (header.Length < (int)eServerStringPlaceHolders.COUNT)
			{
				return _headerParsedMessage = new DataExchangeException(eSamServerErrorCodes.GENERR_REQUEST_PARSING).Message;
			}
			mMessages = header[(int)eServerStringPlaceHolders.eMESSAGES];
			int code;
			if (!int.TryParse(header[(int)eServerStringPlaceHolders.eCODE], out code))
			{
				code = (int)eSamServerErrorCodes.GENERR_REQUEST_PARSING;
			}
			if ((code & ~(int)eMasks.eSamServerOkMask) == 0)
			{
				return _headerParsedMessage = "";
			}
			return _headerParsedMessage = new DataExchangeException((eSamServerErrorCodes)code).Message;
		}

		// The texts of the messages leg "id^text^text...", none for "" or "#".
		public string[] GetSAMtextualMessages()
		{
			if (mMessages == "" || mMessages == "#")
			{
				return new string[0];
			}
			string[] parts = mMessages.Split('^');
			string[] texts = new string[parts.Length - 1];
			Array.Copy(parts, 1, texts, 0, texts.Length);
			return texts;
		}

		// A location reply "<code><...><name>" → {code, name}; {"ERROR", "ERROR"} when it holds none.
		public string[] ParseFreeTextLocationName(string inString)
		{
			string[] tokens = inString.Split('<', '>');
			if (tokens.Length <= (int)eZipCodeIndex.CityName || tokens[(int)eZipCodeIndex.CityCode].Length == 0
				|| tokens[(int)eZipCodeIndex.CityCode] == "ERROR")
			{
				return new string[] {"ERROR", "ERROR"};
			}
			return new string[] {tokens[(int)eZipCodeIndex.CityCode], tokens[(int)eZipCodeIndex.CityName]};
		}
	}
}
