/*
 * Groups one city's weather as WeatherResponse.Parse assembles it: its code, current conditions,
 * forecast list, offset from UTC in hours and the city-time moment of the last update.
 */
using System;
using System.Collections;

namespace BriroLixLogic.Entities
{
	public class WeatherEntity
	{
		private CurrentConditionEntity mcurrentCondition;
		private string mWeatherCode="";
		/// <summary>
		/// Created empty by the constructor so callers can add forecasts at once. The setter can
		/// replace it, even with null.
		/// </summary>
		private ArrayList mForecast;
		/// <summary>
		/// Hours from UTC and possibly fractional, for example 5.5.
		/// </summary>
		private double mCityTimeOffset ;

		/// <summary>
		/// Parse sets it to true once it has built complete current conditions for the city.
		/// </summary>
		private bool mIsWeatherUpdated=false;
		private DateTime mUserLastUpdate;

		public bool PrIsWeatherUpdated
		{
			get {return mIsWeatherUpdated;}
			set {mIsWeatherUpdated=value;}
		}
		public DateTime PrUserLastUpdate
		{
			get {return mUserLastUpdate;}
			set {mUserLastUpdate=value;}
		}
		public double PrCityTimeOffset
		{
			get {return mCityTimeOffset;}
			set {mCityTimeOffset=value;}
		}

		public string PrWeatherCode 
		{ 
			set {mWeatherCode=value;}
			get {return mWeatherCode;} 
		}

		public CurrentConditionEntity PrCurrentCondition 
		{ 
			set {mcurrentCondition=value;}
			get {return mcurrentCondition;} 
		}

		public ArrayList PrForecast 
		{ 
			set {mForecast=value;}
			get {return mForecast;} 
		}

		public WeatherEntity()
		{
			mForecast = new ArrayList();
		}
	}
}
