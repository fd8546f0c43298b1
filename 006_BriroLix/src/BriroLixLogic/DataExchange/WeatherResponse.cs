using System;
using System.Collections;
using BriroLixLogic.General;
using BriroLixLogic.Entities;
namespace BriroLixLogic.DataExchange
{
	public class WeatherResponse : BaseResponse
	{
		public string ErrorMessages="";
		private string _InResponse = "";

		//										system response header
		private string _version = "";
		private eSamServerErrorCodes _code = eSamServerErrorCodes.GENERR_REQUEST_PARSING;
		private string _key = "";
		private string _ackToken = "";
		private string _days = "";
		private string _credits = "";
		private string _messages = "";
		private string _headerParsedMessage = "";
		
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
			_version = headerParorts[1];
			_code = (eSamServerErrorCodes)Convert.ToInt32(headerParorts[2]);
			_key = headerParorts[3];
			_ackToken = headerParorts[4];
			_days = headerParorts[5];
			_credits = headerParorts[6];
			_messages = headerParorts[7];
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
			if(headerParorts.Length >=2)
			{
				_version=headerParorts[0];
				_NumberOfRecords = headerParorts[1];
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
				
				tempResponseArr = tempWeatherRecord.Split('^');
				
				tempStringArr = tempResponseArr[0].Split('|');



				string tempCityCode = tempStringArr[0];
				wEntity.PrWeatherCode = tempCityCode;
				if(tempStringArr.Length >=22)
				{
					CurrentConditionEntity cEntity = new CurrentConditionEntity();
					cEntity.PrWeatherCode=tempCityCode;
					// to fix bug that the city time & local time is changed (probably misorder in xml).
					try
					{
						tempStringArr[2]=tempStringArr[2].Replace('T',' ');

						tempStringArr[1]=tempStringArr[1].Replace('T',' ');

								
						cEntity.PrLastLocalUpdateDate = Convert.ToDateTime(tempStringArr[2]);
									

						cEntity.PrLastUpdateDateUTC = Convert.ToDateTime(tempStringArr[1]);
					}
					catch
					{

					}
					// end fix
					cEntity.PrCityName = tempStringArr[3];
					cEntity.PrCountryCode = tempStringArr[4];
					cEntity.PrTemperature = tempStringArr[5];
					cEntity.PrFeelsLike = tempStringArr[6];
					cEntity.PrSkyCode = tempStringArr[7];
					cEntity.PrDayNight = tempStringArr[8];
					cEntity.PrWeatherDescription = tempStringArr[9];
					cEntity.PrWindDirection = tempStringArr[10];
					cEntity.PrWindSpeed = tempStringArr[11];
					cEntity.PrRelativeHumidity = tempStringArr[12];
					cEntity.PrUVindex = tempStringArr[13];
					cEntity.PrUVDescription = tempStringArr[14];
					cEntity.PrBaromatricPressure = tempStringArr[15];
					cEntity.PrAlrimeterPressure = tempStringArr[16];
					cEntity.PrPressureTrend = tempStringArr[17];
					cEntity.PrSunrizeTime = tempStringArr[18];
					cEntity.PrSunsetTime = tempStringArr[19];
					cEntity.PrDewPoint = tempStringArr[20];
					cEntity.PrClouds = tempStringArr[21];
					// calc time offset

					TimeSpan timeDeff = cEntity.PrLastLocalUpdateDate - cEntity.PrLastUpdateDateUTC;
					wEntity.PrCityTimeOffset = timeDeff.Hours + timeDeff.Minutes/60.0 ;
										
					wEntity.PrCurrentCondition = cEntity;
					wEntity.PrIsWeatherUpdated = true;
					wEntity.PrUserLastUpdate = DateTime.UtcNow.AddHours(wEntity.PrCityTimeOffset);	

					// parse forecast

					int j =0;
					DateTime currentLocalTime = DateTime.UtcNow.Add(timeDeff);	
					
					
					for(int i = 1 ; i < 6 ; i ++)
					{
						string[] tempStringArrX2 = tempResponseArr[i].Split('|');
						ForecastInformationEntity fEntity = new ForecastInformationEntity();


						fEntity.PrCurrentLocalDayDate = currentLocalTime.AddDays(j);
						fEntity.PrWeatherCode = tempCityCode;
						fEntity.PrDayHighTemp = tempStringArrX2[0];
						fEntity.PrDaySkyCode = tempStringArrX2[1];
						fEntity.PrDayWeatherDescription = tempStringArrX2[2];
						fEntity.PrDayProbabilityOfPrecipitation = tempStringArrX2[3];
						fEntity.PrDayWindDirecrion = tempStringArrX2[4];
						fEntity.PrDayWindSpeed = tempStringArrX2[5];
						fEntity.PrDayRelativeHumidity = tempStringArrX2[6];
						fEntity.PrDayUVindex = tempStringArrX2[7];
						fEntity.PrDayUVdescription = tempStringArrX2[8];
						fEntity.PrDaySunrizeTime = tempStringArrX2[9];
						fEntity.PrNightLowTemp = tempStringArrX2[10];
						fEntity.PrNightSkyCode = tempStringArrX2[11];
						fEntity.PrNightWeatherDescription = tempStringArrX2[12];
						fEntity.PrNightProbabilityOfPreception = tempStringArrX2[13];
						fEntity.PrNightWindDirection = tempStringArrX2[14];
						fEntity.PrNightWindSpeed = tempStringArrX2[15];
						fEntity.PrNightRelativeHumidity = tempStringArrX2[16];
						fEntity.PrNightSunsetTime = tempStringArrX2[17];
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
