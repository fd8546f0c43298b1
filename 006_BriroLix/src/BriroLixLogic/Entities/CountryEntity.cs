/*
 * Holds a country's ISO code, name and weather code as settable strings, with ToString giving the
 * name.
 */
namespace BriroLixLogic.Entities
{
	#region class CountryEntity

	public class CountryEntity
	{
		private string mISOCode;
		private string mName;
		private string mWeatherCode;
		
		public string PrISOCode 
		{ 
			set {mISOCode = value;}
			get {return mISOCode;} 
		}
		public string PrName 
		{ 
			set {mName = value;}
			get {return mName;} 
		}

		public string PrWeatherCode 
		{ 
			set {mWeatherCode = value;}
			get {return mWeatherCode;} 
		}
		
		#region overrides methods

		/// <summary>
		/// Returns only the name, or null if none was set.
		/// </summary>
		public override string ToString()
		{
			return mName ;
		}

		#endregion
		
		public CountryEntity()
		{
		}
	}
	#endregion
}
