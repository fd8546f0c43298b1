// Part of the SAM server stand-in (see SamServer.cs): computes each reply from the request and the data.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;

namespace BriroLixStubs.Sam
{
	/// <summary>
	/// Computes SAM's replies from the request's parameters and the data files, in the wire formats
	/// that the program's parsers read (BaseResponse, WeatherResponse, WeatherMapResponse,
	/// FlightStatusResponse, OnlineActivationResponse and the look-ups of GlobalFunctions).
	/// </summary>
	public class SamReplies
	{
		#region Constants
		private const string mServletPath = "/webapps/Subscription/";
		private const string mMapImageUrl = "http://wm0.travelservice.example/webapps/Subscription/MapImage";
		private const int mOkInTrial = 16;				// eSamServerErrorCodes.OK_IN_TRIAL
		private const int mRequestParsingError = 262147;	// eSamServerErrorCodes.GENERR_REQUEST_PARSING
		private const string mTrialDaysLeft = "14";
		private const int mMaxMapFrames = 10;

		// Columns of the data files
		private enum eCity {Code = 0, Name, Country, Gmt, Temperature, Sky, WindDirection, WindSpeed, Humidity, UV, Pressure, Trend, Sunrise, Sunset, Forecast};
		private enum eSky {Day = 0, DayText, Night, NightText, Clouds};
		private enum eMap {Country = 0, X, Y, Types};
		private enum eAirport {Code = 0, CityCode, City, Name, Gmt};
		private enum eLeg {Carrier = 0, Number, From, To, Departs, Day, Minutes, Equipment, DepTerminal, DepGate, ArrTerminal, ArrGate, Belt, Delay, ReasonCode, Reason};
		#endregion

		private SamData m_Data;

		public SamReplies(SamData inData)
		{
			m_Data = inData;
		}

		// The body of the answer to a GET of inPath: dispatched on the servlet name in the path (the host is ignored).
		public byte[] Answer(string inPath, Dictionary<string, string> inQuery, out string outStatus, out string outContentType)
		{
			string servlet = "";
			if (inPath.StartsWith(mServletPath, StringComparison.OrdinalIgnoreCase))
			{
				servlet = inPath.Substring(mServletPath.Length).TrimEnd('/').ToLowerInvariant();
			}
			string text = null;
			byte[] image = servlet == "mapimage" ? MapImage(inQuery) : null;
			switch (servlet)
			{
				case "improvedweatherservlet":	text = Weather(inQuery); break;
				case "weathermap":				text = WeatherMap(inQuery); break;
				case "flightstatus3":			text = FlightStatus(inQuery); break;
				case "currencies":				text = Currencies(); break;
				case "locationname":			text = LocationName(Param(inQuery, "q")); break;
				case "zipcode":					text = ZipCode(Param(inQuery, "zip")); break;
				case "subscription":			text = Subscription(inQuery); break;
			}
			outStatus = text != null || image != null ? "200 OK" : "404 Not Found";
			outContentType = image != null ? "image/jpeg" : "text/plain; charset=utf-8";
			return image ?? Encoding.UTF8.GetBytes(text ?? "SamServer: nothing at " + inPath + "\n");
		}

		#region Header
		// The header leg "type|version|code|key|ack|days|credits|messages"; messages "#" for none, else "id^text".
		// Content replies: OK_IN_TRIAL.
		private static string Header(Dictionary<string, string> inQuery, int inCode = mOkInTrial, string inDays = mTrialDaysLeft, string inMessages = "#")
		{
			return string.Join("|", new string[] {Param(inQuery, "op", "1"), Param(inQuery, "pv", "1.00"), inCode.ToString(),
				Param(inQuery, "key", "0"), "0", inDays, "0", inMessages});
		}

		// The reply to a request whose parameters cannot be read.
		private static string ParsingError(Dictionary<string, string> inQuery, string inMissing)
		{
			return Header(inQuery, mRequestParsingError, mTrialDaysLeft,
				mRequestParsingError + "^The request could not be read: " + inMissing + " is missing.") + "~";
		}

		private static string Param(Dictionary<string, string> inQuery, string inName, string inDefault = "")
		{
			string value;
			return inQuery.TryGetValue(inName, out value) && value.Trim().Length > 0 ? value.Trim() : inDefault;
		}
		#endregion

		#region Weather
		// header~ver|records~record~record~... one record per known code, in the order asked.
		private string Weather(Dictionary<string, string> inQuery)
		{
			string request = Param(inQuery, "request");
			if (request.Length == 0)
			{
				return ParsingError(inQuery, "request");
			}
			DateTime utc = DateTime.UtcNow;
			utc = utc.AddTicks(-(utc.Ticks % TimeSpan.TicksPerSecond));
			StringBuilder records = new StringBuilder();
			int count = 0;
			foreach (string code in request.Split('|'))
			{
				string[] city = m_Data.Find("Weather", code.Trim());
				if (city != null)
				{
					records.Append(WeatherRecord(city, utc)).Append('~');
					count++;
				}
			}
			return Header(inQuery) + "~" + Param(inQuery, "ver", "1.0") + "|" + count + "~" + records;
		}

		// Current conditions (22 fields) then ^ and 5 forecast days (18 fields each); Fahrenheit, mph, mb and inHg.
		private string WeatherRecord(string[] inCity, DateTime inUtc)
		{
			DateTime local = inUtc.AddHours(SamData.Number(inCity[(int)eCity.Gmt]));
			double temperature = SamData.Number(inCity[(int)eCity.Temperature]);
			double wind = SamData.Number(inCity[(int)eCity.WindSpeed]);
			double humidity = SamData.Number(inCity[(int)eCity.Humidity]);
			double pressure = SamData.Number(inCity[(int)eCity.Pressure]);
			string uv = inCity[(int)eCity.UV];
			string direction = inCity[(int)eCity.WindDirection];
			string sunrise = inCity[(int)eCity.Sunrise];
			string sunset = inCity[(int)eCity.Sunset];
			bool isDay = local.TimeOfDay >= TimeSpan.Parse(sunrise) && local.TimeOfDay < TimeSpan.Parse(sunset);
			string[] sky = Sky(inCity[(int)eCity.Sky]);

			StringBuilder record = new StringBuilder(string.Join("|", new string[] {
				inCity[(int)eCity.Code], Iso(inUtc), Iso(local), inCity[(int)eCity.Name], inCity[(int)eCity.Country],
				Whole(temperature), Whole(FeelsLike(temperature, wind, humidity)),
				sky[isDay ? (int)eSky.Day : (int)eSky.Night], isDay ? "D" : "N", sky[isDay ? (int)eSky.DayText : (int)eSky.NightText],
				direction, Whole(wind), Whole(humidity), uv, UVDescription(uv),
				pressure.ToString("0.0", CultureInfo.InvariantCulture), (pressure * 0.02953).ToString("0.00", CultureInfo.InvariantCulture),
				inCity[(int)eCity.Trend], sunrise, sunset, Whole(DewPoint(temperature, humidity)), sky[(int)eSky.Clouds]}));

			foreach (string day in inCity[(int)eCity.Forecast].Split(' '))
			{
				// high/low/day sky/night sky/day precipitation/night precipitation
				string[] f = day.Split('/');
				string[] daySky = Sky(f[2]);
				string[] nightSky = Sky(f[3]);
				record.Append('^').Append(string.Join("|", new string[] {
					f[0], daySky[(int)eSky.Day], daySky[(int)eSky.DayText], f[4], direction, Whole(wind), Whole(humidity), uv, UVDescription(uv), sunrise,
					f[1], nightSky[(int)eSky.Night], nightSky[(int)eSky.NightText], f[5], direction, Whole(wind * 0.7), Whole(Math.Min(100, humidity + 12)), sunset}));
			}
			return record.ToString();
		}

		private string[] Sky(string inCode)
		{
			string[] sky = m_Data.Find("Skies", inCode);
			return sky != null ? sky : new string[] {inCode, "*", inCode, "*", "*"};
		}

		// Wind chill at 50F and below, heat index at 80F and above, else the temperature.
		private static double FeelsLike(double inF, double inMph, double inHumidity)
		{
			if (inF <= 50 && inMph > 3)
			{
				double v = Math.Pow(inMph, 0.16);
				return 35.74 + 0.6215 * inF - 35.75 * v + 0.4275 * inF * v;
			}
			if (inF >= 80)
			{
				double t = inF, h = inHumidity;
				return -42.379 + 2.04901523 * t + 10.14333127 * h - 0.22475541 * t * h - 0.00683783 * t * t
					- 0.05481717 * h * h + 0.00122874 * t * t * h + 0.00085282 * t * h * h - 0.00000199 * t * t * h * h;
			}
			return inF;
		}

		// Magnus formula, in Fahrenheit.
		private static double DewPoint(double inF, double inHumidity)
		{
			double c = (inF - 32) * 5 / 9;
			double g = 17.27 * c / (237.7 + c) + Math.Log(inHumidity / 100);
			return 237.7 * g / (17.27 - g) * 9 / 5 + 32;
		}

		// The scale frmWeather shows.
		private static string UVDescription(string inIndex)
		{
			int index = int.Parse(inIndex, CultureInfo.InvariantCulture);
			return index <= 2 ? "Minimal" : index <= 4 ? "Low" : index <= 6 ? "Moderate" : index <= 9 ? "High" : index == 10 ? "Very High" : "Extreme";
		}
		#endregion

		#region Weather maps
		// header~ver|type|name|localized name|images|x|y~url~url~... ; no URLs (and a message) for a map not served.
		private string WeatherMap(Dictionary<string, string> inQuery)
		{
			string country = Param(inQuery, "country").ToUpperInvariant();
			string type = Param(inQuery, "type").ToLowerInvariant();
			int images;
			if (country.Length == 0 || type.Length == 0 || !int.TryParse(Param(inQuery, "num", "1"), out images))
			{
				return ParsingError(inQuery, "country, type or num");
			}
			images = Math.Max(1, Math.Min(images, mMaxMapFrames));
			string version = Param(inQuery, "ver", "1.00");
			string[] mapType = m_Data.Find("MapTypes", type);
			string[] map = FindMap(country, type);
			if (map == null)
			{
				return Header(inQuery) + "~" + version + "|" + type + "|||0|0|0|1^The " + (mapType != null ? mapType[1] : type)
					+ " map is not available for " + country + ".~";
			}
			StringBuilder reply = new StringBuilder(Header(inQuery)).Append('~');
			reply.Append(string.Join("|", new string[] {version, type, mapType[1], mapType[1], images.ToString(), map[(int)eMap.X], map[(int)eMap.Y]})).Append('~');
			for (int frame = 1; frame <= images; frame++)
			{
				reply.Append(mMapImageUrl + "?country=" + Uri.EscapeDataString(country) + "&state=" + Uri.EscapeDataString(Param(inQuery, "state"))
					+ "&type=" + Uri.EscapeDataString(type) + "&frame=" + frame).Append('~');
			}
			return reply.ToString();
		}

		// The Maps row of the country when it serves that (known) map type.
		private string[] FindMap(string inCountry, string inType)
		{
			string[] map = m_Data.Find("Maps", inCountry);
			if (map == null || m_Data.Find("MapTypes", inType) == null
				|| Array.IndexOf(map[(int)eMap.Types].Split(','), inType) < 0)
			{
				return null;
			}
			return map;
		}

		// A blank 440x297 JPEG in the map type's colour, a little lighter each frame; null when no such map.
		private byte[] MapImage(Dictionary<string, string> inQuery)
		{
			string type = Param(inQuery, "type").ToLowerInvariant();
			int frame;
			if (FindMap(Param(inQuery, "country").ToUpperInvariant(), type) == null
				|| !int.TryParse(Param(inQuery, "frame"), out frame) || frame < 1 || frame > mMaxMapFrames)
			{
				return null;
			}
			string[] rgb = m_Data.Find("MapTypes", type)[2].Split(',');
			int lighter = (frame - 1) * 12;
			using (Bitmap image = new Bitmap(440, 297))
			using (Graphics graphics = Graphics.FromImage(image))
			using (MemoryStream jpeg = new MemoryStream())
			{
				graphics.Clear(Color.FromArgb(Math.Min(255, int.Parse(rgb[0]) + lighter),
					Math.Min(255, int.Parse(rgb[1]) + lighter), Math.Min(255, int.Parse(rgb[2]) + lighter)));
				image.Save(jpeg, ImageFormat.Jpeg);
				return jpeg.ToArray();
			}
		}
		#endregion

		#region Flight status
		// header~mpv|mapn|mapv|records|CL token|message~carrier list~leg~leg~...
		// The carrier list is empty when the client's token (list=) is the current one.
		private string FlightStatus(Dictionary<string, string> inQuery)
		{
			string carrier = Param(inQuery, "aa").ToUpperInvariant();
			string number = Param(inQuery, "fn").TrimStart('0');
			if (carrier.Length == 0 || Param(inQuery, "fn").Length == 0)
			{
				return ParsingError(inQuery, "aa or fn");
			}
			number = number.Length == 0 ? "0" : number;
			DateTime date;
			string df = Param(inQuery, "df");
			// df is "yyyy-MM-ddTHH:mm:ss": only the date counts.
			if (df.Length < 10 || !DateTime.TryParseExact(df.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			{
				date = DateTime.UtcNow.Date;
			}

			string[] airline = m_Data.Find("Airlines", carrier);
			DateTime now = DateTime.UtcNow;
			StringBuilder legs = new StringBuilder();
			int count = 0;
			foreach (string[] leg in m_Data.Rows("Flights"))
			{
				if (airline != null && leg[(int)eLeg.Carrier] == carrier && leg[(int)eLeg.Number] == number)
				{
					legs.Append(FlightLeg(airline, leg, date, now)).Append('~');
					count++;
				}
			}
			string message = count > 0 ? "#" : "1^No flight " + carrier + " " + number + " was found for " + date.ToString("yyyy-MM-dd") + ".";
			string token = m_Data.PrCarrierListToken;
			return Header(inQuery) + "~" + string.Join("|", new string[] {Param(inQuery, "mpv", "2.00"), Param(inQuery, "mapn", "WM_ST"),
				Param(inQuery, "mapv", "1.00"), count.ToString(), token, message}) + "~"
				+ (Param(inQuery, "list") == token ? "" : m_Data.PrCarrierList) + "~" + legs;
		}

		// The 44 fields of a leg; times local at each airport, status from the current time.
		private string FlightLeg(string[] inAirline, string[] inLeg, DateTime inDate, DateTime inNow)
		{
			string[] from = m_Data.Find("Airports", inLeg[(int)eLeg.From]);
			string[] to = m_Data.Find("Airports", inLeg[(int)eLeg.To]);
			int delay = int.Parse(inLeg[(int)eLeg.Delay]);
			int minutes = int.Parse(inLeg[(int)eLeg.Minutes]);
			DateTime departs = inDate.AddDays(int.Parse(inLeg[(int)eLeg.Day])).Add(TimeSpan.Parse(inLeg[(int)eLeg.Departs]));
			DateTime departsUtc = departs.AddHours(-SamData.Number(from[(int)eAirport.Gmt]));
			DateTime arrives = departsUtc.AddMinutes(minutes).AddHours(SamData.Number(to[(int)eAirport.Gmt]));
			bool departed = inNow >= departsUtc.AddMinutes(delay);
			bool landed = inNow >= departsUtc.AddMinutes(minutes + delay);
			string departsEstimated = Iso(departs.AddMinutes(delay));
			string arrivesEstimated = Iso(arrives.AddMinutes(delay));
			// status code, description, details code, details description
			string[] waiting = delay > 0 ? new string[] {"S", "Scheduled", "DL", "Delayed " + delay + " min"} : new string[] {"S", "Scheduled", "OT", "On Time"};
			string[] departure = departed ? new string[] {"A", "Active", "DP", "Departed"} : waiting;
			string[] arrival = landed ? new string[] {"L", "Landed", "LD", "Landed"} : departed ? new string[] {"A", "Active", "EN", "En Route"} : waiting;
			string reasonCode = delay > 0 ? inLeg[(int)eLeg.ReasonCode] : "";
			string reason = delay > 0 ? inLeg[(int)eLeg.Reason] : "";
			string changed = delay > 0 ? "Y" : "N";

			List<string> fields = new List<string>(new string[] {inAirline[0], inAirline[1], inAirline[0] + inLeg[(int)eLeg.Number], inLeg[(int)eLeg.Number],
				inLeg[(int)eLeg.Equipment], "N", from[(int)eAirport.CityCode], from[(int)eAirport.City], from[(int)eAirport.Code], from[(int)eAirport.Name]});
			fields.AddRange(departure);
			fields.AddRange(new string[] {reasonCode, reason, Iso(departs), delay > 0 ? departsEstimated : "", departed ? departsEstimated : "", changed,
				inLeg[(int)eLeg.DepTerminal], "N", inLeg[(int)eLeg.DepGate], "N", to[(int)eAirport.CityCode], to[(int)eAirport.City], to[(int)eAirport.Code], to[(int)eAirport.Name]});
			fields.AddRange(arrival);
			fields.AddRange(new string[] {reasonCode, reason, Iso(arrives), delay > 0 ? arrivesEstimated : "", landed ? arrivesEstimated : "", changed,
				inLeg[(int)eLeg.ArrTerminal], "N", inLeg[(int)eLeg.ArrGate], "N", inLeg[(int)eLeg.Belt], "N"});
			return string.Join("|", fields.ToArray());
		}
		#endregion

		#region Rates, look-ups and licence
		// "ISO,rate" pairs (units per 1 USD), one a line.
		private string Currencies()
		{
			StringBuilder reply = new StringBuilder();
			foreach (string[] currency in m_Data.Rows("Currencies"))
			{
				reply.Append(currency[0] + "," + SamData.Number(currency[1]).ToString(CultureInfo.InvariantCulture) + "\n");
			}
			return reply.ToString();
		}

		// q=<COUNTRY WEATHER CODE><free text> -> "<CODE><City Name>" (ParseFreeTextLocationName takes tokens 1 and 3); none -> "<ERROR>".
		// An exact name first, then a name starting with the text, then one containing it.
		private string LocationName(string inQuestion)
		{
			string[] tokens = inQuestion.Split('<', '>');
			string country = tokens.Length > 3 ? tokens[1].Trim() : "";
			string text = tokens.Length > 3 ? tokens[3].Trim() : "";
			for (int pass = 0; pass < 3 && country.Length > 0 && text.Length > 0; pass++)
			{
				foreach (string[] city in m_Data.Rows("Weather"))
				{
					string name = city[(int)eCity.Name];
					if (city[(int)eCity.Code].StartsWith(country, StringComparison.OrdinalIgnoreCase)
						&& (pass == 0 ? string.Equals(name, text, StringComparison.OrdinalIgnoreCase)
						: pass == 1 ? name.StartsWith(text, StringComparison.OrdinalIgnoreCase)
						: name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
					{
						return "<" + city[(int)eCity.Code] + "><" + name + ">";
					}
				}
			}
			return "<ERROR>";
		}

		// zip=NNNNN -> "<CODE><City Name>"; an unknown zip -> "<ERROR>".
		private string ZipCode(string inZip)
		{
			string[] zip = m_Data.Find("Zips", inZip);
			string[] city = zip != null ? m_Data.Find("Weather", zip[1]) : null;
			return city != null ? "<" + city[(int)eCity.Code] + "><" + city[(int)eCity.Name] + ">" : "<ERROR>";
		}

		// The licence server refuses every activation and every extension (oaextend=1): a header leg alone,
		// as OnlineActivationResponse splits the whole reply on '|'.
		private string Subscription(Dictionary<string, string> inQuery)
		{
			string[] refusal = m_Data.Find("Licence", Param(inQuery, "oaextend") == "1" ? "extend" : "activate");
			int code = int.Parse(refusal[1]);
			return Header(inQuery, code, "0", code + "^" + refusal[2]);
		}
		#endregion

		#region Formats
		private static string Iso(DateTime inTime)
		{
			return inTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
		}

		private static string Whole(double inValue)
		{
			return Math.Round(inValue).ToString(CultureInfo.InvariantCulture);
		}
		#endregion
	}
}
