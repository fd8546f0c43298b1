/*
 * Holds one forecast day for a city, split into daytime and night readings, all kept as raw reply
 * text. It also carries the date assigned to that day and the city's weather code.
 * WeatherResponse.Parse creates five per city and adds them to WeatherEntity.PrForecast in day
 * order.
 */
using System;

namespace BriroLixLogic.Entities
{
	public class ForecastInformationEntity
	{
		
		/// <summary>
		/// Day readings start null; Parse sets each one from the forecast block.
		/// </summary>
		private string mDayHighTemp;
		private string mDaySkyCode;
		private string mDayWeatherDescription;
		private string mDayProbabilityOfPrecipitation;
		private string mDayWindDirecrion;
		private string mDayWindSpeed;
		private string mDayRelativeHumidity;
		private string mDayUVindex;
		private string mDayUVdescription;
		private string mDaySunrizeTime;
		
		/// <summary>
		/// Night readings mirror the day ones, with a low temperature and a sunset time in place of
		/// a high and a sunrise, and no UV fields.
		/// </summary>
		private string mNightLowTemp;
		private string mNightSkyCode;
		private string mNightWeatherDescription;
		private string mNightProbabilityOfPreception;
		private string mNightWindDirection;
		private string mNightWindSpeed;
		private string mNightRelativeHumidity;
		private string mNightSunsetTime;

		/// <summary>
		/// Default DateTime until set. Parse sets it to the city's current time plus the day's
		/// index, 0 to 4, so it carries a time of day as well as a date.
		/// </summary>
		private DateTime mCurrentLocalDayDate = new DateTime();
		/// <summary>
		/// Starts as empty text rather than null until set.
		/// </summary>
		private string mWeatherCode="";

		/// <summary>
		/// Parse sets this to a city-time moment, not a midnight date.
		/// </summary>
		public DateTime PrCurrentLocalDayDate 
		{ 
			set {mCurrentLocalDayDate=value;}
			get {return mCurrentLocalDayDate;} 
		}	

		public string PrWeatherCode 
		{ 
			set {mWeatherCode=value;}
			get {return mWeatherCode;} 
		}

		public string PrNightLowTemp 
		{ 
			set {mNightLowTemp=value;}
			get {return mNightLowTemp;} 
		}

		public string PrNightSkyCode 
		{ 
			set {mNightSkyCode=value;}
			get {return mNightSkyCode;} 
		}
		
		public string PrNightWeatherDescription 
		{ 
			set {mNightWeatherDescription=value;}
			get {return mNightWeatherDescription;} 
		}

		public string PrNightProbabilityOfPreception 
		{ 
			set {mNightProbabilityOfPreception=value;}
			get {return mNightProbabilityOfPreception;} 
		}

		public string PrNightWindDirection 
		{ 
			set {mNightWindDirection=value;}
			get {return mNightWindDirection;} 
		}

		public string PrNightWindSpeed 
		{ 
			set {mNightWindSpeed=value;}
			get {return mNightWindSpeed;} 
		}

		public string PrNightRelativeHumidity 
		{ 
			set {mNightRelativeHumidity=value;}
			get {return mNightRelativeHumidity;} 
		}

		public string PrNightSunsetTime 
		{ 
			set {mNightSunsetTime=value;}
			get {return mNightSunsetTime;} 
		}

		public string PrDayHighTemp 
		{ 
			set {mDayHighTemp=value;}
			get {return mDayHighTemp;} 
		}

		public string PrDaySkyCode 
		{ 
			set {mDaySkyCode=value;}
			get {return mDaySkyCode;} 
		}
		
		public string PrDayWeatherDescription 
		{ 
			set {mDayWeatherDescription=value;}
			get {return mDayWeatherDescription;} 
		}

		public string PrDayProbabilityOfPrecipitation 
		{ 
			set {mDayProbabilityOfPrecipitation=value;}
			get {return mDayProbabilityOfPrecipitation;} 
		}

		public string PrDayWindDirecrion 
		{ 
			set {mDayWindDirecrion=value;}
			get {return mDayWindDirecrion;} 
		}

		public string PrDayWindSpeed 
		{ 
			set {mDayWindSpeed=value;}
			get {return mDayWindSpeed;} 
		}

		public string PrDayRelativeHumidity 
		{ 
			set {mDayRelativeHumidity=value;}
			get {return mDayRelativeHumidity;} 
		}

		public string PrDayUVindex 
		{ 
			set {mDayUVindex=value;}
			get {return mDayUVindex;} 
		}

		public string PrDayUVdescription 
		{ 
			set {mDayUVdescription=value;}
			get {return mDayUVdescription;} 
		}

		public string PrDaySunrizeTime 
		{ 
			set {mDaySunrizeTime=value;}
			get {return mDaySunrizeTime;} 
		}

		
		public ForecastInformationEntity(){}	
	}
}
