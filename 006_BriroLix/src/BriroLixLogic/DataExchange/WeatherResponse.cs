/*
 * Turns a server reply made of '~'-separated parts into weather records. Part 0 is a status
 * header, part 1 a record header, and each later part one city. Parse fills the status fields,
 * then appends to PrWeatherList one WeatherEntity per complete city, each with current conditions
 * and five forecast days. The other methods only read what Parse stored, so it must run first.
 * Parse swallows every exception, so a bad reply leaves whatever had been filled in up to that
 * point.
 */
using System;
using System.Collections;
using BriroLixLogic.General;
using BriroLixLogic.Entities;
namespace BriroLixLogic.DataExchange
{
	public class WeatherResponse : BaseResponse
	{
		/// <summary>
		/// Public and never cleared, so each Parse call appends to it. Each piece added is the text
		/// after a '^' in the record header, followed by two spaces.
		/// </summary>
		public string ErrorMessages="";
		private string _InResponse = "";

		//										system response header
		private string _version = "";
		/// <summary>
		/// Keeps this parsing-error value whenever Parse stops before the code field is converted,
		/// for example when that field is not a number.
		/// </summary>
		private eSamServerErrorCodes _code = eSamServerErrorCodes.GENERR_REQUEST_PARSING;
		private string _key = "";
		private string _ackToken = "";
		private string _days = "";
		private string _credits = "";
		private string _messages = "";
		/// <summary>
		/// Holds what the base class's ParseHeader returned for the last reply. IsConnectionOK and
		/// GetSamError depend on it.
		/// </summary>
		private string _headerParsedMessage = "";
		
		/// <summary>
		/// Filled only by Parse and never cleared, so a second Parse on the same instance appends
		/// its records after the first reply's.
		/// </summary>
		private ArrayList mWatherList = new ArrayList();
		private string _NumberOfRecords="";

		public eSamServerErrorCodes PrErrorCode 
		{ 
			get {return _code;} 
		}
		
		
		public ArrayList PrWeatherList 
		{ 
			get {return mWatherList;} 
		}
		public  WeatherResponse()
		{
		}

		/// <summary>
		/// For "S~H~A~B~X" the reply splits into five parts: S is the status header, H the record
		/// header, and only A and B are read as city records. The last part is never treated as a
		/// record.
		/// </summary>
		public void Parse(string inString)
		{	try
			{
			
			_headerParsedMessage=ParseHeader(inString);
			_InResponse = inString;
			string[] partsArr;

			partsArr = inString.Split('~');
			// parse header
			string[] headerParorts;
			headerParorts = partsArr[0].Split('|');
			if(headerParorts.Length>0)
			{
			// Version|Code|Key|Ack|Days|Credits|Msgs
			_version = headerParorts[(int)eWeatherResponseSubHeaderVars.VERSION];
			// Convert.ToInt32 throws on a non-numeric field. The outer catch then ends the parse
			// with _code unchanged and the later status fields unset.
			_code = (eSamServerErrorCodes)Convert.ToInt32(headerParorts[(int)eWeatherResponseSubHeaderVars.CODE]);
			_key = headerParorts[(int)eWeatherResponseSubHeaderVars.KEY];
			_ackToken = headerParorts[(int)eWeatherResponseSubHeaderVars.ACKTOKEN];
			_days = headerParorts[(int)eWeatherResponseSubHeaderVars.DAYS];
			_credits = headerParorts[(int)eWeatherResponseSubHeaderVars.CREDITS];
			_messages = headerParorts[(int)eWeatherResponseSubHeaderVars.MESSAGES];
			}
			else
			{
				_code = eSamServerErrorCodes.GENERR_REQUEST_PARSING;
				return;
			}
			if(partsArr.Length <2)
			{
				return;
			}
			headerParorts = partsArr[1].Split('|');
			// With at least two fields, _version is overwritten by this header's own version. With
			// more than two, every field from index 1 on that contains a '^' adds the piece after
			// its first '^' to ErrorMessages, so "9^bad key" adds "bad key  ".
			if(headerParorts.Length >=2)
			{
				_version=headerParorts[(int)eWeatherResponseHeaderVars.VERSION];
				_NumberOfRecords = headerParorts[(int)eWeatherResponseHeaderVars.NUM_OF_RECORDS];
				try
				{
				if(headerParorts.Length>2)
				{
					for(int i =1; i<headerParorts.Length ; i++)
					{
						string[] temp;
						temp = headerParorts[i].Split('^');
						if(temp.Length > 1)
						{
							ErrorMessages+=temp[1] + "  ";
						}
					}
				}
				}
				catch{}
				
			}
			
			if(partsArr.Length <3)
			{
				return;
			}



			
			//Start Parse Records

			for (int ii = 2 ; ii<partsArr.Length -1  ; ii++)
			{
				string tempWeatherRecord=partsArr[ii];
				
				
				WeatherEntity wEntity = new WeatherEntity();
				string[] tempStringArr;
				
				string[] tempResponseArr;
				
				// '^' splits a record into the current-conditions block at index 0 and forecast
				// blocks at indexes 1 to 5. Each block is '|'-separated.
				tempResponseArr = tempWeatherRecord.Split('^');
				
				tempStringArr = tempResponseArr[0].Split('|');



				// The code is read before the length check, so a record too short to hold it
				// throws and ends the whole parse. A record that holds it but has fewer than
				// NUM_OF_VARS fields is dropped without being added.
				string tempCityCode = tempStringArr[(int)eWeatherResponseCurrentPositionVars.WEATHER_CODE];
				wEntity.PrWeatherCode = tempCityCode;
				if(tempStringArr.Length >= (int)eWeatherResponseCurrentPositionVars.NUM_OF_VARS)
				{
					CurrentConditionEntity cEntity = new CurrentConditionEntity();
					cEntity.PrWeatherCode=tempCityCode;
					// to fix bug that the city time & local time is changed (probably misorder in xml).
					try
					{
						// The cleaned text is written back into the array before conversion. If a
						// conversion throws, the catch leaves that date and any later one at the
						// default DateTime.
						tempStringArr[(int)eWeatherResponseCurrentPositionVars.DATE_TIME_LOCAL]=tempStringArr[(int)eWeatherResponseCurrentPositionVars.DATE_TIME_LOCAL].Replace('T',' ');

						tempStringArr[(int)eWeatherResponseCurrentPositionVars.DATE_TIME_UTC]=tempStringArr[(int)eWeatherResponseCurrentPositionVars.DATE_TIME_UTC].Replace('T',' ');

								
						cEntity.PrLastLocalUpdateDate = Convert.ToDateTime(tempStringArr[(int)eWeatherResponseCurrentPositionVars.DATE_TIME_LOCAL]);
									

						cEntity.PrLastUpdateDateUTC = Convert.ToDateTime(tempStringArr[(int)eWeatherResponseCurrentPositionVars.DATE_TIME_UTC]);
					}
					catch
					{

					}
					// end fix
					cEntity.PrCityName = tempStringArr[(int)eWeatherResponseCurrentPositionVars.CITY_NAME];
					cEntity.PrCountryCode = tempStringArr[(int)eWeatherResponseCurrentPositionVars.COUNTRY_CODE];
					cEntity.PrTemperature = tempStringArr[(int)eWeatherResponseCurrentPositionVars.TEMPERATURE];
					cEntity.PrFeelsLike = tempStringArr[(int)eWeatherResponseCurrentPositionVars.FEELS_LIKE];
					cEntity.PrSkyCode = tempStringArr[(int)eWeatherResponseCurrentPositionVars.SKY_CODE];
					cEntity.PrDayNight = tempStringArr[(int)eWeatherResponseCurrentPositionVars.DAY_NIGHT_INDICATOR];
					cEntity.PrWeatherDescription = tempStringArr[(int)eWeatherResponseCurrentPositionVars.WEATHER_DESCRIPTION];
					cEntity.PrWindDirection = tempStringArr[(int)eWeatherResponseCurrentPositionVars.WIND_DIRECTION];
					cEntity.PrWindSpeed = tempStringArr[(int)eWeatherResponseCurrentPositionVars.WIND_SPEED];
					cEntity.PrRelativeHumidity = tempStringArr[(int)eWeatherResponseCurrentPositionVars.RELATIVE_HUMIDITY];
					cEntity.PrUVindex = tempStringArr[(int)eWeatherResponseCurrentPositionVars.UV_INDEX];
					cEntity.PrUVDescription = tempStringArr[(int)eWeatherResponseCurrentPositionVars.UV_DESCRIPTION];
					cEntity.PrBaromatricPressure = tempStringArr[(int)eWeatherResponseCurrentPositionVars.BAROMETRIC_PRESSURE];
					cEntity.PrAlrimeterPressure = tempStringArr[(int)eWeatherResponseCurrentPositionVars.ALTIMETER_PRESSURE];
					cEntity.PrPressureTrend = tempStringArr[(int)eWeatherResponseCurrentPositionVars.PRESSURE_TREND];
					cEntity.PrSunrizeTime = tempStringArr[(int)eWeatherResponseCurrentPositionVars.SUNRISE_TIME];
					cEntity.PrSunsetTime = tempStringArr[(int)eWeatherResponseCurrentPositionVars.SUNSET_TIME];
					cEntity.PrDewPoint = tempStringArr[(int)eWeatherResponseCurrentPositionVars.DEW_POINT];
					cEntity.PrClouds = tempStringArr[(int)eWeatherResponseCurrentPositionVars.CLOUDS];
					// calc time offset

					TimeSpan timeDeff = cEntity.PrLastLocalUpdateDate - cEntity.PrLastUpdateDateUTC;
					// Uses only the Hours and Minutes of local minus UTC. 14:30 against 09:00
					// gives 5 + 30/60 = 5.5, and 05:30 against 09:00 gives -3 + -30/60 = -3.5. If
					// neither date converted, both are default and the offset is 0.
					wEntity.PrCityTimeOffset = timeDeff.Hours + timeDeff.Minutes/60.0 ;
										
					wEntity.PrCurrentCondition = cEntity;
					wEntity.PrIsWeatherUpdated = true;
					wEntity.PrUserLastUpdate = DateTime.UtcNow.AddHours(wEntity.PrCityTimeOffset);	

					// parse forecast

					int j =0;
					// The forecast base date uses the full local-minus-UTC span, not the rounded
					// hour offset.
					DateTime currentLocalTime = DateTime.UtcNow.Add(timeDeff);	
					
					
					// Exactly five forecast blocks are read. A record with fewer than six '^'
					// parts throws here, the outer catch ends Parse, and this record and all later
					// ones are lost while earlier ones stay in the list.
					for(int i = 1 ; i < 6 ; i ++)
					{
						string[] tempStringArrX2 = tempResponseArr[i].Split('|');
						ForecastInformationEntity fEntity = new ForecastInformationEntity();


						// j runs 0 to 4, so the first forecast is dated at the city's current time
						// and each next one a day later.
						fEntity.PrCurrentLocalDayDate = currentLocalTime.AddDays(j);
						fEntity.PrWeatherCode = tempCityCode;
						fEntity.PrDayHighTemp = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_HIGH_TEMP];
						fEntity.PrDaySkyCode = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_SKY_CODE];
						fEntity.PrDayWeatherDescription = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_WEATHER_DESCRIPTION];
						fEntity.PrDayProbabilityOfPrecipitation = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_PROBABILITY_OF_PRECITION];
						fEntity.PrDayWindDirecrion = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_WIND_DIRECTION];
						fEntity.PrDayWindSpeed = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_WIND_SPEED];
						fEntity.PrDayRelativeHumidity = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_RELATIVE_HUMIDITY];
						fEntity.PrDayUVindex = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_UV_INDEX];
						fEntity.PrDayUVdescription = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_UV_DESCRIPTION];
						fEntity.PrDaySunrizeTime = tempStringArrX2[(int)eWeatherResponseForecastVars.DAY_SUNRISE_TIME];
						fEntity.PrNightLowTemp = tempStringArrX2[(int)eWeatherResponseForecastVars.NIGHT_LOW_TEMP];
						fEntity.PrNightSkyCode = tempStringArrX2[(int)eWeatherResponseForecastVars.NIGHT_SKY_CODE];
						fEntity.PrNightWeatherDescription = tempStringArrX2[(int)eWeatherResponseForecastVars.NIGHT_WEATHER_DESCRIPTION];
						fEntity.PrNightProbabilityOfPreception = tempStringArrX2[(int)eWeatherResponseForecastVars.NIGHT_PROBABILITY_OF_PRECITION];
						fEntity.PrNightWindDirection = tempStringArrX2[(int)eWeatherResponseForecastVars.NIGHT_WIND_DIRECTION];
						fEntity.PrNightWindSpeed = tempStringArrX2[(int)eWeatherResponseForecastVars.NIGHT_WIND_SPEED];
						fEntity.PrNightRelativeHumidity = tempStringArrX2[(int)eWeatherResponseForecastVars.NIGHT_RELATIVE_HUMIDITY];
						fEntity.PrNightSunsetTime = tempStringArrX2[(int)eWeatherResponseForecastVars.NIGHT_SUNSET_TIME];
						wEntity.PrForecast.Add(fEntity);
						j++;

					}
					// add weather record
					mWatherList.Add(wEntity);
				}
			}
			}
			catch {}
		}


		/// <summary>
		/// Returns false only for codes in the inclusive range NOT_ACTIVE_EXPIRED_DAYS to
		/// NOT_ACTIVE_AGENT_NO_TRIAL_PLAN, which relies on the enum's numeric order. Every other
		/// code counts as legal.
		/// </summary>
		public bool  IsUserLegal()
		{
			if (_code >=eSamServerErrorCodes.NOT_ACTIVE_EXPIRED_DAYS && _code<= eSamServerErrorCodes.NOT_ACTIVE_AGENT_NO_TRIAL_PLAN)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		/// <summary>
		/// Returns false only when the stored header message equals the localized text for the
		/// resource key strConnectionToInternetFailed.
		/// </summary>
		public bool IsConnectionOK()
		{
			if(_headerParsedMessage==GlobalFunctions.GetResourceString("strConnectionToInternetFailed"))
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		/// <summary>
		/// An empty or "#" message field gives "". Otherwise the text after the first '^' is
		/// returned, so "3^Renew" gives "Renew". With no '^', IndexOf gives -1 and Substring(0)
		/// returns the whole field.
		/// </summary>
		public string GetSamSubscriptionMessage()
		{
			if (_messages == "" || _messages == "#")
			{
				return "";
			}
			else
			{
				string msg = "";
				int indx = _messages.IndexOf( "^", 0 );
				msg = _messages.Substring( indx + 1 );
				return msg;
			}
		}
		/// <summary>
		/// Uses the same extraction as GetSamSubscriptionMessage. With no message field it falls
		/// back to the text ParseHeader returned.
		/// </summary>
		public string GetSamError()
		{ 
			if (_messages == "" || _messages == "#")
			{
			return _headerParsedMessage;
			}
			
			else
			{
				
				string msg = "";
				int indx = _messages.IndexOf( "^", 0 );
				msg = _messages.Substring( indx + 1 );
				return msg;
			}

		}
	}
}
