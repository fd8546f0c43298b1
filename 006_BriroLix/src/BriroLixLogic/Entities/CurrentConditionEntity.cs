/*
 * Holds one city's current weather as WeatherResponse.Parse fills it. The two update times are
 * DateTime values, and every other reading is the raw text from the reply, with no conversion or
 * checking.
 */
using System;

namespace BriroLixLogic.Entities
{
	public class CurrentConditionEntity
	{
		/// <summary>
		/// Starts as empty text rather than null, like the weather code and sunset time. The other
		/// string fields start null.
		/// </summary>
		private string mTemperature="";
		/// <summary>
		/// Both dates start at the default DateTime and stay there when the reply's date text
		/// cannot be converted. WeatherResponse computes the city's offset as local minus UTC from
		/// these two values.
		/// </summary>
		private DateTime mLastUpdateDateUTC = new DateTime();
		private DateTime mLastUpdateDateLocal = new DateTime();
		private string mWeatherCode="";
		private string mCityName;
		private string mCountryCode;
		private string mFeelsLike;
		private string mSkyCode;
		private string mDayNight;
		private string mWeatherDescription;
		private string mWindDirection;
		private string mWindSpeed;
		private string mRelativeHumidity;
		private string mUVindex;
		private string mUVDescription;
		private string mBaromatricPressure;
		private string mAlrimeterPressure;
		private string mPressureTrend;
		private string mSunrizeTime;
		private string mSunsetTime="";
		private string mDewPoint;
		private string mClouds;
		
		
		/// <summary>
		/// Kept as text; units and format are whatever the reply carried.
		/// </summary>
		public string PrTemperature 
		{ 
			set {mTemperature=value;}
			get {return mTemperature;} 
		}

		public DateTime PrLastUpdateDateUTC 
		{ 
			set {mLastUpdateDateUTC=value;}
			get {return mLastUpdateDateUTC;} 
		}
		
		/// <summary>
		/// Set from the reply's local date field after its 'T' is replaced by a space.
		/// </summary>
		public DateTime PrLastLocalUpdateDate 
		{ 
			set {mLastUpdateDateLocal=value;}
			get {return mLastUpdateDateLocal;} 
		}	

		/// <summary>
		/// Parse sets this to the same code as the owning WeatherEntity.
		/// </summary>
		public string PrWeatherCode 
		{ 
			set {mWeatherCode=value;}
			get {return mWeatherCode;} 
		}

		public string PrCityName 
		{ 
			set {mCityName=value;}
			get {return mCityName;} 
		}

		public string PrCountryCode 
		{ 
			set {mCountryCode=value;}
			get {return mCountryCode;} 
		}

		public string PrFeelsLike 
		{ 
			set {mFeelsLike=value;}
			get {return mFeelsLike;} 
		}

		public string PrSkyCode 
		{ 
			set {mSkyCode=value;}
			get {return mSkyCode;} 
		}
		
		public string PrDayNight 
		{ 
			set {mDayNight=value;}
			get {return mDayNight;} 
		}

		public string PrWeatherDescription 
		{ 
			set {mWeatherDescription=value;}
			get {return mWeatherDescription;} 
		}

		public string PrWindDirection 
		{ 
			set {mWindDirection=value;}
			get {return mWindDirection;} 
		}

		public string PrRelativeHumidity 
		{ 
			set {mRelativeHumidity=value;}
			get {return mRelativeHumidity;} 
		}

		public string PrUVindex 
		{ 
			set {mUVindex=value;}
			get {return mUVindex;} 
		}

		public string PrUVDescription 
		{ 
			set {mUVDescription=value;}
			get {return mUVDescription;} 
		}

		public string PrWindSpeed 
		{ 
			set {mWindSpeed=value;}
			get {return mWindSpeed;} 
		}

		public string PrBaromatricPressure 
		{ 
			set {mBaromatricPressure=value;}
			get {return mBaromatricPressure;} 
		}

		public string PrAlrimeterPressure 
		{ 
			set {mAlrimeterPressure=value;}
			get {return mAlrimeterPressure;} 
		}

		public string PrPressureTrend 
		{ 
			set {mPressureTrend=value;}
			get {return mPressureTrend;} 
		}

		public string PrSunrizeTime 
		{ 
			set {mSunrizeTime=value;}
			get {return mSunrizeTime;} 
		}

		public string PrSunsetTime 
		{ 
			set {mSunsetTime=value;}
			get {return mSunsetTime;} 
		}

		public string PrDewPoint 
		{ 
			set {mDewPoint=value;}
			get {return mDewPoint;} 
		}

		public string PrClouds 
		{ 
			set {mClouds=value;}
			get {return mClouds;} 
		}

		public CurrentConditionEntity(){}
	}
}
