/*
 * Builds the query string for a subscription activation request, starting from a fixed servlet
 * address and appending a language parameter. The operation code and key are exposed as static
 * constants.
 */
using System;
using System.Text;
using BriroLixLogic.General;

namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Summary description for OnlineActivationRequest.
	/// </summary>
	public class OnlineActivationRequest : BaseRequest
	{
		// Servlet URL here must be that of the WAP GATEWAY
		private const string _ServeltURLServerSideOlAcReq = "http://wm0.travelservice.example/webapps/Subscription/Subscription?";
		private const string m_opcode = "3";
		private const string m_inKey = "0";

		public OnlineActivationRequest()
		{
			// The request string starts as the bare servlet address, which ends in '?', and
			// Content_Section appends its parameters to it.
			PrServeltURL = PrServeltURLServerSideOlAcReq;
			PrRequestString = PrServeltURL;
		}

		public static string PrServeltURLServerSideOlAcReq
		{
			get
			{
				return _ServeltURLServerSideOlAcReq;
			}
		}
		public static string PrOpCode
		{
			get
			{
				return m_opcode;
			}
		}
		public static string PrInKey
		{
			get
			{
				return m_inKey;
			}
		}

		/// <summary>
		/// Appends "&amp;lang=" plus inLang to PrRequestString and returns just that fragment, so
		/// "en" gives "&amp;lang=en". Each call appends again. On failure the exception message is
		/// both returned and stored in PrErrorMessage.
		/// </summary>
		public string Content_Section(string inLang)
		{
			string ret ="initialized";
			try
			{
				if (PrRequestString.Length==0)
				{
					throw new DataExchangeException(DataExchangeErrorMessage.eDataCorrupted);
				}
				
				StringBuilder ContentStr=new StringBuilder();

				ContentStr.Append("&lang=" + inLang);

				ret=ContentStr.ToString();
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
