/*
 * Builds the query string for a weather request, starting from a fixed servlet address and
 * appending version, codes, text, night, language and compression parameters. The operation code,
 * key, service and version values are exposed as static constants.
 */
using System;
using System.Text;
using BriroLixLogic.General;

namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Summary description for WeatherRequest.
	/// </summary>
	public class WeatherRequest : BaseRequest
	{
		private static string _ServeltURLServerSideOlFSReq = "http://wm0.travelservice.example/webapps/Subscription/ImprovedWeatherServlet?";

		private const string mOpCode = "1";
		private const string mKey="0";
		private const string mSvc="8";
		private const string mVersion="1.0";
		public WeatherRequest()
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
		public static string PrVersion
		{
			get
			{
				return mVersion;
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
		/// Returns only the appended fragment, or on failure the exception message, which also goes
		/// to PrErrorMessage. A null code array ends up in the general catch, and each call adds to
		/// PrRequestString again.
		/// </summary>
		public string Content_Section(string inVerNum, string [] inWeatherCodeArray, string inTextType, string inIncludeNight, string inLangCode, string inCompresionCode)
		{
			string ret ="initialized";
			try
			{
				if (PrRequestString.Length==0)
				{
					throw new DataExchangeException(DataExchangeErrorMessage.eDataCorrupted);
				}
				
				StringBuilder ContentStr=new StringBuilder();

				ContentStr.Append("&ver=" + inVerNum);
				// Codes go into a single request parameter joined by '|', so {"A","B"} gives
				// "&request=A|B". An empty array leaves the parameter out entirely, and all values
				// are appended unescaped.
				for (int i = 0; i<inWeatherCodeArray.Length;i++)
				{
					if (i==0)
					{ContentStr.Append("&request=" + inWeatherCodeArray[i]); }
					else
					{ContentStr.Append("|" + inWeatherCodeArray[i]); }
				}
				ContentStr.Append("&text=" + inTextType);
				ContentStr.Append("&NIGHT=" + inIncludeNight);								
				ContentStr.Append("&lang=" + inLangCode);
				ContentStr.Append("&cmp=" + inCompresionCode);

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
