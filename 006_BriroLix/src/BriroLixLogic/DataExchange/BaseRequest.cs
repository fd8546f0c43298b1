/*
 * Builds a query URL in PrRequestString and fetches its reply. The caller first sets
 * PrRequestString to a starting URL, each section method then appends escaped name=value pairs,
 * and SendQueryRequest issues the whole string as an HTTP GET and returns the body. A failed
 * section and a WebException during the send both store their message in PrErrorMessage. The
 * section returns that message, and the send returns "", instead of throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using BriroLixLogic.General;

namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// The request sent to SAM: each section adds its query parameters to PrRequestString,
	/// SendQueryRequest sends it as an HTTP GET.
	/// </summary>
	public class BaseRequest
	{
		private const string mDataExchangeProtocolVersion = "1.00";
		private const string mLocationNameServer = "http://wm0.travelservice.example/webapps/Subscription/LocationName?q=";
		private const string mUSZipCodeSever = "http://wm0.travelservice.example/webapps/Subscription/ZipCode?zip=";

		private string mRequestString = "";
		private string mServeltURL = "";
		private string mErrorMessage = "";

		public BaseRequest()
		{
		}

		#region Properties
		public string PrRequestString
		{
			get { return mRequestString; }
			set { mRequestString = value; }
		}

		public string PrServeltURL
		{
			get { return mServeltURL; }
			set { mServeltURL = value; }
		}

		public string PrErrorMessage
		{
			get { return mErrorMessage; }
			set { mErrorMessage = value; }
		}

		public string PrDataExchangeProtocolVersion
		{
			get { return mDataExchangeProtocolVersion; }
		}

		public string PrLocationNameServer
		{
			get { return mLocationNameServer; }
		}

		public string PrUSZipCodeSever
		{
			get { return mUSZipCodeSever; }
		}
		#endregion

		#region Sections
		/// <summary>
		/// The nine values are appended in this order, each paired with the short name before it.
		/// </summary>
		public string SubscriptionRequest_Section(string inProtocol, string inOpCode, string inDeviceID, string inActivationCode,
			string inKey, string inAgent, string inMn, string inSvc, string inMv)
		{
			return AppendSection(new string[] {"pv", inProtocol, "op", inOpCode, "did", inDeviceID, "ac", inActivationCode,
				"key", inKey, "agent", inAgent, "mn", inMn, "svc", inSvc, "mv", inMv});
		}

		public string UserNameAndPassword_Section(string inUserName, string inPassword)
		{
			return AppendSection(new string[] {"un", inUserName, "pw", inPassword});
		}

		public string MapRequest_Section(string inMapProtocolVersion, string inMapName, string inMapVersion)
		{
			return AppendSection(new string[] {"mpv", inMapProtocolVersion, "mapn", inMapName, "mapv", inMapVersion});
		}

		// Appends name=value pairs to the request string, as the Content_Section of each request does.
		private string AppendSection(string[] inNamesAndValues)
		{
			string ret = "initialized";
			try
			{
				// A section cannot start a request: with an empty PrRequestString it throws, and
				// the catch below turns the throw into an error message.
				if (PrRequestString.Length == 0)
				{
					throw new DataExchangeException(DataExchangeErrorMessage.eDataCorrupted);
				}
				StringBuilder ContentStr = new StringBuilder();
				// Entries are read two at a time, a name and then its value. For {"un", "a b"} the
				// fragment is "&un=a%20b".
				for (int i = 0; i < inNamesAndValues.Length; i += 2)
				{
					// A null value becomes an empty value, giving "&name=".
					ContentStr.Append("&" + inNamesAndValues[i] + "=" + Uri.EscapeDataString(inNamesAndValues[i + 1] == null ? "" : inNamesAndValues[i + 1]));
				}
				ret = ContentStr.ToString();
				PrRequestString += ret;
			}
			catch (Exception ex)
			{
				// The caller gets the error text in place of the fragment, and PrRequestString is
				// left unchanged.
				PrErrorMessage = ret = ex.Message;
			}
			return ret;
		}
		#endregion

		// Sends PrRequestString and returns the body of the reply; "" when the server cannot be reached.
		public string SendQueryRequest()
		{
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(PrRequestString);
				// The timeout is 30 seconds, in milliseconds.
				request.Timeout = 30000;
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					// The body is decoded as UTF-8 whatever charset the reply declares. The using
					// blocks dispose the reader and the response.
					return reader.ReadToEnd();
				}
			}
			catch (WebException ex)
			{
				PrErrorMessage = ex.Message;
				return "";
			}
		}
	}
}
