/*
 * Builds the query string for a weather map download, starting from a fixed servlet address and
 * appending map parameters in a fixed order. The operation code, key, service and version values
 * are exposed as static constants.
 */
using System;
using System.Text;
using BriroLixLogic.General;
namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Summary description for WeatherMapRequest.
	/// </summary>
	public class WeatherMapRequest : BaseRequest
	{
		
		// Servlet URL here must be that of the WAP GATEWAY
		private static string _ServeltURLServerSideWeatherMapReq = "http://wm0.travelservice.example/webapps/Subscription/WeatherMap?";
		
		private const string mOpCode = "1";
		private const string mKey="0";
		private const string mSvc="9";
		private const string mVersion="1.00";
		public WeatherMapRequest()
		{
			PrServeltURL = PrerveltURLServerSideWeatherMapReq;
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

		
		public static string PrerveltURLServerSideWeatherMapReq
		{
			get
			{
				return _ServeltURLServerSideWeatherMapReq;
			}
		}

		/// <summary>
		/// Returns only the appended fragment, or on failure the exception message, which also goes
		/// to PrErrorMessage. Each call adds to PrRequestString again.
		/// </summary>
		public string Content_Section(string inVerNum,string inCountryCode, string inStateCode, string inWeatherID, string inMapType,string inNumOfMaps, string inDownloadLimit, string inImageSize, string inAXIS, string inImageType, string inLangCode)
		{
			string ret ="initialized";
			try
			{
				if (PrRequestString.Length==0)
				{
					throw new DataExchangeException(DataExchangeErrorMessage.eDataCorrupted);
				}
				
				StringBuilder ContentStr=new StringBuilder();				

				// Version, country, state, type and count are always written, even when empty. The
				// other six are skipped only for an exact empty string, so a null still writes a
				// bare key such as "&id=". For example ("1.00","X","Y","","T","2","","","","","")
				// gives "&ver=1.00&country=X&state=Y&type=T&num=2".
				ContentStr.Append("&ver=" + inVerNum);
				ContentStr.Append("&country=" + inCountryCode);
				ContentStr.Append("&state=" + inStateCode);
				if (inWeatherID!="") { ContentStr.Append("&id=" + inWeatherID); }
				ContentStr.Append("&type=" + inMapType);
				ContentStr.Append("&num=" + inNumOfMaps);
				if (inDownloadLimit!="") { ContentStr.Append("&dlimit=" + inDownloadLimit); }
				if (inImageSize !="") { ContentStr.Append("&imgsize=" + inImageSize); }
				// The inAXIS argument is sent under the key name "keep".
				if (inAXIS !="") { ContentStr.Append("&keep=" + inAXIS); }
				if (inImageType!="") { ContentStr.Append("&imagetype=" + inImageType); }
				if (inLangCode !="") { ContentStr.Append("&lang=" + inLangCode); };
				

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
