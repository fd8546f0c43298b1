/*
 * Tests for the logic layer: relational dates and city times, the input checks, reading of server
 * replies into entities, the URLs of outgoing requests and the data files' round trip. Most tests
 * begin with TestEnv.Fresh, which gives each test its own copy of the data files and a cleared
 * registry, so the tests share no saved state. Request tests run the code that builds and sends a
 * request against CaptureRequest, which records the URL the request asked for and answers it with
 * an empty body.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BriroLixLogic.DataExchange;
using BriroLixLogic.Entities;
using BriroLixLogic.General;
using Xunit;

namespace BriroLix.Tests
{
	// The rules of the logic layer that the jobs rest on.
	public class LogicTests
	{
		/// <summary>
		/// Every city field is a string, so the offsets and the daylight-saving rule go in as text.
		/// The last six arguments are week, day and month triples of the same kind as in the first
		/// test.
		/// </summary>
		private static cityEntity City(string gmt, string isDst, string swn, string sdn, string smn, string ewn, string edn, string emn)
		{
			cityEntity city = new cityEntity();
			city.PrGMT = gmt; city.PrIsDst = isDst;
			city.PrSWN = swn; city.PrSDN = sdn; city.PrSMN = smn;
			city.PrEWN = ewn; city.PrEDN = edn; city.PrEMN = emn;
			return city;
		}

		[Fact]
		public void RelationalDatesCountWeeksFromZeroAndFourIsTheLastWeek()
		{
			// months from 0, days from Sunday = 0
			Assert.Equal(new DateTime(2026, 3, 8), GlobalFunctions.GetDateTimeOfrelationalTime(1, 0, 2, 2026));
			// March 2026 has five Sundays (1, 8, 15, 22 and 29), so week 4 falls on the 29th, the
			// fifth and last Sunday.
			Assert.Equal(new DateTime(2026, 3, 29), GlobalFunctions.GetDateTimeOfrelationalTime(4, 0, 2, 2026));
			// October 2026 has only four Sundays (4, 11, 18 and 25), yet week 4 still gives the
			// 25th, so 4 means the last week of the month and not a fifth week.
			Assert.Equal(new DateTime(2026, 10, 25), GlobalFunctions.GetDateTimeOfrelationalTime(4, 0, 9, 2026));
			// A day of -1 gives the first of the month: month 4 counted from 0 is May, so the
			// result is May 1.
			Assert.Equal(new DateTime(2026, 5, 1), GlobalFunctions.GetDateTimeOfrelationalTime(0, -1, 4, 2026));
		}

		[Fact]
		public void CityTimeAddsTheOffsetAndAnHourInsideDaylightSaving()
		{
			// The triples 4,0,2 and 4,0,9 are those of the March 29 and October 25 cases above, so
			// in 2026 saving runs between those two dates.
			cityEntity london = City("0", "true", "4", "0", "2", "4", "0", "9");
			Assert.Equal(new DateTime(2026, 7, 1, 13, 0, 0), GlobalFunctions.GetTimeforCity(london, new DateTime(2026, 7, 1, 12, 0, 0)));
			// January 15 is outside the saving window, so an offset of 0 leaves noon unchanged.
			Assert.Equal(new DateTime(2026, 1, 15, 12, 0, 0), GlobalFunctions.GetTimeforCity(london, new DateTime(2026, 1, 15, 12, 0, 0)));
			// The offset may be fractional: 12:00 plus 5.5 hours is 17:30, with no saving hour
			// because the flag is false.
			cityEntity mumbai = City("5.5", "false", "0", "0", "0", "0", "0", "0");
			Assert.Equal(new DateTime(2026, 7, 1, 17, 30, 0), GlobalFunctions.GetTimeforCity(mumbai, new DateTime(2026, 7, 1, 12, 0, 0)));
			// southern hemisphere: saving from October to April, across the new year
			cityEntity sydney = City("10", "true", "0", "0", "9", "0", "0", "3");
			// The start month (9) comes after the end month (3), so the window wraps the new year.
			// January 15 falls inside it and 0:00 becomes 10 + 1 = 11:00, while mid-July gets only
			// the 10-hour offset.
			Assert.Equal(new DateTime(2026, 1, 15, 11, 0, 0), GlobalFunctions.GetTimeforCity(sydney, new DateTime(2026, 1, 15, 0, 0, 0)));
			Assert.Equal(new DateTime(2026, 7, 15, 10, 0, 0), GlobalFunctions.GetTimeforCity(sydney, new DateTime(2026, 7, 15, 0, 0, 0)));
		}

		[Fact]
		public void SubscriptionCodeEmailAndPasswordChecks()
		{
			Assert.True(GlobalFunctions.IsSubscriptionCodeValid("BRIROLIX01L"));
			Assert.False(GlobalFunctions.IsSubscriptionCodeValid("BRIROLIX01M"));
			// The accepted and refused codes differ only in their last character, and the same
			// code cut to ten characters is refused.
			Assert.False(GlobalFunctions.IsSubscriptionCodeValid("BRIROLIX01"));
			Assert.True(GlobalFunctions.ChkValidEmail("jane.doe@example.com"));
			// In order, the cases are: empty, no at sign, a dot right after the at sign, two at
			// signs, a space, no dot in the domain and an empty part before the at sign.
			foreach (string bad in new string[] {"", "jane.example.com", "jane@.example.com", "jane@exa@mple.com", "ja ne@example.com", "jane@examplecom", "@example.com"})
			{
				Assert.False(GlobalFunctions.ChkValidEmail(bad), bad);
			}
			Assert.True(GlobalFunctions.ChkValidPassword("s3cret"));
			Assert.False(GlobalFunctions.ChkValidPassword(""));
			// A password that contains a space is refused, just as an empty one is.
			Assert.False(GlobalFunctions.ChkValidPassword("my secret"));
		}

		/// <summary>
		/// This header opens the replies in the weather and map tests. Records after it are
		/// separated by '~'.
		/// </summary>
		private const string OkHeader = "1|1.0|16|0|0|30|0|#";

		[Fact]
		public void WeatherReplyIsReadIntoEntitiesAndABrokenOneIsNot()
		{
			TestEnv.Fresh();
			// The London record ends at "|30", one field shorter than the New York record, which
			// ends "|30|80". Only the New York record can be read. Its two timestamps, 12:00 and
			// 07:00, are five hours apart, and that gap matches the -5.0 offset asserted below.
			StringBuilder reply = new StringBuilder(OkHeader + "~1.0|2~UKXX0085|2026-01-01T12:00:00|2026-01-01T12:00:00|London|UK|41|37|26|D|Cloudy|NW|12|60|2|Low|30.10|30.10|rising|7:20 AM|4:40 PM|30~USNY0996|2026-01-01T12:00:00|2026-01-01T07:00:00|New York|US|41|37|26|D|Cloudy|NW|12|60|2|Low|30.10|30.10|rising|7:20 AM|4:40 PM|30|80");
			for (int day = 0; day < 5; day++)
			{
				// Each of the five forecast days is joined to the last record with '^'. The field
				// 60 + day gives the second day (index 1) the value "61", which the test checks
				// below.
				reply.Append("^45|30|Showers|" + (60 + day) + "|W|10|70|3|Moderate|7:20 AM|33|27|Cloudy|20|NW|8|75|4:40 PM");
			}
			reply.Append("~");
			WeatherResponse response = new WeatherResponse();
			response.Parse(reply.ToString());
			Assert.True(response.IsConnectionOK());
			Assert.True(response.IsUserLegal());
			// a record short of the clouds field is skipped, the next one still read
			WeatherEntity weather = (WeatherEntity)Assert.Single(response.PrWeatherList);
			Assert.Equal("41", weather.PrCurrentCondition.PrTemperature);
			Assert.Equal(-5.0, weather.PrCityTimeOffset);
			Assert.Equal(5, weather.PrForecast.Count);
			Assert.Equal("61", ((ForecastInformationEntity)weather.PrForecast[1]).PrDayProbabilityOfPrecipitation);
			Assert.Equal("20", ((ForecastInformationEntity)weather.PrForecast[1]).PrNightProbabilityOfPreception);

			WeatherResponse broken = new WeatherResponse();
			// A body that has none of the reply's separators, such as an error page, leaves the
			// list empty and sets the parsing error code.
			broken.Parse("<html>proxy error</html>");
			Assert.Empty(broken.PrWeatherList);
			Assert.Equal(eSamServerErrorCodes.GENERR_REQUEST_PARSING, broken.PrErrorCode);
			WeatherResponse none = new WeatherResponse();
			// An empty reply marks the connection as failed.
			none.Parse("");
			Assert.False(none.IsConnectionOK());
		}

		[Fact]
		public void MapAndActivationRepliesAreReadAndBrokenOnesAreNot()
		{
			TestEnv.Fresh();
			WeatherMapResponse map = new WeatherMapResponse();
			// Each URL after the map's field record is its own '~'-separated record, so two URLs
			// give a count of 2.
			map.Parse(OkHeader + "~1.00|radar|Radar|Radar US|2|0|0~http://maps/1.jpg~http://maps/2.jpg~");
			Assert.True(map.IsConnectionOK());
			Assert.Equal(2, map.PrUrlList.Count);
			WeatherMapResponse brokenMap = new WeatherMapResponse();
			// If the header is cut short after two fields, the reply yields no URLs.
			brokenMap.Parse("1|1.0");
			Assert.Empty(brokenMap.PrUrlList);

			OnlineActivationResponse refused = new OnlineActivationResponse();
			// The text after '^' becomes both the server error and the only textual message. The
			// reply still counts as a working connection, but the user is not legal.
			refused.Parse("3|1.0|524292|0|0|0|0|1^The activation code is not valid");
			Assert.True(refused.IsConnectionOK());
			Assert.False(refused.IsUserLegal());
			Assert.Equal("The activation code is not valid", refused.GetSamError());
			Assert.Equal(new string[] {"The activation code is not valid"}, refused.GetSAMtextualMessages());
			OnlineActivationResponse broken = new OnlineActivationResponse();
			broken.Parse("garbage");
			Assert.False(broken.IsUserLegal());
			Assert.Equal(eSamServerErrorCodes.GENERR_REQUEST_PARSING, broken.PrErrorCode);
		}

		// Answers the request with an empty body and keeps its URL.
		private static string CaptureRequest(ThreadStart inSend)
		{
			// Port 0 lets the system choose a free port. The port it chose is read back below to
			// point the proxy at it.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			string url = null;
			Thread server = new Thread(delegate()
			{
				using (TcpClient client = listener.AcceptTcpClient())
				{
					StreamReader reader = new StreamReader(client.GetStream());
					// Because the request goes through a proxy, the request line carries the
					// absolute URL as its second token, so the asserts can check the host as well
					// as the query.
					url = reader.ReadLine().Split(' ')[1];
					// The header lines are read up to the blank line that ends them before the
					// reply is written.
					while (reader.ReadLine() != "") { }
					byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 0\r\n\r\n");
					client.GetStream().Write(reply, 0, reply.Length);
				}
			});
			server.Start();
			// This proxy setting is process-wide. It stays in place after the method returns until
			// the next call, or another test, replaces it.
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
			inSend();
			// The wait is capped at five seconds. If no request arrives in that time, the method
			// returns null.
			server.Join(5000);
			listener.Stop();
			return url;
		}

		[Fact]
		public void RequestsCarryTheirSections()
		{
			TestEnv.Fresh();
			// The device id set here is what the weather URL must carry as "did".
			GlobalFunctions.GetGlobals().PrDeviceId = "DEV1";
			string weather = CaptureRequest(delegate { GlobalFunctions.BuildAndSendWeatherRequest(new string[] {"USNY0996", "UKXX0085"}); });
			Assert.StartsWith("http://wm0.travelservice.example/webapps/Subscription/ImprovedWeatherServlet?", weather);
			Assert.Contains("&did=DEV1&", weather);
			Assert.Contains("&svc=8&", weather);
			// The check runs on the unescaped URL, so it holds whether or not the '|' between city
			// codes is percent-encoded.
			Assert.Contains("&request=USNY0996|UKXX0085&", Uri.UnescapeDataString(weather));
			string map = CaptureRequest(delegate { GlobalFunctions.BuildAndSendMapWeatherRequest("US", "NY", "radar", "5"); });
			Assert.Contains("&country=US&state=NY&type=radar&num=5", map);
			string flight = CaptureRequest(delegate { GlobalFunctions.BuildAndSendFlightStatusRequest("LY", "1", "20261210"); });
			// The flight-status request goes to a different host than the weather and map
			// requests.
			Assert.StartsWith("http://fst.travelservice.example/", flight);
			Assert.Contains("&aa=LY&fn=1&df=20261210", flight);
			Assert.Contains("&mapn=WM_ST", flight);
			string extend = CaptureRequest(delegate { GlobalFunctions.BuildAndSendExtendEvaluationRequest("DEV1"); });
			Assert.EndsWith("&oaextend=1", extend);
		}

		[Fact]
		public void DataFilesAreWrittenAndReadBack()
		{
			TestEnv.Fresh();
			GlobalFunctions.GetGlobals().PrDataUnits = "metric-check";
			GlobalFunctions.GetGlobals().PrComboToIndex = 3;
			GlobalXmlFunctions.WriteGlobalEntity();
			// The cached object is dropped, so the values below are checked after the in-memory
			// copy is gone.
			GlobalFunctions.Globals = null;
			Assert.Equal("metric-check", GlobalFunctions.GetGlobals().PrDataUnits);
			Assert.Equal(3, GlobalFunctions.GetGlobals().PrComboToIndex);

			string date = "", main = "";
			// The date and main value are passed by ref and filled in by the read. The list needs
			// at least two entries in the copied file, because index 1 is changed below.
			ArrayList currencies = GlobalXmlFunctions.ReadSelectedCurrencies(ref date, ref main);
			((CurrencyEntity)currencies[1]).PrRate = 1.2345;
			// The list is written with a new date and main value. The read below must return all
			// three unchanged, including the rate with four decimals.
			GlobalXmlFunctions.WriteSelctedCurrencies(currencies, "01-Dec-26", "100");
			ArrayList read = GlobalXmlFunctions.ReadSelectedCurrencies(ref date, ref main);
			Assert.Equal(currencies.Count, read.Count);
			Assert.Equal(1.2345, ((CurrencyEntity)read[1]).PrRate);
			Assert.Equal("01-Dec-26", date);
			Assert.Equal("100", main);
		}
	}
}
