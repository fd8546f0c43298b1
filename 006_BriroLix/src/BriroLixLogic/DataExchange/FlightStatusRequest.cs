/*
 * Builds a flight status query URL. The constructor seeds the request string with a fixed servlet
 * address, and Content_Section appends airline, flight number, date, token and language parameters
 * to it. Static properties expose fixed protocol values.
 */
using System;
using System.Text;
using BriroLixLogic.General;

namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Summary description for FlightStatusRequest.
	/// </summary>
	public class FlightStatusRequest : BaseRequest
	{
		// Servlet URL here must be that of the WAP GATEWAY
		private const string _ServeltURLServerSideOlFSReq = "http://fst.travelservice.example/webapps/Subscription/FlightStatus3?";

		private const string mOpCode = "1";
		private const string mKey="0";
		private const string mMpv="2.00";
		private const string mMn="WM_ST";
		private const string mMv="1.00";
		private const string mSvc="10";
		/// <summary>
		/// PrServeltURL and PrRequestString both start as the static servlet address, which
		/// Content_Section then extends.
		/// </summary>
		public FlightStatusRequest()
		{
			PrServeltURL = PrServeltURLServerSideOlFSReq;
			PrRequestString = PrServeltURL;
		}
		public static string PrOpCode
		{
			get
			{
				return mOpCode;
			}
		}
		public static string PrKey
		{
			get
			{
				return mKey;
			}
		}
		public static string PrMpv
		{
			get
			{
				return mMpv;
			}
		}
		public static string PrMv
		{
			get
			{
				return mMv;
			}
		}
		public static string PrMn
		{
			get
			{
				return mMn;
			}
		}
		public static string PrSvc
		{
			get
			{
				return mSvc;
			}
		}
		public static string PrServeltURLServerSideOlFSReq
		{
			get
			{
				return _ServeltURLServerSideOlFSReq;
			}
		}

		/// <summary>
		/// On success it returns only the appended query fragment; on failure it returns the error
		/// message and also stores it in PrErrorMessage. Each call appends to whatever
		/// PrRequestString already holds.
		/// </summary>
		public string Content_Section(string inAirline, string inFlightNum, string inDate, string inToken, string inLangCode)
		{
			string ret ="initialized";
			try
			{
				// An empty request string leaves no base URL to extend, so it is reported as
				// corrupted data.
				if (PrRequestString.Length==0)
				{
					throw new DataExchangeException(DataExchangeErrorMessage.eDataCorrupted);
				}
				
				StringBuilder ContentStr=new StringBuilder();

				// Only airline and flight number are escaped, so an airline of "A B" becomes
				// "&aa=A%20B"; date, token and language go in as given.
				ContentStr.Append("&aa=" + Uri.EscapeDataString(inAirline));
				ContentStr.Append("&fn=" + Uri.EscapeDataString(inFlightNum));
				ContentStr.Append("&df=" + inDate);
				ContentStr.Append("&list=" + inToken);								
				ContentStr.Append("&lang=" + inLangCode);

				ret=ContentStr.ToString();
				// The builder is cleared and reused so the base URL comes before the fragment held
				// in ret.
				ContentStr.Remove(0,ContentStr.Length);

				ContentStr.Append(PrRequestString);
				ContentStr.Append(ret);

				PrRequestString=ContentStr.ToString();
			}

			catch(DataExchangeException ex)
			{
				PrErrorMessage=ret=ex.Message;
			}
			catch(Exception ex)
			{
				PrErrorMessage=ret=ex.Message;
			}
			return ret;
		}
	}
}
